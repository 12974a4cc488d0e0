// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>A margin line on which ordinate dimensions are placed.</summary>
    public partial class OrdinateMargin : NXObject
    {
        public OrdinateOriginDimension Origin { get; internal set; }

        public Point3d Point { get; internal set; }

        public OrdinateDirectionMargin Direction { get; internal set; }
    }
}
