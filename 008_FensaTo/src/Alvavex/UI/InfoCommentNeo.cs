/*
 * Holds a single settable Text string, supplied through the constructor.
 */
namespace Alvavex.UI
{
    public class InfoCommentNeo
    {
        public InfoCommentNeo(string Text)
        {
            this.Text = Text;
        }

        public string Text { get; set; }
    }
}
