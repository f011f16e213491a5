using AddinRibbon.Utils;
using Microsoft.Office.Core;
using System;
using System.Linq;
using Word = Microsoft.Office.Interop.Word;

namespace SydeRel.Utils
{
    /// <summary>
    /// A class to handle custom properties in a document.
    /// </summary>
    public static class CustomProperties
    {
        /// <summary>
        /// Sets the property in the dcoument.
        /// </summary>
        /// <param name="Document">Target document.</param>
        /// <param name="Property">Name of property.</param>
        /// <param name="Type">A type from MsoDocProperties</param>
        /// <param name="Value">The value of the property.</param>
        public static void Set(Word.Document Document, string Property, MsoDocProperties Type, object Value)
        {
            // Any failure is logged and swallowed, so callers cannot tell whether the property was
            // written.
            try
            {
                // Find the property if it exists
                DocumentProperties Properties = (DocumentProperties)Document.CustomDocumentProperties;
                // Names are compared with ordinal equality, so a property differing only in case
                // is treated as missing.
                if (Properties.Cast<DocumentProperty>().Where(
                    P => P.Name == Property
                ).Count() == 0)
                {
                    // If it doesn't exist, add it
                    Properties.Add(Property, false, Type, Value);
                }
                else
                {
                    // Refer and update
                    Properties[Property].Value = Value;
                }
            }
            catch (Exception Exp)
            {
                // The property name and the full exception text go into the log message.
                QuickLogger.LogError(string.Format("CANNOT SET ${0} BECAUSE {1}", Property, Exp));
            }
        }

        /// <summary>
        /// Gets the property from the document.
        /// </summary>
        /// <param name="Document">Target document.</param>
        /// <param name="Property">Name of property.</param>
        /// <returns>The value of the property, or null if it is missing.</returns>
        public static object Get(Word.Document Document, string Property)
        {
            // Errors while reading are logged and treated like a missing property.
            try
            {
                DocumentProperties Properties = (DocumentProperties)Document.CustomDocumentProperties;
                // Existence is checked first so that a missing name returns null instead of
                // relying on the indexer to fail.
                if (Properties.Cast<DocumentProperty>().Where(
                    P => P.Name == Property
                ).Count() > 0)
                {
                    return Properties[Property].Value;
                }
            }
            catch (Exception Exp)
            {
                QuickLogger.LogError(string.Format("CANNOT GET ${0} BECAUSE {1}", Property, Exp));
            }

            // Null means the property is absent or could not be read; the two cases are not
            // distinguished.
            return null;
        }
    }
}
