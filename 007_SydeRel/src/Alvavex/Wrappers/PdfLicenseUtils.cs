/*
 * Recovers the license company and key strings from Base64 blobs held in static fields. Each
 * getter passes its field to Unprotect. Unprotect splits the decoded bytes into salt, IV and
 * ciphertext, derives a key with PBKDF2 and decrypts with Rijndael in CBC mode.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Alvavex.Wrappers
{
    static public class PdfLicenseUtils
    {
        public static string GetLicenseCompany()
        {
            return Unprotect(ProtectedLicenseCompany);
        }

        public static string GetLicenseKey()
        {
            return Unprotect(ProtectedLicenseKey);
        }

        static string Unprotect(string EncryptedText)
        {
            var totalCipher = Convert.FromBase64String(EncryptedText);
            // The layout is a 32-byte salt, then a 32-byte IV, then the ciphertext; input shorter
            // than 64 bytes leaves the ciphertext empty.
            var salt = totalCipher.Take(32).ToArray();
            var iv = totalCipher.Skip(32).Take(32).ToArray();
            var cipher = totalCipher.Skip(64).Take(totalCipher.Length - 64).ToArray();

            byte[] key;
            using (var derive = new Rfc2898DeriveBytes("PdfModule", salt, 1000))
            {
                key = derive.GetBytes(32);
            }

            using (var rijndael = new RijndaelManaged())
            {
                // A 256-bit block makes the cipher expect a 32-byte IV, which matches the 32 bytes
                // taken after the salt; with the default 128-bit block that IV would be rejected.
                rijndael.BlockSize = 256;
                rijndael.Mode = CipherMode.CBC;
                rijndael.Padding = PaddingMode.PKCS7;
                using (var decryptor = rijndael.CreateDecryptor(key, iv))
                    using (var msDecrypt = new MemoryStream(cipher))
                        using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                {
                    // With PKCS7 the plaintext is never longer than the ciphertext, so this buffer
                    // fits, and read gives the length left after the padding is removed.
                    var data = new byte[cipher.Length];
                    var read = csDecrypt.Read(data, 0, data.Length);
                    msDecrypt.Close();
                    csDecrypt.Close();
                    return Encoding.UTF8.GetString(data, 0, read);
                }
            }
        }

        #region protected data
        static string ProtectedLicenseCompany = @"PROTECTED_LICENSE_COMPANY_PLACEHOLDER";
        static string ProtectedLicenseKey = @"PROTECTED_LICENSE_KEY_PLACEHOLDER";
        #endregion
    }
}
