/*
 * Wraps one mutable text string, used as an entry in InfoComments lists.
 */
namespace Alvavex.UI
{
    public class InfoComment
    {
        public InfoComment(string Text)
        {
            this.Text = Text;
        }

        public string Text { get; set; }
    }
}
