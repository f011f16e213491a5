/*
 * What the save workflow does with an existing file, as the save dialog of the UI kit reports it.
 * SavingWorkflow converts it through int from and to BrewerUI.FileExists, so the two enums list
 * the same actions in the same order.
 */
namespace Alvavex.UI
{
    public enum FileExists
    {
        Overwrite,
        Append,
        Prepend,
        Rename,
        Ask
    }
}
