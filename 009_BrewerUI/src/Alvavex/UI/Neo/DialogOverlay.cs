/*
 * Static entry points that show dialogs as overlays on a WindowNeo and hand back the outcome as a
 * task. Each Show method builds a content control around a fresh TaskCompletionSource, wraps it in
 * a DialogOverlayBase and passes both to DisplayDialog. DisplayDialog presents the overlay and
 * removes it once a button completes the source. Input variants then read the entered text in a
 * continuation. Titles for the preset message kinds come from lookup tables keyed by the current
 * thread culture's LCID, and every Show method must be called on the window's dispatcher thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Alvavex.UI.Neo
{
	/// <summary>
	/// This class can be used to create and manage overlay dialogs and messages. 
	/// </summary>
	public class DialogOverlay
	{
		#region Localization

		/// <summary>
		/// Title tables keyed by CultureInfo.LCID; a culture that is not listed falls back to the
		/// English text in the matching getter.
		/// </summary>
		private static Dictionary<int, string> InformationLocalization = new Dictionary<int, string>()
			{
				{ 1031, "Information" },
				{ 1034, "Información" },
				{ 1041, "情報" },
				{ 1049, "Информация" }, 
				{ 2052, "信息" },
				{ 2070, "Informação" }
			};

		private static Dictionary<int, string> WarningLocalization = new Dictionary<int, string>()
			{
				{ 1031, "Warnung" },
				{ 1034, "Advertencia" },
				{ 1041, "警告" },
				{ 1049, "Предупреждение" },
				{ 2052, "警告" },
				{ 2070, "Aviso" }
			};

		private static Dictionary<int, string> ErrorLocalization = new Dictionary<int, string>()
			{
				{ 1031, "Fehler" },
				{ 1034, "Error" },
				{ 1041, "エラー" },
				{ 1049, "Ошибка" },
				{ 2052, "错误" },
				{ 2070, "Erro" }
			};

		/// <summary>
		/// Reads the culture of the calling thread, so the title follows the culture set on the UI
		/// thread when the dialog is shown; an LCID missing from the table yields the English
		/// default, and the other two getters work the same way.
		/// </summary>
		private static string GetInformationLocalization()
		{
			string LocalizedValue;
			if (!InformationLocalization.TryGetValue(Thread.CurrentThread.CurrentCulture.LCID, out LocalizedValue))
				return "Information";
			return LocalizedValue;
		}

		private static string GetWarningLocalization()
		{
			string LocalizedValue;
			if (!WarningLocalization.TryGetValue(Thread.CurrentThread.CurrentCulture.LCID, out LocalizedValue))
				return "Warning";
			return LocalizedValue;
		}

		private static string GetErrorLocalization()
		{
			string LocalizedValue;
			if (!ErrorLocalization.TryGetValue(Thread.CurrentThread.CurrentCulture.LCID, out LocalizedValue))
				return "Error";
			return LocalizedValue;
		}

		#endregion

		#region Show

		/// <summary>
		/// The caller supplies the title. Button2 and Button3 left null hide those buttons, and a
		/// non-null DontShowAgain shows the check box and receives its state on a button press; the
		/// task completes with the first button pressed.
		/// </summary>
		public static Task<DialogOverlayResult> ShowMessage(WindowNeo Window, string Title, string Message, string Button1, string Button2 = null, string Button3 = null, DialogOverlayImage Image = DialogOverlayImage.None, PrimitiveWrapper<bool> DontShowAgain = null)
		{
			TaskCompletionSource<DialogOverlayResult> TaskCompletion = new TaskCompletionSource<DialogOverlayResult>();

			DialogOverlayBase Dialog = new DialogOverlayBase()
			{
				OverlayContent = new DialogOverlayMessage(TaskCompletion, Title, Message, Button1, Button2, Button3, Image, DontShowAgain)
			};

			return DisplayDialog(Window, Dialog, TaskCompletion);
		}

		/// <summary>
		/// The presets only choose the localized title and the image; everything else passes
		/// through to ShowMessage.
		/// </summary>
		public static Task<DialogOverlayResult> ShowInformationMessage(WindowNeo Window, string Message, string Button1, string Button2 = null, string Button3 = null, PrimitiveWrapper<bool> DontShowAgain = null)
		{
			return ShowMessage(Window, GetInformationLocalization(), Message, Button1, Button2, Button3, DialogOverlayImage.Information, DontShowAgain);
		}

		public static Task<DialogOverlayResult> ShowWarningMessage(WindowNeo Window, string Message, string Button1, string Button2 = null, string Button3 = null, PrimitiveWrapper<bool> DontShowAgain = null)
		{
			return ShowMessage(Window, GetWarningLocalization(), Message, Button1, Button2, Button3, DialogOverlayImage.Warning, DontShowAgain);
		}

		public static Task<DialogOverlayResult> ShowDocumentWarningMessage(WindowNeo Window, string Message, string Button1, string Button2 = null, string Button3 = null, PrimitiveWrapper<bool> DontShowAgain = null)
		{
			return ShowMessage(Window, GetWarningLocalization(), Message, Button1, Button2, Button3, DialogOverlayImage.DocumentWarning, DontShowAgain);
		}

		public static Task<DialogOverlayResult> ShowErrorMessage(WindowNeo Window, string Message, string Button1, string Button2 = null, string Button3 = null, PrimitiveWrapper<bool> DontShowAgain = null)
		{
			return ShowMessage(Window, GetErrorLocalization(), Message, Button1, Button2, Button3, DialogOverlayImage.Error, DontShowAgain);
		}

		/// <summary>
		/// Show an indeterminate progress dialog until the CancellationTokenSource of the returned result is cancelled.
		/// </summary>
		public static DialogOverlayIndeterminateResult ShowIndeterminateProgress(WindowNeo Window, string Message)
		{
			DialogOverlayBase Dialog = new DialogOverlayBase()
			{
				OverlayContent = new DialogOverlayIndeterminate(Message)
			};

			// Throws if called off the window's dispatcher thread; since the caller is then on
			// that thread, Invoke runs the lambda at once and the overlay is up before this method
			// returns.
			Window.Dispatcher.VerifyAccess();
			Window.Dispatcher.Invoke(() =>
			{
				Window.PresentOverlay(Dialog);
			});

			CancellationTokenSource CTS = new CancellationTokenSource();
			// A thread-pool task blocks until the source is cancelled, then removes the overlay on
			// the UI thread, with finally making removal run even if the wait throws. The returned
			// task completes only after that removal, which goes through Dispatcher.Invoke, so the
			// UI thread must keep pumping messages for it to finish.
			Task CancellationTask = Task.Run(() =>
			{
				try
				{
					CTS.Token.WaitHandle.WaitOne();
				}

				finally
				{
					Window.Dispatcher.Invoke(() =>
					{
						Window.RemoveOverlay(Dialog);
					});
				}
			});

			return new DialogOverlayIndeterminateResult(CTS, CancellationTask);
		}

		public static Task<DialogOverlayInputResult> ShowInput(WindowNeo Window, string Title, string Message, string DefaultText, string Button1, string Button2 = null, string Button3 = null)
		{
			TaskCompletionSource<DialogOverlayResult> TaskCompletion = new TaskCompletionSource<DialogOverlayResult>();
			DialogOverlayInput TextInput = new DialogOverlayInput(TaskCompletion, Title, Message, DefaultText, Button1, Button2, Button3);
			DialogOverlayBase Dialog = new DialogOverlayBase()
			{
				OverlayContent = TextInput
			};

			// Runs only after DisplayDialog's task completes, by which time the button handler has
			// copied the box's text, so GetText returns the text as it was at the press. Result
			// rethrows as AggregateException if that task faulted.
			return DisplayDialog(Window, Dialog, TaskCompletion).ContinueWith((DialogResultTask) =>
			{
				return new DialogOverlayInputResult(DialogResultTask.Result, TextInput.GetText());
			});
		}

		public static Task<DialogOverlayMultipleInputResult> ShowMultipleInput(WindowNeo Window, string Title, string Message, IEnumerable<OverlayTextInput> Inputs, string Button1, string Button2 = null, string Button3 = null)
		{
			TaskCompletionSource<DialogOverlayResult> TaskCompletion = new TaskCompletionSource<DialogOverlayResult>();
			DialogOverlayCoupleInput TextInput = new DialogOverlayCoupleInput(TaskCompletion, Title, Message, Inputs, Button1, Button2, Button3);

			DialogOverlayBase Dialog = new DialogOverlayBase()
			{
				OverlayContent = TextInput
			};

			// The texts are read after a button completed the dialog, so they hold the two bound
			// values at that moment, in input order.
			return DisplayDialog(Window, Dialog, TaskCompletion).ContinueWith((DialogResultTask) =>
			{
				return new DialogOverlayMultipleInputResult(DialogResultTask.Result, TextInput.GetTexts());
			});
		}

		public static Task<DialogOverlayPasswordResult> ShowPasswordInput(WindowNeo Window, string Title, string Message, string Button1, string Button2 = null, string Button3 = null)
		{
			TaskCompletionSource<DialogOverlayResult> TaskCompletion = new TaskCompletionSource<DialogOverlayResult>();
			DialogOverlayPasswordInput PasswordInput = new DialogOverlayPasswordInput(TaskCompletion, Title, Message, Button1, Button2, Button3);

			DialogOverlayBase Dialog = new DialogOverlayBase()
			{
				OverlayContent = PasswordInput
			};

			return DisplayDialog(Window, Dialog, TaskCompletion).ContinueWith((DialogResultTask) =>
			{
				return new DialogOverlayPasswordResult(DialogResultTask.Result, PasswordInput.GetPassword());
			});
		}

		#endregion

		/// <summary>
		/// Shared by all awaitable dialogs. Invoke runs the async lambda synchronously up to its
		/// first await and returns its task. The await resumes on the UI thread's context, so
		/// RemoveOverlay runs there once a button sets the result, and the overlay is gone before
		/// any caller awaiting this task resumes.
		/// </summary>
		private static Task<DialogOverlayResult> DisplayDialog(WindowNeo Window, DialogOverlayBase Dialog, TaskCompletionSource<DialogOverlayResult> TaskCompletion)
		{
			Window.Dispatcher.VerifyAccess();
			return Window.Dispatcher.Invoke<Task<DialogOverlayResult>>(async () =>
			{
				Window.PresentOverlay(Dialog);

				DialogOverlayResult Result = await TaskCompletion.Task;

				Window.RemoveOverlay(Dialog);
				return await Task.FromResult(Result);
			});
		}
	}
}
