/*
 * Icon kinds for message boxes, numbered from Error at 0.
 */
namespace Alvavex.UI
{
    public enum AlvavexMessageBoxIcon
    {
        Error = 0,
        Warning = 1,
        Information = 2
    }
}
