/*
 * Drop-target contract: DragOver judges a hovering drop, and Drop carries it out.
 */
namespace GongSolutions.Wpf.DragDrop
{
    public interface IDropTarget
    {
        void DragOver(IDropInfo dropInfo);

        void Drop(IDropInfo dropInfo);
    }
}
