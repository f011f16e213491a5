/*
 * Lists the supported languages; English is 0 and therefore default(Translation).
 */
namespace Zxcvbn
{
    public enum Translation
    {
        English,
        German,
        French,
        Spanish
    }
}
