/*
 * Exercises the app end to end through the Phone helper: each test starts a fresh App on the
 * manifest's first page, then sets selected items, checks boxes or taps application bar entries,
 * and checks the page shown, the grouped lists, the mapped contact fields and the QR code's text.
 * TapAndDecode is shared by the tests that read a code; it renders nothing itself but decodes the
 * bitmap the contact page holds, using ZXing. The tests rely on the address book Phone.Start
 * writes and on the AddressBookContacts and Settings singletons, which outlive each App.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using ContactQR.Helpers;
using ContactQR.Model;
using ContactQR.ViewModel;
using ContactQR.Views;
using Microsoft.Phone.Controls;
using Xunit;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace ContactQR.Tests
{
    public class AppTests
    {
        // Taps the contact on Main's list and gives the text of the contact page's QR code, or null.
        internal static string TapAndDecode(App app, string name)
        {
            LongListSelector list = Phone.Element<LongListSelector>(app, "Contacts");
            // Flattens every group to find the contact; Single throws unless exactly one
            // DisplayName matches, so names in the address book must stay unique.
            list.SelectedItem = list.ItemsSource.Cast<GroupedOC<Contact>>().SelectMany(g => g).Single(c => c.DisplayName == name);
            // Setting SelectedItem is expected to have navigated to the contact page already, with
            // no wait.
            Assert.IsType<ContactPage>(app.RootFrame.Content);
            Assert.Equal(name, Phone.Element<TextBlock>(app, "PageTitle").Text);
            WriteableBitmap code = (WriteableBitmap)Phone.Element<Image>(app, "QRCode").Source;
            // A null source means no code was made, as when both code kinds are switched off.
            if (code == null)
            {
                return null;
            }
            Assert.Equal(new[] { 400, 400 }, new[] { code.PixelWidth, code.PixelHeight });
            // Casting each int pixel to byte keeps its lowest byte, the blue channel; for a black
            // and white code that equals gray, e.g. 0xFF000000 gives 0 and 0xFFFFFFFF gives 255.
            byte[] gray = code.Pixels.Select(p => (byte)p).ToArray();
            // Gray8 takes one byte per pixel, so the array must hold 400 × 400 = 160000 bytes.
            LuminanceSource source = new RGBLuminanceSource(gray, 400, 400, RGBLuminanceSource.BitmapFormat.Gray8);
            return new QRCodeReader().decode(new BinaryBitmap(new HybridBinarizer(source))).Text;
        }

        [Fact]
        public void MainListsEveryContactGroupedByLetterWithPhotoOrThumbnail()
        {
            App app = Phone.Start();

            Assert.IsType<Main>(app.RootFrame.Content);
            LongListSelector list = Phone.Element<LongListSelector>(app, "Contacts");
            // Names starting with a digit fall under "#", case is ignored when grouping ("bob
            // Brown" sits under "b"), and names are sorted within a group.
            Assert.Equal(new[] { "#: 42 Club", "a: Alice Adams, Ann Lee", "b: bob Brown", "z: Zoe" }, Phone.Groups(list));
            Contact[] contacts = AddressBookContacts.Instance.Contacts.ToArray();
            // Contacts keep the address book's order; Zoe has no picture, so the 62-pixel width
            // checks the thumbnail shown in its place.
            Assert.Equal(new[] { 40, 62 }, new[] { contacts[0].Photo.PixelWidth, contacts[4].Photo.PixelWidth });
        }

        [Fact]
        public void ContactFieldsComeOverAsMapped()
        {
            Phone.Start();

            Contact[] contacts = AddressBookContacts.Instance.Contacts.ToArray();
            Contact ann = contacts[0];
            // Ann has two companies and Org takes the last one; her two accounts are joined with
            // ", ".
            Assert.Equal(new[] { "Outlook, Google", "Lee; Smith", "555 0101", "555 0102", "a@home.example", "a@work.example", "Springfield", "http://lee.example" },
                new[] { ann.AccountName, ann.Org, ann.TelephoneMobile, ann.TelephoneWorkFax, ann.EmailPersonal, ann.EmailWork, ann.HomeAddress.City, ann.Website });
            // FullName joins the title, first, middle and last names with spaces; a contact with
            // no accounts gives an empty AccountName, not null.
            Assert.Equal(new[] { "Ann Lee", "Dr. Bob J. Brown", "" }, new[] { ann.FullName, contacts[1].FullName, contacts[4].AccountName });
        }

        [Fact]
        public void PickingAGroupInTheGroupViewClosesItAndScrollsToTheGroup()
        {
            App app = Phone.Start();
            LongListSelector list = Phone.Element<LongListSelector>(app, "Contacts");
            // Index 2 is the "b" group, after "#" and "a".
            object b = list.ItemsSource.Cast<object>().ElementAt(2);

            list.DisplayGroupView();
            Assert.Equal(4, list.GroupView.Items.Count);
            list.TapGroup(b);

            Assert.Null(list.GroupView);
            Assert.Same(b, list.ScrolledToGroup);
        }

        [Fact]
        public void TappingAContactShowsItsVCardAndGoingBackClearsIt()
        {
            App app = Phone.Start();

            // Text values escape ';' and ',' with a backslash ("Lee\; Smith", "1 Main St\, Apt
            // 2"), lines end in CRLF and no CRLF follows END:VCARD.
            Assert.Equal("BEGIN:VCARD\r\nVERSION:3.0\r\nN:Lee;Ann;;\r\nFN:Ann Lee\r\nORG:Lee\\; Smith\r\nTEL;TYPE=CELL:555 0101\r\nTEL;TYPE=WORK,FAX:555 0102\r\n"
                + "EMAIL;TYPE=HOME:a@home.example\r\nEMAIL;TYPE=WORK:a@work.example\r\nADR;TYPE=HOME:;;1 Main St\\, Apt 2;Springfield;;;\r\nURL:http://lee.example\r\nEND:VCARD",
                TapAndDecode(app, "Ann Lee"));
            // Fetched before GoBack, since Element reads whichever page is current.
            Image code = Phone.Element<Image>(app, "QRCode");
            app.RootFrame.GoBack();

            Assert.Null(AddressBookContacts.Instance.QRCode);
            Assert.Null(code.Source);
        }

        [Fact]
        public void MeCardOnlyGivesAMeCardAndNeitherGivesNoCode()
        {
            App app = Phone.Start();
            // Set after Start, because Start resets the settings to their defaults.
            Settings.Instance.Application = new ApplicationSettings { VCard = false, MeCard = true };

            Assert.Equal("MECARD:N:Lee,Ann;TEL:555 0101;TEL:555 0102;EMAIL:a@home.example;EMAIL:a@work.example;ADR:,,1 Main St\\, Apt 2,Springfield,,,;URL:http\\://lee.example;;",
                TapAndDecode(app, "Ann Lee"));
            app.RootFrame.GoBack();
            // Changes the current settings object in place, leaving neither code kind on.
            Settings.Instance.Application.MeCard = false;

            Assert.Null(TapAndDecode(app, "Zoe"));
        }

        [Fact]
        public void SearchListsTheContactsWithAWordStartingWithTheQueryAndOpensTheTappedOne()
        {
            App app = Phone.Start();
            Phone.Tap(app, "search");
            TextBox query = Phone.Element<TextBox>(app, "Query");
            LongListSelector list = Phone.Element<LongListSelector>(app, "Contacts");

            // Upper-case "LE" still finds "Lee", so matching ignores case.
            query.Text = "LE";
            Assert.Equal(new[] { "a: Ann Lee" }, Phone.Groups(list));
            query.Text = "";
            Assert.Equal(5, AddressBookContacts.Instance.SearchContacts.Count);
            // With an empty query all five contacts are listed in address book order, so index 0
            // is Ann rather than "42 Club".
            list.SelectedItem = AddressBookContacts.Instance.SearchContacts[0];

            Assert.IsType<ContactPage>(app.RootFrame.Content);
            Assert.Equal("Ann Lee", AddressBookContacts.Instance.SelectedContact.FullName);
        }

        [Fact]
        public void SettingsChosenOnTheSettingsPageSetTheCodeAndAreSaved()
        {
            App app = Phone.Start();
            // Saves the defaults first, so the stored settings read at the end can only hold what
            // the page wrote.
            Settings.Instance.Save();
            Phone.Tap(app, "settings");
            CheckBox vCard = Phone.Element<CheckBox>(app, "VCard"), meCard = Phone.Element<CheckBox>(app, "MeCard");
            Assert.Equal(new bool?[] { true, false }, new[] { vCard.IsChecked, meCard.IsChecked });

            vCard.IsChecked = false;
            meCard.IsChecked = true;
            // The page's choices must be in place once it is left, as the code and the saved
            // settings are checked afterwards.
            app.RootFrame.GoBack();

            Assert.StartsWith("MECARD:N:Lee,Ann;", TapAndDecode(app, "Ann Lee"));
            Assert.Equal(new[] { false, true }, new[] { Settings.Load().Application.VCard, Settings.Load().Application.MeCard });
        }

        [Fact]
        public void MenuItemsOpenTheirTextPages()
        {
            App app = Phone.Start();
            foreach (string page in new[] { "Help", "Privacy", "About", "Copyright" })
            {
                Phone.Tap(app, page.ToLower());
                // Each menu text is the page name lower-cased; the page type and its TextBlock are
                // named from it.
                Assert.Equal(page + "Page", app.RootFrame.Content.GetType().Name);
                Assert.NotEmpty(Phone.Element<TextBlock>(app, page + "Text").Text);
                app.RootFrame.GoBack();
            }
        }
    }
}
