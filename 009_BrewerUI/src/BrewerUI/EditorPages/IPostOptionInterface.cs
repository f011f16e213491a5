/*
 * Single-method contract; each implementer decides what usedAsPostOption does.
 */
namespace BrewerUI.EditorPages
{
    public interface IPostOptionInterface
    {
        void usedAsPostOption();
    }
}
