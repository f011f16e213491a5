/*
 * Lists installed printers through the Win32 EnumPrinters call at level 2 and counts those
 * attached to the AutoWFG: port. EnumPrinters is called twice: first with no buffer to learn the
 * needed size, then with an unmanaged buffer of that size. The PRINTER_INFO_2 records in that
 * buffer are copied into managed structs before the buffer is freed.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace BrewerUI.Utils
{
    public static class Printers
    {
        /// <summary>
        /// Win32 error code reported when the buffer passed to EnumPrinters is too small.
        /// </summary>
        private const int ERROR_INSUFFICIENT_BUFFER = 122;

        /// <summary>
        /// Field order and types follow the native level-2 record; CharSet.Auto on both the struct
        /// and the import keeps their string marshalling consistent.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct PRINTER_INFO_2
        {
            [MarshalAs(UnmanagedType.LPTStr)]
            public String pServerName;
            [MarshalAs(UnmanagedType.LPTStr)]
            public String pPrinterName;
            [MarshalAs(UnmanagedType.LPTStr)]
            public String pShareName;
            [MarshalAs(UnmanagedType.LPTStr)]
            public String pPortName;
            [MarshalAs(UnmanagedType.LPTStr)]
            public String pDriverName;
            [MarshalAs(UnmanagedType.LPTStr)]
            public String pComment;
            [MarshalAs(UnmanagedType.LPTStr)]
            public String pLocation;
            public IntPtr pDevMode;
            [MarshalAs(UnmanagedType.LPTStr)]
            public String pSepFile;
            [MarshalAs(UnmanagedType.LPTStr)]
            public String pPrintProcessor;
            [MarshalAs(UnmanagedType.LPTStr)]
            public String pDatatype;
            [MarshalAs(UnmanagedType.LPTStr)]
            public String pParameters;
            public IntPtr pSecurityDescriptor;
            public UInt32 Attributes;
            public UInt32 Priority;
            public UInt32 DefaultPriority;
            public UInt32 StartTime;
            public UInt32 UntilTime;
            public UInt32 Status;
            public UInt32 cJobs;
            public UInt32 AveragePPM;
        }

        /// <summary>
        /// These bit values are passed straight to the native call; PRINTER_ENUM_CONNECTIONS and
        /// PRINTER_ENUM_FAVORITE share the value 4.
        /// </summary>
        [Flags]
        public enum PrinterEnumFlags
        {
            PRINTER_ENUM_DEFAULT = 0x00000001,
            PRINTER_ENUM_LOCAL = 0x00000002,
            PRINTER_ENUM_CONNECTIONS = 0x00000004,
            PRINTER_ENUM_FAVORITE = 0x00000004,
            PRINTER_ENUM_NAME = 0x00000008,
            PRINTER_ENUM_REMOTE = 0x00000010,
            PRINTER_ENUM_SHARED = 0x00000020,
            PRINTER_ENUM_NETWORK = 0x00000040,
            PRINTER_ENUM_EXPAND = 0x00004000,
            PRINTER_ENUM_CONTAINER = 0x00008000,
            PRINTER_ENUM_ICONMASK = 0x00ff0000,
            PRINTER_ENUM_ICON1 = 0x00010000,
            PRINTER_ENUM_ICON2 = 0x00020000,
            PRINTER_ENUM_ICON3 = 0x00040000,
            PRINTER_ENUM_ICON4 = 0x00080000,
            PRINTER_ENUM_ICON5 = 0x00100000,
            PRINTER_ENUM_ICON6 = 0x00200000,
            PRINTER_ENUM_ICON7 = 0x00400000,
            PRINTER_ENUM_ICON8 = 0x00800000,
            PRINTER_ENUM_HIDE = 0x01000000,
        }

        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern Boolean EnumPrinters(PrinterEnumFlags Flags, String Name, UInt32 Level, IntPtr pPrinterEnum, UInt32 cbBuf, ref UInt32 pcbNeeded, ref UInt32 pcReturned);

        public static PRINTER_INFO_2[] EnumPrinters(PrinterEnumFlags Flags = PrinterEnumFlags.PRINTER_ENUM_LOCAL)
        {
            UInt32 BufferSize = 0;
            UInt32 NumPrinters = 0;
            // The sizing call is expected to fail with ERROR_INSUFFICIENT_BUFFER and fill in
            // BufferSize; any other error is thrown as a Win32Exception.
            if (!EnumPrinters(Flags, null, 2, IntPtr.Zero, 0, ref BufferSize, ref NumPrinters))
            {
                Int32 LastError = Marshal.GetLastWin32Error();
                if (LastError == ERROR_INSUFFICIENT_BUFFER)
                {
                    IntPtr PrinterInfo = Marshal.AllocHGlobal((Int32)BufferSize);
                    try
                    {
                    // BufferSize is passed by ref again, so a failure here updates both it and
                    // LastError. The finally block frees the buffer on every path.
                    if (EnumPrinters(Flags, null, 2, PrinterInfo, BufferSize, ref BufferSize, ref NumPrinters))
                    {
                        var ar = new PRINTER_INFO_2[NumPrinters];
                        Int64 offset = PrinterInfo.ToInt64();
                        Type type = typeof(PRINTER_INFO_2);
                        Int32 increment = Marshal.SizeOf(type);
                        for (Int32 i = 0; i < NumPrinters; i++)
                        {
                            // Records lie back to back, so each one starts Marshal.SizeOf bytes
                            // after the previous one. PtrToStructure copies the strings into
                            // managed strings, so the array stays usable after the buffer is
                            // freed.
                            ar[i] = (PRINTER_INFO_2)Marshal.PtrToStructure(new IntPtr(offset), type);
                            offset += increment;
                        }
                        return ar;
                    }
                    else
                    {
                        LastError = Marshal.GetLastWin32Error();
                    }
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(PrinterInfo);
                    }
                }
                throw new Win32Exception(LastError);
            }
            // Reached only when the first call, made with no buffer, succeeds, so callers must
            // handle a null result.
            return null;
        }

        public static Int32 BrewerPrinterCount()
        {
            // A null result counts as zero printers; only local printers are searched, and they
            // are matched by exact port name.
            return (EnumPrinters() ?? new PRINTER_INFO_2[0]).Where((P) => P.pPortName == "AutoWFG:").Count();
        }
    }
}
