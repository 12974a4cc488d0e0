// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    public partial class OrdinateMarginCollection : TaggedObjectCollection
    {
        private readonly BasePart owner;

        internal OrdinateMarginCollection(BasePart owner) { this.owner = owner; }

        /// <summary>A margin through the point, for the ordinate dimensions of the origin.</summary>
        public OrdinateMargin CreateInferredMargin(OrdinateOriginDimension origin, Point3d point, OrdinateDirectionMargin direction)
        {
            return new OrdinateMargin { OwningPart = owner, Origin = origin, Point = point, Direction = direction };
        }
    }
}
