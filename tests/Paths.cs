using System.IO;

namespace Melretro.SQLdoctor.Tests
{
    internal static class Paths
    {
        /// <summary>The checkout's root folder, found from the test assembly's folder.</summary>
        public static string Root
        {
            get
            {
                string dir = Path.GetDirectoryName(typeof(Paths).Assembly.Location);
                while (!File.Exists(Path.Combine(dir, "Directory.Build.props")))
                    dir = Path.GetDirectoryName(dir);
                return dir;
            }
        }
    }
}
