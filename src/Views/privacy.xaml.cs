/*
 * Code-behind for a page that only loads its own XAML.
 */
using Microsoft.Phone.Controls;

namespace ContactQR.Views
{
    public partial class PrivacyPage : PhoneApplicationPage
    {
        public PrivacyPage()
        {
            InitializeComponent();
        }
    }
}
