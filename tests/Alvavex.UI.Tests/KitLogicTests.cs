using System;
using System.IO;
using System.Runtime.InteropServices;
using Alvavex.UI;
using Alvavex.Wrappers;
using Xunit;

namespace Alvavex.UI.Tests
{
    /// <summary>
    /// The parts of the UI kit that run without WPF.
    /// </summary>
    public class KitLogicTests
    {
        [Fact]
        public void MemoryFileHoldsTheWholeFileAtItsAddressUntilDisposed()
        {
            // Thumbnail hands a job "#;address#size;" for each file it loads this way.
            string Path = System.IO.Path.GetTempFileName();
            byte[] Content = { 0x25, 0x50, 0x44, 0x46, 0x2D, 0x31, 0x2E, 0x37, 0x0A, 0xFF };
            File.WriteAllBytes(Path, Content);
            try
            {
                var Memory = new MemoryWrapper.MemoryFile(Path);
                Assert.Equal(Content.Length, Memory.Size);
                byte[] Read = new byte[Content.Length];
                Marshal.Copy(Memory.Address, Read, 0, Read.Length);
                Assert.Equal(Content, Read);

                Memory.Dispose();
                Assert.Equal(IntPtr.Zero, Memory.Address);
                Memory.Dispose();
            }
            finally
            {
                File.Delete(Path);
            }
        }

        [Fact]
        public void MemoryFileOfAMissingFileThrows()
        {
            Assert.Throws<FileNotFoundException>(() => new MemoryWrapper.MemoryFile(System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".pdf")));
        }

        [Fact]
        public void DayIsCloseWhenLessThanTwoWholeDaysAheadOrPast()
        {
            Assert.True(DateUtils.IsDayClose(DateTime.UtcNow.AddDays(-30)));
            Assert.True(DateUtils.IsDayClose(DateTime.UtcNow.AddHours(47)));
            Assert.False(DateUtils.IsDayClose(DateTime.UtcNow.AddHours(49)));
            Assert.True(DateUtils.IsDayClose(DateTime.Now.AddDays(1)));
        }
    }
}
