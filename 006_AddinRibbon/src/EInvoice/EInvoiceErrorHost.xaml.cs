using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using AddinRibbon.Native;
using AddinRibbon.Utils;
using App.Strings;
using static AddinRibbon.Utils.WindowsUtils;

namespace AddinRibbon.EInvoice
{

	/// <summary>Host to show an error and move along with the host window</summary>
	public partial class EInvoiceErrorHost : Window
	{
		/// <summary>Manages all UI resources</summary>
		private ResourceManager Manager;
		/// <summary>Repositions the window; the argument forces the move even if the position did not change</summary>
		public Action<bool> PositionWindow = (Force) => { };
		/// <summary>Handle to the event registration</summary>
		private IntPtr WindowEvents = IntPtr.Zero;
		/// <summary>The handle of this window</summary>
		private IntPtr WindowPtr = IntPtr.Zero;
		/// <summary>The <see cref="HwEventProc"/> delegate which cannot be collected</summary>
		private WinEventHookProc CainHook = null;
		/// <summary>Last known x position of the window</summary>
		private int WindowPosX = 0;
		/// <summary>Last known y position of the window</summary>
		private int WindowPosY = 0;
		/// <summary>Background task</summary>
		private BackgroundWorker Task = null;
		/// <summary>Image of the <em>error</em> category</summary>
		private BitmapImage ImageError = null;
		/// <summary>Image of the <em>warning</em> category</summary>
		private BitmapImage ImageWarning = null;
		/// <summary>Image displaying indeterminate progress</summary>
		private BitmapImage ImageIndeterminate = null;
		/// <summary>Text of the <em>error</em> category</summary>
		private string STRING_ERROR = null;
		/// <summary>Text of the <em>warning</em> category</summary>
		private string STRING_WARNING = null;
		/// <summary>The <em>defaulted</em> message with { 0 }</summary>
		private string STRING_DEFAULTED = null;
		/// <summary>The success message</summary>
		private string STRING_SUCCESS = null;
		/// <summary>The progress message</summary>
		private string STRING_PROGRESS = null;
		/// <summary>The <em>incomplete</em> message used when no title is known</summary>
		private string STRING_INCOMPLETE = null;
		/// <summary>The <em>incomplete</em> message placed before a known title</summary>
		private string STRING_INCOMPLETE_PREFIX = null;
		/// <summary>Title of the message to be selected by <see cref="EInvoiceErrorType"/></summary>
		private Dictionary<EInvoiceErrorType, string> Title = new Dictionary<EInvoiceErrorType, string>();

		/// <summary>Callback to align the window with the lower right corner of a selected element</summary>
		public delegate void BottomRightPosition(out int X, out int Y);
		/// <summary>Callback to align the window with the lower right corner of a selected element</summary>
		public BottomRightPosition PositionFetcher = null;

		/// <summary>Flags for <see cref="SetWindowPos"/> to reposition the window</summary>
		private SetWindowPosFlags PositionFlags = SetWindowPosFlags.SWP_NOACTIVATE | SetWindowPosFlags.SWP_NOZORDER | SetWindowPosFlags.SWP_NOCOPYBITS | SetWindowPosFlags.SWP_NOSIZE;

		/// <summary>Explicit raised on User hitting ⯅</summary>
		public event EventHandler PreviousErrorClick = (d, e) => { };

		/// <summary>Explicit raised on User hitting ⯆</summary>
		public event EventHandler NextErrorClick = (d, e) => { };

		/// <summary>Explicit raised on User hitting ❌</summary>
		public event EventHandler AbortClick = (d, e) => { };

		/// <summary>Configures an instance of this class</summary>
		/// <param name="Owner">Host WIN32 window</param>
		/// <param name="Manager">Resources to fetch images and translations from</param>
		/// <param name="PositionFetcher">Callback to align the window with the lower right corner of a selected element</param>
		public EInvoiceErrorHost(IntPtr Owner, ResourceManager Manager, BottomRightPosition PositionFetcher = null)
		{
			// Setting the owner through the interop helper before the handle exists keeps the
			// panel above the host window and minimises it with the host.
			WindowInteropHelper 等 = new WindowInteropHelper(this);
			等.Owner = Owner;
			DataContext = this;

			this.Manager = Manager;
			this.PositionFetcher = PositionFetcher;

			InitializeComponent();

			// Replaces the empty default so that calls made before this point do nothing instead
			// of touching a window that has no handle yet.
			PositionWindow = PositionWindow_execute;
			Task = new BackgroundWorker();
			Task.WorkerSupportsCancellation = true;
			Task.DoWork += Task_DoWork;
			// The delegate is kept in a field so the garbage collector cannot collect it while
			// native code still holds the hook callback.
			CainHook = HwEventProc;
			// The hook covers the whole event range from foreground change to location change,
			// limited to this process, so every move, size, minimise and focus change of the host
			// arrives in HwEventProc.
			WindowEvents = WindowsUtils.SetWinEventHook(EventConstant.EVENT_SYSTEM_FOREGROUND, EventConstant.EVENT_OBJECT_LOCATIONCHANGE, IntPtr.Zero, CainHook, Process.GetCurrentProcess().Id, 0, 0);
			abortImage.Source = BitmapConverter.ToBitmapImage((Bitmap)Manager.GetObject(StringTable.Text149()));
			ImageIndeterminate = BitmapConverter.ToBitmapImage((Bitmap)Manager.GetObject(StringTable.Text150()));
			progressImage.Source = ImageIndeterminate;
			nextIcon.Source = BitmapConverter.ToBitmapImage((Bitmap)Manager.GetObject(StringTable.Text151()));
			ImageError = BitmapConverter.ToBitmapImage((Bitmap)Manager.GetObject(StringTable.Text152()));
			ImageWarning = BitmapConverter.ToBitmapImage((Bitmap)Manager.GetObject(StringTable.Text153()));
			STRING_SUCCESS = Manager.GetString(StringTable.Text154());
			STRING_PROGRESS = Manager.GetString(StringTable.Text155());
			headerBlock.Text = Manager.GetString(StringTable.Text156());
			STRING_WARNING = Manager.GetString(StringTable.Text157());
			STRING_ERROR = Manager.GetString(StringTable.Text158());
			STRING_INCOMPLETE = Manager.GetString(StringTable.Text159());
			STRING_DEFAULTED = Manager.GetString(StringTable.Text160());
			STRING_INCOMPLETE_PREFIX = Manager.GetString(StringTable.Text161());
			Title.Add(EInvoiceErrorType.InvalidDate, Manager.GetString(StringTable.Text162()));
			Title.Add(EInvoiceErrorType.InvalidMoney, Manager.GetString(StringTable.Text163()));
			Title.Add(EInvoiceErrorType.InvalidTaxPercent, Manager.GetString(StringTable.Text164()));
			Title.Add(EInvoiceErrorType.InvalidPostCode, Manager.GetString(StringTable.Text165()));
			Title.Add(EInvoiceErrorType.InvalidCountry, Manager.GetString(StringTable.Text166()));
			Title.Add(EInvoiceErrorType.InvalidTaxCode, Manager.GetString(StringTable.Text167()));
			Title.Add(EInvoiceErrorType.InvalidIBAN, Manager.GetString(StringTable.Text168()));
			Title.Add(EInvoiceErrorType.InvalidBIC, Manager.GetString(StringTable.Text169()));
			Title.Add(EInvoiceErrorType.InvalidLineAmount, Manager.GetString(StringTable.Text170()));
			Title.Add(EInvoiceErrorType.NotMarked, Manager.GetString(StringTable.Text171()));
			Title.Add(EInvoiceErrorType.Unknown, Manager.GetString(StringTable.Text172()));
			Title.Add(EInvoiceErrorType.NotMarkedDefaulted, Manager.GetString(StringTable.Text173()));
			Title.Add(EInvoiceErrorType.XRechnung_BRDE13, Manager.GetString(StringTable.Text174()));
		}

		/// <summary>Forces the window to be repositioned</summary>
		/// <param name="sender">ignored</param>
		/// <param name="e">ignored</param>
		private void HandleReactivate(object sender, EventArgs e)
		{
			// Forced, because the host may come back at the same coordinates while the panel was
			// hidden or moved behind it.
			PositionWindow(true);
		}

		/// <summary>Event Callback when something WinEvent has occurred</summary>
		/// <param name="Hook">Ignored</param>
		/// <param name="EventType">Id of the occurred event</param>
		/// <param name="Window">Window the event refers to</param>
		/// <param name="ObjectId">Ignored</param>
		/// <param name="ChildId">Ignored</param>
		/// <param name="Thread">Ignored</param>
		/// <param name="TimeStamp">Ignored</param>
		private void HwEventProc(IntPtr Hook, EventConstant EventType, IntPtr Window, int ObjectId, int ChildId, int Thread, int TimeStamp)
		{
			switch (EventType)
			{
				// While the user drags or resizes, the background loop follows the host
				// continuously; a second start is skipped because RunWorkerAsync throws while the
				// worker is busy.
				case EventConstant.EVENT_SYSTEM_MOVESIZESTART: if (!Task.IsBusy)
						Task.RunWorkerAsync();
					return;
				// Cancellation only sets a flag; the loop in Task_DoWork stops at its next check.
				case EventConstant.EVENT_SYSTEM_MOVESIZEEND: if (Task.IsBusy)
						Task.CancelAsync();
					return;
				case EventConstant.EVENT_SYSTEM_FOREGROUND:
				case EventConstant.EVENT_SYSTEM_MINIMIZESTART:
				case EventConstant.EVENT_SYSTEM_MINIMIZEEND:
					// These events reposition only when the drag loop is idle, so the two paths
					// never move the window at the same time.
					if (!Task.IsBusy)
						PositionWindow(true);
					return;
				case EventConstant.EVENT_OBJECT_LOCATIONCHANGE:
					if (!Task.IsBusy)
					{
						// The length field must hold the structure size before GetWindowPlacement
						// is called, or the call does not fill the structure.
						WindowPlacementInfo Placement = new WindowPlacementInfo
						{
							length = Marshal.SizeOf(typeof(WindowPlacementInfo))
						};
						WindowsUtils.GetWindowPlacement(Window, ref Placement);
						// Location changes also fire for ordinary moves and for other objects;
						// only a maximised window triggers a forced reposition here.
						if (Placement.showCmd == ShowWindowCommands.ShowMaximized)
						{
							PositionWindow(true);
						}
					}
					return;
			}
		}

		/// <summary>Ensures the window is shown without an icon</summary>
		/// <param name="sender">Ignored</param>
		/// <param name="e">Ignored</param>
		private void HandleLoaded(object sender, EventArgs e)
		{
			IconHelper.RemoveIcon(this);
		}

		/// <summary>Remembers the window handle</summary>
		/// <param name="Sender">Ignored</param>
		/// <param name="e">Ignored</param>
		private void Window_Loaded(object Sender, RoutedEventArgs e)
		{
			// The handle is stored for SetWindowPos; until Loaded runs it stays zero, and a
			// reposition before that point has no real target.
			WindowPtr = new WindowInteropHelper(this).Handle;
		}

		/// <summary>Stops the task, deallocates the hook handle and activates the owner</summary>
		/// <param name="Sender">Ignored</param>
		/// <param name="e">Ignored</param>
		private void ClosingWindow(object Sender, CancelEventArgs e)
		{
			// The worker is only asked to stop; it may still run one more pass after the reference
			// is cleared.
			if (Task != null && Task.IsBusy)
			{
				Task.CancelAsync();
				Task = null;
			}
			// The hook is removed before the window goes away so that HwEventProc is no longer
			// called for a closed window.
			if (WindowEvents != IntPtr.Zero)
			{
				WindowsUtils.UnhookWinEvent(WindowEvents);
				WindowEvents = IntPtr.Zero;
			}
			WindowInteropHelper Helper = new WindowInteropHelper(this);
			if (Helper.Owner != IntPtr.Zero)
			{
				// Gives focus back to the host so the user can keep working there once the panel
				// closes.
				WindowsUtils.SetActiveWindow(Helper.Owner);
			}
		}

		/// <summary>Raises the previous error event</summary>
		/// <param name="Sender">Ignored</param>
		/// <param name="e">Ignored</param>
		private void PreviousError_MouseUp(object Sender, RoutedEventArgs e)
		{
			PreviousErrorClick.Invoke(this, new EventArgs());
		}

		/// <summary>Raises the next error event</summary>
		/// <param name="Sender">Ignored</param>
		/// <param name="e">Ignored</param>
		private void NextError_MouseUp(object Sender, RoutedEventArgs e)
		{
			NextErrorClick.Invoke(this, new EventArgs());
		}

		/// <summary>Raises the abort event and closes the window</summary>
		/// <param name="Sender">Ignored</param>
		/// <param name="e">Ignored</param>
		private void Abort_MouseUp(object Sender, MouseButtonEventArgs e)
		{
			AbortClick.Invoke(this, new EventArgs());
			// Subscribers are notified before the close, so they still see an open window.
			Close();
		}

		/// <summary>Changes the category image and text based on the current state</summary>
		/// <param name="Category">Current category of error</param>
		public void SetCategory(EInvoiceErrorCategory Category)
		{
			switch (Category)
			{
				case EInvoiceErrorCategory.Warning:
					categoryIcon.Source = ImageWarning;
					categoryText.Text = STRING_WARNING;
					break;
				// Every category other than Warning, including values added later, is shown as an
				// error.
				default:
					categoryIcon.Source = ImageError;
					categoryText.Text = STRING_ERROR;
					break;
			}
		}

		/// <summary>Changes the message to fit the current type of error</summary>
		/// <param name="Type">Current type of error</param>
		/// <param name="Name">Name shown in bold</param>
		/// <param name="Content">Value inserted into the <em>defaulted</em> message</param>
		public void SetType(EInvoiceErrorType Type, string Name, string Content)
		{
			string TitleContent;

			// A type with no title or only a blank title falls through to the generic incomplete
			// message below.
			if (Title.TryGetValue(Type, out TitleContent) && !string.IsNullOrWhiteSpace(TitleContent))
			{
				switch (Type)
				{
					case EInvoiceErrorType.NotMarked:
						messageBlock.Inlines.Clear();
						// The title holds a three-character placeholder; the text before and after
						// it stays plain and Name is put in bold between them. If the placeholder
						// is missing, IndexOf returns -1 and Substring throws.
						int BoldFrom = TitleContent.IndexOf(StringTable.Text175());
						messageBlock.Inlines.Add(new Run(TitleContent.Substring(0, BoldFrom)));
						messageBlock.Inlines.Add(new Run(Name)
						{
							FontWeight = FontWeights.Bold
						});
						messageBlock.Inlines.Add(new Run(TitleContent.Substring(BoldFrom + 3)));
						break;
					case EInvoiceErrorType.NotMarkedDefaulted:
						messageBlock.Inlines.Clear();
						messageBlock.Inlines.Add(new Run(Name)
						{
							FontWeight = FontWeights.Bold
						});
						// STRING_DEFAULTED receives Content at its {0} placeholder and follows the
						// bold name.
						messageBlock.Inlines.Add(new Run(string.Format(STRING_DEFAULTED, Content)));
						break;
					case EInvoiceErrorType.XRechnung_BRDE13:
						messageBlock.Inlines.Clear();
						messageBlock.Inlines.Add(new Run(TitleContent));
						break;
					default:
						messageBlock.Inlines.Clear();
						// Same three-character placeholder split as above, applied to the prefix;
						// the type title is then appended after it.
						int Mark = STRING_INCOMPLETE_PREFIX.IndexOf(StringTable.Text175());
						messageBlock.Inlines.Add(new Run(STRING_INCOMPLETE_PREFIX.Substring(0, Mark)));
						messageBlock.Inlines.Add(new Run(Name)
						{
							FontWeight = FontWeights.Bold
						});
						messageBlock.Inlines.Add(new Run(STRING_INCOMPLETE_PREFIX.Substring(Mark + 3)));
						messageBlock.Inlines.Add(new Run(TitleContent));
						break;
				}
			}
			else
			{
				messageBlock.Inlines.Clear();
				// Same placeholder split; with no title the message consists only of the
				// incomplete text around the bold name.
				int Max = STRING_INCOMPLETE.IndexOf(StringTable.Text175());
				messageBlock.Inlines.Add(new Run(STRING_INCOMPLETE.Substring(0, Max)));
				messageBlock.Inlines.Add(new Run(Name)
				{
					FontWeight = FontWeights.Bold
				});
				messageBlock.Inlines.Add(new Run(STRING_INCOMPLETE.Substring(Max + 3)));
			}
		}

		/// <summary>Changes the progress display and <see cref="previousButton"/> based on the current state</summary>
		/// <param name="Current">Current progress</param>
		/// <param name="Max">Finish progress</param>
		public void SetProgress(int Current, int Max)
		{
			currentRun.Text = Current.ToString();
			maxRun.Text = Max.ToString();
			// On the first item or below there is nothing to go back to, so the button is hidden;
			// Hidden keeps its space so the layout does not shift.
			previousButton.Visibility = Current <= 1 ? Visibility.Hidden : Visibility.Visible;
			// Reaching the last item shows the success text without the spinner image and drops
			// the right margin that was kept for that image.
			if (Current == Max)
			{
				progressImage.Source = null;
				progressLabel.Text = STRING_SUCCESS;
				progressLabel.Margin = new Thickness(0);
			}
			else
			{
				progressImage.Source = ImageIndeterminate;
				progressLabel.Text = STRING_PROGRESS;
				progressLabel.Margin = new Thickness(0, 0, 8, 0);
			}
		}

		/// <summary>Moves the window to the position given by <see cref="PositionFetcher"/></summary>
		/// <param name="Force">Ignores <see cref="WindowPosX"/> and <see cref="WindowPosY"/></param>
		private void PositionWindow_execute(bool Force)
		{
			int X = 0, Y = 0, TopWindowHeight = 0;
			// Called from the background worker, so reading the element position and the WPF
			// Height must be marshalled to the UI thread.
			Dispatcher.Invoke(() =>
			{
				PositionFetcher?.Invoke(out X, out Y);

				TopWindowHeight = (int)this.Height;
			});
			if (Force || X != WindowPosX || Y != WindowPosY)
			{
				// The panel is centred vertically on the fetched point: with Y = 400 and a height
				// of 120 its top edge goes to 340.
				SetWindowPos(WindowPtr, 0, X, Y - (TopWindowHeight / 2), 0, 0, PositionFlags);
				WindowPosX = X;
				WindowPosY = Y;
			}
			else System.Threading.Thread.Sleep(1);
		}

		/// <summary>Continuously repositions the window. Sadly <see cref="HwEventProc"/> is not enough</summary>
		/// <param name="Sender">Ignored</param>
		/// <param name="e">Ignored</param>
		private void Task_DoWork(object Sender, DoWorkEventArgs e)
		{
			// Runs until MOVESIZEEND or closing asks for cancellation; each pass calls
			// PositionWindow without forcing, so an unchanged position only sleeps.
			while (!Task.CancellationPending)
				PositionWindow(false);
		}
	}
}
