/*
 * Where a concurrent invocation came from; Unknown is the default value 0.
 */
namespace BrewerUI.ConcurrentInvoke
{
    public enum InvokeSource
    {
        Unknown,
        ContextMenu,
        Driver,
        PostScriptDriver,
        API,
        DragAndDrop
    }
}
