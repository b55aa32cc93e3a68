/*
 * Shows the address book list and serves as the entry page for search, settings and information
 * pages. Its data context is the shared AddressBookContacts instance, and contact loading starts
 * when the page loads. Tapping a contact stores it as that instance's selected contact before
 * moving to the contact page. The group jump-list handlers animate the group tiles, and closing
 * waits until every tile's swivel has finished.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using ContactQR.ViewModel;
using ContactQR.Model;
using System;

namespace ContactQR.Views
{
    public partial class Main : PhoneApplicationPage
    {
        /// <summary>
        /// Search button on the application bar; it opens the search page.
        /// </summary>
        private ApplicationBarIconButton Search;

        public Main()
        {
            InitializeComponent();
            
            // Set the data context of the page to the address book contacts
            DataContext = AddressBookContacts.Instance;
            
            // The application bar is built in code rather than XAML; the menu items appear in the
            // order they are added: settings, help, privacy, about, copyright.
            ApplicationBar = new ApplicationBar();

            ApplicationBar.Mode = ApplicationBarMode.Default;
            ApplicationBar.Opacity = 1.0;
            Search = new ApplicationBarIconButton();
            Search.IconUri = new Uri("/Images/search.png", UriKind.Relative);
            Search.Text = "search";
            Search.Click += new EventHandler(Search_Click);
            ApplicationBar.Buttons.Add(Search);
            ApplicationBarMenuItem item_settings = new ApplicationBarMenuItem();
            item_settings.Text = "settings";
            item_settings.IsEnabled = true;
            item_settings.Click += new EventHandler(Settings_Click);
            ApplicationBar.MenuItems.Add(item_settings);
            ApplicationBarMenuItem item_help = new ApplicationBarMenuItem();
            item_help.Text = "help";
            item_help.IsEnabled = true;
            item_help.Click += new EventHandler(Help_Click);
            ApplicationBar.MenuItems.Add(item_help);
            ApplicationBarMenuItem item_privacy = new ApplicationBarMenuItem();
            item_privacy.Text = "privacy";
            item_privacy.IsEnabled = true;
            item_privacy.Click += new EventHandler(Privacy_Click);
            ApplicationBar.MenuItems.Add(item_privacy);
            ApplicationBarMenuItem item_about = new ApplicationBarMenuItem();
            item_about.Text = "about";
            item_about.IsEnabled = true;
            item_about.Click += new EventHandler(About_Click);
            ApplicationBar.MenuItems.Add(item_about);
            ApplicationBarMenuItem item_copyright = new ApplicationBarMenuItem();
            item_copyright.Text = "copyright";
            item_copyright.IsEnabled = true;
            item_copyright.Click += new EventHandler(Copyright_Click);
            ApplicationBar.MenuItems.Add(item_copyright);


            // Contacts are requested on Loaded rather than in the constructor; each Loaded event
            // reloads them, and GetAllContacts clears the old items first.
            this.Loaded += new RoutedEventHandler(Main_Loaded);
        }

        private void Main_Loaded(object sender, RoutedEventArgs e)
        {
            AddressBookContacts.Instance.GetAllContacts();
        }

        private void Copyright_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/copyright.xaml", UriKind.Relative));
        }

        private void Privacy_Click(object sender, EventArgs e)
        {

            NavigationService.Navigate(new Uri("/Views/privacy.xaml", UriKind.Relative));
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
        }

        private void Search_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/search.xaml", UriKind.Relative));
        }

        private void About_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/about.xaml", UriKind.Relative));
        }

        private void Help_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/help.xaml", UriKind.Relative));
        }

        private void Settings_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/settings.xaml", UriKind.Relative));
        }

        private void Contacts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null selection or a non-Contact item does nothing; otherwise SelectedContact is
            // assigned before navigating, so the shared instance already holds the choice when the
            // contact page opens.
            Contact c = Contacts.SelectedItem as Contact;
            if (c != null)
            {
                AddressBookContacts.Instance.SelectedContact = c;
                NavigationService.Navigate(new Uri("/Views/Contact.xaml", UriKind.Relative));
            }
        }

        private void Contacts_GroupViewClosing(object sender, GroupViewClosingEventArgs e)
        {
            // The close is cancelled here and performed later by hand, once every swivel has
            // completed.
            e.Cancel = true;   // cancelling the closed event until the animation finishes

            // Use the SwivelTransition
            SwivelTransition transition = new SwivelTransition();
            ItemContainerGenerator generator = e.ItemsControl.ItemContainerGenerator;
            // A counter shared by all completion delegates; when it reaches itemCount, e.g. on the
            // 26th of 26 tiles, that delegate closes the view and scrolls to the chosen group.
            int animationFinished = 0;
            int itemCount = e.ItemsControl.Items.Count;

            for (int i = 0; i < itemCount; i++)
            {
                UIElement element = generator.ContainerFromIndex(i) as UIElement;
                ITransition t = transition.GetTransition(element);
                t.Completed += delegate
                {
                    if (++animationFinished == itemCount)
                    {
                        Contacts.CloseGroupView();
                        Contacts.ScrollToGroup(e.SelectedGroup);
                    }
                };
                t.Begin();
            }
        }

        private void Contacts_GroupViewOpened(object sender, GroupViewOpenedEventArgs e)
        {
            // Plays a turnstile-in animation on each group tile as the view opens; unlike closing,
            // nothing waits for these animations to end.
            ItemContainerGenerator generator = e.ItemsControl.ItemContainerGenerator;

            TurnstileTransition turnstile = new TurnstileTransition();
            turnstile.Mode = TurnstileTransitionMode.BackwardIn;
            int itemCount = e.ItemsControl.Items.Count;
            for (int i = 0; i < itemCount; i++)
            {
                UIElement element = generator.ContainerFromIndex(i) as UIElement;
                ITransition t = turnstile.GetTransition(element);
                t.Begin();
            }
        }
    }
}
