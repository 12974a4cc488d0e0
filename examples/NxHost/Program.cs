// A short host example over the NXOpen stand-in (not the CAD host): it lays out the host's folders
// under a folder it is given, loads the add-in from there, calls MtImsV2.MainClass.Startup() and
// runs the menu actions named on its command line.
using System;
using System.IO;

namespace NxHost
{
    public static class Program
    {
        /// <summary>NxHost ROOT [ACTION ...]</summary>
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: NxHost ROOT [ACTION ...]");
                return 2;
            }
            string root = Path.GetFullPath(args[0]);
            // The add-in runs from ROOT/application; its start-up files go to ROOT/startup.
            string application = Path.Combine(root, "application");
            Directory.CreateDirectory(application);
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
                File.Copy(file, Path.Combine(application, Path.GetFileName(file)), true);
            Environment.SetEnvironmentVariable("UGII_CAM_BASE_DIR", Path.Combine(root, "MACH"));
            Environment.SetEnvironmentVariable("UGII_CAM_POST_DIR", Path.Combine(root, "MACH", "resource", "postprocessor"));
            if (Environment.GetEnvironmentVariable("UGII_LANG") == null)
                Environment.SetEnvironmentVariable("UGII_LANG", "english");

            AppDomain host = AppDomain.CreateDomain("NX", null, new AppDomainSetup { ApplicationBase = application });
            host.SetData("actions", args);
            host.DoCallBack(Run);
            return (int)host.GetData("result");
        }

        private static void Run()
        {
            var args = (string[])AppDomain.CurrentDomain.GetData("actions");
            Console.WriteLine("Startup returned {0}", MtImsV2.MainClass.Startup());
            var menus = NXOpen.UI.GetUI().MenuBarManager;
            int result = 0;
            for (int i = 1; i < args.Length; i++)
            {
                try
                {
                    Console.WriteLine("{0} returned {1}", args[i], menus.RunAction(args[i]));
                }
                catch (Exception ex)
                {
                    Console.WriteLine("{0} failed: {1}", args[i], ex);
                    result = 1;
                }
            }
            AppDomain.CurrentDomain.SetData("result", result);
        }
    }
}
