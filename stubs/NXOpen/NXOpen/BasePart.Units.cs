// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class BasePart
    {
        public enum Units { Inches, Millimeters }

        /// <summary>The part's units; parts are made in millimetres.</summary>
        public Units PartUnits { get; internal set; } = Units.Millimeters;
    }
}
