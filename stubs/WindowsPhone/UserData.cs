// Stand-in for the Windows Phone runtime, not the real SDK: the address book is the JSON file that
// the environment variable PHONE_CONTACTS names.
using System;
using System.Collections.Generic;
using System.Device.Location;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace System.Device.Location
{
    public class CivicAddress
    {
        public string AddressLine1 { get; set; }
        public string City { get; set; }
        public string StateProvince { get; set; }
        public string PostalCode { get; set; }
        public string CountryRegion { get; set; }
    }
}

namespace Microsoft.Phone.UserData
{
    public enum FilterKind { None, DisplayName }

    public enum AddressKind { Home, Work, Other }

    public enum EmailAddressKind { Personal, Work, Other }

    public enum PhoneNumberKind { Mobile, Home, Work, Company, Pager, HomeFax, WorkFax }

    public class CompleteName
    {
        public string Title { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
    }

    public class Account { public string Name { get; set; } }

    public class ContactCompanyInformation { public string CompanyName { get; set; } }

    public class ContactAddress
    {
        public AddressKind Kind { get; set; }
        public CivicAddress PhysicalAddress { get; set; }
    }

    public class ContactEmailAddress
    {
        public EmailAddressKind Kind { get; set; }
        public string EmailAddress { get; set; }
    }

    public class ContactPhoneNumber
    {
        public PhoneNumberKind Kind { get; set; }
        public string PhoneNumber { get; set; }
    }

    /// <summary>
    /// The setters let JSON fill a contact here; in the real SDK a contact's properties are
    /// read-only.
    /// </summary>
    public class Contact
    {
        internal string Folder;
        public string DisplayName { get; set; }
        public CompleteName CompleteName { get; set; } = new();
        public List<Account> Accounts { get; set; } = new();
        public List<ContactCompanyInformation> Companies { get; set; } = new();
        public List<ContactAddress> Addresses { get; set; } = new();
        public List<ContactEmailAddress> EmailAddresses { get; set; } = new();
        public List<ContactPhoneNumber> PhoneNumbers { get; set; } = new();
        public List<string> Websites { get; set; } = new();

        // The stand-in's own: the picture file, relative to the address book file, or null.
        public string Picture { get; set; }
        public Stream GetPicture() => Picture == null ? null : File.OpenRead(Path.Combine(Folder, Picture));
    }

    public class ContactsSearchEventArgs : EventArgs
    {
        public IEnumerable<Contact> Results { get; internal set; }
    }

    public class Contacts
    {
        public event EventHandler<ContactsSearchEventArgs> SearchCompleted;

        // Raises SearchCompleted before it returns: FilterKind.None gives every contact,
        // DisplayName those whose display name has a word starting with the filter, ignoring case.
        public void SearchAsync(string filter, FilterKind filterKind, object state)
        {
            string file = Path.GetFullPath(Environment.GetEnvironmentVariable("PHONE_CONTACTS"));
            JsonSerializerOptions options = new() { Converters = { new JsonStringEnumConverter() } };
            List<Contact> all = JsonSerializer.Deserialize<List<Contact>>(File.ReadAllText(file), options);
            all.ForEach(c => c.Folder = Path.GetDirectoryName(file));
            bool matches(Contact c) => c.DisplayName.Split(' ').Any(word => word.StartsWith(filter, StringComparison.OrdinalIgnoreCase));
            // The state argument is ignored, and these event args carry no State, Filter or
            // FilterKind, which the real ContactsSearchEventArgs return.
            SearchCompleted?.Invoke(this, new ContactsSearchEventArgs { Results = all.Where(c => filterKind == FilterKind.None || matches(c)).ToList() });
        }
    }
}
