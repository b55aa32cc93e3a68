// Stand-in for the Windows Phone runtime, not the real SDK: the application, elements and XAML
// loading that ContactQR calls, with no layout or rendering.
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Resources;
using System.Xml.Linq;
using Microsoft.Phone.Controls;

namespace System.Windows
{
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
    public class RoutedEventArgs : EventArgs { }
    public class UIElement { }

    public class FrameworkElement : UIElement
    {
        private object dataContext;
        internal readonly Dictionary<string, object> Names = new();
        internal readonly List<Action<string>> Bindings = new();
        public event RoutedEventHandler Loaded;

        // The {Binding}s' source; they are refreshed on Loaded and on its PropertyChanged of their property.
        public object DataContext
        {
            get => dataContext;
            // Unlike the real element, setting a DataContext here does not refresh bindings at
            // once, and a replaced source stays subscribed; values appear only on Loaded or on a
            // later PropertyChanged.
            set { dataContext = value; if (value is INotifyPropertyChanged source) source.PropertyChanged += (sender, e) => UpdateBindings(e.PropertyName); }
        }

        public object FindName(string name) => Names.GetValueOrDefault(name);
        internal void UpdateBindings(string name = null) => Bindings.ForEach(binding => binding(name));

        internal void RaiseLoaded()
        {
            UpdateBindings();
            Loaded?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class Application
    {
        public Application() => Current = this;
        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }

        // A content file below the app's folder, or null.
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            string path = Path.Combine(AppContext.BaseDirectory, uriResource.OriginalString.TrimStart('/'));
            return File.Exists(path) ? new StreamResourceInfo(File.OpenRead(path)) : null;
        }

        // Applies the root's attributes of "/Assembly;component/path" to the component and creates
        // each x:Name'd element outside a template, by its namespace and name.
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string uri = resourceLocator.OriginalString;
            XElement root = Xaml.Read(component.GetType().Assembly, uri.Substring(uri.IndexOf(";component/") + 11));
            Xaml.Apply(component, component, root);
            // Only named elements outside templates are created, with no parent, children or
            // layout, while the real loader builds the whole element tree from the XAML.
            foreach (XElement e in root.Descendants().Where(d => d.Attribute(Xaml.X + "Name") != null && !d.Ancestors().Any(a => a.Name.LocalName == "DataTemplate")))
            {
                string ns = e.Name.NamespaceName.StartsWith("clr-namespace:") ? e.Name.NamespaceName.Substring(14).Split(';')[0] : "System.Windows.Controls";
                object element = Activator.CreateInstance(typeof(Xaml).Assembly.GetType(ns + "." + e.Name.LocalName, true));
                ((FrameworkElement)component).Names[(string)e.Attribute(Xaml.X + "Name")] = element;
                Xaml.Apply(component, element, e);
            }
        }
    }

    internal static class Xaml
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        // The XAML that the markup compile embedded in the app's assembly, by path ignoring case.
        internal static XElement Read(Assembly assembly, string path)
        {
            string name = assembly.GetManifestResourceNames().First(n => n.Equals(path.TrimStart('/'), StringComparison.OrdinalIgnoreCase));
            using Stream stream = assembly.GetManifestResourceStream(name);
            return XDocument.Load(stream).Root;
        }

        // Hooks events to the component's methods, binds {Binding Path} one way from the
        // component's DataContext, skips {StaticResource} and unknown properties, converts the rest.
        internal static void Apply(object component, object element, XElement e)
        {
            foreach (XAttribute a in e.Attributes().Where(at => at.Name.NamespaceName == String.Empty))
            {
                EventInfo handled = element.GetType().GetEvent(a.Name.LocalName);
                PropertyInfo property = element.GetType().GetProperty(a.Name.LocalName);
                if (handled != null)
                {
                    MethodInfo method = component.GetType().GetMethod(a.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    handled.AddEventHandler(element, method.CreateDelegate(handled.EventHandlerType, component));
                }
                else if (property != null && a.Value.StartsWith("{Binding "))
                {
                    FrameworkElement page = (FrameworkElement)component;
                    string[] path = a.Value.Substring(9).TrimEnd('}').Trim().Split('.');
                    // A path step that names no property throws here, while a failed real binding
                    // is silent and leaves the target unset.
                    page.Bindings.Add(name => { if (name == null || name == path[0]) property.SetValue(element, path.Aggregate(page.DataContext, (value, step) => value?.GetType().GetProperty(step).GetValue(value))); });
                }
                else if (property != null && !a.Value.StartsWith("{StaticResource"))
                {
                    property.SetValue(element, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(a.Value));
                }
            }
        }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public StreamResourceInfo(IO.Stream stream) => Stream = stream;
        public IO.Stream Stream { get; }
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs { }

    public class NavigationService
    {
        private readonly PhoneApplicationFrame frame;
        internal NavigationService(PhoneApplicationFrame frame) => this.frame = frame;
        public bool Navigate(Uri source) => frame.Navigate(source);
    }
}
