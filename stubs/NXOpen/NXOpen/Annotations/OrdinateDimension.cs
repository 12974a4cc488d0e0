// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>An ordinate dimension measured from an ordinate origin.</summary>
    public partial class OrdinateDimension : Dimension
    {
        /// <summary>Measured along the vertical direction (else the horizontal one).</summary>
        public bool IsVertical { get; internal set; }
    }
}
