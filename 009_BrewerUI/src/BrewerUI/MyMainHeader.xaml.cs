/*
 * Gives the header control an automation peer that reports it as a group and exposes only its
 * button children to accessibility clients. GetChildrenCore treats a null child list from the base
 * peer as empty and drops every peer that is not a ButtonAutomationPeer.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation.Peers;
using System.Windows.Automation;
using System.Windows.Markup;

namespace BrewerUI
{
    public class MyMainHeaderAutomationPeer : UserControlAutomationPeer
    {
        private MyMainHeader owner;

        public MyMainHeaderAutomationPeer(MyMainHeader owner) :
            base(owner)
        {
            this.owner = owner;
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Group;
        }

        protected override List<AutomationPeer> GetChildrenCore()
        {
            List<AutomationPeer> children = new List<AutomationPeer>();
            foreach (AutomationPeer peer in base.GetChildrenCore() ?? new List<AutomationPeer>())
            {
                if (peer is ButtonAutomationPeer)
                {
                    children.Add(peer);
                }
            }

            return children;
        }
    }
}
