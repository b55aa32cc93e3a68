/*
 * Lets the user filter the address book and pick a contact. Each arrival on the page and each edit
 * of the query box asks the shared AddressBookContacts to search with the box's text. A picked
 * contact is stored as SelectedContact before the contact page opens.
 */
using System;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using ContactQR.Model;
using ContactQR.ViewModel;

namespace ContactQR.Views
{
    public partial class SearchPage : PhoneApplicationPage
    {
        public SearchPage()
        {
            InitializeComponent();
            DataContext = AddressBookContacts.Instance;
        }

        /// <summary>An empty box lists every contact.</summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            AddressBookContacts.Instance.GetContacts(Query.Text);
        }

        private void Query_TextChanged(object sender, TextChangedEventArgs e)
        {
            AddressBookContacts.Instance.GetContacts(Query.Text);
        }

        private void Contacts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Contact c = Contacts.SelectedItem as Contact;
            // A cleared selection gives null here, and that must not open the contact page.
            if (c != null)
            {
                AddressBookContacts.Instance.SelectedContact = c;
                NavigationService.Navigate(new Uri("/Views/Contact.xaml", UriKind.Relative));
            }
        }
    }
}
