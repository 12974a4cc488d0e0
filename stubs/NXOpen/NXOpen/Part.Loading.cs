// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Part
    {
        /// <summary>Parts are held whole in memory, so they are always fully loaded.</summary>
        public bool IsFullyLoaded { get { return true; } }

        public PartLoadStatus LoadFully() { return new PartLoadStatus(); }

        /// <summary>True when the part's file is read-only on disk.</summary>
        public bool IsReadOnly { get { return FullPath != string.Empty && System.IO.File.Exists(FullPath) && new System.IO.FileInfo(FullPath).IsReadOnly; } }
    }
}
