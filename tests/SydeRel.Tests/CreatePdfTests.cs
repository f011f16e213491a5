using System;
using System.IO;
using System.Reflection;
using AddinRibbon.Saving;
using Alvavex.Wrappers.BrewerApi;
using SimpleJSON;
using Xunit;
using W = DocumentFormat.OpenXml.Wordprocessing;
using Word = Microsoft.Office.Interop.Word;

namespace SydeRel.Tests
{
    /// <summary>
    /// Create PDF with form fields, as the ribbon's callback starts it: the export steps that the
    /// progress dialog's worker runs (the dialog is WPF, which Mono lacks), with the Word add-in
    /// and the engine stand-in.
    /// </summary>
    public class CreatePdfTests
    {
        private static void Step(Type Owner, string Name, params object[] Arguments)
        {
            MethodInfo Method = Owner.GetMethod(Name, BindingFlags.NonPublic | BindingFlags.Static, null,
                Array.ConvertAll(Arguments, a => a.GetType()), null);
            try
            {
                Method.Invoke(null, Arguments);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>The library's internal parameter objects, read and written by property name.</summary>
        private sealed class Parameters
        {
            public readonly object Value;
            public Parameters(string Type) { Value = Activator.CreateInstance(typeof(Modifier).Assembly.GetType("AddinRibbon.Saving." + Type), true); }
            public Parameters Set(string Name, object Item) { Value.GetType().GetProperty(Name).SetValue(Value, Item); return this; }
            public T Get<T>(string Name) => (T)Value.GetType().GetProperty(Name).GetValue(Value);
            public string this[string Name] => Get<string>(Name);
        }

        /// <summary>
        /// What the ribbon's create-PDF callback collects from the Word add-in with form fields on
        /// (the worker has set the temp folder and document name before).
        /// </summary>
        private static Parameters Collect(WordTestHost host, string docName)
        {
            var configuration = new Parameters("SavingParameters").Set("AddIn", host.AddIn).Set("Modifiers", Modifier.FormFields).Set("Statistics", new JSONObject());
            var result = new Parameters("CreationParameters").Set("TempPath", Path.Combine(host.Folder, "temp")).Set("DocName", docName);
            Step(typeof(Modifier).Assembly.GetType("AddinRibbon.Saving.CollectDataStep"), "CollectWordData", host.AddIn, configuration.Value, result.Value);
            return result;
        }

        [Fact]
        public void WordExportsThePdfAndItsFormForTheEngine()
        {
            using (var host = new WordTestHost())
            {
                Word.Document document = host.Open(body => body.Append(WordTestHost.Paragraph("Order form")), "Order.docx");
                host.Press("Ribbon_CheckBoxControl");

                Parameters result = Collect(host, "Order");

                Assert.StartsWith("%PDF", File.ReadAllText(result["ExportedDocument"]));
                JSONNode form = JSON.Parse(result.Get<System.Collections.Generic.Dictionary<AlvavexProperty, string>>("Settings")[AlvavexProperty.FormEditor]);
                Assert.Equal("Widget", (string)form["Kids"][0]["subtype"]);
                Assert.Equal(1, JSON.Parse(result.Get<System.Collections.Generic.Dictionary<AlvavexProperty, string>>("Settings")[AlvavexProperty.FormEditorRedact]).Count);
            }
        }

        [Fact]
        public void ADocumentWithLegacyFieldsGoesThroughRtfThatTheEngineTurnsIntoThePdf()
        {
            using (var host = new WordTestHost())
            {
                host.Open(body => body.Append(new W.Paragraph(
                    new W.Run(new W.FieldChar(new W.FormFieldData(new W.FormFieldName { Val = "Agree" }, new W.CheckBox())) { FieldCharType = W.FieldCharValues.Begin }),
                    new W.Run(new W.FieldCode(" FORMCHECKBOX ")),
                    new W.Run(new W.FieldChar { FieldCharType = W.FieldCharValues.End }),
                    new W.Run(new W.Text(" I agree")))), "Legacy.docx");

                // The form settings are saved into the user's settings file that the installer made.
                string settings = (string)typeof(AddinRibbon.BrewerSettings.SettingsWriter).GetField("ConfigPath", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                Directory.CreateDirectory(Path.GetDirectoryName(settings));

                Parameters result = Collect(host, "Legacy");

                Assert.StartsWith("{\\rtf1", File.ReadAllText(result["ExportedRTFDocument"]));
                Assert.Equal(Path.Combine(result["TempPath"], "Legacy.pdf"), result["ExportedDocument"]);
                Step(typeof(Modifier).Assembly.GetType("AddinRibbon.Saving.CreateOutputStep"), "RTF2PDF", result.Value);
                Assert.StartsWith("%PDF", File.ReadAllText(result["ExportedDocument"]));
            }
        }
    }
}
