using Microsoft.Office.Core;

namespace AddinRibbon.Utils
{
	/// <summary>
	/// Converts an MsoShapeType into its UpdatedMsoShapeType counterpart.
	/// </summary>
	public static class UpdatedMsoShapeTypeUtils
	{
		/// <summary>
		/// A plain numeric cast; values absent from UpdatedMsoShapeType pass through unchanged.
		/// </summary>
		public static UpdatedMsoShapeType Updated( this MsoShapeType Type )
		{
			return (UpdatedMsoShapeType)Type;
		}
	}
}
