/*
 * Groups wizard items under a name and derives completion counts from their Completed flags, types
 * and HasChanges delegates. The instance properties count a single group. The static helpers add
 * those counts over several groups, optionally limited to a set of item types.
 */
using System;
using System.Collections.Generic;

namespace AddinRibbon {
    public class EInvoiceItemGroup {
        public EInvoiceItemGroup(string Name, List<EInvoiceItem> Items) {
            this.Name = Name;
            this.Items = Items;
        }

        /// <summary>
	    /// Resets items to not completed
	    /// Resets ID
        /// </summary>
        public void Reset() {
		    // Clears every item's completion flag and assigns a new ID.
		    foreach (var Item in Items) {
			    Item.Completed = false;
			    ID = Guid.NewGuid();
		    }
	    }

        public string Name { get; }
        public List<EInvoiceItem> Items { get; }
        public int Count { get => Items.Count; }
        /// <summary>
        /// Gets the ID to check, whether the controls on the panel are the ones that should be shown, or the costumers choice should still be visible
        /// </summary>
        public Guid ID { get; internal set; }
        /// <summary>
        /// Only Mandatory items are counted, so optional ones never affect
        /// CountToCompleteMandatory.
        /// </summary>
        public int CountMandatory {
            get {
                int Result = 0;
                foreach (var Item in Items) {
                    if (Item.Type == EInvoiceItemType.Mandatory) Result++;
                }
                return Result;
            }
        }
        /// <summary>
        /// Only the flags are checked, not HasChanges. An empty group counts as completed.
        /// </summary>
        public bool Completed {
            get {
                foreach (var Item in Items) {
                    if (Item.Completed == false) return false;
                }
                return true;
            }
        }
        /// <summary>
        /// An item counts only if it is flagged completed and HasChanges returns false. HasChanges
        /// is called for every completed item each time this is read.
        /// </summary>
        public int CountCompleted {
            get {
                int Result = 0;
                foreach (var Item in Items) {
                    if (Item.Completed == true && Item.HasChanges() == false) Result++;
                }
                return Result;
            }
        }
        public int CountCompletedMandatory {
            get {
                int Result = 0;
                foreach (var Item in Items) {
                    if (Item.Type == EInvoiceItemType.Mandatory && Item.Completed == true && Item.HasChanges() == false) Result++;
                }
                return Result;
            }
        }
        /// <summary>
        /// For example, 5 items with 3 flagged completed, one of which has changes, give
        /// CountCompleted 2 and CountToComplete 3.
        /// </summary>
        public int CountToComplete {
            get {
                return Count - CountCompleted;
            }
        }
        /// <summary>
        /// Non-mandatory items are ignored on both sides, so optional gaps never show up here.
        /// </summary>
        public int CountToCompleteMandatory {
            get {
                return CountMandatory - CountCompletedMandatory;
            }
        }

        /// <summary>
        /// Gets the amount of EInvoiceItems with the given type
        /// </summary>
        public int GetCountOf(HashSet<EInvoiceItemType> AcceptTypes) {
            int Result = 0;
            foreach (var Item in Items) {
                if (AcceptTypes.Contains(Item.Type)) Result++;
            }
            return Result;
        }

        /// <summary>
        /// Gets the number of completed items with the given types
        /// </summary>
        public int GetCompletedOf(HashSet<EInvoiceItemType> AcceptTypes) {
            // Unlike CountCompleted, this uses only the Completed flag and never calls HasChanges.
            int Result = 0;
            foreach (var Item in Items) {
                if (AcceptTypes.Contains(Item.Type) && Item.Completed) Result++;
            }
            return Result;
        }

        /// <summary>
        /// Counts items in all provided groups, if no hashset is provided, counts mandatory and optional and custom objects
        /// </summary>
        public static int GetItemCount(IEnumerable<EInvoiceItemGroup> Groups, HashSet<EInvoiceItemType> AcceptTypes = null) {
            // A null set means no type filter, so every item in every group is counted.
            int Result = 0;
            if (AcceptTypes != null) {
                foreach (var Group in Groups) {
                    Result += Group.GetCountOf(AcceptTypes);
                }
            } else {
                foreach (var Group in Groups) {
                    Result += Group.Count;
                }
            }
            return Result;
        }

        /// <summary>
        /// Counts completed items in all provided groups, if no hashset is provided, counts mandatory and optional and custom objects
        /// </summary>
        public static int GetCompleted(IEnumerable<EInvoiceItemGroup> Groups, HashSet<EInvoiceItemType> AcceptTypes = null) {
            // The two branches count differently. With a type set, only the Completed flag
            // matters. Without one, CountCompleted also excludes items whose HasChanges returns
            // true, so passing every type can give a larger result than passing null.
            int Result = 0;
            if (AcceptTypes != null) {
                foreach (var Group in Groups) {
                    Result += Group.GetCompletedOf(AcceptTypes);
                }
            } else {
                foreach (var Group in Groups) {
                    Result += Group.CountCompleted;
                }
            }
            return Result;
        }
    }
}
