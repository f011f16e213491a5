/*
 * Shows and saves the accessibility role of one Word table. The constructor reads the table's
 * heading-row and first-column style flags, its alternative text and any tag on a content control
 * around its range, then preselects the matching radio buttons and checkboxes. It keeps those
 * starting values so that Commit writes only what changed. Customize fills in the localized texts,
 * ControlLoaded selects and focuses the table when shown in a wizard, and three checkbox handlers
 * keep the header choices exclusive through a shared lock. Commit turns the chosen type into style
 * flags, alternative text and a tagged content control, and offers to unlock locked content
 * controls and retry when it fails.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AddinRibbon.Utils;
using AddinRibbon.UA;
using Microsoft.Office.Interop.Word;
using System.Windows.Documents;
using System.Linq;
using System.Windows.Automation;

namespace SydeRel.UA.ObjectInspector
{
    /// <summary>
    /// Interaction logic for ObjectInspectorControlTable.xaml
    /// </summary>
    public partial class ObjectInspectorControlTable : ObjectInspectorControl
    {
        /// <summary>
        /// Controls start at their XAML defaults (regular table, first reading order, no header box
        /// checked) and move off them only where the table already holds a different setting.
        /// </summary>
        public ObjectInspectorControlTable(int WindowHwnd, Microsoft.Office.Interop.Word.Table Table, bool CompatibilityMode, Action BringTableIntoView = null)
        {
            this.WindowHwnd = WindowHwnd;
            this.Table = Table;
            this.CompatibilityMode = CompatibilityMode;
            this.BringTableIntoView = BringTableIntoView;

            InitializeComponent();
            // Lets XAML bindings resolve against this control's public properties, such as the two
            // font properties.
            DataContext = this;

            // Commit never touches alternative text in this mode, so the box is only disabled and
            // the warning shown.
            if (CompatibilityMode)
            {
                TableAltTextBox.IsEnabled = false;
                WarningLabel.IsEnabled = true;
                WarningLabel.Visibility = Visibility.Visible;
                OriginalAltText = "CheckBoxAltTextWarning";
            }
            else
            {
                // The baseline is read back from the box rather than from Descr, so Commit
                // compares the box's text with what the box first held.
                TableAltTextBox.Text = Table.Descr;
                OriginalAltText = TableAltTextBox.Text;
            }

            // Reused below so that a stored list tag is ignored on a single-column table.
            var MultipleColumns = Table.Columns.Count > 1;
            if (!MultipleColumns)
            {
                List.Visibility = Visibility.Collapsed; // Same as list. Otherwise a table with one list column would be misrecognized as layout table
            }

            // Checking the box here raises UseHeaderRowCheckEvent, which only clears UseNoHeader,
            // and that is still unchecked at this point.
            if (Table.ApplyStyleHeadingRows)
            {
                UseHeaderRow.IsChecked = true;
                OriginalStyleHeadingRows = true;
            }
            else
            {
                OriginalStyleHeadingRows = false;
            }

            if (Table.ApplyStyleFirstColumn)
            {
                UseHeaderColumn.IsChecked = true;
                OriginalStyleFirstColumn = true;
            }
            else
            {
                OriginalStyleFirstColumn = false;
            }

            // Without a tag the XAML defaults stand.
            if (ALVAVEXContentControlUtils.GetTag(Table.Range, out string ContentControlTag))
            {
                // Layout tags share this prefix and end in a four-letter reading order. For
                // example, a tag ending in TBRL checks TBRL, and an ending that matches no case
                // leaves LRTB, the XAML default.
                if (ContentControlTag.StartsWith(FormFields.ContentControlTable.LayoutTable))
                {
                    RegularTable.IsChecked = false;
                    LayoutTable.IsChecked = true;
                    List.IsChecked = false;

                    switch (ContentControlTag.Substring(ContentControlTag.Length - 4))
                    {
                        case "LRTB":
                            LRTB.IsChecked = true;
                            break;
                        case "TBLR":
                            TBLR.IsChecked = true;
                            break;
                        case "RLTB":
                            RLTB.IsChecked = true;
                            break;
                        case "TBRL":
                            TBRL.IsChecked = true;
                            break;
                        case "LRBT":
                            LRBT.IsChecked = true;
                            break;
                        case "BTLR":
                            BTLR.IsChecked = true;
                            break;
                        case "RLBT":
                            RLBT.IsChecked = true;
                            break;
                        case "BTRL":
                            BTRL.IsChecked = true;
                            break;
                    }
                }
                else if (ContentControlTag == FormFields.ContentControlTable.List)
                {
                    // On a single column the list tag is ignored and the table stays shown as a
                    // regular table, matching the hidden List option.
                    if (MultipleColumns)
                    {
                        RegularTable.IsChecked = false;
                        LayoutTable.IsChecked = false;
                        List.IsChecked = true;
                    }
                }
                else if (ContentControlTag == FormFields.ContentControlTable.Plain)
                {
                    // A plain tag means "no header". If Word's own flags say otherwise, the flags
                    // win and the tag is removed at once, so the document changes as soon as the
                    // control is built, before any Commit.
                    if ((UseHeaderRow.IsChecked == true) || (UseHeaderColumn.IsChecked == true))
                    {
                        ALVAVEXContentControlUtils.Remove(Table.Range);
                    }
                    else
                    {
                        UseNoHeader.IsChecked = true;
                    }
                }
            }
        }

        /// <summary>
        /// The pack URI is built from the running assembly's name, so the font folder resolves
        /// inside this assembly whatever it is called.
        /// </summary>
        public FontFamily BrewerFont { get; set; } = new FontFamily(new Uri("pack://application:,,,/" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ";component/Properties/Fonts/"), "#Brewer Font");

        public FontFamily SegoeFluentFont { get; set; } = new FontFamily(new Uri("pack://application:,,,/" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ";component/Properties/Fonts/"), "#Segoe Fluent Icons");

        /// <summary>
        /// Owner window for the unlock prompt in Commit.
        /// </summary>
        private int WindowHwnd;

        private Microsoft.Office.Interop.Word.Table Table;

        private bool CompatibilityMode;

        private Action BringTableIntoView;

        /// <summary>
        /// Snapshots from the constructor. Commit writes a style flag only when the chosen value
        /// differs from its snapshot, so unchanged flags are never rewritten.
        /// </summary>
        private bool OriginalStyleHeadingRows;

        private bool OriginalStyleFirstColumn;

        private string OriginalAltText;

        /// <summary>
        /// Filled by Customize and shown by the unlock prompt in Commit; they stay null until
        /// Customize runs.
        /// </summary>
        private string ErrorTitle;

        private string ErrorMessage;

        /// <summary>
        /// True while one header handler runs, so the checkbox changes it makes do not run the
        /// other handlers.
        /// </summary>
        private bool TableSettingsLock = false;

        /// <summary>
        /// Replaced by a localized name in Customize.
        /// </summary>
        public override string ElementName { get; protected set; } = "Table";

        public override void Customize(CustomResourceManager ResourceManager)
        {
            ElementName = ResourceManager.GetString("CheckBoxTable");

            TableMeaning.Text = ResourceManager.GetString("LabelTableMeaningSelect");
            UseHeaderTitle.Text = ResourceManager.GetString("LabelUseHeader");
            HeaderOnlyLabel.Text = ResourceManager.GetString("LabelCheckBoxHeaderOnly");
            UseHeaderLabel.Text = ResourceManager.GetString("LabelCheckBoxUseHeader");
            UseHeaderRowCheckboxText.Text = ResourceManager.GetString("LabelCheckBoxHeaderRow");
            UseHeaderColumnCheckboxText.Text = ResourceManager.GetString("LabelCheckBoxHeaderColumn");
            UseNoHeaderCheckboxText.Text = ResourceManager.GetString("LabelCheckBoxNoHeader");
            RegularTableLabel.Text = ResourceManager.GetString("LabelTypeRegularTable");
            LayoutTableLabel.Text = ResourceManager.GetString("LabelTypeLayoutTable");
            ListLabel.Text = ResourceManager.GetString("LabelTypeList");
            Link.Text = ResourceManager.GetString("CheckBoxVisitWebsite");
            AutomationProperties.SetHelpText(LayoutTableGroup, ResourceManager.GetString("TableObjectInspectorTooltip"));
            AutomationProperties.SetHelpText(TableOptionsGroup, ResourceManager.GetString("TableObjectInspectorTooltip"));
            WarningLabel.Text = Add.Char + ResourceManager.GetString("LabelCheckBoxAltTextWarning");
            SetTableSummary.Text = ResourceManager.GetString("LabelCheckBoxAltTextActive");

            ErrorTitle = ResourceManager.GetString("ErrorTitle");
            ErrorMessage = ResourceManager.GetString("ErrorMessage");

            // Each reading-order label is two localized direction words joined by the same literal
            // separator, in the order the radio's name spells: LRTB gives LeftRight, then the
            // separator, then TopBottom.
            var TopBottom = ResourceManager.GetString("TopBottom");
            var BottomTop = ResourceManager.GetString("BottomTop");
            var LeftRight = ResourceManager.GetString("LeftRight");
            var RightLeft = ResourceManager.GetString("RightLeft");
            LRTBLabel.Text = LeftRight + "ArrowSign" + TopBottom;
            TBLRLabel.Text = TopBottom + "ArrowSign" + LeftRight;
            RLTBLabel.Text = RightLeft + "ArrowSign" + TopBottom;
            TBRLLabel.Text = TopBottom + "ArrowSign" + RightLeft;
            LRBTLabel.Text = LeftRight + "ArrowSign" + BottomTop;
            BTLRLabel.Text = BottomTop + "ArrowSign" + LeftRight;
            RLBTLabel.Text = RightLeft + "ArrowSign" + BottomTop;
            BTRLLabel.Text = BottomTop + "ArrowSign" + RightLeft;
            // Only the first character is uppercased (by current culture), and the rest is kept as
            // is. Text[0] cannot fail because the separator alone makes every label non-empty.
            LRTBLabel.Text = LRTBLabel.Text[0].ToString().ToUpper() + LRTBLabel.Text.Substring(1);
            TBLRLabel.Text = TBLRLabel.Text[0].ToString().ToUpper() + TBLRLabel.Text.Substring(1);
            RLTBLabel.Text = RLTBLabel.Text[0].ToString().ToUpper() + RLTBLabel.Text.Substring(1);
            TBRLLabel.Text = TBRLLabel.Text[0].ToString().ToUpper() + TBRLLabel.Text.Substring(1);
            LRBTLabel.Text = LRBTLabel.Text[0].ToString().ToUpper() + LRBTLabel.Text.Substring(1);
            BTLRLabel.Text = BTLRLabel.Text[0].ToString().ToUpper() + BTLRLabel.Text.Substring(1);
            RLBTLabel.Text = RLBTLabel.Text[0].ToString().ToUpper() + RLBTLabel.Text.Substring(1);
            BTRLLabel.Text = BTRLLabel.Text[0].ToString().ToUpper() + BTRLLabel.Text.Substring(1);
        }

        /// <summary>
        /// Runs on the WPF Loaded event. Exceptions are logged and swallowed so that none escapes
        /// from the event handler.
        /// </summary>
        private void ControlLoaded(object Sender, RoutedEventArgs Event)
        {
            try
            {
                if (HostedInWizard())
                {
                    // Header only means the header covers the whole table. For example, 1 column
                    // and 5 rows with the first-column style shows HeaderOnlyLabel, while 3
                    // columns and 5 rows shows UseHeaderLabel. The non-short-circuit | reads both
                    // COM properties but gives the same result as ||.
                    var IsSingleColumnWithHeader = (Table.Columns.Count == 1) && Table.ApplyStyleFirstColumn;
                    var IsSingleRowWithHeader = (Table.Rows.Count == 1) && Table.ApplyStyleHeadingRows;
                    if (IsSingleColumnWithHeader | IsSingleRowWithHeader)
                    {
                        HeaderOnlyLabel.Visibility = Visibility.Visible;
                        HeaderOnlyLabel.IsEnabled = true;
                    }
                    else
                    {
                        UseHeaderLabel.Visibility = Visibility.Visible;
                        UseHeaderLabel.IsEnabled = true;
                    }

                    // The table is selected in Word first so the callback can scroll that
                    // selection into view, then focus returns to the panel.
                    Table.Select();
                    BringTableIntoView?.Invoke();
                    FocusControl();
                }
            }
            catch (Exception Ex)
            {
                QuickLogger.LogError($"error in {GetType().Name} (custom exception handler in {nameof(ControlLoaded)}): {Ex}");
            }
        }

        /// <summary>
        /// Focuses whichever type option is checked; when none is checked nothing gets focus.
        /// </summary>
        public override void FocusControl()
        {
            if (RegularTable.IsChecked == true)
            {
                RegularTable.Focus();
            }
            else if (LayoutTable.IsChecked == true)
            {
                LayoutTable.Focus();
            }
            else if (List.IsChecked == true)
            {
                List.Focus();
            }
        }

        /// <summary>
        /// Example: checking No header clears UseHeaderRow, which raises UseHeaderRowCheckEvent.
        /// Because the lock is still set, that handler returns at once instead of clearing No
        /// header again and undoing the user's click.
        /// </summary>
        private void ProtectedTableSettingChange(Action Action)
        {
            if (TableSettingsLock)
            {
                return;
            }

            TableSettingsLock = true;
            Action.Invoke();
            TableSettingsLock = false;
        }

        /// <summary>
        /// Bound to both Checked and Unchecked, so any change to the header row clears No header.
        /// </summary>
        private void UseHeaderRowCheckEvent(object sender, RoutedEventArgs e)
        {
            ProtectedTableSettingChange(new Action(() =>
            {
                UseNoHeader.IsChecked = false;
            }));
        }

        private void UseHeaderColumnCheckEvent(object sender, RoutedEventArgs e)
        {
            ProtectedTableSettingChange(new Action(() =>
            {
                UseNoHeader.IsChecked = false;
            }));
        }

        /// <summary>
        /// Clears both header boxes only when No header becomes checked; unchecking it leaves them
        /// alone.
        /// </summary>
        private void UseNoHeaderCheckEvent(object sender, RoutedEventArgs e)
        {
            ProtectedTableSettingChange(new Action(() =>
            {
                if (UseNoHeader.IsChecked == true)
                {
                    UseHeaderRow.IsChecked = false;
                    UseHeaderColumn.IsChecked = false;
                }
            }));
        }

        /// <summary>
        /// Only the regular-table branch touches style flags and alternative text. The layout and
        /// list branches change just the content control and leave the flags as they are.
        /// </summary>
        public override void Commit()
        {
            try
            {
                if (RegularTable.IsChecked == true)
                {
                    // Only flags that were on are switched off. The Plain tag records the explicit
                    // no-header choice, which the constructor reads back as a checked No header
                    // box.
                    if (UseNoHeader.IsChecked == true)
                    {
                        if (OriginalStyleHeadingRows)
                        {
                            Table.ApplyStyleHeadingRows = false;
                        }
                        if (OriginalStyleFirstColumn)
                        {
                            Table.ApplyStyleFirstColumn = false;
                        }
                        ALVAVEXContentControlUtils.Replace(Table.Range, "ContentControlTitleTable", FormFields.ContentControlTable.Plain);
                    }
                    else
                    {
                        // An indeterminate checkbox counts as unchecked. Example: the header row
                        // was on and the user unchecks it without checking No header; the flag is
                        // set to false and the tag removed, so on reopening no header box is
                        // checked.
                        var UseHeaderRowChecked = UseHeaderRow.IsChecked ?? false;
                        if (UseHeaderRowChecked != OriginalStyleHeadingRows)
                        {
                            Table.ApplyStyleHeadingRows = UseHeaderRowChecked;
                        }

                        var UseHeaderColumnChecked = UseHeaderColumn.IsChecked ?? false;
                        if (UseHeaderColumnChecked != OriginalStyleFirstColumn)
                        {
                            Table.ApplyStyleFirstColumn = UseHeaderColumnChecked;
                        }
                        // In this branch the style flags alone carry the header choice, so any
                        // stored tag is dropped.
                        ALVAVEXContentControlUtils.Remove(Table.Range);
                    }

                    // Alternative text is written only when it differs from the starting text.
                    if (!CompatibilityMode)
                    {
                        var AltText = TableAltTextBox.Text;
                        if (AltText != OriginalAltText)
                        {
                            Table.Descr = AltText;
                        }
                    }
                }
                else if (LayoutTable.IsChecked == true)
                {
                    // Starts at LRTB so that a tag is always chosen even if no reading-order
                    // option is checked.
                    var TableTag = FormFields.ContentControlTable.LayoutTableLRTB;
                    if (LRTB.IsChecked == true)
                    {
                        TableTag = FormFields.ContentControlTable.LayoutTableLRTB;
                    }
                    else if (TBLR.IsChecked == true)
                    {
                        TableTag = FormFields.ContentControlTable.LayoutTableTBLR;
                    }
                    else if (RLTB.IsChecked == true)
                    {
                        TableTag = FormFields.ContentControlTable.LayoutTableRLTB;
                    }
                    else if (TBRL.IsChecked == true)
                    {
                        TableTag = FormFields.ContentControlTable.LayoutTableTBRL;
                    }
                    else if (LRBT.IsChecked == true)
                    {
                        TableTag = FormFields.ContentControlTable.LayoutTableLRBT;
                    }
                    else if (BTLR.IsChecked == true)
                    {
                        TableTag = FormFields.ContentControlTable.LayoutTableBTLR;
                    }
                    else if (RLBT.IsChecked == true)
                    {
                        TableTag = FormFields.ContentControlTable.LayoutTableRLBT;
                    }
                    else if (BTRL.IsChecked == true)
                    {
                        TableTag = FormFields.ContentControlTable.LayoutTableBTRL;
                    }

                    // The constructor reads this tag back, matching its prefix and its last four
                    // letters.
                    ALVAVEXContentControlUtils.Replace(Table.Range, "ContentControlTitleLayoutTable", TableTag);
                }
                else if (List.IsChecked == true)
                {
                    ALVAVEXContentControlUtils.Replace(Table.Range, "ContentControlTitleList", FormFields.ContentControlTable.List);
                }
            }
            catch (Exception Ex)
            {
                // Any failure is first logged, then the content controls in the table range are
                // checked for locked contents or a locked control.
                QuickLogger.LogError($"committing OIC dialog failed: {Ex}");
                var LockContents = false;
                var ContentControls = Table.Range.ContentControls;
                foreach (Microsoft.Office.Interop.Word.ContentControl item in ContentControls)
                {
                    if (item.LockContents || item.LockContentControl)
                    {
                        LockContents = true;
                        break;
                    }
                }

                if (LockContents)
                {
                    // On Yes, every lock in the range is cleared and Commit runs again from the
                    // start. Because flags are compared with the snapshots and not with the table,
                    // a flag already written before the failure is written again. If the retry
                    // fails with no locks left, the nested call rethrows. On No, nothing is
                    // undone: steps that succeeded before the failure stay in the document.
                    if (System.Windows.Forms.MessageBox.Show(AddinRibbon.Native.WindowHandleWrapper.FromIntHandle(WindowHwnd), ErrorMessage, ErrorTitle, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.Yes)
                    {
                        foreach (Microsoft.Office.Interop.Word.ContentControl item in ContentControls)
                        {
                            if (item.LockContents)
                            {
                                item.LockContents = false;
                            }
                            if (item.LockContentControl)
                            {
                                item.LockContentControl = false;
                            }
                        }

                        Commit();
                    }
                    return;
                }
                else
                {
                    // With no lock to blame, the same exception goes on to the caller with its
                    // stack trace kept.
                    throw;
                }
            }
        }

        /// <summary>
        /// Process.Start with an address hands it to the shell, which opens it in the default
        /// browser.
        /// </summary>
        private void LinkClick(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://website.example/");
        }
    }
}
