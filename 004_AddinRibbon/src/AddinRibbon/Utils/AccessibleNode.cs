/*
 * Wraps an MSAA IAccessible object as a tree node whose name, value, role, keyboard shortcut,
 * child count and children are fetched lazily and then cached. Every property read goes through
 * SafeAction, so a failing COM call yields a fallback value instead of an exception. The Find
 * methods run a breadth-first search from the current node, loading children on demand, and
 * Execute triggers the node's default action.
 */
using Accessibility;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace AddinRibbon.Utils
{
    internal class AccessibleNode
    {
        /// <summary>
        /// Underlying COM object; each property reads it with child id 0, which in MSAA means the
        /// object itself.
        /// </summary>
        private IAccessible RawNode;

        /// <summary>
        /// oleacc export that copies up to cChildren children, starting at index iChildStart, into
        /// rgvarChildren.
        /// </summary>
        [DllImport("oleacc.dll")]
        private static extern uint AccessibleChildren(IAccessible paccContainer, int
          iChildStart, int cChildren, [Out] object[] rgvarChildren, out int
          pcObtained);

        public AccessibleNode Parent { get; private set; }
        /// <summary>
        /// Null until Children is first read; after that the list is never refreshed, even if the
        /// UI changes.
        /// </summary>
        private List<AccessibleNode> ChildrenInternal;

        public List<AccessibleNode> Children
        {
            get
            {
                if (ChildrenInternal == null)
                {
                    ChildrenInternal = new List<AccessibleNode>();

                    if (ChildrenCount > 0)
                    {
                        object[] RawChildren = new object[
                          ChildrenCount];
                        // The obtained count is discarded; slots the call leaves unfilled stay
                        // null and are skipped by the type test below.
                        AccessibleChildren(RawNode, 0, ChildrenCount,
                          RawChildren, out _);

                        // Only full IAccessible objects are kept; simple elements returned as
                        // child ids are dropped, so the list can be shorter than ChildrenCount.
                        foreach (object RawChild in RawChildren)
                            if (RawChild is IAccessible)
                                ChildrenInternal.Add(new AccessibleNode(
                                  (IAccessible)RawChild, this));
                    }
                }

                return ChildrenInternal;
            }
        }

        /// <summary>
        /// -1 marks not yet fetched; a failed read stores 0, so the node then counts as a leaf.
        /// </summary>
        private int InternalChildrenCount = -1;

        public int ChildrenCount
        {
            get
            {
                if (InternalChildrenCount == -1)
                    // Fetch
                    SafeAction(() =>
                    {
                        InternalChildrenCount = RawNode.accChildCount;
                    }, () =>
                    {
                        InternalChildrenCount = 0;
                    });

                return InternalChildrenCount;
            }
        }

        private string NameInternal;

        public string Name
        {
            get
            {
                // A null result from get_accName leaves the cache null, so the next read queries
                // the COM object again; an exception stores the fallback instead.
                if (NameInternal == null)
                    // Fetch
                    SafeAction(() =>
                    {
                        NameInternal = RawNode.get_accName(0);
                    }, () =>
                    {
                        NameInternal = kt.qq.i();
                    });

                return NameInternal;
            }
        }

        private string ValueInternal;

        public string Value
        {
            get
            {
                if (ValueInternal == null)
                    // Fetch
                    SafeAction(() =>
                    {
                        ValueInternal = RawNode.get_accValue(0);
                    }, () =>
                    {
                        ValueInternal = kt.qq.i();
                    });

                return ValueInternal;
            }
        }

        private AccessibilityRole RoleInternal = AccessibilityRole
          .ROLE_UNSET;

        public AccessibilityRole Role
        {
            get
            {
                if (RoleInternal == AccessibilityRole.ROLE_UNSET)
                    // Fetch
                    SafeAction(() =>
                    {
                        object RoleObject = RawNode.get_accRole(0);

                        // Only integer roles from 1 to 0x40 are cast to the enum; a non-integer
                        // role, zero or a larger value becomes ROLE_UNKNOWN, as does an exception.
                        if (RoleObject is int && (int)RoleObject > 0 &&
                        (int)RoleObject <= 0x40)
                            RoleInternal = (AccessibilityRole)(int)RoleObject;
                        else
                            RoleInternal = AccessibilityRole.ROLE_UNKNOWN;
                    }, () =>
                    {
                        RoleInternal = AccessibilityRole.ROLE_UNKNOWN;
                    });

                return RoleInternal;
            }
        }

        private string ShortcutInternal;

        public string Shortcut
        {
            get
            {
                if (ShortcutInternal == null)
                    // Fetch
                    SafeAction(() =>
                    {
                        ShortcutInternal = RawNode
                          .get_accKeyboardShortcut(0);
                    }, () =>
                    {
                        ShortcutInternal = kt.qq.i();
                    });

                return ShortcutInternal;
            }
        }

        /// <summary>
        /// Parent is null for a root; Children passes this node as parent of each child it creates.
        /// </summary>
        public AccessibleNode(IAccessible RawNode,
          AccessibleNode Parent = null)
        {
            this.RawNode = RawNode;
            this.Parent = Parent;
        }

        /// <summary>
        /// Returns the first node in breadth-first order, this node included, whose Name equals the
        /// argument with ordinal comparison, or null.
        /// </summary>
        public AccessibleNode FindByName(string Name)
        {
            return BFS((AccessibleNode Node) =>
            {
                return Node.Name == Name;
            });
        }

        public AccessibleNode FindByValue(string Value)
        {
            return BFS((AccessibleNode Node) =>
            {
                return Node.Value == Value;
            });
        }

        public AccessibleNode FindByShortcut(string Shortcut)
        {
            return BFS((AccessibleNode Node) =>
            {
                return Node.Shortcut == Shortcut;
            });
        }

        // Internal helper method to make code cleaner
        private void SafeAction(Action TryAction, Action CatchAction)
        {
            // Any exception from TryAction is swallowed and CatchAction runs instead.
            try
            {
                TryAction();
            }
            catch
            {
                CatchAction();
            }
        }

        // BFS over the tree for internal use
        private AccessibleNode BFS(Func<AccessibleNode, bool> Predicate)
        {
            // Example: root A with children B and C, and B with child D, is visited A, B, C, D.
            // Reading Children on each visited node issues COM calls and caches the result, so a
            // miss loads the whole subtree.
            if (Predicate(this))
                return this;

            Queue<AccessibleNode> BfsQueue = new Queue<AccessibleNode>();

            // Enqueue root children
            foreach (AccessibleNode Node in Children)
                BfsQueue.Enqueue(Node);

            while (BfsQueue.Count > 0)
            {
                AccessibleNode CurrentNode = BfsQueue.Dequeue();

                if (Predicate(CurrentNode))
                    return CurrentNode;

                // Enqueue all children of CurrentNode
                foreach (AccessibleNode Node in CurrentNode.Children)
                    BfsQueue.Enqueue(Node);
            }

            // Result was not found in this tree
            return null;
        }

        /// <summary>
        /// Execute action (as if button got clicked)
        /// </summary>
        public void Execute()
        {
            // Failures are swallowed, so the caller cannot tell whether the default action ran.
            try
            {
                RawNode.accDoDefaultAction(0);
            }
            catch
            {
                // do nothing
            }
        }

        /// <summary>
        /// Reads every lazy property, so it triggers any COM calls not made yet.
        /// </summary>
        public override string ToString()
        {
            return string.Format(kt.qq.cR(), Name, Value, Role, Shortcut,
              ChildrenCount);
        }
    }
}
