/*
 * Turns text into a QR code bitmap: ZXing's QRCodeWriter yields a BitMatrix of the requested size,
 * and each of its cells is copied into a new WriteableBitmap, set cells as opaque black and unset
 * cells as opaque white.
 */
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace ContactQR.Graphics
{
    public static class Barcode
    {
        /// <summary>Encodes the text, as UTF-8, in a QR code of the given size: black modules on white.</summary>
        public static void CreateQRCode(out WriteableBitmap bitmap, string text, int width, int height)
        {
            Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>();
            hints[EncodeHintType.CHARACTER_SET] = "UTF-8";
            BitMatrix matrix = new QRCodeWriter().encode(text, BarcodeFormat.QR_CODE, width, height, hints);
            bitmap = new WriteableBitmap(width, height);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // Pixels are ARGB ints stored row by row, so (x, y) sits at y * width + x; in
                    // a bitmap 3 pixels wide, (1, 2) is index 7.
                    bitmap.Pixels[y * width + x] = matrix[x, y] ? unchecked((int)0xFF000000) : unchecked((int)0xFFFFFFFF);
                }
            }
        }
    }
}
