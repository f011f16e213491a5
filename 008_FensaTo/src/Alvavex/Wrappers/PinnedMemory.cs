/*
 * Pins the byte array on the first description request and returns its address and length as text;
 * the pin lasts until finalization.
 */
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
            // The handle is allocated only once getStringDescription has run, so this skips
            // freeing an unused handle.
            if (dataHandle_.IsAllocated)
            {
                dataHandle_.Free();
            }
        }

        public string getStringDescription()
        {
            // Later calls reuse the cached descriptor, so the array is pinned only once.
            if (string.IsNullOrWhiteSpace(memoryDescription_))
            {
                dataHandle_ = GCHandle.Alloc(data_, GCHandleType.Pinned);
                var address = Marshal.UnsafeAddrOfPinnedArrayElement(data_, 0);
                // For example, address 1000 and length 16 give "#;1000#16".
                memoryDescription_ = "#;" + address.ToString() + "#" + data_.Length;
            }

            return memoryDescription_;
        }
    }
}
