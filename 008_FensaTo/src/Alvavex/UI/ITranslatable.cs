/*
 * Looks up a translated text for a given key.
 */
namespace Alvavex.UI
{
    public interface ITranslatable
    {
        string Translate(string Key);
    }
}
