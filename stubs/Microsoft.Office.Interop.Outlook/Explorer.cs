/*
 * Stand-in for the Outlook interop assembly (Outlook is the host and is not here): the main window
 * and the items selected in it. The host (an example or a test) selects items with Selection.Add.
 */
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public class Explorer
    {
        public Selection Selection { get; } = new Selection();
        public OlWindowState WindowState { get; set; } = OlWindowState.olMaximized;
    }

    public class Selection : IEnumerable
    {
        private readonly List<object> Items = new List<object>();

        public int Count { get { return Items.Count; } }
        /// <summary>One-based, as in Outlook.</summary>
        public object this[object Index] { get { return Items[(int)Index - 1]; } }
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }

        /// <summary>Selects an item, as the user does by clicking it.</summary>
        public void Add(object Item) { Items.Add(Item); }
    }
}
