// Stand-in for the Windows Phone runtime, not the real SDK: the controls ContactQR's pages name,
// keeping their state and events, with no layout or rendering.
using System.Collections.Generic;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class Grid : FrameworkElement { }
    public class StackPanel : FrameworkElement { }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class TextChangedEventArgs : RoutedEventArgs { }

    public class TextBox : FrameworkElement
    {
        private string text = String.Empty;
        public event EventHandler<TextChangedEventArgs> TextChanged;

        public string Text
        {
            get { return text; }
            set
            {
                if (text != value)
                {
                    text = value;
                    TextChanged?.Invoke(this, new TextChangedEventArgs());
                }
            }
        }
    }

    public class CheckBox : FrameworkElement
    {
        public bool? IsChecked { get; set; }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    public class SelectionChangedEventArgs : RoutedEventArgs { }

    public class ItemsControl : FrameworkElement
    {
        public List<object> Items { get; } = new List<object>();
        public ItemContainerGenerator ItemContainerGenerator { get; } = new ItemContainerGenerator();
    }

    public class ItemContainerGenerator
    {
        /// <summary>
        /// Nothing is rendered, so no item has a realized container.
        /// </summary>
        public object ContainerFromIndex(int index) => null;
    }
}
