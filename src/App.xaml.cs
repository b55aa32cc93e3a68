using System.Windows;
using Microsoft.Phone.Controls;

namespace ContactQR
{
    public partial class App : Application
    {
        /// <summary>The phone opens the manifest's first page in this frame.</summary>
        public PhoneApplicationFrame RootFrame { get; private set; }

        public App()
        {
            InitializeComponent();

            RootFrame = new PhoneApplicationFrame();
            RootVisual = RootFrame;
        }
    }
}
