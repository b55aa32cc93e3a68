/*
 * Edits the two QR format switches: the check boxes are filled from the shared Settings on
 * arrival, then written back and saved to isolated storage on leaving, so a change is stored only
 * once the page is left.
 */
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using ContactQR.Model;

namespace ContactQR.Views
{
    public partial class SettingsPage : PhoneApplicationPage
    {
        public SettingsPage()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            ApplicationSettings settings = Settings.Instance.Application;
            VCard.IsChecked = settings.VCard;
            MeCard.IsChecked = settings.MeCard;
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            // A null, indeterminate IsChecked counts as off.
            Settings.Instance.Application.VCard = VCard.IsChecked == true;
            Settings.Instance.Application.MeCard = MeCard.IsChecked == true;
            Settings.Instance.Save();
        }
    }
}
