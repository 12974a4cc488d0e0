// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>The blank of a workpiece: how it is defined and the offsets or sizes of its block.</summary>
    public partial class GeometryGroup : Geometry
    {
        public enum BlankDefinitionTypes { FromGeometry, AutoBlock, Offset, BoundingBlock, BoundingCylinder }
        public BlankDefinitionTypes BlankDefinitionType { get; set; } = BlankDefinitionTypes.FromGeometry;
        public double AutoBlockOffsetPositiveX { get; set; }
        public double AutoBlockOffsetPositiveY { get; set; }
        public double AutoBlockOffsetPositiveZ { get; set; }
        public double AutoBlockOffsetNegativeX { get; set; }
        public double AutoBlockOffsetNegativeY { get; set; }
        public double AutoBlockOffsetNegativeZ { get; set; }
        public double BlockLength { get; set; }
        public double BlockWidth { get; set; }
        public double BlockHeight { get; set; }
    }
}
