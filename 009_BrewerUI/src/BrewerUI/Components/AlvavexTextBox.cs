/*
 * The text box of the workflow pages; IsEmbedded marks one that sits inside a card.
 */
using System.Windows.Controls;

namespace BrewerUI.Components
{
    public class AlvavexTextBox : TextBox
    {
        public bool IsEmbedded { get; set; }
    }
}
