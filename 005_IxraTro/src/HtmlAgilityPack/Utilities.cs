/*
 * Small helpers: a dictionary lookup that falls back to a given default, and a loose
 * object-to-type conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.ComponentModel;

namespace HtmlAgilityPack
{
    internal static class Utilities
    {
        public static TValue GetDictionaryValueOrDefault<TKey, TValue>(
            Dictionary<TKey, TValue> dict, TKey key, TValue defaultValue = default)
            where TKey : class 
        {
            return dict.TryGetValue(key, out var value) ? value : defaultValue;
        }

       /// <summary>
       /// Tries the source value's TypeConverter first, then the target type's converter. DBNull
       /// becomes null. A value that neither converter handles is returned unchanged rather than
       /// throwing.
       /// </summary>
       internal static object To(this object @this, Type type) 
        { 
            if (@this is null || @this == DBNull.Value) 
                return null; 
            var t = type; 
            if (@this.GetType() == t) 
                return @this; 
            var tc = TypeDescriptor.GetConverter(@this); 
            if (tc != null && tc.CanConvertTo(t)) 
                return tc.ConvertTo(@this, t); 
            tc = TypeDescriptor.GetConverter(t); 
            if (tc != null && tc.CanConvertFrom(@this.GetType())) 
                return tc.ConvertFrom(@this); 
            if (@this == DBNull.Value)
                return null;
            return @this; 
        } 

    }
}
