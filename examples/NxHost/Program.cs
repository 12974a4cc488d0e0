// A short host example over the NXOpen stand-in (not the CAD host): it lays out the host's folders
// under a folder it is given, loads the add-in from there, calls MtImsV2.MainClass.Startup() and
// runs the menu actions named on its command line; a *.prt argument opens that part first,
// "save" saves the parts in memory.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace NxHost
{
    public static class Program
    {
        /// <summary>NxHost ROOT [PART.prt | ACTION | module=NAME | right-click[=CONTEXT] | save ...]; exit code 1 when an action failed.</summary>
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: NxHost ROOT [PART.prt | ACTION ...]");
                return 2;
            }
            // The host's program runs from ROOT/NXBIN, as the CAD host's does: jobs find the
            // host's UGII and MACH folders beside the program's folder.
            string nxbin = Path.Combine(Path.GetFullPath(args[0]), "NXBIN");
            if (HostFolder != nxbin)
            {
                CopyFiles(HostFolder, nxbin);
                string arguments = string.Join(" ", new[] { Path.Combine(nxbin, "NxHost.exe"), Path.GetFullPath(args[0]) }.Concat(args.Skip(1)).Select(a => "\"" + a + "\""));
                using (Process program = Process.Start(new ProcessStartInfo("mono", arguments) { UseShellExecute = false }))
                {
                    program.WaitForExit();
                    return program.ExitCode;
                }
            }
            int failed;
            string[] names = Start(args[0], args.Skip(1).ToArray(), out failed);
            Console.WriteLine("{0} menu actions registered", names.Length);
            return failed == 0 ? 0 : 1;
        }

        /// <summary>
        /// Lays out the host's folders under root, starts the add-in from root/application in an
        /// app domain of its own, and runs the named actions there. Returns the names of the menu
        /// actions the add-in registered; failed counts the actions that threw.
        /// </summary>
        public static string[] Start(string root, string[] actions, out int failed)
        {
            root = Path.GetFullPath(root);
            // The add-in runs from ROOT/application; its start-up files go to ROOT/startup.
            string application = Path.Combine(root, "application");
            Directory.CreateDirectory(application);
            Directory.CreateDirectory(Path.Combine(root, "startup"));
            CopyFiles(HostFolder, application);
            // The host's own files that jobs read: fonts, colour table, the CAM template list.
            Directory.CreateDirectory(Path.Combine(root, "UGII", "ugfonts"));
            CreateBlank(Path.Combine(root, "UGII", "ugcolor.cdf"));
            CreateBlank(Path.Combine(root, "MACH", "resource", "template_set", "cam_general.opt"));
            Directory.CreateDirectory(Path.Combine(root, "MACH", "resource", "postprocessor"));
            Environment.SetEnvironmentVariable("UGII_BASE_DIR", root);
            Environment.SetEnvironmentVariable("UGII_CAM_BASE_DIR", Path.Combine(root, "MACH"));
            Environment.SetEnvironmentVariable("UGII_CAM_POST_DIR", Path.Combine(root, "MACH", "resource", "postprocessor"));
            if (Environment.GetEnvironmentVariable("UGII_LANG") == null)
                Environment.SetEnvironmentVariable("UGII_LANG", "english");

            AppDomain host = AppDomain.CreateDomain("NX", null, new AppDomainSetup { ApplicationBase = application + Path.DirectorySeparatorChar });
            host.SetData("actions", actions);
            host.DoCallBack(Run);
            failed = (int)host.GetData("failed");
            return (string[])host.GetData("names");
        }

        /// <summary>The folder of the host's build output (NxHost.exe and the add-in's assemblies).</summary>
        private static string HostFolder { get { return Path.GetDirectoryName(Path.GetFullPath(typeof(Program).Assembly.Location)); } }

        private static void CopyFiles(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
        }

        private static void CreateBlank(string file)
        {
            if (File.Exists(file)) return;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, string.Empty);
        }

        /// <summary>
        /// Runs inside the add-in's app domain. Before the add-in starts, its automation server
        /// settings (as read from application/Config.xml) are pointed at the replacement server on
        /// this machine: 127.0.0.1, port NXHOST_SERVER_PORT (8024 when unset).
        /// </summary>
        private static void Run()
        {
            var actions = (string[])AppDomain.CurrentDomain.GetData("actions");
            int port;
            if (!int.TryParse(Environment.GetEnvironmentVariable("NXHOST_SERVER_PORT"), out port)) port = 8024;
            foreach (GalnoZo.Config.AutomationServerConfig server in GalnoZo.Config.ConfigData.Config.AutomationServerConfigs)
            {
                server.ServerIpAddress = "127.0.0.1";
                server.ServerPort = port;
            }

            Console.WriteLine("Startup returned {0}", MtImsV2.MainClass.Startup());
            var menus = NXOpen.UI.GetUI().MenuBarManager;
            int failed = 0;
            foreach (string action in actions)
            {
                try
                {
                    if (action.EndsWith(".prt", StringComparison.OrdinalIgnoreCase))
                    {
                        OpenPart(Path.Combine(Environment.GetEnvironmentVariable("UGII_BASE_DIR"), action));
                        continue;
                    }
                    // save: File > Save All, as the user saves what the actions changed.
                    if (action == "save")
                    {
                        SaveParts();
                        continue;
                    }
                    // module=drafting (modeling, manufacturing): the user switches the module.
                    if (action.StartsWith("module=", StringComparison.OrdinalIgnoreCase))
                    {
                        NXOpen.Session.GetSession().ApplicationSwitchImmediate("UG_APP_" + action.Substring(7).ToUpperInvariant());
                        Console.WriteLine("Module {0}", NXOpen.Session.GetSession().ApplicationName);
                        continue;
                    }
                    // right-click[=CONTEXT]: the add-in's context menu callbacks configure the menu.
                    if (action.StartsWith("right-click", StringComparison.OrdinalIgnoreCase))
                    {
                        Console.WriteLine("Context menu: {0}", string.Join(", ", menus.RightClick(action.Contains("=") ? action.Substring(action.IndexOf('=') + 1) : string.Empty)));
                        continue;
                    }
                    Console.WriteLine("{0} returned {1}", action, menus.RunAction(action));
                    RunWindows();
                }
                catch (Exception ex)
                {
                    Console.WriteLine("{0} failed: {1}", action, ex);
                    failed++;
                }
            }
            AppDomain.CurrentDomain.SetData("names", menus.ActionNames.ToArray());
            AppDomain.CurrentDomain.SetData("failed", failed);
        }

        /// <summary>File > Save All: every part in memory is written to its part file.</summary>
        private static void SaveParts()
        {
            foreach (NXOpen.Part part in NXOpen.Session.GetSession().Parts.ToArray())
            {
                part.Save(NXOpen.BasePart.SaveComponents.False, NXOpen.BasePart.CloseAfterSave.False);
                Console.WriteLine("Saved {0}", part.FullPath);
            }
        }

        /// <summary>
        /// Windows the add-in left open (modeless) run on the message loop, as in the host, until
        /// the user has closed them all.
        /// </summary>
        private static void RunWindows()
        {
            if (System.Windows.Forms.Application.OpenForms.Count == 0) return;
            using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += (s, e) => { if (System.Windows.Forms.Application.OpenForms.Count == 0) System.Windows.Forms.Application.ExitThread(); };
                timer.Start();
                System.Windows.Forms.Application.Run();
            }
        }

        /// <summary>
        /// File > Open of a part (a path relative to ROOT or full): it becomes the display and work
        /// part; when the file does not exist, File > New makes a part of that name.
        /// </summary>
        private static void OpenPart(string file)
        {
            NXOpen.PartCollection parts = NXOpen.Session.GetSession().Parts;
            NXOpen.PartLoadStatus status;
            if (File.Exists(file))
                parts.OpenActiveDisplay(file, NXOpen.DisplayPartOption.AllowAdditional, out status);
            else
                parts.NewDisplay(file);
            Console.WriteLine("{0} {1}: {2} bodies", File.Exists(file) ? "Opened" : "New part", file, parts.Work.Bodies.ToArray().Length);
        }
    }
}
