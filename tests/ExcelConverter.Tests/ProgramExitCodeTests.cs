using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace ExcelConverter.Tests
{
    /// <summary>
    /// Runs the built ExcelConverter.exe as README starts it (under Mono here), because Main ends
    /// the process through Environment.Exit.
    /// </summary>
    public class ProgramExitCodeTests
    {
        private static int RunConverter(params string[] args)
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExcelConverter.exe");
            var arguments = string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\""));
            var onMono = Type.GetType("Mono.Runtime") != null;
            var start = new ProcessStartInfo(onMono ? "mono" : exe, onMono ? "\"" + exe + "\" " + arguments : arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true
            };
            using (var process = Process.Start(start))
            {
                Assert.True(process.WaitForExit(60000));
                return process.ExitCode;
            }
        }

        [Fact]
        public void WrongArgumentCountExitsWithCode1()
        {
            // One argument that names no file: were the count not checked first, this would end with 2.
            Assert.Equal(1, RunConverter(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx")));
        }

        [Fact]
        public void MissingInputFileExitsWithCode2()
        {
            var missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            Assert.Equal(2, RunConverter(missing, Path.ChangeExtension(missing, ".pdf")));
        }
    }
}
