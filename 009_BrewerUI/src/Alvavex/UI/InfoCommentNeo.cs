/*
 * Holds one text string, set at construction and changeable afterwards.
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
