/*
 * The labels of the header that PrintRequest puts above a printed form. Only English text is
 * known, so every culture gets it.
 */
using System.Globalization;

namespace App.PrintService
{
	class LabelSet
	{
		public LabelSet(CultureInfo culture) { }

		public string TemplateLabel => "Template";
		public string DateLabel => "Date";
		public string FieldsLabel => "Fields";
		public string TagsLabel => "Tags";
		public string FileNameLabel => "File name";
		public string AttachmentsLabel => "Attachments";
	}
}
