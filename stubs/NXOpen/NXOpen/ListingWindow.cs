// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;

namespace NXOpen
{
    /// <summary>The listing window writes to standard output.</summary>
    public partial class ListingWindow
    {
        public bool IsOpen { get; private set; }

        public void Open() { IsOpen = true; }

        public void Close() { IsOpen = false; }

        public void WriteLine(string line) { Console.WriteLine(line); }

        public void WriteFullline(string line) { Console.WriteLine(line); }
    }
}
