/*
 * Groups invoice items under a name and derives progress figures from their state. Completion is
 * counted two ways. CountCompleted and CountCompletedMandatory count an item only when it is
 * completed and its HasChanges callback returns false. Completed and GetCompletedOf look at the
 * completed flag alone. The static helpers add these figures up over several groups, optionally
 * limited to a set of item types. EInvoiceItemGroupHelper ties a group to its host and control and
 * carries callbacks that collapse, expand, toggle and refresh it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AddinRibbon.EInvoice
{
    using
        global::System;
    using
        global::System.Collections.Generic;
    using
        global::System.Windows.Forms;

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
        string name = null;
        List<EInvoiceItem> items;

        public EInvoiceItemGroup(string Name, List<EInvoiceItem> Items)
        {
            name = Name;
            items = Items;
        }

        /// <summary>
        /// Marks every item incomplete and gives the group a new ID. An empty group keeps its
        /// current ID, because the ID is set inside the loop.
        /// </summary>
        public void Reset()
        {
            foreach (EInvoiceItem i in Items)
            {
                i.Completed = false;
                ID = Guid.NewGuid();
            }
        }

        public string Name => name;
        public List<EInvoiceItem> Items => items;
        public int Count => Items.Count;
        public Guid ID { get; internal set; }
        public int CountMandatory
        {
            get
            {
                int ret = 0;

                foreach (EInvoiceItem i in Items)
                {
                    if (i.Type == EInvoiceItemType.Mandatory)
                    {
                        ++ret;
                    }
                }

                return ret;
            }
        }
        /// <summary>
        /// An empty group reports true. Pending changes are not considered here, unlike in
        /// CountCompleted.
        /// </summary>
        public bool Completed
        {
            get
            {
                foreach (EInvoiceItem i in Items)
                {
                    if (i.Completed == false)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        /// <summary>
        /// An item counts only if it is completed and its HasChanges callback reports no pending
        /// changes.
        /// </summary>
        public int CountCompleted
        {
            get
            {
                int ret = 0;

                foreach (EInvoiceItem i in Items)
                {
                    if (i.Completed && (i.HasChanges() == false))
                    {
                        ++ret;
                    }
                }
                return ret;
            }
        }
        public int CountCompletedMandatory
        {
            get
            {
                int ret = 0;

                foreach (EInvoiceItem i in Items)
                {
                    if (i.Type == EInvoiceItemType.Mandatory && i.Completed && (i.HasChanges() == false))
                    {
                        ++ret;
                    }
                }

                return ret;
            }
        }
        /// <summary>
        /// With 5 items, 3 of them completed and 1 of those 3 with pending changes, CountCompleted
        /// is 2, so CountToComplete is 3.
        /// </summary>
        public int CountToComplete => Count - CountCompleted;
        public int CountToCompleteMandatory => CountMandatory - CountCompletedMandatory;

        public int GetCountOf(HashSet<EInvoiceItemType> AcceptTypes)
        {
            int ret = 0;

            foreach (EInvoiceItem i in Items)
            {
                if (AcceptTypes.Contains(i.Type))
                {
                    ++ret;
                }
            }

            return ret;
        }
        /// <summary>
        /// Checks only the completed flag, so an item with pending changes still counts here.
        /// </summary>
        public int GetCompletedOf(HashSet<EInvoiceItemType> AcceptTypes)
        {
            int ret = 0;

            foreach (EInvoiceItem i in Items)
            {
                if (AcceptTypes.Contains(i.Type) && i.Completed)
                {
                    ++ret;
                }
            }

            return ret;
        }

        /// <summary>
        /// A null AcceptTypes counts every item in every group.
        /// </summary>
        public static int GetItemCount(IEnumerable<EInvoiceItemGroup> Groups, HashSet<EInvoiceItemType> AcceptTypes = null)
        {
            int c = 0;

            if (AcceptTypes != null)
            {
                foreach (EInvoiceItemGroup g in Groups)
                {
                    c += g.GetCountOf(AcceptTypes);
                }
            }
            else
            {
                foreach (EInvoiceItemGroup g in Groups)
                {
                    c += g.Count;
                }
            }

            return c;
        }
        /// <summary>
        /// Without AcceptTypes this uses CountCompleted, which leaves out items with pending
        /// changes. With AcceptTypes it uses GetCompletedOf, which includes them.
        /// </summary>
        public static int GetCompleted(IEnumerable<EInvoiceItemGroup> Groups, HashSet<EInvoiceItemType> AcceptTypes = null)
        {
            int c = 0;

            if (AcceptTypes != null)
            {
                foreach (EInvoiceItemGroup g in Groups)
                {
                    c += g.GetCompletedOf(AcceptTypes);
                }
            }
            else
            {
                foreach (EInvoiceItemGroup g in Groups)
                {
                    c += g.CountCompleted;
                }
            }

            return c;
        }
    }
}
