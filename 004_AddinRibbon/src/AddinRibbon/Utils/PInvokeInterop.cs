/*
 * Gives late-bound access to properties and methods of an object of any runtime type through
 * Type.InvokeMember. The typed helpers use it to read and set a decorative flag and alternative
 * text, and to call a selection method, by member names from qq. Errors from InvokeMember, such as
 * a missing member, reach the caller.
 */
using System.Reflection;

namespace AddinRibbon.Utils
{
    public static class PInvokeInterop
    {
        public static void SetProperty(object Source, string Property, object Value)
        {
            var mainArgs = new object[] { Value };
            Source.GetType().InvokeMember(Property, BindingFlags.SetProperty, null, Source, mainArgs);
        }

        public static object GetProperty(object Source, string Property)
        {
            return Source.GetType().InvokeMember(Property, BindingFlags.GetProperty, null, Source, null);
        }

        public static object Invoke(object Source, string Method, object[] Parameters = null)
        {
            return Source.GetType().InvokeMember(Method, BindingFlags.InvokeMethod, null, Source, Parameters);
        }

        public static void SetDecorative(object Source, bool Value)
        {
            // True is written as -1 and false as 0. GetDecorative treats only -1 as true, so any
            // other integer reads as false, and a result that is not an int throws on the cast.
            PInvokeInterop.SetProperty(Source, kt.qq.DK(), Value ? -1 : 0);
        }

        public static bool GetDecorative(object Source)
        {
            return (int)PInvokeInterop.GetProperty(Source, kt.qq.DK()) == -1;
        }

        public static void SetAlternativeText(object Source, string Value)
        {
            PInvokeInterop.SetProperty(Source, kt.qq.Dk(), Value);
        }

        public static string GetAlternativeText(object Source)
        {
            return (string)PInvokeInterop.GetProperty(Source, kt.qq.Dk());
        }

        public static void Select(object Source)
        {
            PInvokeInterop.Invoke(Source, kt.qq.DL());
        }
    }
}
