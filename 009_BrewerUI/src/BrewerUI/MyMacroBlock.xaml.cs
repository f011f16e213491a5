/*
 * A text box for a file name or a metadata field that may hold engine macros: the macro list
 * inserts a macro at the caret, and the preview shows the text with the macros filled for the job.
 * Written from its callers (the profile pages, FileCompression, FileOCR, FileEncrypt, FileDecrypt).
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace BrewerUI
{
    public enum MyMacroBlockType
    {
        SaveFile,
        Metadata,
        DigitalSignature,
        Compression,
        OCR,
        Encrypt,
        Decrypt
    }

    public partial class MyMacroBlock : UserControl
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(MyMacroBlock),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => (d as MyMacroBlock).UpdatePreview()));

        public MyMacroBlock()
        {
            InitializeComponent();
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// The job whose values fill the macros of the preview.
        /// </summary>
        public IntPtr Job { get; set; }

        public void SetupPredefinedMacroBlock(MyMacroBlockType Type, SettingsConnector Connector)
        {
            Job = Connector.Job;
            MacroList.Items.Clear();

            foreach (string Macro in AlvavexConverter.Instance.getMacros().Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                MacroList.Items.Add(Macro);
            }

            UpdatePreview();
        }

        public void UpdatePreview()
        {
            if (MacroPreview == null)
            {
                return;
            }

            MacroPreview.Text = Job == IntPtr.Zero || string.IsNullOrEmpty(Text) ? Text : AlvavexConverter.Instance.fillMacro(Job, Text);
        }

        private void MacroSelected(object sender, SelectionChangedEventArgs e)
        {
            if (MacroList.SelectedItem is string Macro)
            {
                int Caret = MacroText.CaretIndex;
                Text = (Text ?? "").Insert(Math.Min(Caret, (Text ?? "").Length), Macro);
                MacroList.SelectedItem = null;
            }
        }
    }
}
