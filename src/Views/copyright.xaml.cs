/*
 * Code-behind for a page that only loads its own XAML.
 */
using Microsoft.Phone.Controls;

namespace ContactQR.Views
{
    public partial class CopyrightPage : PhoneApplicationPage
    {
        public CopyrightPage()
        {
            InitializeComponent();
        }
    }
}
