/*
 * The pages of the merge window (its DataContext is the window's FileMergingViewModel): the
 * files added here are split into pages by MergeHelper, with undo, and an empty file name adds
 * an empty page. Each page turns by a quarter or is marked removed (both undoable on the page);
 * the selected pages are saved as a PDF of their own (the split).
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Alvavex.UI.Neo;
using ala;
using Microsoft.Win32;

namespace BrewerUI.MergeSplit
{
    public partial class MergePanel : UserControl
    {
        public MergePanel()
        {
            InitializeComponent();
        }

        private FileMergingViewModel VM => (FileMergingViewModel)DataContext;

        public void AddFiles(IEnumerable<string> Files)
        {
            var Info = new ProcessFileInfo(VM.PagesToMerge, VM.PageCreator)
            {
                UndoRedoManager = VM.URManager,
                ShowErrorToast = VM.ShowErrorToast,
                Host = Window.GetWindow(this) as WindowNeo
            };
            MergeHelper.ProcessFilesAsync(Files, Info);
        }

        public void AddFile(string File)
        {
            if (string.IsNullOrEmpty(File))
            {
                VM.PagesToMerge.Add(VM.PageCreator.Build(bat.tR()));
                return;
            }
            AddFiles(new[] { File });
        }

        public void AddFileDialog()
        {
            var Dialog = new OpenFileDialog { Multiselect = true };
            if (Dialog.ShowDialog(Window.GetWindow(this)) == true)
            {
                AddFiles(Dialog.FileNames);
            }
        }

        /// <summary>
        /// Turns the page of the button by the degrees in its Tag.
        /// </summary>
        private void RotateClick(object Sender, RoutedEventArgs E)
        {
            var Button = (FrameworkElement)Sender;
            ((PageToMerge)Button.DataContext).Rotation += int.Parse((string)Button.Tag);
        }

        public void CleanSelection()
        {
            PageList.UnselectAll();
        }
    }
}
