/*
 * Runs the updater executable under Mono in a new temporary folder and checks its effects through
 * files. The constructor writes an executable shell script under the application's executable name
 * that appends to started.txt when run, and Dispose deletes the whole folder. RunUpdater quotes
 * each argument, puts the repository's msiexec directory first on PATH and points
 * MSI_COMPONENT_REGISTRY and MSI_LOG into the folder, then waits up to a minute for the exit code.
 * The tests then read msiexec.log and started.txt.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Melretro.SQLdoctor.Tests
{
    /// <summary>
    /// The updater run as a process under Mono, with the msiexec.exe and msi.dll stand-ins.
    /// </summary>
    public class UpdaterTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance per test, and the GUID gives each one its own folder, so
        /// runs never share files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "sqldoctor-update-" + Guid.NewGuid().ToString("N"));

        public UpdaterTests()
        {
            Directory.CreateDirectory(folder);
            // The SQLdoctor.exe that the updater restarts only records that it was started.
            string app = Path.Combine(folder, "SQLdoctor.exe");
            File.WriteAllText(app, "#!/bin/sh\necho started >> \"" + Path.Combine(folder, "started.txt") + "\"\n");
            // The updater can only start the script once it is executable, and waiting for chmod
            // ensures that before any test runs.
            Process.Start("chmod", "+x \"" + app + "\"").WaitForExit();
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private int RunUpdater(params string[] args)
        {
            string root = Paths.Root;
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(root, "SQLdoctorUpdate", "bin", "Debug", "SQLdoctorUpdate.exe") + "\" " + string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")));
            psi.UseShellExecute = false;
            // Placed ahead of the inherited PATH, with ':' as the Unix separator, so the updater's
            // msiexec call resolves in this directory first.
            psi.EnvironmentVariables["PATH"] = Path.Combine(root, "stubs", "msiexec") + ":" + Environment.GetEnvironmentVariable("PATH");
            psi.EnvironmentVariables["MSI_COMPONENT_REGISTRY"] = Path.Combine(folder, "components");
            psi.EnvironmentVariables["MSI_LOG"] = Path.Combine(folder, "msiexec.log");
            using (Process p = Process.Start(psi))
            {
                // Fails rather than hangs if the updater has not exited within 60 seconds.
                Assert.True(p.WaitForExit(60000));
                return p.ExitCode;
            }
        }

        private string StartedFile { get { return Path.Combine(folder, "started.txt"); } }

        [Fact]
        public void InstallsThePackageThenRestartsSQLdoctorFromTheFolder()
        {
            string msi = Path.Combine(folder, "SQLdoctor.msi");
            // A small file is written so the package path exists when it is passed to the updater.
            File.WriteAllBytes(msi, new byte[] { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1, 0, 0 });

            // Arguments are the package path, then the folder the application is restarted from.
            Assert.Equal(0, RunUpdater(msi, folder));

            // The restart can come after the updater exits, so started.txt is polled up to 50
            // times 100 ms, about five seconds.
            for (int i = 0; i < 50 && !File.Exists(StartedFile); i++)
                Thread.Sleep(100);
            // The log must hold exactly one msiexec call, with these switches and the package
            // path.
            Assert.Equal("/qb /i " + msi, File.ReadAllText(Path.Combine(folder, "msiexec.log")).Trim());
            Assert.True(File.Exists(StartedFile));
        }

        [Fact]
        public void MissingFolderArgumentStartsNothing()
        {
            // Given only the package path, the updater still exits with 0.
            Assert.Equal(0, RunUpdater(Path.Combine(folder, "SQLdoctor.msi")));

            // The fixed half-second wait gives any late start time to write its file before
            // absence is checked.
            Thread.Sleep(500);
            Assert.False(File.Exists(Path.Combine(folder, "msiexec.log")));
            Assert.False(File.Exists(StartedFile));
        }
    }
}
