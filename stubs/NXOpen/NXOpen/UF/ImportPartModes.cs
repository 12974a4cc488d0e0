// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    /// <summary>How a part is imported: layers, views, groups, CAM objects.</summary>
    public struct ImportPartModes
    {
        public int layer_mode;
        public int group_mode;
        public int csys_mode;
        public int plist_mode;
        public int view_mode;
        public bool cam_mode;
        public bool use_search_dirs;
    }
}
