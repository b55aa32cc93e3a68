/*
 * Drives the app for the tests. Start writes a fixed address book as JSON next to the test
 * binaries, points PHONE_CONTACTS at it, resets the shared settings and QR code, builds a new App
 * and navigates it to the DefaultTask page named in the manifest. Element, Tap and Groups all work
 * on whatever page RootFrame shows at that moment, so callers must fetch elements after navigating
 * and before going back.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ContactQR.Model;
using ContactQR.ViewModel;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Xunit;

// The tests share the app's singletons and PHONE_CONTACTS.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ContactQR.Tests
{
    internal static class Phone
    {
        // Ann has a picture and fields of each kind, some with ';' and ','; Zoe has no picture or accounts.
        private const string AddressBook = """
[
  { "DisplayName": "Ann Lee", "Picture": "photo.png", "CompleteName": { "FirstName": "Ann", "LastName": "Lee" },
    "Accounts": [ { "Name": "Outlook" }, { "Name": "Google" } ], "Companies": [ { "CompanyName": "Old" }, { "CompanyName": "Lee; Smith" } ],
    "PhoneNumbers": [ { "Kind": "Mobile", "PhoneNumber": "555 0101" }, { "Kind": "WorkFax", "PhoneNumber": "555 0102" } ],
    "EmailAddresses": [ { "Kind": "Personal", "EmailAddress": "a@home.example" }, { "Kind": "Work", "EmailAddress": "a@work.example" } ],
    "Addresses": [ { "Kind": "Home", "PhysicalAddress": { "AddressLine1": "1 Main St, Apt 2", "City": "Springfield" } } ],
    "Websites": [ "http://lee.example" ] },
  { "DisplayName": "bob Brown", "CompleteName": { "Title": "Dr.", "FirstName": "Bob", "MiddleName": "J.", "LastName": "Brown" } },
  { "DisplayName": "Alice Adams" }, { "DisplayName": "42 Club" }, { "DisplayName": "Zoe" }
]
""";

        // Plays the phone, as on a fresh start, with the address book: the manifest's first page.
        internal static App Start()
        {
            string file = AppContext.BaseDirectory + "contacts.json";
            File.WriteAllText(file, AddressBook);
            Environment.SetEnvironmentVariable("PHONE_CONTACTS", file);
            // Both singletons outlive each App, so they are reset before it is built to drop the
            // previous test's settings and code.
            Settings.Instance.Application = new ApplicationSettings();
            AddressBookContacts.Instance.QRCode = null;
            App app = new App();
            XDocument manifest = XDocument.Load(AppContext.BaseDirectory + "Properties/WMAppManifest.xml");
            // Single throws unless the manifest has exactly one DefaultTask; the leading "/" makes
            // its page path relative to the app's root.
            app.RootFrame.Navigate(new Uri("/" + manifest.Descendants("DefaultTask").Single().Attribute("NavigationPage").Value, UriKind.Relative));
            return app;
        }

        internal static T Element<T>(App app, string name)
        {
            // A wrong name gives null, which casts to a reference type as null rather than
            // throwing.
            return (T)((PhoneApplicationPage)app.RootFrame.Content).FindName(name);
        }

        // Taps the application bar's button or menu item of that text.
        internal static void Tap(App app, string text)
        {
            ApplicationBar bar = ((PhoneApplicationPage)app.RootFrame.Content).ApplicationBar;
            // Buttons and menu items are searched together, and Single throws unless exactly one
            // has that text.
            bar.Buttons.Concat(bar.MenuItems).Single(item => item.Text == text).Tap();
        }

        internal static string[] Groups(LongListSelector list)
        {
            // Each group prints as its key and each item as its name, giving entries such as "a:
            // Alice Adams, Ann Lee".
            return list.ItemsSource.Cast<IEnumerable>().Select(g => g + ": " + string.Join(", ", g.Cast<object>())).ToArray();
        }
    }
}
