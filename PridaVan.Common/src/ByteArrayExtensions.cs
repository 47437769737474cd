/*
 * Writes the first numberOfElements bytes of the array, or all of them if the array is shorter, as
 * decimal numbers with no separator between them, so bytes 1 and 23 print as "123". A count of
 * zero or less gives an empty string.
 */
using System.Text;

namespace PridaVan.Common
{
    public static class ByteArrayExtensions
    {
        public static string ToDebugString(this byte[] array, int numberOfElements)
        {
            var result = new StringBuilder();
            for (var i = 0; i < array.Length; i++) {
                if (i >= numberOfElements) {
                    break;
                }

                result.Append(array[i]);
            }

            return result.ToString();
        }
    }
}
