/*
 * Holds one settable value of type T in a shareable reference object.
 */
namespace AddinRibbon.Utils
{
    public class PrimitiveWrapper<T>
    {
        public T Value { get; set; }
    }
}
