/*
 * Shows the selected contact's QR code: the page binds to the shared AddressBookContacts instance
 * and asks it to create the code when the page is entered and again when it is left.
 */
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using ContactQR.ViewModel;

namespace ContactQR.Views
{
    /// <summary>Named apart from the model's Contact.</summary>
    public partial class ContactPage : PhoneApplicationPage
    {
        public ContactPage()
        {
            InitializeComponent();
            DataContext = AddressBookContacts.Instance;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // SelectedContact is set by the search page before it navigates here.
            AddressBookContacts.Instance.CreateQRCode(AddressBookContacts.Instance.SelectedContact);
        }

        /// <summary>CreateQRCode toggles, so this second call clears the code.</summary>
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            AddressBookContacts.Instance.CreateQRCode(AddressBookContacts.Instance.SelectedContact);
        }
    }
}
