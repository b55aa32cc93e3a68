/*
 * Keeps one shared view model of the phone's address book and turns a chosen contact into a QR
 * code. GetAllContacts and GetContacts start asynchronous searches on two separate phone contact
 * stores. Each store's SearchCompleted handler converts every result into the app's Contact model
 * and appends it to Contacts or SearchContacts. It then rebuilds the matching grouped collection
 * that the lists bind to. The plain collections must be created by those two methods before
 * results arrive, since the handlers add to them without a null check; CreateQRCode builds a vCard
 * or MeCard string per the app settings and publishes the bitmap through QRCode.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Resources;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization.Json;
using ContactQR.Model;
using Microsoft.Phone.UserData;
using ContactQR.Helpers;
using System.Text;
using System.IO;
using System.Windows.Media.Imaging;
using ContactQR.Graphics;
using Contact = ContactQR.Model.Contact;
namespace ContactQR.ViewModel
{
    /// <summary>
    /// Represents the view model of the address book contacts.
    /// </summary>
    public class AddressBookContacts : INotifyPropertyChanged
    {
        #region Private  Fields

        /// <summary>
        /// Grouped view of Contacts; it is replaced wholesale after each full listing completes,
        /// not edited item by item.
        /// </summary>
        private ObservableCollection<GroupedOC<Contact>> _GroupedContacts = new ObservableCollection<GroupedOC<Contact>>();
        /// <summary>
        /// Grouped view of SearchContacts, replaced with a new collection after each search
        /// completes.
        /// </summary>
        private ObservableCollection<GroupedOC<Contact>> _GroupedSearchContacts = new ObservableCollection<GroupedOC<Contact>>();

        /// <summary>
        /// The phone's contact stores used for listing and for searching.
        /// </summary>
        private Contacts UserDataContacts;
        private Contacts SearchUserDataContacts;
        /// <summary>
        /// Last generated QR bitmap; null means no code is shown, and CreateQRCode uses that to
        /// decide between creating a code and clearing it.
        /// </summary>
        private WriteableBitmap qrCode;
        /// <summary>
        /// Contact picked on the main page; it is set there before navigating to the contact view.
        /// </summary>
        Contact selectedContact;
        /// <summary>
        /// Both plain lists stay null until GetContacts or GetAllContacts creates them; after that
        /// those methods clear and refill the same instances instead of replacing them.
        /// </summary>
        ObservableCollection<Contact> searchContacts;
        ObservableCollection<Contact> contacts;
        #endregion

        #region Public Properties

        public ObservableCollection<GroupedOC<Contact>> GroupedContacts
        {
            get { return _GroupedContacts; }
            // Raises only when a different collection instance is assigned; assigning the same one
            // is silent.
            set
            {
                if (_GroupedContacts != value)
                {
                    _GroupedContacts = value;
                    this.RaisePropertyChanged("GroupedContacts");
                }
            }
        }

        public ObservableCollection<GroupedOC<Contact>> GroupedSearchContacts
        {
            get { return _GroupedSearchContacts; }
            set
            {
                if (_GroupedSearchContacts != value)
                {
                    _GroupedSearchContacts = value;
                    this.RaisePropertyChanged("GroupedSearchContacts");
                }
            }
        }



        public WriteableBitmap QRCode
        {
            get
            {
                return qrCode;
            }
            // Raises on every assignment, even of the same bitmap or of null; CreateQRCode clears
            // the code through here.
            set
            {
                qrCode = value;
                this.RaisePropertyChanged("QRCode");
            }
        }

        /// <summary>
        /// Gets the collection of contacts found by the last search.
        /// </summary>

        public ObservableCollection<Contact> SearchContacts
        {
            get { return searchContacts; }
            set
            {
                searchContacts = value;
                this.RaisePropertyChanged("SearchContacts");
            }
        }


        public Contact SelectedContact
        {
            get
            {
                return selectedContact;
            }
            set
            {
                selectedContact = value;
                this.RaisePropertyChanged("SelectedContact");
            }
        }


        public ObservableCollection<Contact> Contacts
        {
            get { return contacts; }
            set
            {
                contacts = value;
                this.RaisePropertyChanged("Contacts");
            }
        }
        #endregion
        #region Singleton Implementation

        // Declare an instance of our class.
        static readonly AddressBookContacts _instance = new AddressBookContacts();

        /// <summary>
        /// The constructor is private, so every page shares this single instance, created when the
        /// type is initialized.
        /// </summary>
        public static AddressBookContacts Instance
        {
            get { return _instance; }
        }

        // The class constructor sets up the contact stores and their search handlers.
        AddressBookContacts()
        {
            // Two separate stores are used so that listing results and search results reach
            // different SearchCompleted handlers and fill different collections.
            SearchUserDataContacts = new Microsoft.Phone.UserData.Contacts();
            this.UserDataContacts = new Microsoft.Phone.UserData.Contacts();
            // Handlers are attached once here; each later SearchAsync call on a store ends in that
            // store's handler.
            UserDataContacts.SearchCompleted += new EventHandler<ContactsSearchEventArgs>(contacts_SearchCompleted);
            SearchUserDataContacts.SearchCompleted += new EventHandler<ContactsSearchEventArgs>(SearchUserDataContacts_SearchCompleted);
        }

        /// <summary>
        /// Runs when a GetContacts search finishes and converts each phone contact into the app
        /// model, adding it to SearchContacts, which GetContacts must already have created.
        /// </summary>
        void SearchUserDataContacts_SearchCompleted(object sender, ContactsSearchEventArgs e)
        {
            foreach (Microsoft.Phone.UserData.Contact c in e.Results)
            {
                Contact contact = new Contact();
                BitmapImage bmp = new BitmapImage();
                // GetPicture gives null for a contact with no photo; the packaged thumbnail then
                // stands in.
                var data = c.GetPicture();
                if (data == null)
                {
                    data = LoadLocalImageFile();
                }
                if (data != null)
                {
                    bmp.SetSource(data);
                    // The decoded image is taken into a WriteableBitmap before the stream is
                    // disposed on the next lines.
                    contact.Photo = new WriteableBitmap(bmp);
                    data.Dispose();
                    data.Close();
                }
                bmp = null;
                contact.DisplayName = c.DisplayName;
                // Joins title, first, middle and last name with single spaces; missing parts leave
                // no extra spaces, e.g. only "Ann" and "Lee" give "Ann Lee".
                var s = new StringBuilder();
                s.Append(c.CompleteName.Title);
                s.Append(" ");
                s.Append(c.CompleteName.FirstName);
                s.Append(" ");
                s.Append(c.CompleteName.MiddleName);
                s.Append(" ");
                s.Append(c.CompleteName.LastName);
                contact.FullName = String.Join(" ", s.ToString().Split(' ', StringSplitOptions.RemoveEmptyEntries));
                s = null;
                contact.Title = c.CompleteName.Title;

                contact.FirstName = c.CompleteName.FirstName;
                contact.LastName = c.CompleteName.LastName;
                // Account names are joined with ", ", e.g. accounts A and B give "A, B, ", and the
                // check below cuts the trailing separator to leave "A, B".
                foreach (Microsoft.Phone.UserData.Account a in c.Accounts)
                {
                    contact.AccountName += a.Name + ", ";
                }
                if (contact.AccountName.EndsWith(", "))
                {
                    contact.AccountName = contact.AccountName.Substring(0, contact.AccountName.Length - 2);
                }
                // Each pass overwrites Org, so only the last company is kept.
                foreach (ContactCompanyInformation comp in c.Companies)
                {
                    contact.Org = comp.CompanyName;
                }
                // One slot per kind: a later address of the same kind overwrites an earlier one,
                // and a kind without a case is skipped.
                foreach (ContactAddress address in c.Addresses)
                {
                    switch (address.Kind)
                    {
                        case AddressKind.Home: contact.HomeAddress = address.PhysicalAddress; break;
                        case AddressKind.Work: contact.WorkAddress = address.PhysicalAddress; break;
                        case AddressKind.Other:
                            contact.OtherAddress = address.PhysicalAddress;
                            break;
                    }
                }

                // Same last-one-wins rule per kind for email addresses.
                foreach (ContactEmailAddress email in c.EmailAddresses)
                {
                    switch (email.Kind)
                    {
                        case EmailAddressKind.Other: contact.EmailOther = email.EmailAddress; break;
                        case EmailAddressKind.Personal: contact.EmailPersonal = email.EmailAddress; break;
                        case EmailAddressKind.Work: contact.EmailWork = email.EmailAddress; break;
                    }
                }
                // Same last-one-wins rule per kind for phone numbers.
                foreach (ContactPhoneNumber phoneNum in c.PhoneNumbers)
                {
                    switch (phoneNum.Kind)
                    {
                        case PhoneNumberKind.Company: contact.TelephoneCompany = phoneNum.PhoneNumber; break;
                        case PhoneNumberKind.Home: contact.TelephoneHome = phoneNum.PhoneNumber; break;
                        case PhoneNumberKind.Mobile: contact.TelephoneMobile = phoneNum.PhoneNumber; break;
                        case PhoneNumberKind.HomeFax: contact.TelephoneHomeFax = phoneNum.PhoneNumber; break;
                        case PhoneNumberKind.Pager: contact.TelephonePager = phoneNum.PhoneNumber; break;
                        case PhoneNumberKind.Work: contact.TelephoneWork = phoneNum.PhoneNumber; break;
                        case PhoneNumberKind.WorkFax: contact.TelephoneWorkFax = phoneNum.PhoneNumber; break;
                    }
                }

                // Each pass overwrites Website, so only the last website is kept.
                foreach (string s1 in c.Websites)
                {
                    contact.Website = s1;
                }


                this.SearchContacts.Add(contact);
            }

            // The grouped collection is rebuilt once, from the full result list, after all results
            // are added, so the grouped list changes in one step rather than once per contact.
            GroupedSearchContacts = CollectionHelpers.CreateGroupedOC<Contact>(SearchContacts);
            this.RaisePropertyChanged("GroupedSearchContacts");
        }


        #endregion
        /// <summary>
        /// Starts loading every phone contact; the list fills later, in contacts_SearchCompleted.
        /// </summary>
        public void GetAllContacts()
        {
            // Writing the field directly raises no Contacts notification; clearing an existing
            // list keeps its instance, so bindings stay attached and a repeat call starts from an
            // empty list.
            if (contacts == null)
            {
                contacts = new ObservableCollection<Contact>();
            }
            else
            {
                contacts.Clear();
            }
            // An empty query with FilterKind.None asks the store for all contacts.
            UserDataContacts.SearchAsync(String.Empty, FilterKind.None, null);
        }

        /// <summary>
        /// Fallback picture: the packaged Images/contactthumbnail.png, returned as a stream that
        /// the caller disposes.
        /// </summary>
        private Stream LoadLocalImageFile()
        {

            StreamResourceInfo MyStream = Application.GetResourceStream(new Uri("Images/contactthumbnail.png", UriKind.Relative));
            return MyStream.Stream;
        }


        /// <summary>
        /// Runs when the GetAllContacts search finishes; it does the same conversion as the search
        /// handler but fills Contacts and GroupedContacts.
        /// </summary>
        void contacts_SearchCompleted(object sender, ContactsSearchEventArgs e)
        {
            foreach (Microsoft.Phone.UserData.Contact c in e.Results)
            {
                Contact contact = new Contact();
                BitmapImage bmp = new BitmapImage();
                var data = c.GetPicture();
                if (data == null)
                {
                    data = LoadLocalImageFile();
                }
                if (data != null)
                {
                    bmp.SetSource(data);
                    contact.Photo = new WriteableBitmap(bmp);
                    data.Dispose();
                    data.Close();
                }
                bmp = null;
                contact.DisplayName = c.DisplayName;
                // Gaps between name parts collapse here too: title "Dr", first "Ann", no middle
                // name and last "Lee" give "Dr Ann  Lee" before the split, and dropping empty
                // entries leaves "Dr Ann Lee".
                var s = new StringBuilder();
                s.Append(c.CompleteName.Title);
                s.Append(" ");
                s.Append(c.CompleteName.FirstName);
                s.Append(" ");
                s.Append(c.CompleteName.MiddleName);
                s.Append(" ");
                s.Append(c.CompleteName.LastName);
                contact.FullName = String.Join(" ", s.ToString().Split(' ', StringSplitOptions.RemoveEmptyEntries));
                s = null;
                contact.Title = c.CompleteName.Title;

                contact.FirstName = c.CompleteName.FirstName;
                contact.LastName = c.CompleteName.LastName;
                foreach (Microsoft.Phone.UserData.Account a in c.Accounts)
                {
                    contact.AccountName += a.Name + ", ";
                }
                if (contact.AccountName.EndsWith(", "))
                {
                    contact.AccountName = contact.AccountName.Substring(0, contact.AccountName.Length - 2);
                }
                foreach (ContactCompanyInformation comp in c.Companies)
                {
                    contact.Org = comp.CompanyName;
                }
                foreach (ContactAddress address in c.Addresses)
                {
                    switch (address.Kind)
                    {
                        case AddressKind.Home: contact.HomeAddress = address.PhysicalAddress; break;
                        case AddressKind.Work: contact.WorkAddress = address.PhysicalAddress; break;
                        case AddressKind.Other:
                            contact.OtherAddress = address.PhysicalAddress;
                            break;
                    }
                }

                foreach (ContactEmailAddress email in c.EmailAddresses)
                {
                    switch (email.Kind)
                    {
                        case EmailAddressKind.Other: contact.EmailOther = email.EmailAddress; break;
                        case EmailAddressKind.Personal: contact.EmailPersonal = email.EmailAddress; break;
                        case EmailAddressKind.Work: contact.EmailWork = email.EmailAddress; break;
                    }
                }
                foreach (ContactPhoneNumber phoneNum in c.PhoneNumbers)
                {
                    switch (phoneNum.Kind)
                    {
                        case PhoneNumberKind.Company: contact.TelephoneCompany = phoneNum.PhoneNumber; break;
                        case PhoneNumberKind.Home: contact.TelephoneHome = phoneNum.PhoneNumber; break;
                        case PhoneNumberKind.Mobile: contact.TelephoneMobile = phoneNum.PhoneNumber; break;
                        case PhoneNumberKind.HomeFax: contact.TelephoneHomeFax = phoneNum.PhoneNumber; break;
                        case PhoneNumberKind.Pager: contact.TelephonePager = phoneNum.PhoneNumber; break;
                        case PhoneNumberKind.Work: contact.TelephoneWork = phoneNum.PhoneNumber; break;
                        case PhoneNumberKind.WorkFax: contact.TelephoneWorkFax = phoneNum.PhoneNumber; break;
                    }
                }

                foreach (string s1 in c.Websites)
                {
                    contact.Website = s1;
                }


                this.Contacts.Add(contact);
            }

            GroupedContacts = CollectionHelpers.CreateGroupedOC<Contact>(Contacts);
            this.RaisePropertyChanged("GroupedContacts");
        }

        /// <summary>
        /// Starts a search whose results land in SearchContacts through
        /// SearchUserDataContacts_SearchCompleted; earlier results are cleared first.
        /// </summary>
        public void GetContacts(String search)
        {
            if (searchContacts == null)
            {
                searchContacts = new ObservableCollection<Contact>();
            }
            else
            {
                searchContacts.Clear();
            }

            // Null or empty text lists every contact; otherwise the lowercased text is passed to
            // the store as a display-name filter.
            if (String.IsNullOrEmpty(search))

            {
                SearchUserDataContacts.SearchAsync(String.Empty, FilterKind.None, null);
            }
            else
            {
                SearchUserDataContacts.SearchAsync(search.ToLower(), FilterKind.DisplayName, null);
            }
        }

        /// <summary>
        /// Acts as a toggle: when a code already exists, this call clears it through QRCode.
        /// </summary>
        public void CreateQRCode(Contact contact)
        {
            string code="";
            if (qrCode != null)
            {
                QRCode = null;
                return;
            }
            // vCard wins when both settings are on; with neither on, code stays empty and no
            // bitmap is made.
            if (Settings.Instance.Application.VCard)
            {
                 code = contact.ToVCard();
            }
            else if (Settings.Instance.Application.MeCard)
            {
                 code =contact.ToMeCard();
            }

            if (code != "")
            {
                // The out argument writes the field directly and bypasses the QRCode setter, so
                // the change is announced by hand on the next line.
                Barcode.CreateQRCode(out qrCode, code, 400, 400);
                this.RaisePropertyChanged("QRCode");
            }
        }

        #region Public Methods

        public void SaveState()
        {

        }

        public void LoadState()
        {

        }

        #endregion


        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// Copies the delegate to a local first, so a handler removed between the null check and
        /// the call cannot leave it null.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
