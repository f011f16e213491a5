/*
 * A file read whole into pinned memory, for jobs that take their input as "#;address#size;"
 * (Thumbnail).
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Alvavex.Wrappers
{
    public static class MemoryWrapper
    {
        public class MemoryFile : IDisposable
        {
            private GCHandle Handle;

            public MemoryFile(string Path)
            {
                byte[] Data = File.ReadAllBytes(Path);
                Size = Data.Length;
                Handle = GCHandle.Alloc(Data, GCHandleType.Pinned);
                Address = Handle.AddrOfPinnedObject();
            }

            public IntPtr Address { get; private set; }

            public long Size { get; }

            public void Dispose()
            {
                if (Handle.IsAllocated)
                    Handle.Free();
                Address = IntPtr.Zero;
            }
        }
    }
}
