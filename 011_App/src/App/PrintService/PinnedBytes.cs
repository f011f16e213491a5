using System;
using System.Runtime.InteropServices;
using Resources;

namespace App.PrintService
{
	// pinned array
	internal class PinnedBytes
	{
		private GCHandle pinHandle;
		private byte[] JobArray;
		private string addressData;

		public PinnedBytes(byte[] _JobArray) { JobArray = _JobArray; }

		~PinnedBytes() { if (pinHandle.IsAllocated) pinHandle.Free(); }

		public string GetPinnedAddress()
		{
			// pin the array once and build its address and length text
			if (string.IsNullOrWhiteSpace(addressData))
			{
				// The pin lasts until the finalizer frees the handle, so the address stays valid
				// for the native library as long as this object is alive.
				pinHandle = GCHandle.Alloc(JobArray, GCHandleType.Pinned);
				IntPtr arrayAddress = Marshal.UnsafeAddrOfPinnedArrayElement(JobArray, 0);
				// The text is built once and cached, so repeated calls do not pin the array again.
				addressData = StringTable.GetText174() + arrayAddress.ToString() + StringTable.GetText175() + JobArray.Length.ToString();
			}
			return addressData;
		}
	}
}
