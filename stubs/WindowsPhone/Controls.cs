// Stand-in for the Windows Phone runtime, not the real SDK: the controls ContactQR's pages name,
// keeping their state and events, and bitmaps that know their size and pixels; no rendering.
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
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

        // Setting another text raises TextChanged, as typing does.
        public string Text
        {
            get => text;
            set { if (text != value) { text = value; TextChanged?.Invoke(this, new TextChangedEventArgs()); } }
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
        public List<object> Items { get; } = new();
        public ItemContainerGenerator ItemContainerGenerator { get; } = new();
    }

    public class ItemContainerGenerator
    {
        // Nothing is rendered, so no item has a realized container.
        public object ContainerFromIndex(int index) => null;
    }
}

namespace System.Windows.Media
{
    public class ImageSource { }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapSource : ImageSource
    {
        public int PixelWidth { get; protected set; }
        public int PixelHeight { get; protected set; }
    }

    public class BitmapImage : BitmapSource
    {
        // Takes the size from the PNG's header: width and height, big-endian, at bytes 16 and 20.
        public void SetSource(Stream streamSource)
        {
            byte[] header = new byte[24];
            streamSource.ReadExactly(header);
            PixelWidth = BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(16));
            PixelHeight = BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(20));
        }
    }

    public class WriteableBitmap : BitmapSource
    {
        public WriteableBitmap(int pixelWidth, int pixelHeight)
        {
            PixelWidth = pixelWidth;
            PixelHeight = pixelHeight;
            Pixels = new int[pixelWidth * pixelHeight];
        }

        public WriteableBitmap(BitmapSource source) : this(source.PixelWidth, source.PixelHeight) { }
        public int[] Pixels { get; }
    }
}
