using System;
using System.IO;
using BrewerUI;
using Xunit;

namespace PellaNor.Tests
{
    /// <summary>
    /// The engine stand-in keeps one global property tree per process, so the tests that use it
    /// run one after another, each with its own configuration file.
    /// </summary>
    [CollectionDefinition("Engine", DisableParallelization = true)]
    public class EngineCollection
    {
    }

    public abstract class EngineTest : IDisposable
    {
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "PellaNorTests", Guid.NewGuid().ToString("N"));

        protected EngineTest()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("ALVAVEX_CONVERTER_CONFIG", Path.Combine(Folder, "converter.cfg"));
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
