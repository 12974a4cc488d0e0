using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The start as the host example does it (examples/NxHost): Startup in an app domain based at
    /// ROOT/application, beside the automation server replacement, then a named menu action.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// Start may set these variables. They are saved and restored so that later tests see the
        /// process environment unchanged.
        /// </summary>
        private static readonly string[] HostVariables = { "UGII_BASE_DIR", "UGII_CAM_BASE_DIR", "UGII_CAM_POST_DIR", "UGII_LANG", "NXHOST_SERVER_PORT" };

        [Fact]
        public void StartupReleasesItsFilesRegistersEveryMenuActionAndRunsANamedOne()
        {
            string dir = Path.GetDirectoryName(typeof(StartTests).Assembly.Location);
            while (!Directory.Exists(Path.Combine(dir, "005_MtImsV2"))) dir = Path.GetDirectoryName(dir);
            // Menu action names are read from the source and made distinct, so an action
            // registered twice counts once.
            string[] registered = Regex.Matches(File.ReadAllText(Path.Combine(dir, "005_MtImsV2", "src", "MainClass.cs")), "AddMenuAction\\(\"(\\w+)\"")
                .Cast<Match>().Select(m => m.Groups[1].Value).Distinct().ToArray();

            // A unique temp root per run keeps runs apart; it is deleted in the finally block.
            string root = Path.Combine(Path.GetTempPath(), "start_" + Guid.NewGuid().ToString("N"));
            string[] saved = HostVariables.Select(Environment.GetEnvironmentVariable).ToArray();
            // The server is started on a free port before Start, and the port reaches the host
            // through NXHOST_SERVER_PORT.
            int port = JobRun.FreePort();
            var server = new AutomationServer.Server(port, Path.Combine(root, "server", "data"), Path.Combine(root, "server", "update"));
            server.Start();
            Environment.SetEnvironmentVariable("NXHOST_SERVER_PORT", port.ToString());
            try
            {
                int failed;
                string[] names = NxHost.Program.Start(root, new[] { "Mt_Reset_Resource_Files" }, out failed);

                // Adding or removing a distinct AddMenuAction name in MainClass.cs changes this
                // count.
                Assert.Equal(96, registered.Length);
                // Every action named in the source must appear among the names Start returns.
                Assert.Empty(registered.Except(names));
                Assert.Equal(0, failed);
                Assert.Contains("ACTIONS Mt_Reset_Resource_Files", File.ReadAllText(Path.Combine(root, "startup", "UG_Pritarix_Main.men")));
                Assert.True(File.Exists(Path.Combine(root, "application", "profiles", "UG_APP_MODELING", "UG_APP_MODELING_Ribbon_Pritarix.rtb")));
                Assert.True(File.Exists(Path.Combine(root, "application", "English.lng")));
            }
            finally
            {
                server.Stop();
                Directory.Delete(root, true);
                // Restoring a saved null removes the variable again.
                for (int i = 0; i < HostVariables.Length; i++) Environment.SetEnvironmentVariable(HostVariables[i], saved[i]);
            }
        }
    }
}
