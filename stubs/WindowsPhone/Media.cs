// Stand-in for the Windows Phone runtime, not the real SDK: bitmaps that know their size and
// pixels, with no decoding or rendering.
using System.Buffers.Binary;
using System.IO;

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
        /// <summary>
        /// Takes the size from the PNG's header: width and height, big-endian, at bytes 16 and 20.
        /// </summary>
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
