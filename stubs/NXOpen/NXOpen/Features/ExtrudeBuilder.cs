// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Linq;

namespace NXOpen.Features
{
    /// <summary>An extrude: with BooleanType.Create it makes a new body, otherwise it changes the targets.</summary>
    public partial class ExtrudeBuilder : FeatureBuilder
    {
        internal ExtrudeBuilder(BasePart owner) : base(owner) { Limits = new GeometricUtilities.Limits(owner); }

        public Section Section { get; set; }

        public Direction Direction { get; set; }

        public double DistanceTolerance { get; set; }

        public bool ParentFeatureInternal { get; set; }

        public GeometricUtilities.Limits Limits { get; }

        public GeometricUtilities.BooleanOperation BooleanOperation { get; } = new GeometricUtilities.BooleanOperation();

        protected override Feature MakeFeature()
        {
            bool create = BooleanOperation.Type == GeometricUtilities.BooleanOperation.BooleanType.Create;
            Feature feature = FeatureCollection.NewFeature(owner, "EXTRUDE", create);
            if (!create) feature.bodies.AddRange(BooleanOperation.TargetBodies);
            // A text's extrusion is a block round the text: letters 0.7 of the height wide, centred
            // on the text's anchor, from the start to the end limit along the direction.
            Text text = Section?.rules.SelectMany(r => r.Objects).OfType<Text>().FirstOrDefault();
            if (create && text != null && Direction != null)
            {
                double start = StoredGeometry.Value(owner, Limits.StartExtend.Value.RightHandSide), end = StoredGeometry.Value(owner, Limits.EndExtend.Value.RightHandSide);
                double length = text.TextString.Length * text.Height * 0.7;
                double[] z = { Direction.Vector.X, Direction.Vector.Y, Direction.Vector.Z }, o = { text.Origin.X, text.Origin.Y, text.Origin.Z };
                double[] corner = Enumerable.Range(0, 3).Select(c => o[c] - text.XAxis[c] * length / 2 - text.YAxis[c] * text.Height / 2 + z[c] * start).ToArray();
                StoredGeometry.MakeBlock(feature.GetBodies()[0], corner, text.XAxis, text.YAxis, new[] { length, text.Height, Math.Abs(end - start) });
            }
            return feature;
        }
    }
}
