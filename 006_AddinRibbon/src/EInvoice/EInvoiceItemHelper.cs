/*
 * Links one invoice item to its control, its position in the order, its group helper and a
 * callback that refreshes its displayed status.
 */
using System;
using System.Windows.Forms;

namespace AddinRibbon.EInvoice
{
    using
        global::System;
    using
        global::System.Windows.Forms;

    public class EInvoiceItemHelper
    {
        public int Order;
        public Control Control;
        public EInvoiceItem Item;
        public EInvoiceItemGroupHelper Group;
        public Action RefreshItemStatus;
    }
}
