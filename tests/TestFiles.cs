using System;
using System.IO;
using Xunit;

// The form tests share one message loop thread per process under mono.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Files in a folder of their own for each test.</summary>
    internal static class TestFiles
    {
        public static string Folder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "CatchmentDelineationTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string Write(string name, string text)
        {
            string path = Path.Combine(Folder(), name);
            File.WriteAllText(path, text);
            return path;
        }
    }
}
