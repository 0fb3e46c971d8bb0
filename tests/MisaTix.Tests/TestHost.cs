using System.IO;
using MisaTix.Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MisaTix.Tests
{
    /// <summary>Starts the example host afresh, with its own data folder, for a test.</summary>
    public static class TestHost
    {
        public static string Start()
        {
            string dir = Path.Combine(Path.GetTempPath(), "misatix-tests", Path.GetRandomFileName());
            Host.Start(dir);
            return dir;
        }
    }
}
