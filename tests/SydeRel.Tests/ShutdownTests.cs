using System.IO;
using System.Reflection;
using AddinRibbon.BrewerSettings;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using SimpleJSON;
using Xunit;

namespace SydeRel.Tests
{
    /// <summary>Shutdown: the choices made on the ribbon are kept in the user's settings file.</summary>
    public class ShutdownTests
    {
        private static string Writer(string field) =>
            (string)typeof(SettingsWriter).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        [Fact]
        public void ShutdownSavesThePdfUaChoice()
        {
            using (var host = new WordTestHost())
            {
                // The settings folder is the installer's.
                string settings = Writer("ConfigPath");
                Directory.CreateDirectory(Path.GetDirectoryName(settings));
                File.Delete(settings);

                try
                {
                    host.Ribbon.PDFUAPress(null, true);
                    ((IEntryPoint)host.AddIn).OnShutdown();

                    // The writer indents with a pool text, which is taken out again to read the JSON.
                    JSONNode section = JSON.Parse(File.ReadAllText(settings).Replace(Writer("IndentFormat"), ""))[Writer("AddinSection")];
                    Assert.True(section[Writer("KeyShowPdfuaTab")].AsBool);
                    // With no settings file yet, the fresh section holds the PDF/UA version too.
                    Assert.True(section[Writer("KeyPdfUaVersion")].IsNumber);
                }
                finally
                {
                    File.Delete(settings);
                }
            }
        }
    }
}
