using System;
using System.Windows.Forms;

namespace AddinRibbon {
    /// <summary>
    /// Mainly used to pass information between ElementCheckButton, EInvoiceItemGroup of TypePanel, and EInvoiceItemGroupHelper in the TableLayout
    /// </summary>
    public class EInvoiceItemHelper {
        /// <summary>
        /// For sorting purposes
        /// </summary>
	    public int Order;
        /// <summary>
        /// The Control that the EInvoiceItem will be visible on in the wizard
        /// </summary>
        public Control Control;
        /// <summary>
        /// The underlying EInvoiceItem that holds all the necessary data for the wizard and the main program
        /// </summary>
        public EInvoiceItem Item;
        /// <summary>
        /// Used in the rive inside of the typepanel to refer to the group
        /// </summary>
        public EInvoiceItemGroupHelper Group;
        /// <summary>
        /// Changes it's status to reflect the change of selection in the main program
        /// </summary>
        public Action RefreshItemStatus;
    }
}
