/*
 * Picks whether the choose window runs for encryption (0) or for decryption (1).
 */
using BrewerUI.Localization;

namespace BrewerUI.Encryption
{
    public enum CryptChooseWindowMode
    {
        Encrypt=0,
        Decrypt,
    }
}
