// Stand-in for the phone, not the real device: it creates ContactQR.App, opens the manifest's
// DefaultTask page in its root frame and prints what the page shows (address book: PHONE_CONTACTS).
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;
using Microsoft.Phone.Controls;

ContactQR.App app = new ContactQR.App();
XDocument manifest = XDocument.Load(AppContext.BaseDirectory + "Properties/WMAppManifest.xml");
app.RootFrame.Navigate(new Uri("/" + manifest.Descendants("DefaultTask").Single().Attribute("NavigationPage").Value, UriKind.Relative));

// The page's named elements, in the order the page declares them.
object page = app.RootFrame.Content;
foreach (FieldInfo field in page.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
{
    switch (field.GetValue(page))
    {
        case TextBlock block:
            Console.WriteLine(field.Name + ": " + block.Text);
            break;
        case LongListSelector list:
            foreach (IEnumerable group in list.ItemsSource)
            {
                Console.WriteLine(group + ": " + String.Join(", ", group.Cast<object>()));
            }
            break;
    }
}
