/*
 * Holds one validation error together with the callbacks that bring its location into view: the
 * group to expand or collapse, the host panel to select, and a delegate that tells the error
 * window where to sit. Errors sort by category, highest first, then by ascending Order.
 */
using System;

namespace AddinRibbon.EInvoice
{
    using
        global::System;

    public class EInvoiceError : IComparable<EInvoiceError>
    {
        int order;
        string name;
        string path;
        EInvoiceErrorCategory category;
        EInvoiceErrorType type;
        string content;
        EInvoiceErrorHost.BottomRightPosition getPosition;
        Action expandGroup;
        Action collapseGroup;
        Action selectHostPanel;
        public int Order { get => order; set => order = value; }
        public string Name { get => name; set => name = value; }
        public string Path { get => path; set => path = value; }
        public EInvoiceErrorCategory Category { get => category; set => category = value; }
        public EInvoiceErrorType Type { get => type; set => type = value; }
        public string Content { get => content; set => content = value; }

        public EInvoiceErrorHost.BottomRightPosition GetPosition { get => getPosition; set => getPosition = value; }
        public Action ExpandGroup { get => expandGroup; set => expandGroup = value; }
        public Action CollapseGroup { get => collapseGroup; set => collapseGroup = value; }
        public Action SelectHostPanel { get => selectHostPanel; set => selectHostPanel = value; }

        /// <summary>
        /// A null argument counts as smaller, so nulls sort first. Categories compare in reverse:
        /// if this error's category has underlying value 2 and the other's has 1, the result is -1,
        /// so this error comes first. Equal categories fall back to ascending Order.
        /// </summary>
        public int CompareTo(EInvoiceError Other)
        {
            if (Other == null)
            {
                return 1;
            }

            int ret = Other.Category.CompareTo(Category);

            if (ret != 0)
            {
                return ret;
            }

            return Order.CompareTo(Other.Order);
        }
    }
}
