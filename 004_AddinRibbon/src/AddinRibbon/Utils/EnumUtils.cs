/*
 * Finds the enum member by its name through reflection and returns the text of its
 * DescriptionAttribute, or the member name when it has no such attribute.
 */
using System;

namespace AddinRibbon.Utils
{
    public class EnumUtils
    {
        public static string GetEnumDescription(Enum value)
        {
            var fi = value.GetType().GetField(value.ToString());

            var attributes = (System.ComponentModel.DescriptionAttribute[])fi.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);

            if (attributes != null && attributes.Length > 0)
                return attributes[0].Description;
            else
                return value.ToString();
        }
    }
}
