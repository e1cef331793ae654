using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Points HOME, the app's data folder, at a fresh temp folder for one test.
    /// </summary>
    public class TestHome : IDisposable
    {
        /// <summary>
        /// Read at construction so that Dispose can restore it.
        /// </summary>
        private readonly string previous = Environment.GetEnvironmentVariable("HOME");

        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "mpos-test-" + Guid.NewGuid().ToString("N"));

        public TestHome()
        {
            Directory.CreateDirectory(Folder);
            // HOME is process-wide, which is why the assembly runs tests one at a time.
            Environment.SetEnvironmentVariable("HOME", Folder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("HOME", previous);
            Directory.Delete(Folder, true);
        }
    }
}
