/*
 * Converts enum values to display strings using their DescriptionAttribute, and leaves conversion
 * to any type other than String to the base EnumConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace BrewerUI.Utils
{
	/// <summary>
	/// Use examples:
	/// [TypeConverter(typeof(EnumDescriptionConverter))]
	/// public enum ExampleEnum
	/// {
	///    [Description("Very Good")]
	///    VeryGood,
	/// 
	///    [Description("Bad Example")]
	///    Bad
	/// }
	/// </summary>
	class EnumDescriptionConverter : EnumConverter
	{
		public EnumDescriptionConverter(Type Type) : base(Type)
		{
		}

		public override object ConvertTo(ITypeDescriptorContext Context, CultureInfo Culture, object Value, Type DestinationType)
		{
			if (DestinationType == typeof(String))
			{
				if (Value != null)
				{
					// The value's name is looked up as a field of its type, so a value that names
					// no field, such as a flags combination or an undefined number, yields an
					// empty string.
					FieldInfo Fi = Value.GetType().GetField(Value.ToString());
					if (Fi != null)
					{
						var Attributes = (DescriptionAttribute[])Fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
						// Only the first attribute is used; if its description is empty, the
						// member name is returned instead.
						if ((Attributes.Length != 0) && (String.IsNullOrEmpty(Attributes[0].Description) == false))
						{
							return Attributes[0].Description;
						}
						return Value.ToString();
					}
					return String.Empty;
				}
				return String.Empty;
			}
			return base.ConvertTo(Context, Culture, Value, DestinationType);
		}
	}
}
