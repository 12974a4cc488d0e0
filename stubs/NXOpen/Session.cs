// Stand-in for the CAD host's NXOpen API: not the host. It holds only the types and members the
// add-in calls, with plain behaviour (parts in memory, attributes stored, no geometry computed),
// so that the add-in's code can run without the host.
using System;
using System.Collections.Generic;

namespace NXOpen
{
    /// <summary>The one host session.</summary>
    public partial class Session
    {
        private static Session theSession;

        public static Session GetSession()
        {
            return theSession ?? (theSession = new Session());
        }
    }
}
