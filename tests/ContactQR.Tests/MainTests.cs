using System.Linq;
using ContactQR.Helpers;
using ContactQR.Model;
using ContactQR.ViewModel;
using ContactQR.Views;
using Microsoft.Phone.Controls;
using Xunit;

namespace ContactQR.Tests
{
    public class MainTests
    {
        [Fact]
        public void MainListsEveryContactGroupedByLetterWithPhotoOrThumbnail()
        {
            App app = Phone.Start(Phone.AddressBook);

            Assert.IsType<Main>(app.RootFrame.Content);
            GroupedOC<Contact>[] groups = Phone.Element<LongListSelector>(app, "Contacts").ItemsSource.Cast<GroupedOC<Contact>>().ToArray();
            Assert.Equal(new[] { "#: 42 Club", "a: Alice Adams, Ann Lee", "b: bob Brown", "z: Zoe" }, groups.Select(g => g + ": " + string.Join(", ", g)));
            Assert.Equal(new[] { 40, 62 }, new[] { groups[1][1].Photo.PixelWidth, groups[3][0].Photo.PixelWidth });
        }

        [Fact]
        public void ContactFieldsComeOverAsMapped()
        {
            Phone.Start(Phone.AddressBook);

            Contact[] contacts = AddressBookContacts.Instance.Contacts.ToArray();
            Contact ann = contacts[0];
            Assert.Equal(new[] { "Outlook, Google", "Lee; Smith", "555 0101", "555 0102", "a@home.example", "a@work.example", "Springfield", "http://lee.example" },
                new[] { ann.AccountName, ann.Org, ann.TelephoneMobile, ann.TelephoneWorkFax, ann.EmailPersonal, ann.EmailWork, ann.HomeAddress.City, ann.Website });
            Assert.Equal(new[] { "Ann Lee", "Dr. Bob J. Brown", "" }, new[] { ann.FullName, contacts[1].FullName, contacts[4].AccountName });
        }

        [Fact]
        public void PickingAGroupInTheGroupViewClosesItAndScrollsToTheGroup()
        {
            App app = Phone.Start(Phone.AddressBook);
            LongListSelector list = Phone.Element<LongListSelector>(app, "Contacts");
            object b = list.ItemsSource.Cast<object>().ElementAt(2);

            list.DisplayGroupView();
            Assert.Equal(4, list.GroupView.Items.Count);
            list.TapGroup(b);

            Assert.Null(list.GroupView);
            Assert.Same(b, list.ScrolledToGroup);
        }
    }
}
