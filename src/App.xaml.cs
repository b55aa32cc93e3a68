using System.Windows;
using Microsoft.Phone.Controls;

namespace ContactQR
{
    public partial class App : Application
    {
        /// <summary>
        /// The frame that hosts the app's pages; the phone opens the manifest's first page in it.
        /// </summary>
        public PhoneApplicationFrame RootFrame { get; private set; }

        public App()
        {
            InitializeComponent();

            RootFrame = new PhoneApplicationFrame();
            RootVisual = RootFrame;
        }
    }
}
