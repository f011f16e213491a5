/*
 * Models e-invoice fields and the groups that hold them, and counts how many are done.
 * EInvoiceItem holds fixed metadata (name, tip, colour, type, path, default) plus a mutable
 * Completed flag and a HasChanges callback. EInvoiceItemGroup totals its items by type and
 * completion, and its static helpers add those totals across several groups. The two helper
 * classes pair an item or group with the WinForms controls and actions that display it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AddinRibbon.EInvoice
{
    /// <summary>
    /// Links one item to its control, its group helper and a callback that redraws the item's
    /// status.
    /// </summary>
    public class EInvoiceItemHelper
    {
        public int Order;
        public Control Control;
        public EInvoiceItem Item;
        public EInvoiceItemGroupHelper Group;
        public Action RefreshItemStatus;
    }

    public class EInvoiceItem
    {
        /// <summary>
        /// Defaults to no changes. A completed item whose callback returns true is not counted by
        /// CountCompleted or CountCompletedMandatory.
        /// </summary>
        public Func<bool> HasChanges { get; set; } = () => false;

        public EInvoiceItem(string Name, string Tip, Color Color, EInvoiceItemType Type, string Path, string Default)
        {
            this.Name = Name;
            this.Tip = Tip;
            this.Color = Color;
            this.Type = Type;
            this.Path = Path;
            this.Default = Default;
        }

        public string Name { get; }

        public string Tip { get; }

        public Color Color { get; }

        /// <summary>
        /// Packs the colour with blue in the high byte: R=0x11, G=0x22, B=0x33 gives 0x332211.
        /// RGB24 below gives 0x112233 for the same colour.
        /// </summary>
        public int BGR24 { get { return this.Color.B << 16 | this.Color.G << 8 | this.Color.R; } }

        public int RGB24 { get { return this.Color.R << 16 | this.Color.G << 8 | this.Color.B; } }

        public EInvoiceItemType Type { get; }

        public string Path { get; }

        public string Default { get; }

        public bool Completed { get; set; }
    }

    /// <summary>
    /// Links one group to its host and control, and to the actions that collapse, expand, toggle
    /// and refresh it.
    /// </summary>
    public class EInvoiceItemGroupHelper
    {
        public Control Host;
        public Control Control;
        public EInvoiceItemGroup Group;
        public Action Collapse;
        public Action Expand;
        public Action Toggle;
        public Action<bool> RefreshStatus;
    }

    public class EInvoiceItemGroup
    {
        public EInvoiceItemGroup(string Name, List<EInvoiceItem> Items)
        {
            this.Name = Name;
            this.Items = Items;
        }

        /// <summary>
        /// Clears Completed on every item. The ID is reassigned inside the loop, so a group with no
        /// items keeps its old ID.
        /// </summary>
        public void Reset()
        {
            foreach(var Item in this.Items)
            {
                Item.Completed = false;
                ID = Guid.NewGuid();
            }
        }

        public string Name { get; }

        public List<EInvoiceItem> Items { get; }

        public int Count { get { return this.Items.Count; } }

        public Guid ID { get; internal set; }

        public int CountMandatory
        {
            get
            {
                int Result = 0;
                foreach (EInvoiceItem Item in this.Items)
                    if (Item.Type == EInvoiceItemType.Mandatory) Result++;
                return Result;
            }
        }

        /// <summary>
        /// Checks only the Completed flags and ignores HasChanges. An empty group counts as
        /// completed.
        /// </summary>
        public bool Completed
        {
            get
            {
                foreach(EInvoiceItem Item in this.Items)
                    if (Item.Completed == false) return false;
                return true;
            }
        }

        /// <summary>
        /// Unlike Completed and GetCompletedOf, this also requires HasChanges() to return false.
        /// </summary>
        public int CountCompleted
        {
            get
            {
                int Result = 0;
                foreach(EInvoiceItem Item in this.Items)
                    if (Item.Completed == true && Item.HasChanges() == false) Result++;
                return Result;
            }
        }

        public int CountCompletedMandatory
        {
            get
            {
                int Result = 0;
                foreach (EInvoiceItem Item in this.Items)
                    if (Item.Type == EInvoiceItemType.Mandatory && Item.Completed == true && Item.HasChanges() == false) Result++;
                return Result;
            }
        }

        /// <summary>
        /// With 5 items, of which 3 are completed and unchanged, this returns 2.
        /// </summary>
        public int CountToComplete { get { return Count - CountCompleted; } }

        public int CountToCompleteMandatory { get { return CountMandatory - CountCompletedMandatory; } }

        public int GetCountOf(HashSet<EInvoiceItemType> AcceptTypes)
        {
            int Result = 0;
            foreach(var Item in Items)
                if (AcceptTypes.Contains(Item.Type)) Result++;
            return Result;
        }

        public int GetCompletedOf(HashSet<EInvoiceItemType> AcceptTypes)
        {
            int Result = 0;
            foreach (var Item in Items)
                if (AcceptTypes.Contains(Item.Type) && Item.Completed) Result++;
            return Result;
        }

        /// <summary>
        /// A null AcceptTypes counts every item. Otherwise it counts only items whose Type is in
        /// the set.
        /// </summary>
        public static int GetItemCount(IEnumerable<EInvoiceItemGroup> Groups, HashSet<EInvoiceItemType> AcceptTypes = null)
        {
            int Result = 0;
            if (AcceptTypes != null)
            {
                foreach (EInvoiceItemGroup Group in Groups)
                    Result += Group.GetCountOf(AcceptTypes);
            }
            else
            {
                foreach (EInvoiceItemGroup Group in Groups)
                    Result += Group.Count;
            }
            return Result;
        }

        /// <summary>
        /// The two branches count differently. With a filter, GetCompletedOf ignores HasChanges.
        /// Without one, CountCompleted leaves out items that still have changes. So an item that is
        /// completed but changed counts under a filter that includes its type, and does not count
        /// when no filter is given.
        /// </summary>
        public static int GetCompleted(IEnumerable<EInvoiceItemGroup> Groups, HashSet<EInvoiceItemType> AcceptTypes = null)
        {
            int Result = 0;
            if (AcceptTypes != null)
            {
                foreach (EInvoiceItemGroup Group in Groups)
                    Result += Group.GetCompletedOf(AcceptTypes);
            }
            else
            {
                foreach (EInvoiceItemGroup Group in Groups)
                    Result += Group.CountCompleted;
            }
            return Result;
        }
    }
}
