using System;
using System.Windows.Forms;

namespace AddinRibbon {
    /// <summary>
    /// Used to manage the display state inside of the EInvoiceGroupPanel
    /// </summary>
    public class EInvoiceItemGroupHelper {
        /// <summary>
        /// The host that holds the group should be set in the panel group
	    /// in order to call methods inside the typepanel
        /// </summary>
        public Control Host;
        /// <summary>
        /// The underling control
        /// </summary>
        public Control Control;
        /// <summary>
        /// The underling item
        /// </summary>
        public EInvoiceItemGroup Group;
        /// <summary>
        /// Collapses the content panel
        /// </summary>
        public Action Collapse;
        /// <summary>
        /// Expands the content panel
        /// </summary>
        public Action Expand;
        /// <summary>
        /// Toggles the display state of the content panel
        /// </summary>
        public Action Toggle;
        /// <summary>
        /// Updates the CompletedStatus to indicate how many items of the contained group are complete
        /// </summary>
        public Action<bool> RefreshStatus;
    }
}
