// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>Moves objects: with CsysToCsys, committing moves their stored geometry from one coordinate system onto the other.</summary>
    public partial class MoveObjectBuilder : Builder
    {
        public SelectNXObjectList ObjectToMoveObject { get; } = new SelectNXObjectList();

        public GeometricUtilities.ModlMotion TransformMotion { get; } = new GeometricUtilities.ModlMotion();

        public override NXObject Commit()
        {
            CoordinateSystem from = TransformMotion.FromCsys, to = TransformMotion.ToCsys;
            if (TransformMotion.Option == GeometricUtilities.ModlMotion.Options.CsysToCsys && from != null && to != null)
            {
                double[] m = StoredGeometry.Mapping(new[] { from.Origin.X, from.Origin.Y, from.Origin.Z }, StoredGeometry.Axes(from.Orientation.Element, 0), StoredGeometry.Axes(from.Orientation.Element, 1),
                    new[] { to.Origin.X, to.Origin.Y, to.Origin.Z }, StoredGeometry.Axes(to.Orientation.Element, 0), StoredGeometry.Axes(to.Orientation.Element, 1));
                foreach (NXObject obj in ObjectToMoveObject.GetArray()) StoredGeometry.Transform(obj, m);
            }
            committedObject = new Feature { FeatureType = "MOVE_OBJECT" };
            return committedObject;
        }
    }
}
