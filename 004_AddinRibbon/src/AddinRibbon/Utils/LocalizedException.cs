/*
 * An exception that carries a Reason code and logs it when created. GetLocalized maps the code
 * through a static key table to a resource string. It falls back to the exception's ToString when
 * the key is missing or the resource is null or empty.
 */
using kt;
using System;
using System.Collections.Generic;
using System.Resources;
using System.Text;

namespace AddinRibbon.Utils
{
    public class LocalizedException : Exception
    {
        private Reason ExceptionReason;

        public enum Reason
        {
            CannotSaveFile,
            Unknown,
        }

        public LocalizedException(Reason ExceptionReason)
        {
            this.ExceptionReason = ExceptionReason;
            // Logging happens in the constructor, so every instance created is logged, even one
            // that is never thrown.
            QuickLogger.LogError($"Error was raised [ {ExceptionReason} ]");
        }

        public string GetLocalized(ResourceManager Manager)
        {
            string str = null;
            if (LocalizationKeys.ContainsKey(this.ExceptionReason))
            {
                str = Manager.GetString(LocalizationKeys[this.ExceptionReason]);
            }
            return (String.IsNullOrEmpty(str)) ? this.ToString() : str;
        }

        private static Dictionary<Reason, string> LocalizationKeys = new Dictionary<Reason, string>
        {
            { Reason.CannotSaveFile, qq.DH() },
            { Reason.Unknown, qq.Dh() },
        };
    }
}
