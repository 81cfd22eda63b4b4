using System;
using System.IO;

// the engine stand-in is one static world: tests run one at a time
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Where the repository's folders are, found from the test binaries upward.
public static class TestPaths
{
    public static readonly string Repo = FindRepo();
    public static readonly string Resources = Path.Combine(Repo, "SKY", "Resources");

    static string FindRepo()
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "SKY.sln"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }
}
