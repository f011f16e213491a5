using AddinRibbon.Utils;
using Microsoft.Office.Core;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Word = Microsoft.Office.Interop.Word;

namespace SydeRel.Utils
{
    /// <summary>
    /// A class to compute checksums.
    /// </summary>
    public static class Checksum
    {
        /// <summary>
        /// Turn this string into SHA256.
        /// </summary>
        /// <param name="Source">The source string.</param>
        /// <returns>The hash as a lowercase hexadecimal string.</returns>
        public static string GetSHA256(this string Source)
        {
            // Compute the hash
            using (SHA256 Hasher = SHA256.Create())
            {
                // Each byte becomes two lowercase hex digits, so the result is always 64
                // characters; for example byte 10 gives "0a". UTF-8 is used, so the same text
                // always hashes the same regardless of culture.
                return string.Join(string.Empty, Hasher.ComputeHash(Encoding.UTF8.GetBytes(Source)).Select(
                    (Byte B) => B.ToString("x2")
                ));
            }
        }
    }
}
