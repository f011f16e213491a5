namespace AddinRibbon.Utils
{
	/// <summary>
	/// The type of an EMF record as EMFRecordMetadata reads it from the engine's record JSON
	/// (the iType of a GDI ENHMETARECORD); the values are taken over as they come.
	/// </summary>
	public enum ENHMETARECORD
	{
	}

	/// <summary>
	/// MsoShapeType with the shape types that newer Office versions added; UpdatedMsoShapeTypeUtils
	/// casts the value over unchanged.
	/// </summary>
	public enum UpdatedMsoShapeType
	{
	}
}
