// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.BlockStyler
{
    public partial class SpecifyPoint
    {
        /// <summary>The text shown beside the point block.</summary>
        public string LabelString { get { return properties.GetString("LabelString") ?? Label; } set { properties.SetString("LabelString", value); } }

        /// <summary>Whether the dialog moves to the next block after a point is picked.</summary>
        public bool AutomaticProgression { get { return properties.GetLogical("AutomaticProgression"); } set { properties.SetLogical("AutomaticProgression", value); } }
    }
}
