using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Alvavex.UI.Neo
{
    /// <summary>
    /// Presents an overlay (dialog or screen) to screen readers as a pane named after its control
    /// type.
    /// </summary>
    public class OverlayAutomationPeer : UserControlAutomationPeer
    {
        public OverlayAutomationPeer(UserControl Owner) : base(Owner)
        {
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Pane;
        }

        protected override string GetClassNameCore()
        {
            return Owner.GetType().Name;
        }
    }
}
