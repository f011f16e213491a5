using System;

namespace Alvavex.Wrappers.BrewerApi
{
	#region ArrayBase

	/// <summary>
	/// Base for array-style properties; subclasses must override both accessors.
	/// </summary>
	public class ArrayBase
	{
		public ArrayBase()
		{
		}

		/// <summary>
		/// The base versions throw, so an array type that is missing an override fails as soon as
		/// it is used.
		/// </summary>
		internal virtual void setElement(string path, string value)
		{
			throw new AccessViolationException();
		}

		internal virtual string getElement(string name)
		{
			throw new AccessViolationException();
		}
	}
	#endregion
}
