/*
 * Copies a stream into another in 16,384-byte chunks, from the input's current position until Read
 * returns zero.
 */
namespace QRCoder.Framework4._0Methods
{
    internal class Stream4Methods
    {
        public static void CopyTo(System.IO.Stream input, System.IO.Stream output)
        {
            byte[] array = new byte[16384];
            int count;
            while ((count = input.Read(array, 0, array.Length)) > 0)
            {
                output.Write(array, 0, count);
            }
        }
    }
}
