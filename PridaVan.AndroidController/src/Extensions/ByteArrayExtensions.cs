/*
 * Decodes image bytes into a Bitmap, returning null for a null or empty buffer.
 */
using Android.Graphics;

namespace PridaVan.AndroidController.Extensions
{
    /// <summary>
    /// Extensions for <see cref="byte[]"/>
    /// </summary>
    public static class ByteArrayExtensions
    {
        /// <summary>
        /// Converts real byte[] content to a Native <see cref="Bitmap"/>
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static Bitmap ConvertToBitmap(this byte[] buffer)
        {
            if (buffer == null || buffer.Length == 0)
            {
                return null;
            }
            // BitmapFactory also returns null when the bytes cannot be decoded, so callers have to
            // handle null in either case.
            return BitmapFactory.DecodeByteArray(buffer, 0, buffer.Length);
        }
    }
}
