/*
 * Converts between Bitmap and bytes. Encoding writes JPEG at quality 80, which drops transparency.
 * Decoding returns null for a null or empty array, and BitmapFactory also returns null for data it
 * cannot decode.
 */
using Android.Graphics;
using System.IO;
using System.Linq;

namespace Meldabex.Droid.Phone.Helpers
{
    public static class BitmapHelper
    {
        public static byte[] ToByteArrayCompressed(this Bitmap bitmap)
        {
            byte[] array = null;
            using (var stream = new MemoryStream())
            {
                bitmap.Compress(Bitmap.CompressFormat.Jpeg, 80, stream);
                array = stream.ToArray();
            }
            return array;
        }

        public static Bitmap ToBitmap(this byte[] array)
        {
            if (array == null || !array.Any())
            {
                return null;
            }
            return BitmapFactory.DecodeByteArray(array, 0, array.Length);
        }
    }
}
