/*
 * Stand-in for the Outlook interop assembly (Outlook is the host and is not here). Application is
 * a [ComImport, CoClass] interface, so "new Application()" makes an ApplicationClass as with the
 * real interop; the session it hands out is a plain in-memory object model. Items that leave the
 * session (Send, Display) are written as .eml files into the folder named by the environment
 * variable OUTLOOK_STANDIN_OUTBOX (the temp folder when it is not set).
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Outlook
{
    [ComImport, Guid("00063001-0000-0000-C000-000000000046"), CoClass(typeof(ApplicationClass))]
    public interface Application
    {
        NameSpace Session { get; }
        NameSpace GetNamespace(string Type);
        object CreateItem(OlItemType ItemType);
        Explorer ActiveExplorer();
        LanguageSettings LanguageSettings { get; }
        COMAddIns COMAddIns { get; }
    }

    public class ApplicationClass : Application
    {
        private readonly NameSpace session = new NameSpace();
        private readonly Explorer explorer = new Explorer();

        /// <summary>The one main window; the host selects items in it through its Selection.</summary>
        public Explorer ActiveExplorer() { return explorer; }
        public LanguageSettings LanguageSettings { get; } = new LanguageSettings();
        public COMAddIns COMAddIns { get; } = new COMAddIns();

        public NameSpace Session { get { return session; } }

        public NameSpace GetNamespace(string Type)
        {
            if (Type != "MAPI")
                throw new COMException("Unknown namespace type: " + Type);
            return session;
        }

        public object CreateItem(OlItemType ItemType)
        {
            switch (ItemType)
            {
                case OlItemType.olMailItem: return new MailItem();
                default: throw new NotImplementedException("The Outlook stand-in cannot create " + ItemType);
            }
        }
    }

    public class NameSpace
    {
        /// <summary>There is one profile and no sign-in here, so logging on does nothing.</summary>
        public void Logon(object Profile, object Password, object ShowDialog, object NewSession)
        {
        }

        /// <summary>
        /// Opens a contact saved as a vCard (.vcf); any other file fails as Outlook fails on a
        /// file it cannot read.
        /// </summary>
        public object OpenSharedItem(string Path)
        {
            return ContactItem.FromVCard(File.ReadAllText(Path));
        }
    }

    internal static class Outbox
    {
        public const string EnvironmentVariable = "OUTLOOK_STANDIN_OUTBOX";

        public static string Folder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable(EnvironmentVariable);
                if (string.IsNullOrEmpty(folder))
                    folder = Path.GetTempPath();
                Directory.CreateDirectory(folder);
                return folder;
            }
        }
    }
}
