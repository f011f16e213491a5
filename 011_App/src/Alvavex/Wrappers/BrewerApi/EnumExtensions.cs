using System.ComponentModel;

using Resources;

namespace Alvavex.Wrappers.BrewerApi
{
	/// <summary>
	/// Class to support AlvavexEnums and descriptions
	/// </summary>
	public static class EnumExtensions
	{
		/// <summary>
		/// Gets description string of enum member. If not defined, gets original string representation.
		/// </summary>
		/// <param name="enumerationValue"></param>
		/// <returns></returns>
		public static string GetDescription<T>(this T enumerationValue)
			where T : struct
		{
			var type = enumerationValue.GetType();
			// The struct constraint still admits non-enum types, so the check happens at run time.
			if (!type.IsEnum)
			{
				throw new System.ArgumentException(StringTable.GetText172(), StringTable.GetText173());
			}

			// A value that matches no named member, such as a combined or out-of-range value,
			// yields an empty array and falls through to ToString.
			var memberInfo = type.GetMember(enumerationValue.ToString());
			if (memberInfo != null && memberInfo.Length > 0)
			{
				// Only the first DescriptionAttribute is used; inherited attributes are not
				// searched.
				var attributes = memberInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
				if (attributes != null && attributes.Length > 0)
				{
					return ((DescriptionAttribute)attributes[0]).Description;
				}
			}
			return enumerationValue.ToString();
		}
	}
}
