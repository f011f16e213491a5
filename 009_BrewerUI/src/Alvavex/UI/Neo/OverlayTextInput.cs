/*
 * Label and starting text for one field of the two-field input dialog.
 */
namespace Alvavex.UI.Neo
{
	public class OverlayTextInput
	{
		public OverlayTextInput(string Label, string Input)
		{
			this.Label = Label;
			this.Input = Input;
		}

		public string Label { get; set; }

		public string Input { get; set; }
	}
}
