/*
 * Exposes the managed UI to native callers as a flat set of static methods, each converting native
 * arguments and forwarding to the BrewerUi facade. The methods marshal strings as UTF-16 pointers,
 * convert integer codes to enum values and block on asynchronous message dialogs. Before any of
 * this runs, the static constructor installs an assembly resolver so that dependencies stored
 * beside this assembly can be found from its folder.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.IO;
using System.Runtime.InteropServices;
using BrewerUI;

internal class LibraryInterface
{
  /// <summary>
  /// Runs once, when the type is first used, so the resolver is registered only once for the
  /// process's AppDomain.
  /// </summary>
  static LibraryInterface()
  {
    // Hack: Assemblies inside the UnmanagedBridge dir not directly in the
    // IDML folder cannot be resolved by the CLR. Therefore we resolve these
    // files ourselves.

    // see https://stackoverflow.com/questions/35291484/c-sharp-assemblyresolve-called-for-corlib
    string AssemblyDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
    // Keys are full file paths compared without regard to case, so "BrewerUI.dll" and
    // "brewerui.DLL" in the same folder share one entry.
    var loadedAssemblies = new Dictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);
    // AssemblyResolve can be raised from several threads, which is why the lookup and insert below
    // run under a lock on the dictionary.
    AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
    {
      var assemblyNameParts = e.Name.Split(',');
      var nameToLoad = Path.Combine(AssemblyDir, assemblyNameParts[0] + ".dll");
      // Loading from bytes leaves the file unlocked on disk, but the result lands in no load
      // context, so each loaded copy is kept here and returned again for a repeated resolve.
      // Returning null lets the CLR carry on and raise its usual load failure.
      lock (loadedAssemblies)
      {
        Assembly loaded;
        if (loadedAssemblies.TryGetValue(nameToLoad, out loaded))
          return loaded;
        if (!File.Exists(nameToLoad))
          return null;
        loaded = Assembly.Load(File.ReadAllBytes(nameToLoad));
        loadedAssemblies[nameToLoad] = loaded;
        return loaded;
      }
    };
  }

  /// <summary>
  /// The facade that every entry point forwards to (SavingWorkflow reaches it through here).
  /// </summary>
  internal static BrewerUi GetBrewerUi() => BrewerUi.GetBrewerUi();

  /// <summary>
  /// When this is called from native code, a returned string marshaled as LPWStr is copied into
  /// memory allocated with CoTaskMemAlloc, and that memory then belongs to the native caller.
  /// </summary>
  [return: MarshalAs(UnmanagedType.LPWStr)]
  public static string isLocked([MarshalAs(UnmanagedType.LPWStr)]string filename)
  {
    return BrewerUi.GetBrewerUi().IsLocked(filename);
  }

  /// <summary>
  /// The ref bool is marshaled as a single byte, so the native side must pass a one-byte bool
  /// rather than a four-byte BOOL.
  /// </summary>
  [return: MarshalAs(UnmanagedType.LPWStr)]
  public static string askForSaveFileFormat(ref int format, [MarshalAs(UnmanagedType.I1)] ref bool isSaved)
  {
    // The password starts empty and is filled in by the dialog through ref. It is the only string
    // returned, while the dialog's boolean outcome goes back through isSaved.
    var password = string.Empty;
    isSaved = BrewerUi.GetBrewerUi().AskForSaveFileFormat(ref format, ref password);
    return password;
  }

  /// <summary>
  /// The result crosses as one unsigned byte, passed through unchanged from the facade.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public static byte askForEpdfOpen(IntPtr job, bool state, bool isHybrid, bool isZugferd, [MarshalAs(UnmanagedType.LPWStr)] string filename)
  {
    return BrewerUi.GetBrewerUi().AskForEpdfOpen(job, state, isHybrid, isZugferd, filename);
  }

  [return: MarshalAs(UnmanagedType.LPWStr)]
  public static string askForSaveAsFilename([MarshalAs(UnmanagedType.LPWStr)] string filename, ref int type, bool showAppendPrepend, [MarshalAs(UnmanagedType.LPWStr)] string applicationName)
  {
    return BrewerUi.GetBrewerUi().AskForSaveAsFilename(filename, ref type, showAppendPrepend, applicationName);
  }

  [return: MarshalAs(UnmanagedType.LPWStr)]
  public static string askForPassword(IntPtr job, [MarshalAs(UnmanagedType.LPWStr)]  string fileName, [MarshalAs(UnmanagedType.LPWStr)] string applicationName)
  {
    return BrewerUi.GetBrewerUi().AskForPassword(job, fileName, applicationName);
  }

  [return: MarshalAs(UnmanagedType.I1)]
  public static bool askForSaveAfterExit([MarshalAs(UnmanagedType.LPWStr)] string filename, [MarshalAs(UnmanagedType.LPWStr)] string defaultDir, [MarshalAs(UnmanagedType.LPWStr)] string applicationName)
  {
    return BrewerUi.GetBrewerUi().AskForSaveAfterExit(filename, defaultDir, applicationName);
  }

  /// <summary>
  /// Unlike the other strings here, colors is marshaled as an ANSI (LPStr) string, so the native
  /// caller must pass a narrow-character buffer for it.
  /// </summary>
  public static void displayZUGFeRDErrors([MarshalAs(UnmanagedType.LPWStr)] string errors, [MarshalAs(UnmanagedType.LPWStr)] string documentation, [MarshalAs(UnmanagedType.LPStr)] string colors, [MarshalAs(UnmanagedType.LPWStr)] string applicationName)
  {
    BrewerUi.GetBrewerUi().DisplayZugfeRdErrors(errors, colors, documentation, applicationName);
  }

  /// <summary>
  /// The raw integers are cast straight to the enum types without range checks, so a number with no
  /// named member still becomes an enum value. With no MarshalAs on the return, the bool goes back
  /// as a four-byte Win32 BOOL.
  /// </summary>
  public static bool displayMessage(Int32 message, Int32 type, Int32 button)
  {
    // Reading Result blocks the calling thread until the dialog's task completes, and any
    // exception from the task comes out wrapped in an AggregateException.
    return (BrewerUi.GetBrewerUi().displayMessage((BrewerMessage)message, (MessageType)type, (MessageButton)button).Result);
  }

  public static bool displayMessageString(Int32 message, Int32 type, Int32 button, [MarshalAs(UnmanagedType.LPWStr)] string insert)
  {
    return (BrewerUi.GetBrewerUi().displayMessageString((BrewerMessage)message, (MessageType)type, (MessageButton)button, insert).Result);
  }

  public static bool displayLocalizedMessageString([MarshalAs(UnmanagedType.LPWStr)] string message, Int32 type, Int32 button)
  {
    return (BrewerUi.GetBrewerUi().displayLocalizedMessageString(message, (MessageType)type, (MessageButton)button).Result);
  }

  public static bool displayLocalizedError(UInt32 errorCode)
  {
    return (BrewerUi.GetBrewerUi().displayLocalizedError(errorCode).Result);
  }

  public static bool displayLockedFileError([MarshalAs(UnmanagedType.LPWStr)] string filename)
  {
    // This goes through a static member of BrewerUi rather than through the instance from
    // GetBrewerUi.
    return BrewerUi.DisplayLockedFileError(filename).Result;
  }

  public static void setOwner(Int32 hwnd)
  {
    BrewerUi.GetBrewerUi().SetOwner(hwnd);
  }

  public static void setPositionWindow(Int32 hwnd)
  {
    BrewerUi.GetBrewerUi().SetPositionWindow(hwnd);
  }

  public static void setLanguage(Int32 lang)
  {
    BrewerUi.GetBrewerUi().SetLanguage(lang);
  }

  public static void setLibrarySuffix([MarshalAs(UnmanagedType.LPWStr)] string suffix)
  {
    BrewerUi.GetBrewerUi().setLibrarySuffix(suffix);
  }

  [return: MarshalAs(UnmanagedType.LPWStr)]
  public static string getLocalizeText([MarshalAs(UnmanagedType.LPWStr)] string key)
  {
    return BrewerUi.GetBrewerUi().getLocalizeText(key);
  }

  [return: MarshalAs(UnmanagedType.I1)]
  public static bool showLicenseExpire(IntPtr job, [MarshalAs(UnmanagedType.LPWStr)] string company, [MarshalAs(UnmanagedType.LPWStr)] string key)
  {
    return BrewerUi.GetBrewerUi().showLicenseExpire(job, company, key);
  }

  public static void displayOpenMessageBox()
  {
    BrewerUi.GetBrewerUi().DisplayOpenMessageBox();
  }

  /// <summary>
  /// The begin state, end state and type are forwarded as strings for the facade to interpret. The
  /// matching endSavingWorkflow below takes the same job pointer.
  /// </summary>
  public static bool startSavingWorkflow(IntPtr job, [MarshalAs(UnmanagedType.LPWStr)] string beginState, [MarshalAs(UnmanagedType.LPWStr)] string endState, [MarshalAs(UnmanagedType.LPWStr)] string type, bool keepOpen)
  {
    return BrewerUi.GetBrewerUi().startSavingWorkflow(job, beginState, endState, type, keepOpen);
  }

  public static bool endSavingWorkflow(IntPtr job)
  {
    return BrewerUi.GetBrewerUi().endSavingWorkflow(job);
  }

  public static bool startBatchProgress(IntPtr job, [MarshalAs(UnmanagedType.LPWStr)] string files)
  {
    return BrewerUi.GetBrewerUi().startBatchProgress(job, files);
  }

  public static IntPtr getBrewerHWND()
  {
    return BrewerUi.GetBrewerUi().getBrewerHWND();
  }

  public static void setColors(IntPtr job)
  {
    BrewerUi.GetBrewerUi().setColors(job);
  }

  public static void editProfile(IntPtr job)
  {
    BrewerUi.GetBrewerUi().editProfile(job);
  }

  /// <summary>
  /// progress is a float and amount an int. Both are forwarded unchanged along with the optional
  /// label text.
  /// </summary>
  public static void notifyProgress(int amount, float progress, [MarshalAs(UnmanagedType.LPWStr)] string extraInfoLabel)
  {
    BrewerUi.GetBrewerUi().notifyProgress(amount, progress, extraInfoLabel);
  }

  public static void editGlobals(IntPtr job)
  {
    BrewerUi.GetBrewerUi().editGlobals(job);
  }

  [return: MarshalAs(UnmanagedType.LPWStr)]
  public static string uploadToBellavex(IntPtr job, [MarshalAs(UnmanagedType.LPWStr)] string docName, [MarshalAs(UnmanagedType.LPWStr)] string filename)
  {
    return BrewerUi.GetBrewerUi().uploadToBellavex(job, docName, filename);
  }

  /// <summary>
  /// dataPtr and dataSize are passed through as a raw native pointer and byte count, so the buffer
  /// must stay valid until this call returns.
  /// </summary>
  [return: MarshalAs(UnmanagedType.LPWStr)]
  public static string uploadMemToBellavex(IntPtr job, [MarshalAs(UnmanagedType.LPWStr)] string docName, [MarshalAs(UnmanagedType.LPWStr)] string fileName, IntPtr dataPtr, UInt32 dataSize)
  {
    return BrewerUi.GetBrewerUi().uploadMemToBellavex(job, docName, fileName, dataPtr, dataSize);
  }

  [return: MarshalAs(UnmanagedType.LPWStr)]
  public static string syncWithBellavex(IntPtr job, [MarshalAs(UnmanagedType.LPWStr)] string files, [MarshalAs(UnmanagedType.LPWStr)] string sharesID, [MarshalAs(UnmanagedType.LPWStr)] string filesID, [MarshalAs(UnmanagedType.LPWStr)] string users, [MarshalAs(UnmanagedType.LPWStr)] string pwds, [MarshalAs(UnmanagedType.LPWStr)] string address)
  {
    return BrewerUi.GetBrewerUi().syncWithBellavex(job, files, sharesID, filesID, users, pwds, address);
  }

  [return: MarshalAs(UnmanagedType.LPWStr)]
  public static string compressUI(IntPtr job, [MarshalAs(UnmanagedType.LPWStr)] string files)
  {
    return BrewerUi.GetBrewerUi().compressUI(job, files);
  }

  [return: MarshalAs(UnmanagedType.LPWStr)]
  public static string ocrUI(IntPtr job, [MarshalAs(UnmanagedType.LPWStr)] string files, bool runAsUtility)
  {
    return BrewerUi.GetBrewerUi().ocrUI(job, files, runAsUtility);
  }

  [return: MarshalAs(UnmanagedType.LPWStr)]
  public static string mergeUI(IntPtr job, [MarshalAs(UnmanagedType.LPWStr)] string files)
  {
    return BrewerUi.GetBrewerUi().mergeUI(job, files);
  }

  [return: MarshalAs(UnmanagedType.LPWStr)]
  public static string uploadToDoxiview(IntPtr job, [MarshalAs(UnmanagedType.LPWStr)] string files, bool openInvoice)
  {
    return BrewerUi.GetBrewerUi().uploadToDoxiview(job, files, openInvoice);
  }

  [return: MarshalAs(UnmanagedType.LPWStr)]
  public static string cryptChooseWindow(IntPtr job, bool encrypt, [MarshalAs(UnmanagedType.LPWStr)] string encrypted, [MarshalAs(UnmanagedType.LPWStr)] string normal)
  {
    return BrewerUi.GetBrewerUi().cryptChooseWindow(job, encrypt, encrypted, normal);
  }

  public static bool uiTrackCtxMenuConversion(IntPtr job, [MarshalAs(UnmanagedType.LPWStr)] string tracker)
  {
    return BrewerUi.GetBrewerUi().uiTrackCtxMenuConversion(job, tracker);
  }

  public static bool notifyConcurrentInvoke(IntPtr job, [MarshalAs(UnmanagedType.LPWStr)] string options)
  {
    return BrewerUi.GetBrewerUi().notifyConcurrentInvoke(job, options);
  }

  [return: MarshalAs(UnmanagedType.LPWStr)]
  public static string getRemainingConcurrentInvokes(IntPtr job)
  {
    return BrewerUi.GetBrewerUi().getRemainingConcurrentInvokes(job);
  }

  /// <summary>
  /// doNotAskAgain is a one-byte ref bool that the facade may update, while the method's own result
  /// goes back as a four-byte BOOL.
  /// </summary>
  public static bool askDoxiviewAsDefault(IntPtr job, [MarshalAs(UnmanagedType.I1)] ref bool doNotAskAgain)
  {
    return BrewerUi.GetBrewerUi().AskDoxiviewAsDefault(job, ref doNotAskAgain);
  }

  [return: MarshalAs(UnmanagedType.LPWStr)]
  public static string getPrintDialogPrinter(IntPtr job)
  {
    return BrewerUi.GetBrewerUi().getPrintDialogPrinter(job);
  }

  [return: MarshalAs(UnmanagedType.LPWStr)]
  public static string summarizeUI(IntPtr job, [MarshalAs(UnmanagedType.LPWStr)] string file, [MarshalAs(UnmanagedType.LPWStr)] string name)
  {
    return BrewerUi.GetBrewerUi().summarizeUI(job, file, name);
  }
}
