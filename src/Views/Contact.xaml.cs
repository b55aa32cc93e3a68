using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using ContactQR.ViewModel;

namespace ContactQR.Views
{
    /// <summary>
    /// Shows the selected contact's QR code; named apart from the model's Contact.
    /// </summary>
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
            AddressBookContacts.Instance.CreateQRCode(AddressBookContacts.Instance.SelectedContact);
        }

        /// <summary>
        /// CreateQRCode toggles, so calling it again clears the code for the next contact.
        /// </summary>
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            AddressBookContacts.Instance.CreateQRCode(AddressBookContacts.Instance.SelectedContact);
        }
    }
}
