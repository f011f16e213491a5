/*
 * Holds a byte array and, on first request, pins it and caches a text descriptor of its address
 * and length. The finalizer releases the pin.
 */
using System;
using System.Runtime.InteropServices;

namespace Alvavex.Wrappers
{
    public class PinnedMemory
    {
        private GCHandle dataHandle_;
        private byte[] data_;
        private string memoryDescription_;

        public PinnedMemory(byte[] data)
        {
            data_ = data;
        }

        ~PinnedMemory()
        {
            // The handle is unallocated if getStringDescription was never called.
            if (dataHandle_.IsAllocated)
            {
                dataHandle_.Free();
            }
        }

        public string getStringDescription()
        {
            // Pinning happens only once; later calls reuse the cached text.
            if (string.IsNullOrWhiteSpace(memoryDescription_))
            {
                dataHandle_ = GCHandle.Alloc(data_, GCHandleType.Pinned);
                IntPtr dataOnHeap = Marshal.UnsafeAddrOfPinnedArrayElement(data_, 0);
                // For example, address 4096 and length 10 give "#;4096#10".
                memoryDescription_ = "#;" + dataOnHeap.ToString() + "#" + data_.Length;
            }
            return memoryDescription_;
        }
    }
}
