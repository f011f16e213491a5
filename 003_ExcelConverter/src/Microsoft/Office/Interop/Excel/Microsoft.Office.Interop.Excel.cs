#pragma warning disable 1591

namespace Microsoft.Office.Interop.Excel
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Reflection;


    #region COM Class Interfaces

    /// <summary>
    /// Program reaches the Excel instance through this interface: the settings it makes before
    /// Open, the Workbooks collection and Quit.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("000208D5-0000-0000-C000-000000000046")]
    public interface _Application
    {
        [DispId(0x157)]
        bool DisplayAlerts { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x157)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x157)] set; }
        [DispId(0x22e)]
        bool Visible { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x22e)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x22e)] set; }
        [DispId(0x18c)]
        XlWindowState WindowState { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x18c)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x18c)] set; }
        [DispId(0x17e)]
        bool ScreenUpdating { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x17e)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x17e)] set; }
        [DispId(0x8cc)]
        Microsoft.Office.Core.MsoAutomationSecurity AutomationSecurity { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x8cc)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x8cc)] set; }
        [DispId(0x23c)]
        Workbooks Workbooks { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x23c)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x12e)]
        void Quit();
    }

    /// <summary>
    /// Program holds the opened workbook through this interface.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("000208DA-0000-0000-C000-000000000046")]
    public interface _Workbook
    {
        /// <summary>
        /// LCIDConversion(3) makes the runtime pass the caller's locale id after the three declared
        /// parameters. Optional object parameters that are left out go as missing, so Program's
        /// call gives only SaveChanges.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x115), LCIDConversion(3)]
        void Close([Optional, In, MarshalAs(UnmanagedType.Struct)] object SaveChanges, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Filename, [Optional, In, MarshalAs(UnmanagedType.Struct)] object RouteWorkbook);
        /// <summary>
        /// Type is the only required argument. From and To are left missing in Program's call, so
        /// no page range is passed to Excel.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x9bd)]
        void ExportAsFixedFormat([In] XlFixedFormatType Type, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Filename, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Quality, [Optional, In, MarshalAs(UnmanagedType.Struct)] object IncludeDocProperties, [Optional, In, MarshalAs(UnmanagedType.Struct)] object IgnorePrintAreas, [Optional, In, MarshalAs(UnmanagedType.Struct)] object From, [Optional, In, MarshalAs(UnmanagedType.Struct)] object To, [Optional, In, MarshalAs(UnmanagedType.Struct)] object OpenAfterPublish, [Optional, In, MarshalAs(UnmanagedType.Struct)] object FixedFormatExtClassPtr);
    }

    #endregion

    #region Interfaces

    [ComImport, Guid("000208DB-0000-0000-C000-000000000046"), DefaultMember("_Default"), TypeIdentifier]
    public interface Workbooks : IEnumerable
    {
        /// <summary>
        /// LCIDConversion(15) appends the locale id after the fifteen declared parameters. Program
        /// names its arguments, so their order in the call need not follow this list, and
        /// Converter, which it never passes, goes as missing.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x783), LCIDConversion(15)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Workbook Open([In, MarshalAs(UnmanagedType.BStr)] string Filename, [In, Optional, MarshalAs(UnmanagedType.Struct)] object UpdateLinks, [In, Optional, MarshalAs(UnmanagedType.Struct)] object ReadOnly, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Format, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Password, [In, Optional, MarshalAs(UnmanagedType.Struct)] object WriteResPassword, [In, Optional, MarshalAs(UnmanagedType.Struct)] object IgnoreReadOnlyRecommended, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Origin, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Delimiter, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Editable, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Notify, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Converter, [In, Optional, MarshalAs(UnmanagedType.Struct)] object AddToMru, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Local, [In, Optional, MarshalAs(UnmanagedType.Struct)] object CorruptLoad);
    }

    /// <summary>
    /// Program casts the object that activation by CLSID returns to this interface.
    /// </summary>
    [ComImport, Guid("000208D5-0000-0000-C000-000000000046"), TypeIdentifier]
    public interface Application : _Application
    {
    }

    /// <summary>
    /// Workbooks.Open returns this interface, and Program holds it as _Workbook.
    /// </summary>
    [ComImport, Guid("000208DA-0000-0000-C000-000000000046"), TypeIdentifier]
    public interface Workbook : _Workbook
    {
    }
    #endregion

    #region Interop enums

    /// <summary>
    /// Program asks for xlRepairFile, value 1, so Excel tries to repair a damaged file as it opens
    /// it.
    /// </summary>
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlCorruptLoad")]
    public enum XlCorruptLoad
    {
        xlNormalLoad = 0,
        xlRepairFile = 1,
        xlExtractData = 2
    }
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlFixedFormatQuality")]
    public enum XlFixedFormatQuality
    {
        xlQualityStandard = 0,
        xlQualityMinimum = 1
    }
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlFixedFormatType")]
    public enum XlFixedFormatType
    {
        xlTypePDF = 0,
        xlTypeXPS = 1
    }
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlPlatform")]
    public enum XlPlatform
    {
        /// <summary>
        /// The values are out of order: xlWindows is 2 and xlMSDOS is 3. Program passes xlWindows
        /// as Origin.
        /// </summary>
        xlMacintosh = 1,
        xlMSDOS = 3,
        xlWindows = 2
    }
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlWindowState")]
    public enum XlWindowState
    {
        /// <summary>
        /// These use Excel's negative built-in constants, and Program sets xlMinimized, which is
        /// -4140.
        /// </summary>
        xlMaximized = -4137,
        xlMinimized = -4140,
        xlNormal = -4143
    }
    #endregion
#pragma warning restore 1591
}
