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
			SetField(path, value);
		}

		internal virtual string getElement(string name)
		{
			return GetField(name);
		}

		/// <summary>
		/// The other names of the same two accessors: a type overrides one pair or the other, and
		/// setElement/getElement reach either.
		/// </summary>
		internal virtual void SetField(string propertyName, string propertyValue)
		{
			throw new AccessViolationException();
		}

		internal virtual string GetField(string propertyName)
		{
			throw new AccessViolationException();
		}
	}
	#endregion
}
