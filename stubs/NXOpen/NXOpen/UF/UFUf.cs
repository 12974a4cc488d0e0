// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;

namespace NXOpen.UF
{
    /// <summary>General functions: release text and the system log (written to standard error).</summary>
    public partial class UFUf
    {
        /// <summary>The host's release text, e.g. "NX V12.0" or "NX 2206"; the environment
        /// variable NX_STUB_RELEASE gives another one ("NX 2206" when unset).</summary>
        public void GetRelease(out string release)
        {
            release = Environment.GetEnvironmentVariable("NX_STUB_RELEASE");
            if (string.IsNullOrEmpty(release)) release = "NX 2206";
        }

        /// <summary>The application the session is in, as the library numbers it (modeling 40).</summary>
        public void AskApplicationModule(out int module)
        {
            switch (Session.GetSession().ApplicationName)
            {
                case "UG_APP_MODELING": module = (int)UF.ApplicationModuleType.MODELING; break;
                case "UG_APP_DRAFTING": module = (int)UF.ApplicationModuleType.DRAFTING; break;
                case "UG_APP_MANUFACTURING": module = (int)UF.ApplicationModuleType.MANUFACTURING; break;
                default: module = (int)UF.ApplicationModuleType.NONE; break;
            }
        }
        public void PrintSyslog(string message, bool flush)
        {
            Console.Error.WriteLine("[syslog] " + message);
        }
    }
}
