using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ContactQR.Model;
using Microsoft.Phone.Controls;
using Xunit;

// The tests share the app's singletons and PHONE_CONTACTS.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ContactQR.Tests
{
    /// <summary>
    /// Plays the phone's part: Ann has a picture and fields of each kind, some with ';' and ',';
    /// Zoe has neither a picture nor accounts.
    /// </summary>
    internal static class Phone
    {
        internal const string AddressBook = @"[
  { ""DisplayName"": ""Ann Lee"", ""Picture"": ""photo.png"", ""CompleteName"": { ""FirstName"": ""Ann"", ""LastName"": ""Lee"" },
    ""Accounts"": [ { ""Name"": ""Outlook"" }, { ""Name"": ""Google"" } ], ""Companies"": [ { ""CompanyName"": ""Old"" }, { ""CompanyName"": ""Lee; Smith"" } ],
    ""PhoneNumbers"": [ { ""Kind"": ""Mobile"", ""PhoneNumber"": ""555 0101"" }, { ""Kind"": ""WorkFax"", ""PhoneNumber"": ""555 0102"" } ],
    ""EmailAddresses"": [ { ""Kind"": ""Personal"", ""EmailAddress"": ""a@home.example"" }, { ""Kind"": ""Work"", ""EmailAddress"": ""a@work.example"" } ],
    ""Addresses"": [ { ""Kind"": ""Home"", ""PhysicalAddress"": { ""AddressLine1"": ""1 Main St, Apt 2"", ""City"": ""Springfield"" } } ],
    ""Websites"": [ ""http://lee.example"" ] },
  { ""DisplayName"": ""bob Brown"", ""CompleteName"": { ""Title"": ""Dr."", ""FirstName"": ""Bob"", ""MiddleName"": ""J."", ""LastName"": ""Brown"" } },
  { ""DisplayName"": ""Alice Adams"" }, { ""DisplayName"": ""42 Club"" }, { ""DisplayName"": ""Zoe"" }
]";

        /// <summary>
        /// Writes the address book, points PHONE_CONTACTS at it, sets the default settings, creates
        /// the app and opens the manifest's DefaultTask page in its root frame.
        /// </summary>
        internal static App Start(string addressBook)
        {
            string file = AppContext.BaseDirectory + "contacts.json";
            File.WriteAllText(file, addressBook);
            Environment.SetEnvironmentVariable("PHONE_CONTACTS", file);
            Settings.Instance.Application = new ApplicationSettings();
            App app = new App();
            XDocument manifest = XDocument.Load(AppContext.BaseDirectory + "Properties/WMAppManifest.xml");
            app.RootFrame.Navigate(new Uri("/" + manifest.Descendants("DefaultTask").Single().Attribute("NavigationPage").Value, UriKind.Relative));
            return app;
        }

        internal static T Element<T>(App app, string name)
        {
            return (T)((PhoneApplicationPage)app.RootFrame.Content).FindName(name);
        }
    }
}
