using AddinRibbon.Saving;
using AddinRibbon.UA;
using AddinRibbon.Utils;
using System;
using System.Windows.Forms;

namespace AddinRibbon.Interfaces
{
   /// <summary>
   /// Class for handling the UA wizard for every Addins.
   /// </summary>
   public interface IUAAddIn
   {
        /// <summary>
        /// Gets the data collected by the UA wizard of the current document.
        /// </summary>
        /// <returns>The CollectedData object of the document.</returns>
        CollectedData GetBaseData();
        /// <summary>
        /// Executes the wizard with specific information. (used if the wizard is recalled).
        /// </summary>
        /// <param name="AppInfo">The application information collected for the wizard.</param>
        /// <param name="Information">The collected data of the document.</param>
        /// <param name="ReportProgress">The action to invoke to report a progress.</param>
        /// <param name="CancelationPending">The Func invoked to check if a cancelation is pending.</param>
        /// <param name="Cancel">The Action to be invoked to cancel the wizard.</param>
        /// <returns></returns>
        CollectedData FeedUAWizard(ApplicationInfo AppInfo, CollectedData Information, Action<int> ReportProgress, Func<bool> CancelationPending, Action Cancel);
        /// <summary>
        /// Gather the information of the document to make it UA.
        /// </summary>
        /// <param name="AppInfo">The application information collected for the wizard.</param>
        /// <param name="Information">The collected data of the document.</param>
        /// <param name="ReportProgress">The action to invoke to report a progress.</param>
        /// <param name="CancelationPending">The Func invoked to check if a cancelation is pending.</param>
        /// <param name="Cancel">The Action to be invoked to cancel the wizard.</param>
        /// <returns></returns>
        CollectedData GatherInformation(ApplicationInfo AppInfo, CollectedData Information, Action<int> ReportProgress, Func<bool> CancelationPending, Action Cancel);
        /// <summary>
        /// Checks if the UA wizard panel is active.
        /// </summary>
        /// <returns>True if active and visbile. False otherwise.</returns>
        bool IsWizardPanelActive();
        /// <summary>
        /// Checks if the UA Object Inspector panel is active.
        /// </summary>
        /// <returns>True if active and visbile. False otherwise.</returns>
        bool IsObjectInspectorPanelActive();
        /// <summary>
        /// Invokes the UA wizard and shows it to the user.
        /// </summary>
        /// <param name="Modifiers"></param>
        /// <param name="BrewerSettings"></param>
        void WizardInvoke(Modifier Modifiers, BrewerSettings.SettingsReader BrewerSettings);
        /// <summary>
        /// Handle the UA Object Insepctor button press event.
        /// </summary>
        void ObjectInspectorClick();
        /// <summary>
        /// Handles the UA Help button click event.
        /// </summary>
        void HelpClick();
   }
}
