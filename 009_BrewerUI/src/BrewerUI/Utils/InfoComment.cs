/*
 * Holds one editable piece of text that is supplied at construction.
 */
using System;

namespace BrewerUI.Utils
{
    public class InfoComment
    {
        public InfoComment(String Text)
        {
            this.Text = Text;
        }

        public String Text { get; set; }
    }
}
