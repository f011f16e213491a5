/*
 * Layout colour types; PdfBrewer4, value zero, is the only member.
 */
namespace Alvavex.Wrappers.UserControls
{
	public enum LayoutColorType
	{
		PdfBrewer4 = 0,
	}
}
