/*
 * Copies the launcher's build output into a new temporary folder, with the program named by the
 * StandIn metadata placed there as BigBlue.exe. It then runs the launcher from another working
 * directory and checks that it exits with code 0, no sooner than five seconds after start, and
 * that BigBlue.exe reported running in that folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace BigBlueShellLauncher.Tests
{
    public class LauncherTests
    {
        /// <summary>
        /// Single throws when the assembly carries no metadata entry with that key, or more than
        /// one.
        /// </summary>
        private static string Metadata(string key)
        {
            return typeof(LauncherTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
                .Single(a => a.Key == key).Value;
        }

        [Fact]
        public void StartsBigBlueFromItsOwnFolderAfterFiveSeconds()
        {
            string folder = Directory.CreateTempSubdirectory("bigblue-").FullName;
            try
            {
                string output = Metadata("LauncherOutput");
                foreach (string file in Directory.GetFiles(output))
                {
                    File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
                }
                string standIn = Path.Combine(folder, "BigBlue.exe");
                File.Copy(Metadata("StandIn"), standIn, true);
                File.SetUnixFileMode(standIn, File.GetUnixFileMode(standIn) | UnixFileMode.UserExecute);

                ProcessStartInfo info = new ProcessStartInfo(Path.Combine(folder, "BigBlueShellLauncher"));
                // The working directory differs from the folder, so the expected output shows that
                // the launcher starts BigBlue.exe in its own folder rather than in the caller's.
                info.WorkingDirectory = Path.GetTempPath();
                info.RedirectStandardOutput = true;
                Stopwatch clock = Stopwatch.StartNew();
                using (Process launcher = Process.Start(info))
                {
                    // The stand-in inherits the launcher's stdout, so this reads until both have exited.
                    string text = launcher.StandardOutput.ReadToEnd();
                    launcher.WaitForExit();
                    Assert.True(clock.ElapsedMilliseconds >= 5000, $"started after {clock.ElapsedMilliseconds} ms");
                    Assert.Equal(0, launcher.ExitCode);
                    Assert.Equal($"BigBlue.exe stand-in running in {folder}", text.Trim());
                }
            }
            finally
            {
                // Runs even when an assertion fails, and removes the copied files recursively.
                Directory.Delete(folder, true);
            }
        }
    }
}
