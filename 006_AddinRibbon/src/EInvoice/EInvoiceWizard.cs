/*
 * Shows e-invoice fields as collapsible groups under two pseudo-tabs, tracks which fields the user
 * has marked, and guides the user through validation errors. The constructor builds the layout and
 * starts a background worker that runs an external crawler and parses its JSON output. When the
 * worker finishes, a progress ring is added; if a setup tuple was given, ChangeEInvoice builds one
 * panel per group and one row per item. Item clicks go out through the paint delegate, and its
 * completion callback marks the item and totals group counts into the progress.
 * ReportEInvoiceErrors maps error entries to items through itemHelpers and sets errorMode until
 * the error manager finishes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Management;
using System.Resources;
using System.Windows.Forms;
using AddinRibbon.Interfaces;
using AddinRibbon.Native;
using AddinRibbon.Utils;
using SimpleJSON;
using static AddinRibbon.Utils.ThemeUtils;

namespace AddinRibbon.EInvoice
{
  public class EInvoiceWizard : UserControl
  {
    /// <summary>
    /// Accent pairs for the two host applications. The constructor copies one pair into accentColor
    /// and accentLightColor; for any other OfficeApplication value both stay at their default
    /// Color.
    /// </summary>
    private readonly Color wordAccent = Color.FromArgb(43, 87, 154);
    private readonly Color wordAccentLight = Color.FromArgb(190, 203, 223);
    private readonly Color excelAccent = Color.FromArgb(33, 115, 70);
    private readonly Color excelAccentLight = Color.FromArgb(187, 211, 198);
    private Color accentColor, accentLightColor;
    private Theme theme;
    private readonly ResourceManager resources;
    private readonly CultureInfo culture;
    private readonly IntPtr ownerHandle;
    /// <summary>
    /// True while an error session runs. Tab clicks and group Toggle return early, so the user
    /// cannot rearrange groups the error windows point at.
    /// </summary>
    private bool errorMode;
    private PaintItemFn paintItem;
    private FeedbackFn completedFeedback, paneVisibilityFeedback;
    private CircleProgress progress;
    /// <summary>
    /// Written by the worker thread in OnCrawlerDoWork and read on the UI thread only after
    /// RunWorkerCompleted, so it is never read half-written.
    /// </summary>
    private JSONNode crawlerData;
    private BackgroundWorker worker;
    /// <summary>
    /// groupHelpers feeds CollapseAll. itemHelpers is keyed by Item.Path, so an item whose path
    /// repeats replaces the earlier entry and error lookups reach only the later row.
    /// </summary>
    private readonly List<EInvoiceItemGroupHelper> groupHelpers;
    private readonly Dictionary<string, EInvoiceItemHelper> itemHelpers;
    private EInvoiceErrorManager errorManager;
    /// <summary>
    /// Running counter that gives each item row its Order. It is reset in ChangeEInvoice so
    /// numbering restarts at 0 and runs on across mandatory and then optional groups.
    /// </summary>
    private int itemOrder;
    private EInvoiceFormat format;
    private OfficeApplication application;
    private Tuple<EInvoiceFormat, Action<Dictionary<int, EInvoiceItem>>> wizardSetup;
    /// <summary>
    /// Set by a paint completion callback; Undo reads it, so Undo needs at least one completed
    /// paint first.
    /// </summary>
    private EInvoiceItemHelper lastPaintedItem;

    /// <summary>
    /// The host receives the item colour, a callback to run when painting succeeds (handing back a
    /// change test) and an action to run when painting is abandoned.
    /// </summary>
    public delegate void PaintItemFn(Color Color,
                                     CompletePaintingFn CompletePaint,
                                     Action AbortPaint);

    public delegate void CompletePaintingFn(Func<bool> HasChanges);

    public EInvoiceWizard(IntPtr Owner,
                          OfficeApplication Application,
                          ResourceManager Manager,
                          CultureInfo Culture,
                          PaintItemFn PaintItem,
                          FeedbackFn CompletedFeedback,
                          FeedbackFn PaneVisibilityFeedback,
                          Theme Theme,
                          Tuple<EInvoiceFormat, Action<Dictionary<int, EInvoiceItem>>> WizardSetup)
    {
      // Fields are assigned before InitializeComponent and the accent switch, because SetTheme
      // below already reads accentColor for base themes.
      application = Application;
      ownerHandle = Owner;
      resources = Manager;
      culture = Culture;
      paintItem = PaintItem;
      completedFeedback = CompletedFeedback;
      paneVisibilityFeedback = PaneVisibilityFeedback;
      wizardSetup = WizardSetup;
      itemHelpers = new Dictionary<string, EInvoiceItemHelper>();
      groupHelpers = new List<EInvoiceItemGroupHelper>();

      InitializeComponent();

      switch (application)
      {
        case OfficeApplication.Word:
          accentColor = wordAccent;
          accentLightColor = wordAccentLight;
          break;
        case OfficeApplication.Excel:
          accentColor = excelAccent;
          accentLightColor = excelAccentLight;
          break;
      }

      this.SetTheme(Theme);

      // These labels are overwritten with localized strings; the designer text set in
      // InitializeComponent only appears if a resource is missing.
      _mandatory.Text = Manager.GetString("MENU_MANDATORY");
      _optional.Text = Manager.GetString("MENU_OPTIONAL");
      _donate.Text = Manager.GetString("DONATE_NOW");
      _mandatoryTab.Text = Manager.GetString("MENU_MORE");
      _optionalTab.Text = Manager.GetString("DONATE_NOW_TOO");

      // The horizontal scrollbar is turned off before AutoScroll is switched on, so the panel
      // scrolls only vertically while its content is docked to its width.
      _panel.HorizontalScroll.Enabled = false;
      _panel.HorizontalScroll.Visible = false;
      _panel.HorizontalScroll.Maximum = 0;
      _panel.AutoScroll = true;

      // Turns on double buffering for the main scroller and both tab pages to reduce flicker while
      // scrolling and relayouting.
      Scroll(_panel);
      Scroll(_mandatoryGroups);
      Scroll(_optionalGroups);

      // The worker is created and started on the UI thread, so OnCrawlerCompleted runs back on
      // that thread and may touch controls directly.
      worker = new BackgroundWorker();
      worker.WorkerReportsProgress = false;
      worker.DoWork += this.OnCrawlerDoWork;
      worker.RunWorkerCompleted += this.OnCrawlerCompleted;
      worker.RunWorkerAsync();
    }

    private void OnCrawlerDoWork(Object sender,
                                 DoWorkEventArgs e)
    {
      // cmd switches its console code page to UTF-8 before running the crawler, so the redirected
      // output matches the UTF8 decoding set on the reader.
      Process process = Process.Start(new ProcessStartInfo
      {
        FileName = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\System32\cmd.exe",
        Arguments = @"/u /c chcp 65001 >nul & EInvoiceAddin.exe -crawl",
        RedirectStandardOutput = true,
        StandardOutputEncoding = System.Text.Encoding.UTF8,
        UseShellExecute = false
      });
      // Reading all output before WaitForExit keeps the child from blocking on a full output pipe
      // while this thread waits for it to exit.
      String output = process.StandardOutput.ReadToEnd();
      process.WaitForExit();

      // A parse exception here surfaces as e.Error in OnCrawlerCompleted, not on this thread.
      crawlerData = JSON.Parse(output);
    }

    private void OnCrawlerCompleted(Object sender,
                                    RunWorkerCompletedEventArgs e)
    {
      // The progress ring is added whether or not the crawler succeeded, and
      // completedFeedback(false) is reported before any groups exist.
      progress = new CircleProgress(resources)
      {
        AutoSize = true,
        Dock = DockStyle.Fill,
        ProgressMargin = 5,
        ProgressColor = accentColor,
        ProgressColorCompleted = Color.FromArgb(23, 118, 124),
        ProgressWidth = 8,
        MinimumSize = new Size(0, 45),
        MaximumSize = new Size(0, 250),
        Padding = new Padding(0, 20, 10, 20)
      };
      progress.BackColor = theme.Background;
      progress.ForeColor = theme.Foreground;
      progress.UpdateProgress(0);
      completedFeedback(false);
      // Row 1 of the root layout is the auto-sized row under the scrolling panel, so the ring
      // stays visible below the list.
      _rootLayout.Controls.Add(progress, 0, 1);

      // On failure the error is only logged, no groups are built and the placeholder labels stay;
      // a null crawlerData with no exception logs an empty message.
      if (e.Error != null || crawlerData == null)
        QuickLogger.LogError(@"Crawler failed: " + e.Error?.Message);
      else if (wizardSetup != null)
        ChangeEInvoice(wizardSetup.Item1, wizardSetup.Item2);
    }

    /// <summary>
    /// Needs the crawler to have finished, because crawlerData and progress are set only in
    /// OnCrawlerCompleted. Parses the groups for Format, gives the caller a colour lookup, rebuilds
    /// both tab pages and resets the progress to the mandatory totals.
    /// </summary>
    public void ChangeEInvoice(EInvoiceFormat Format,
                               Action<Dictionary<int, EInvoiceItem>> ColorMatcher)
    {
      format = Format;

      EInvoiceParser.ParseItemGroups(crawlerData, Format, culture,
                                     out List<EInvoiceItemGroup> mandatoryGroups,
                                     out List<EInvoiceItemGroup> optionalGroups);

      // Mandatory groups are added first and optional ones second, so when two items share a BGR24
      // value (say both are 0x0000FF) the optional item is the one left in the map.
      Dictionary<int, EInvoiceItem> colors = new Dictionary<int, EInvoiceItem>();
      foreach (EInvoiceItemGroup group in mandatoryGroups)
        foreach (EInvoiceItem item in group.Items)
          colors[item.BGR24] = item;
      foreach (EInvoiceItemGroup group in optionalGroups)
        foreach (EInvoiceItem item in group.Items)
          colors[item.BGR24] = item;

      ColorMatcher(colors);

      // Order numbers and both helper lists are reset before the rebuild so that no old row is
      // still found by path or collapsed by CollapseAll.
      itemOrder = 0;
      itemHelpers.Clear();
      groupHelpers.Clear();

      BuildEInvoicePanel(_mandatoryGroups, mandatoryGroups);
      BuildEInvoicePanel(_optionalGroups, optionalGroups);

      // The progress counts only items in mandatory groups, filtered to the Mandatory type through
      // this set.
      HashSet<EInvoiceItemType> selection = new HashSet<EInvoiceItemType>
      {
        EInvoiceItemType.Mandatory
      };
      progress.UpdateProgress(EInvoiceItemGroup.GetCompleted(mandatoryGroups, selection),
                              EInvoiceItemGroup.GetItemCount(mandatoryGroups, selection));
      completedFeedback(progress.Completed);
    }

    private void OnDonateLinkClicked(Object sender,
                                     LinkLabelLinkClickedEventArgs e)
    {
      // With Ctrl held, the click fills the progress to its total and reports completion instead
      // of opening a page.
      if (Control.ModifierKeys.HasFlag(Keys.Control))
      {
        progress.UpdateProgress(progress.TotalSteps, progress.TotalSteps);
        completedFeedback(progress.Completed);
        return;
      }
      // The slug picks which page the shell opens: formats not listed below keep the first value,
      // and the listed ZUGFeRD 1.0, newer ZUGFeRD/Factur-X/XRechnung and FatturaPA formats get
      // their own.
      string slug = @"xrechnung";
      switch (format)
      {
        case EInvoiceFormat.ZUGFeRD10Basic:
        case EInvoiceFormat.ZUGFeRD10Comfort:
          slug = @"zugferd";
          break;
        case EInvoiceFormat.ZUGFeRD23Basic:
        case EInvoiceFormat.ZUGFeRD23Comfort:
        case EInvoiceFormat.XRechnung200:
        case EInvoiceFormat.XRechnung220:
        case EInvoiceFormat.FacturXBasic:
        case EInvoiceFormat.FacturXComfort:
        case EInvoiceFormat.XRechnung231:
        case EInvoiceFormat.XRechnung302:
          slug = @"facturx";
          break;
        case EInvoiceFormat.FatturaPA:
          slug = @"fatturapa-";
          break;
      }
      Process.Start(@"https://einvoice-guide.example/towards-automatic-einvoices-" + slug);
    }

    private void OnMandatoryTabClick(Object sender,
                                     EventArgs e)
    {
      // Ignored during an error session, so the error walk-through keeps the tab it selected.
      if (errorMode)
        return;

      SwitchTabToMandatory();
    }

    private void OnOptionalTabClick(Object sender,
                                    EventArgs e)
    {
      if (errorMode)
        return;

      SwitchTabToOptional();
    }

    public void SwitchTabToOptional()
    {
      this.SwitchFakeTab(_mandatoryGroups, _mandatoryTab, _optionalGroups, _optionalTab);
    }

    public void SwitchTabToMandatory()
    {
      this.SwitchFakeTab(_optionalGroups, _optionalTab, _mandatoryGroups, _mandatoryTab);
    }

    /// <summary>
    /// Emulates a tab control by swapping the visibility of two panels and moving bold text to the
    /// selected label. It returns early when the target is already showing, so repeated clicks do
    /// not rebuild fonts or relayout.
    /// </summary>
    public void SwitchFakeTab(Panel SrcLayout,
                              Control SrcLabel,
                              Panel DstLayout,
                              Control DstLabel)
    {
      if (DstLayout.Visible)
        return;

      _panel.SuspendLayout();
      DstLayout.Visible = true;
      SrcLayout.Visible = false;
      DstLabel.Font = new Font(DstLabel.Font, FontStyle.Bold);
      SrcLabel.Font = new Font(SrcLabel.Font, FontStyle.Regular);
      // Before any group is built the first child is the placeholder label, so this is skipped.
      // Afterwards, aggregating from the first group refreshes every group on the page and, on the
      // mandatory page, the progress.
      if (DstLayout.Controls.Count > 0 && DstLayout.Controls[0] is TableLayoutPanel layout)
        ((EInvoiceItemGroupHelper) layout.Tag).RefreshStatus(true);
      _panel.ResumeLayout(true);
    }

    public delegate void FeedbackFn(bool State);

    /// <summary>
    /// Removes every old child, placeholder label included, before adding fresh group panels.
    /// </summary>
    private void BuildEInvoicePanel(Panel Host,
                                    List<EInvoiceItemGroup> Groups)
    {
      // Goes backwards because disposing a control takes it out of Controls, which would shift the
      // items that forward indexing still has to reach.
      for (int i = Host.Controls.Count - 1; i >= 0; i--)
        Host.Controls[i].Dispose();
      Host.Controls.Clear();
      Host.SuspendLayout();
      foreach (EInvoiceItemGroup group in Groups)
        this.BuildEInvoiceGroup(Host, group);

      Host.ResumeLayout(true);
    }

    private void BuildEInvoiceGroup(Panel Host,
                                    EInvoiceItemGroup Group)
    {
      // Three columns: a 16px expand glyph, the group title taking the rest, and a 38px badge with
      // the open count. Row 1 holds the item list across all three columns.
      TableLayoutPanel panel = new TableLayoutPanel
      {
        AutoSize = true,
        ColumnCount = 3
      };
      panel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 16));
      panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
      panel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 38));
      panel.RowCount = 2;
      panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
      panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
      panel.Dock = DockStyle.Top;
      Scroll(panel);

      // ReSharper disable CoVariantArrayConversion
      Label caption = new Label
      {
        Name = @"_Header_Collapsed",
        Text = @" - ",
        Font = new Font(@"InterFace", 10, FontStyle.Regular),
        AutoSize = true,
        TextAlign = ContentAlignment.TopCenter,
        Margin = new Padding(3, 3, 0, 3)
      };
      Scroll(caption);

      Label title = new Label
      {
        Text = Group.Name,
        Font = new Font(@"InterFace", 10, FontStyle.Regular),
        AutoSize = true,
        Anchor = AnchorStyles.Left,
        Margin = new Padding(0, 3, 3, 3)
      };
      Scroll(title);

      RoundLabel indicator = new RoundLabel
      {
        Font = new Font(@"InterFace", 10, FontStyle.Bold),
        AutoSize = false,
        TextAlign = ContentAlignment.MiddleCenter,
        Margin = new Padding(3),
        CornerRadius = 12
      };

      ShadowlessTooltip tip = new ShadowlessTooltip();

      panel.Controls.Add(caption, 0, 0);
      panel.Controls.Add(title, 1, 0);
      panel.Controls.Add(indicator, 2, 0);

      // ReSharper restore CoVariantArrayConversion

      FlowLayoutPanel items = new FlowLayoutPanel
      {
        FlowDirection = FlowDirection.TopDown,
        AutoSize = true,
        Dock = DockStyle.Top,
        Visible = false
      };
      Scroll(items);

      // Set to null first so the delegates below can refer to helper; they are only called after
      // the assignment completes.
      EInvoiceItemGroupHelper helper = null;
      helper = new EInvoiceItemGroupHelper()
      {
        Host = Host,
        Control = items,
        Group = Group,
        Collapse = delegate()
        {
          // Puts the header back to the state the labels were created in, with a thin glyph and a
          // normal title, and hides the item list.
          panel.SuspendLayout();
          // ReSharper disable LocalizableElement
          caption.Text = @" - ";
          caption.Margin = new Padding(3, 3, 0, 3);
          caption.Font = new Font(@"InterFace", 10, FontStyle.Regular);
          title.Font = new Font(title.Font, FontStyle.Regular);
          items.Visible = false;
          // ReSharper restore LocalizableElement
          panel.ResumeLayout(true);
        },
        Expand = delegate()
        {
          panel.SuspendLayout();
          caption.Text = @" + ";
          caption.Margin = new Padding(3, 9, 0, 3);
          caption.Font = new Font(@"InterFace", 6, FontStyle.Regular);
          title.Font = new Font(title.Font, FontStyle.Bold);
          items.Visible = true;
          panel.ResumeLayout(true);
        },
        Toggle = delegate()
        {
          // Blocked in error mode; the error manager opens and closes groups through Expand and
          // Collapse directly.
          if (errorMode)
            return;

          Host.SuspendLayout();
          if (items.Visible)
            helper.Collapse();
          else
          {
            // Expanding first collapses every group on the same page, so at most one group per
            // page is open at a time.
            foreach (Control control in Host.Controls)
              if (control is TableLayoutPanel groupPanel)
                ((EInvoiceItemGroupHelper) groupPanel.Tag).Collapse();
          
            helper.Expand();
          }

          Host.ResumeLayout();
        },
        RefreshStatus = delegate(Boolean Aggregate)
        {
          // A count of 0 turns the badge blank and teal with the complete tooltip. Otherwise it
          // shows the count in the accent colours; for 1 the singular tooltip, and for 3 the
          // plural text is formatted with 3.
          int total = Group.CountToComplete;
          if (total == 0)
          {
            indicator.Text = @"  ";
            indicator.RoundBackColor = Color.FromArgb(155, 212, 214);
            indicator.ForeColor = Color.FromArgb(23, 118, 124);
            tip.SetToolTip(indicator, resources.GetString("FILLED_AND_COMPLETE"));
          }
          else
          {
            indicator.Text = Group.CountToComplete.ToString();
            indicator.RoundBackColor = accentLightColor;
            indicator.ForeColor = accentColor;
            if (total == 1)
              tip.SetToolTip(indicator, resources.GetString("MISSING_INPUT"));
            else
              tip.SetToolTip(indicator, String.Format(resources.GetString("MISSING_INPUT_PL"), total));
          }
          // Item rows are refreshed too, since RefreshItemStatus can clear an item whose content
          // changed after it was marked.
          foreach (Control control in items.Controls)
            if (control is TableLayoutPanel itemPanel)
              ((EInvoiceItemHelper) itemPanel.Tag).RefreshItemStatus();

          // Sibling groups are refreshed with Aggregate false so they do not walk the page again.
          // With 2, 0 and 3 completed mandatory items across three groups, the progress gets 5.
          if (Aggregate)
          {
            int sums = 0;
            foreach (Control control in panel.Parent.Controls)
            {
              if (!(control is TableLayoutPanel siblingPanel) || control == panel)
                continue;

              EInvoiceItemGroupHelper tag = (EInvoiceItemGroupHelper) siblingPanel.Tag;
              tag.RefreshStatus(false);

              sums += tag.Group.CountCompletedMandatory;
            }
            // Only the mandatory page drives the progress; an optional group still refreshes its
            // siblings but leaves the progress as it is.
            if (Host == _mandatoryGroups)
            {
              sums += Group.CountCompletedMandatory;
              progress.UpdateProgress(sums);
              completedFeedback(progress.Completed);
            }
          }
        }
      };
      items.SuspendLayout();
      foreach (EInvoiceItem item in Group.Items)
        this.BuildEInvoiceItem(items, item, helper);

      // Zero-height spacer whose width follows the list width. In a top-down flow the widest child
      // sets the column width, so the Fill-docked item rows stretch across the whole panel.
      Button dummy = new Button
      {
        Height = 0,
        Margin = new Padding(0)
      };
      items.Controls.Add(dummy);

      items.Resize += (Object sender,
                       EventArgs e) => dummy.Width = items.Size.Width;

      items.ResumeLayout(true);
      panel.Controls.Add(items, 0, 1);
      panel.SetColumnSpan(items, 3);
      // Other code finds a group's helper by casting the Tag of each TableLayoutPanel on the page,
      // so every such panel on a page must carry one.
      panel.Tag = helper;
      groupHelpers.Add(helper);
      EventHandler onToggle = (Object sender,
                               EventArgs e) => helper.Toggle();
      caption.Click += onToggle;
      title.Click += onToggle;
      indicator.Click += onToggle;

      // Called with false because the panel is not yet in Host, and aggregating would read
      // panel.Parent.
      helper.RefreshStatus(false);
      Host.Controls.Add(panel);
    }

    /// <summary>
    /// Also called from the constructor before the progress ring exists, hence the null check. Base
    /// themes colour the tab labels and legend icons with the host accent; other themes use the
    /// plain foreground colour.
    /// </summary>
    public void SetTheme(Theme Theme)
    {
      theme = Theme;
      BackColor = Theme.Background;
      ForeColor = Theme.Foreground;

      _donate.LinkColor = Theme.Link;
      _donate.ForeColor = Theme.Link;

      if (progress != null)
      {
        progress.BackColor = Theme.Background;
        progress.ForeColor = Theme.Foreground;
        progress.UpdateProgress();
      }

      if (Theme.Base)
      {
        _mandatoryTab.ForeColor = accentColor;
        _optionalTab.ForeColor = accentColor;
        _mandatoryIcon.ForeColor = accentColor;
        _optionalIcon.ForeColor = accentColor;
      }
      else
      {
        _mandatoryTab.ForeColor = Theme.Foreground;
        _optionalTab.ForeColor = Theme.Foreground;
        _mandatoryIcon.ForeColor = Theme.Foreground;
        _optionalIcon.ForeColor = Theme.Foreground;
      }
    }

    /// <summary>
    /// Four columns: an empty 16px indent, a 24px completion mark, the field title, and an
    /// auto-sized type marker shown only for types other than Mandatory and None.
    /// </summary>
    public void BuildEInvoiceItem(Panel Host,
                                  EInvoiceItem Item,
                                  EInvoiceItemGroupHelper GroupHelper)
    {
      TableLayoutPanel panel = new TableLayoutPanel
      {
        AutoSize = true,
        ColumnCount = 4
      };
      panel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 16));
      panel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24));
      panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
      panel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
      panel.RowCount = 1;
      panel.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
      panel.Dock = DockStyle.Fill;
      panel.Margin = new Padding(0);
      Scroll(panel);

      Label indicator = new Label
      {
        Text = @"  ",
        Font = new Font(@"InterFace", 10, FontStyle.Bold),
        AutoSize = false,
        TextAlign = ContentAlignment.MiddleCenter,
        Margin = new Padding(3, 6, 3, 3),
        ForeColor = Color.FromArgb(0, 130, 120),
        Visible = false
      };
      Scroll(indicator);

      Label title = new Label
      {
        Text = Item.Name,
        Font = new Font(@"InterFace", 10, FontStyle.Regular),
        AutoSize = true,
        Margin = new Padding(0, 3, 3, 3),
        TextAlign = ContentAlignment.MiddleLeft
      };
      Scroll(title);

      panel.Controls.Add(indicator, 1, 0);
      panel.Controls.Add(title, 2, 0);

      string tooltipText = String.Empty;

      // The item tip and the type description are joined into one tooltip string, with a closing
      // paragraph tag between them.
      if (!String.IsNullOrWhiteSpace(Item.Tip))
        tooltipText += Item.Tip + @"</p>";

      tooltipText += this.GetDescription(Item);

      AntiAliasingLabel type = null;
      if (Item.Type != EInvoiceItemType.Mandatory && Item.Type != EInvoiceItemType.None)
      {
        type = new AntiAliasingLabel
        {
          Text = @"T1",
          Font = new Font(@"TechSpec.Font", 10, FontStyle.Bold),
          AutoSize = true,
          Margin = new Padding(0, 3, 3, 3),
          ForeColor = theme.Base ? accentColor : theme.Foreground,
          TextAlign = ContentAlignment.MiddleLeft
        };
        panel.Controls.Add(type, 3, 0);

        new CustomToolTip(Item.Name,
                          tooltipText).SetToolTip(type);

        // The marker colour depends on whether the theme is a base one, so it is recomputed from
        // the current theme field whenever a theme change event arrives.
        ThemeUtils.WatchThemeChanges(delegate(Object sender,
                                              EventArrivedEventArgs e)
                                     {
                                       type.ForeColor = theme.Base ? accentColor : theme.Foreground;
                                     });
      }

      new CustomToolTip(Item.Name,
                        tooltipText).SetToolTip(title);

      // Order comes from the running counter, so error entries can be sorted in the same
      // top-to-bottom order the rows were built in.
      EInvoiceItemHelper helper = new EInvoiceItemHelper
      {
        Order = itemOrder++,
        Control = title,
        Item = Item,
        Group = GroupHelper,
        RefreshItemStatus = delegate()
        {
          // The check mark shows only while the item is marked and its change test reports nothing
          // new; once a change is seen, Completed is cleared as well, so the mark does not come
          // back by itself.
          Boolean changed = Item.HasChanges();
          indicator.Visible = Item.Completed && !changed;
          if (Item.Completed)
            Item.Completed = !changed;
        }
      };
      panel.Tag = helper;
      itemHelpers[Item.Path] = helper;
      EventHandler onClick = delegate(Object sender,
                                      EventArgs e)
                             {
                               // The row is highlighted while the host paints. The success
                               // callback records this row for Undo, keeps the host's change test,
                               // marks the item and totals its group; the abort callback only
                               // removes the highlight.
                               title.Font = new Font(@"InterFace", 10, FontStyle.Bold);
                               panel.BackColor = SystemColors.ActiveCaption;

                               paintItem(Item.Color,
                                         delegate(Func<Boolean> HasChanges)
                                         {
                                           lastPaintedItem = helper;

                                           Host.SuspendLayout();
                                           panel.BackColor = Color.Transparent;
                                           title.Font = new Font(@"InterFace", 10, FontStyle.Regular);
                                           Item.HasChanges = HasChanges;
                                           indicator.Visible = true;
                                           Item.Completed = true;
                                           Host.ResumeLayout();
                                           GroupHelper.RefreshStatus(true);
                                         },
                                         delegate()
                                         {
                                           Host.SuspendLayout();
                                           panel.BackColor = Color.Transparent;
                                           title.Font = new Font(@"InterFace", 10, FontStyle.Regular);
                                           Host.ResumeLayout();
                                         });
                             },
                   onEnter = (Object sender,
                              EventArgs e) =>
                             {
                               // Hover shading is skipped for the row being painted, and on leave
                               // only the hover colour is cleared, so the active highlight
                               // survives the mouse moving on.
                               if (panel.BackColor != SystemColors.ActiveCaption)
                                 panel.BackColor = SystemColors.InactiveCaption;
                             },
                   onLeave = (Object sender,
                              EventArgs e) =>
                             {
                               if (panel.BackColor == SystemColors.InactiveCaption)
                                 panel.BackColor = Color.Transparent;
                             };
      title.Click += onClick;
      panel.Click += onClick;
      title.MouseEnter += onEnter;
      panel.MouseEnter += onEnter;
      title.MouseLeave += onLeave;
      panel.MouseLeave += onLeave;

      if (type != null)
      {
        type.Click += onClick;
        type.MouseEnter += onEnter;
        type.MouseLeave += onLeave;
      }

      Host.Controls.Add(panel);
    }

    /// <summary>
    /// Reverts the last successful paint in the panel only: the item is unmarked and its group
    /// totals are computed again.
    /// </summary>
    public void Undo()
    {
      lastPaintedItem.Item.Completed = false;
      lastPaintedItem.Group.RefreshStatus(true);
    }

    /// <summary>
    /// Both defaulted types share one format string per kind, filled with the item's default value
    /// or, when that is blank, a localized unknown-value text. Unlisted types fall back to the enum
    /// name.
    /// </summary>
    private String GetDescription(EInvoiceItem Item)
    {
      switch (Item.Type)
      {
        case EInvoiceItemType.Optional:
          return resources.GetString("TYPE_OPTIONAL");
        case EInvoiceItemType.Mandatory:
          return resources.GetString("TYPE_MANDATORY");
        case EInvoiceItemType.MandatoryDefaulted:
          if (!String.IsNullOrWhiteSpace(Item.Default))
            return String.Format(resources.GetString("TYPE_MANDATORY_D_V"),
                                 Item.Default);
          return String.Format(resources.GetString("TYPE_MANDATORY_D_V"),
                               resources.GetString("TYPE_DEFAULTED_UNKNOWN_VALUE_PART"));
        case EInvoiceItemType.MandatoryAlternate:
          return resources.GetString("TYPE_MANDATORY_A");
        case EInvoiceItemType.OptionalDefaulted:
          if (!String.IsNullOrWhiteSpace(Item.Default))
            return String.Format(resources.GetString("TYPE_OPTIONAL_D_V"),
                                 Item.Default);
          return String.Format(resources.GetString("TYPE_OPTIONAL_D_V"),
                               resources.GetString("TYPE_DEFAULTED_UNKNOWN_VALUE_PART"));
        case EInvoiceItemType.MandatoryDependend:
          return resources.GetString("TYPE_MANDATORY_C");
        default:
          return Item.Type.ToString();
      }
    }

    /// <summary>
    /// An empty array hides the pane and runs CleanUp at once. Otherwise each entry is matched to
    /// an item row and added to a new error manager, error mode starts, and the manager's Finish
    /// event decides between CleanUp and ReAttempt.
    /// </summary>
    public void ReportEInvoiceErrors(Action ReAttempt,
                                     Action CleanUp,
                                     JSONArray Array)
    {
      if (Array.Count > 0)
      {
        errorManager = new EInvoiceErrorManager(new EInvoiceErrorHost(ownerHandle, resources, null));
        errorManager.SetMouseWheelLock = delegate(Boolean b)
                                         {
                                           _panel.SetSuppressWheel(b);
                                         };
        foreach (JSONObject item in Array)
        {
          String path = String.Empty;
          EInvoiceItemHelper element = null;
          // Location keys are tried in this order and the first that resolves to a row wins. If
          // none resolves, path keeps the last value tried, and that is what gets logged.
          string[] pathKeys = { @"loc", @"locLoc", @"gr1c", @"doc" };
          foreach (string pathKey in pathKeys)
          {
            path = (String) item[pathKey];
            element = this.FindInvoiceElement(path);
            if (element != null)
              break;
          }

          EInvoiceErrorCategory category = EInvoiceErrorCategory.Error;
          // Levels 1 and 2 become warnings; a missing, non-numeric or other level stays an error.
          if (item[@"level"] != null && item[@"level"].IsNumber)
            if (item[@"level"].AsInt == 1 || item[@"level"].AsInt == 2)
              category = EInvoiceErrorCategory.Warning;

          String message = String.Empty;
          if (item[@"content"] != null && item[@"content"].IsString)
            message = (String) item[@"content"];

          EInvoiceErrorType type = EInvoiceErrorType.Unknown;
          if (item[@"type"] != null && item[@"type"].IsNumber)
            type = this.GetErrorType(item[@"type"].AsInt);

          // True when any of three location fields equals the given name. Error entries whose
          // location is one of the general categories below, or NotMarked, are not shown; warnings
          // bypass both filters.
          Func<String, Boolean> GeneralFailure = delegate(String Field)
                                                 {
                                                   return (JSONNode) Field == item[@"loc"] ||
                                                          (JSONNode) Field == item[@"gr1c"] ||
                                                          (JSONNode) Field == item[@"doc"];
                                                 };

          if (category != EInvoiceErrorCategory.Error ||
              (!GeneralFailure(@"DateTime") &&
               !GeneralFailure(@"Financial") &&
               !GeneralFailure(@"Tax") &&
               !GeneralFailure(@"PostCode") &&
               !GeneralFailure(@"Country") &&
               !GeneralFailure(@"IBAN") &&
               !GeneralFailure(@"BIC") &&
               !GeneralFailure(@"Unknown")))
          {
            // Errors of this type are shown on the BT-735 row instead of the row found by path.
            if (category == EInvoiceErrorCategory.Error &&
                type == EInvoiceErrorType.XRechnung_BRDE13)
              element = this.FindInvoiceElement(@"BT-735");

            if (category != EInvoiceErrorCategory.Error ||
                !GeneralFailure(@"NotMarked"))
            {
              if (element == null)
              {
                QuickLogger.LogError(@"Could not find GUI element for item: " + path);
              }
              else
              {
                // The row is unmarked and its change test replaced with one that always says no
                // change, so the next refresh does not re-mark or clear it on its own.
                element.Item.Completed = false;
                element.Item.HasChanges = () => false;
                element.RefreshItemStatus();
                errorManager.Add(new EInvoiceError
                {
                  Order = element.Order,
                  Name = element.Item.Name,
                  Path = path,
                  Category = category,
                  Type = type,
                  Content = message,
                  GetPosition = delegate(out Int32 X,
                                         out Int32 Y)
                                {
                                  // Returns screen coordinates: X at the right edge of the group's
                                  // item list, Y at the top of the field title, so error windows
                                  // line up beside the row.
                                  Control parent = element.Control, panel = element.Group.Control;
                                  Point parentstart = parent.PointToScreen(Point.Empty),
                                        panelstart = panel.PointToScreen(Point.Empty);

                                  // ReSharper disable once UnusedVariable
                                  Size parentsize = parent.Size, panelsize = panel.Size;
                                  X = panelstart.X + panelsize.Width;
                                  Y = parentstart.Y;
                                },
                  ExpandGroup = delegate()
                                {
                                  element.Group.Expand();
                                  _panel.ScrollControlIntoView(element.Control);
                                },
                  CollapseGroup = delegate() { element.Group.Collapse(); },
                  SelectHostPanel = delegate()
                                    {
                                      if (element.Group.Host == _mandatoryGroups)
                                        SwitchTabToMandatory();
                                      else
                                        SwitchTabToOptional();
                                    }
                });
              }
            }
          }
        }

        // Error windows follow the pane while it scrolls or resizes; both handlers are removed
        // again in Finish.
        SizeChanged += _Wizard_Resize;
        _panel.Scroll += _Wizard_Scroll;

        errorMode = true;
        paneVisibilityFeedback(true);

        // All groups start collapsed; the manager opens the one it needs through ExpandGroup.
        CollapseAll();

        errorManager.Finish += delegate(Object owner,
                                        EventArgs args)
                               {
                                 errorMode = false;
                                 _panel.Scroll -= _Wizard_Scroll;
                                 SizeChanged -= _Wizard_Resize;
                                 // Aborted and ErrorCount are read from the sender, since the
                                 // errorManager field is cleared next.
                                 Boolean aborted = (owner as EInvoiceErrorManager).Aborted;
                                 errorManager = null;
                                 if (aborted || (owner as EInvoiceErrorManager).ErrorCount == 0)
                                 {
                                   paneVisibilityFeedback(false);
                                   CleanUp();
                                 }
                                 else
                                 {
                                   ReAttempt();
                                 }
                               };
        errorManager.Start();
      }
      else
      {
        paneVisibilityFeedback(false);
        CleanUp();
      }
    }

    /// <summary>
    /// Maps numeric codes from the entry's type field to error types; any code not listed becomes
    /// Unknown.
    /// </summary>
    private EInvoiceErrorType GetErrorType(Int32 Code)
    {
      switch (Code)
      {
        case 1:
          return EInvoiceErrorType.InvalidDate;
        case 2:
          return EInvoiceErrorType.InvalidMoney;
        case 3:
          return EInvoiceErrorType.InvalidTaxPercent;
        case 4:
          return EInvoiceErrorType.InvalidPostCode;
        case 5:
          return EInvoiceErrorType.InvalidCountry;
        case 6:
          return EInvoiceErrorType.InvalidTaxCode;
        case 7:
          return EInvoiceErrorType.InvalidIBAN;
        case 8:
          return EInvoiceErrorType.InvalidBIC;
        case 17:
          return EInvoiceErrorType.InvalidLineAmount;
        case 21:
          return EInvoiceErrorType.NotMarked;
        case 23:
          return EInvoiceErrorType.NotMarkedDefaulted;
        case 28:
          return EInvoiceErrorType.XRechnung_BRDE13;
        default:
          return EInvoiceErrorType.Unknown;
      }
    }

    private void _Wizard_Scroll(Object sender,
                                ScrollEventArgs e)
    {
      RefreshWizardAndErrorsPosition();
    }

    private void _Wizard_Resize(Object sender,
                                EventArgs e)
    {
      RefreshWizardAndErrorsPosition();
    }

    private void RefreshWizardAndErrorsPosition()
    {
      // errorManager is null outside an error session, so scroll or resize events then do nothing.
      if (errorManager != null)
        errorManager.RefreshWindowPosition();
    }

    private void CollapseAll()
    {
      foreach (EInvoiceItemGroupHelper group in groupHelpers)
        group.Collapse();
    }

    /// <summary>
    /// Returns null for a blank path, an unknown path, or a helper with no control attached.
    /// </summary>
    public EInvoiceItemHelper FindInvoiceElement(String Path)
    {
      if (!String.IsNullOrWhiteSpace(Path))
        if (itemHelpers.TryGetValue(Path, out EInvoiceItemHelper control))
          if (control.Control != null)
            return control;

      return null;
    }

    /// <summary>
    /// Does nothing when no error session is running.
    /// </summary>
    public void Cancel()
    {
      // ReSharper disable once UseNullPropagation
      if (errorManager != null)
        errorManager.Cancel();
    }

    /// <summary>
    /// DoubleBuffered is protected on Control, so it is set through reflection with non-public
    /// instance binding; the lookup finds it on the base class for any control type.
    /// </summary>
    private void Scroll(Control Control)
    {
      Control.GetType().GetProperty(@"DoubleBuffered",
                                    System.Reflection.BindingFlags.Instance |
                                    System.Reflection.BindingFlags.NonPublic).SetValue(Control, true, null);
    }

    /// <summary>
    /// Only the designer container is disposed here; the group and item panels are disposed through
    /// the control tree.
    /// </summary>
    protected override void Dispose(Boolean disposing)
    {
      if (disposing && (components != null))
        components.Dispose();

      base.Dispose(disposing);
    }

    #region UI

    /// <summary>
    /// Builds the static layout: a legend, a support link, the pseudo-tab strip and two pages that
    /// each hold a placeholder until the groups are built, all inside a scrolling panel in row 0 of
    /// the root table.
    /// </summary>
    private void InitializeComponent()
    {
      _legend = new TableLayoutPanel();
      _mandatoryIcon = new AntiAliasingLabel();
      _mandatory = new Label();
      _optionalIcon = new AntiAliasingLabel();
      _optional = new Label();
      _thanks = new Label();
      _panel = new WheelFilterPanel();
      _donate = new LinkLabel();
      _tabStrip = new FlowLayoutPanel();
      _mandatoryTab = new Label();
      _tabSeparator = new Label();
      _optionalTab = new Label();
      _mandatoryGroups = new TableLayoutPanel();
      _mandatoryPlaceholder = new Label();
      _optionalGroups = new TableLayoutPanel();
      _optionalPlaceholder = new Label();
      _rootLayout = new TableLayoutPanel();
      _panel.SuspendLayout();
      _tabStrip.SuspendLayout();
      _mandatoryGroups.SuspendLayout();
      _optionalGroups.SuspendLayout();
      _legend.SuspendLayout();
      _rootLayout.SuspendLayout();
      SuspendLayout();
      // 
      // _legend
      // 
      _legend.Name = "_panel_deadend";
      _legend.Dock = DockStyle.Fill;
      _legend.Location = new Point(0, 0);
      _legend.AutoSize = true;
      _legend.ColumnCount = 2;
      _legend.ColumnStyles.Add(new ColumnStyle());
      _legend.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _legend.RowCount = 2;
      _legend.RowStyles.Add(new RowStyle());
      _legend.RowStyles.Add(new RowStyle());
      _legend.Controls.Add(_mandatoryIcon, 0, 0);
      _legend.Controls.Add(_mandatory, 1, 0);
      _legend.Controls.Add(_optionalIcon, 0, 1);
      _legend.Controls.Add(_optional, 1, 1);
      // 
      // _mandatoryIcon
      // 
      _mandatoryIcon.Width = 20;
      _mandatoryIcon.Height = 20;
      _mandatoryIcon.AutoSize = true;
      // ReSharper disable StringLiteralTypo
      _mandatoryIcon.Font = new Font("Header.Font", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
      _mandatoryIcon.Margin = new Padding(3, 6, 3, 3);
      _mandatoryIcon.Name = "_caption";
      _mandatoryIcon.Text = "\uEB5C";
      _mandatoryIcon.Dock = DockStyle.Top;
      // 
      // _mandatory
      // 
      _mandatory.AutoSize = true;
      _mandatory.Font = new Font("TechSpec.Font", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
      _mandatory.Margin = new Padding(3);
      _mandatory.Name = "_mandatory";
      _mandatory.Text = "PFLICHTFELDER";
      // 
      // _optionalIcon
      // 
      _optionalIcon.Width = 20;
      _optionalIcon.Height = 20;
      _optionalIcon.AutoSize = true;
      _optionalIcon.Font = new Font("InterFace", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
      _optionalIcon.Margin = new Padding(3, 6, 3, 3);
      _optionalIcon.Name = "_caption";
      _optionalIcon.Text = "\uE7C8";
      _optionalIcon.Dock = DockStyle.Top;
      // 
      // _optional
      // 
      _optional.AutoSize = true;
      _optional.Font = new Font("InterFace", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
      _optional.Margin = new Padding(3);
      _optional.Name = "_optional";
      _optional.Text = "OPTIONAL";
      // 
      // _thanks
      // 
      _thanks.AutoSize = true;
      // ReSharper restore StringLiteralTypo
      _thanks.Font = new Font("InterFace", 10F, FontStyle.Italic, GraphicsUnit.Point, 0);
      _thanks.Location = new Point(3, 3);
      _thanks.Margin = new Padding(3, 3, 3, 0);
      _thanks.Name = "_thanks";
      _thanks.Size = new Size(343, 69);
      _thanks.TabIndex = 0;
      _thanks.Text = "Vielen Dank für Ihre Unterstützung.\nWir hoffen, Sie konnten mit unserem Produkt spannende Stunden zubringen und tiefe Probleme in B2B Geschäftsprozesse revolutionieren.\nEin kleines persönliches Dankeschön sollte es aber schon sein!\nSelbstverständlich wollen wir nicht ungenannt bleiben!";
      // 
      // _panel
      // 
      _panel.Controls.Add(_legend);
      _panel.Controls.Add(_donate);
      _panel.Controls.Add(_tabStrip);
      _panel.Controls.Add(_mandatoryGroups);
      _panel.Controls.Add(_optionalGroups);
      _panel.Dock = DockStyle.Fill;
      _panel.FlowDirection = FlowDirection.TopDown;
      _panel.Location = new Point(3, 3);
      _panel.Name = "_panel";
      _panel.Padding = new Padding(0, 0, 10, 0);
      _panel.Size = new Size(359, 782);
      _panel.TabIndex = 1;
      _panel.WrapContents = false;
      // 
      // _donate
      // 
      _donate.AutoSize = true;
      _donate.Font = new Font("InterFace", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
      _donate.Location = new Point(3, 72);
      _donate.Name = "_donate";
      _donate.Size = new Size(197, 23);
      _donate.TabIndex = 1;
      _donate.TabStop = true;
      _donate.LinkColor = Color.FromArgb(43, 87, 154);
      _donate.Text = @"DAS FORMULAR UNTERSTÜTZEN";
      _donate.TextAlign = ContentAlignment.MiddleRight;
      _donate.Dock = DockStyle.Fill;
      _donate.LinkClicked += OnDonateLinkClicked;
      // 
      // _tabStrip
      // 
      _tabStrip.Controls.Add(_mandatoryTab);
      _tabStrip.Controls.Add(_tabSeparator);
      _tabStrip.Controls.Add(_optionalTab);
      _tabStrip.Dock = DockStyle.Fill;
      _tabStrip.Location = new Point(3, 111);
      _tabStrip.Margin = new Padding(3, 16, 3, 3);
      _tabStrip.Name = "_dffss";
      _tabStrip.Size = new Size(343, 32);
      _tabStrip.TabIndex = 2;
      // 
      // _mandatoryTab
      // 
      _mandatoryTab.Anchor = AnchorStyles.Left;
      _mandatoryTab.Cursor = Cursors.Hand;
      _mandatoryTab.AutoSize = true;
      _mandatoryTab.Font = new Font("InterFace", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
      _mandatoryTab.ForeColor = Color.FromArgb(43, 87, 154);
      _mandatoryTab.Location = new Point(3, 1);
      _mandatoryTab.Name = "_fee";
      _mandatoryTab.Size = new Size(134, 23);
      _mandatoryTab.TabIndex = 0;
      _mandatoryTab.Text = @"EINE ANMERKUNG:";
      _mandatoryTab.TextAlign = ContentAlignment.MiddleLeft;
      _mandatoryTab.Click += OnMandatoryTabClick;
      // 
      // _tabSeparator
      // 
      _tabSeparator.AutoSize = true;
      _tabSeparator.Dock = DockStyle.Fill;
      _tabSeparator.Font = new Font("TechSpec.Font", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
      _tabSeparator.ForeColor = SystemColors.ActiveBorder;
      _tabSeparator.Location = new Point(140, 0);
      _tabSeparator.Margin = new Padding(0);
      _tabSeparator.Name = "_free";
      _tabSeparator.Size = new Size(17, 25);
      _tabSeparator.TabIndex = 1;
      _tabSeparator.Text = "\uD800\uDF3A";
      // 
      // _optionalTab
      // 
      _optionalTab.AutoSize = true;
      _optionalTab.Cursor = Cursors.Hand;
      _optionalTab.Font = new Font("InterFace", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
      _optionalTab.Location = new Point(160, 0);
      _optionalTab.Name = "_more";
      _optionalTab.Size = new Size(92, 23);
      _optionalTab.TabIndex = 2;
      _optionalTab.Text = @"DONATEN!";
      _optionalTab.TextAlign = ContentAlignment.MiddleCenter;
      _optionalTab.Click += OnOptionalTabClick;
      // 
      // _mandatoryGroups
      // 
      _mandatoryGroups.AutoSize = true;
      _mandatoryGroups.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _mandatoryGroups.Controls.Add(_mandatoryPlaceholder);
      _mandatoryGroups.Dock = DockStyle.Fill;
      _mandatoryGroups.Location = new Point(3, 149);
      _mandatoryGroups.Name = "_labels";
      _mandatoryGroups.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      _mandatoryGroups.Size = new Size(343, 17);
      _mandatoryGroups.TabIndex = 3;
      // 
      // _mandatoryPlaceholder
      // 
      _mandatoryPlaceholder.AutoSize = true;
      _mandatoryPlaceholder.Dock = DockStyle.Fill;
      _mandatoryPlaceholder.Location = new Point(3, 0);
      _mandatoryPlaceholder.Name = "_blah";
      _mandatoryPlaceholder.Size = new Size(337, 17);
      _mandatoryPlaceholder.TabIndex = 0;
      _mandatoryPlaceholder.Text = "....";
      _mandatoryPlaceholder.TextAlign = ContentAlignment.MiddleCenter;
      // 
      // _optionalGroups
      // 
      _optionalGroups.AutoSize = true;
      _optionalGroups.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _optionalGroups.Controls.Add(_optionalPlaceholder);
      _optionalGroups.Dock = DockStyle.Fill;
      _optionalGroups.Location = new Point(3, 172);
      _optionalGroups.Name = "_labels2";
      _optionalGroups.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      _optionalGroups.Size = new Size(343, 17);
      _optionalGroups.TabIndex = 4;
      _optionalGroups.Visible = false;
      // 
      // _optionalPlaceholder
      // 
      _optionalPlaceholder.AutoSize = true;
      _optionalPlaceholder.Dock = DockStyle.Fill;
      _optionalPlaceholder.Location = new Point(3, 0);
      _optionalPlaceholder.Name = "_blahblah";
      _optionalPlaceholder.Size = new Size(337, 17);
      _optionalPlaceholder.TabIndex = 0;
      _optionalPlaceholder.Text = "....";
      _optionalPlaceholder.TextAlign = ContentAlignment.MiddleCenter;
      // 
      // _rootLayout
      // 
      _rootLayout.ColumnStyles.Add(new ColumnStyle());
      _rootLayout.Controls.Add(_panel);
      _rootLayout.Dock = DockStyle.Fill;
      _rootLayout.Location = new Point(0, 0);
      _rootLayout.Name = "_hit";
      _rootLayout.RowCount = 2;
      _rootLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      _rootLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
      _rootLayout.Size = new Size(365, 1127);
      _rootLayout.TabIndex = 1;
      // 
      // EInvoiceWizard
      // 
      AutoScaleDimensions = new SizeF(8F, 16F);
      AutoScaleMode = AutoScaleMode.Font;
      BackColor = Color.FromArgb(230, 230, 230);
      Controls.Add(_rootLayout);
      DoubleBuffered = true;
      Name = "EInvoiceWizard";
      Size = new Size(365, 1127);
      _panel.ResumeLayout(false);
      _panel.PerformLayout();
      _tabStrip.ResumeLayout(false);
      _tabStrip.PerformLayout();
#pragma warning disable IDE0068
      _mandatoryGroups.ResumeLayout(false);
#pragma warning restore IDE0068
#pragma warning disable IDE0068
      _mandatoryGroups.PerformLayout();
#pragma warning restore IDE0068
#pragma warning disable IDE0068
      _optionalGroups.ResumeLayout(false);
#pragma warning restore IDE0068
#pragma warning disable IDE0068
      _optionalGroups.PerformLayout();
#pragma warning restore IDE0068
      _legend.ResumeLayout(false);
      _legend.PerformLayout();
      _rootLayout.ResumeLayout(false);
      ResumeLayout(false);
    }

    #endregion UI

    private IContainer components = null;
    private AntiAliasingLabel _mandatoryIcon;
    private Label _mandatory;
    private AntiAliasingLabel _optionalIcon;
    private Label _optional;
    private TableLayoutPanel _legend;
    private Label _thanks;
    /// <summary>
    /// Scrolling host whose mouse-wheel handling the error manager switches off while its windows
    /// are shown.
    /// </summary>
    private WheelFilterPanel _panel;
    private LinkLabel _donate;
    private FlowLayoutPanel _tabStrip;
    private Label _mandatoryTab;
    private Label _tabSeparator;
    private Label _optionalTab;
    /// <summary>
    /// The two pseudo-tab pages. Only one is visible at a time, and group code compares its Host
    /// against _mandatoryGroups to decide whether it drives the progress.
    /// </summary>
    private TableLayoutPanel _mandatoryGroups;
    private Label _mandatoryPlaceholder;
    private TableLayoutPanel _optionalGroups;
    private Label _optionalPlaceholder;
    private TableLayoutPanel _rootLayout;
  }
}
