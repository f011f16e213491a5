/*
 * Turns enum types into display text for the UI. Each member's text comes from its
 * DescriptionAttribute, or from its name when it has none. GetEnumerableOf and GetObservableEnum
 * both pass every member through GetEnumDescription, and the first can leave out listed members.
 * GetObservableEnumT returns the members themselves in an ObservableCollection for binding.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BrewerUI
{
    public static class EnumUtils
    {
        public static string GetEnumDescription(this Enum value)
        {
            // Looks up the public field named after the member and reads its DescriptionAttribute,
            // so derived attributes such as LocalizedDescription are found too.
            DescriptionAttribute[] attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes.Length > 0 ? attributes[0].Description : value.ToString();
        }

        public static List<String> GetEnumerableOf<T>(List<T> Skip = null)
        {
            var values = new List<string>();
            foreach (T value in Enum.GetValues(typeof(T)))
            {
                // A null Skip keeps every member; otherwise Contains uses the type's default
                // equality to decide which members to drop.
                if (Skip == null || (Skip != null && !Skip.Contains(value)))
                    values.Add(GetEnumDescription(value as Enum));
            }
            return values;
        }

        public static ObservableCollection<T> GetObservableEnumT<T>()
        {
            var values = new ObservableCollection<T>();
            foreach (T value in Enum.GetValues(typeof(T)))
            {
                values.Add(value);
            }
            return values;
        }

        public static ObservableCollection<String> GetObservableEnum<T>()
        {
            var values = new ObservableCollection<string>();
            foreach (T value in Enum.GetValues(typeof(T)))
            {
                values.Add(GetEnumDescription(value as Enum));
            }
            return values;
        }
    }
}
