// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.CAM
{
    /// <summary>A CAM operation: sits in one group of each view (program, tool, geometry, method).</summary>
    public partial class Operation : CAMObject
    {
        /// <summary>The template and operation subtype it was made from.</summary>
        public string TypeName { get; internal set; } = string.Empty;
        public string SubtypeName { get; internal set; } = string.Empty;

        internal Status status = Status.Regen;

        /// <summary>Tool path time (minutes) and length (mm); zero until generated.</summary>
        internal double toolpathTime;
        internal double toolpathLength;

        /// <summary>The result of the last gouge check (null until one ran).</summary>
        public GougeCheckResults GougeCheckResults { get; internal set; }

        public void ResetGougeChecking() { GougeCheckResults = null; }

        public enum GougeCheckStatusTypes { NotChecked, NoGouges, Gouges }

        /// <summary>Whether the last gouge check found gouges.</summary>
        public GougeCheckStatusTypes GougeCheckStatus { get { return GougeCheckResults == null ? GougeCheckStatusTypes.NotChecked : GougeCheckResults.NumberGouges > 0 ? GougeCheckStatusTypes.Gouges : GougeCheckStatusTypes.NoGouges; } }

        public Status GetStatus() { return status; }

        public double GetToolpathTime() { return toolpathTime; }

        public double GetToolpathLength() { return toolpathLength; }
    }
}
