using System;
using System.IO;
using System.Linq;
using NXOpen;
using ValvaNia.ElectrodeTools;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Split body by curves: the tool curves are drawn from the two picked points. A rectangle
    /// gives its four edges in the WCS through both points; a single line runs through the two
    /// points and is extended 1000 back and 1000 on from the first point, so that it crosses
    /// bodies wider than the picked segment.
    /// </summary>
    public class ValvaNiaDrawingTests
    {
        private static Part NewPart()
        {
            string path = Path.Combine(Path.GetTempPath(), "valva_draw_" + Guid.NewGuid().ToString("N") + ".prt");
            return Session.GetSession().Parts.NewDisplay(path);
        }

        private static string Edge(Line l)
        {
            Point3d a = l.StartPoint, b = l.EndPoint;
            return string.Format("({0:0.###},{1:0.###},{2:0.###})-({3:0.###},{4:0.###},{5:0.###})", a.X, a.Y, a.Z, b.X, b.Y, b.Z);
        }

        [Fact]
        public void SplitCurves_RectangleGivesItsFourEdges_LineIsExtendedBothWays()
        {
            NewPart();
            var rectangle = new SplitCurvesExtrudeData
            {
                Point1 = new double[] { 0, 0, 0 },
                Point2 = new double[] { 10, 5, 0 },
                PreviewTypeEnum = ValvaNia.Utils.SelectPointTools.PreviewType.Rectangle
            };
            rectangle.Drawing();
            Assert.Equal(new[] { "(0,0,0)-(0,5,0)", "(0,0,0)-(10,0,0)", "(10,0,0)-(10,5,0)", "(0,5,0)-(10,5,0)" },
                rectangle.Lines.Select(Edge).ToArray());

            var line = new SplitCurvesExtrudeData
            {
                Point1 = new double[] { 2, 3, 0 },
                Point2 = new double[] { 2, 13, 0 },
                PreviewTypeEnum = ValvaNia.Utils.SelectPointTools.PreviewType.OnlyLine
            };
            line.Drawing();
            Assert.Equal(new[] { "(2,-997,0)-(2,1003,0)" }, line.Lines.Select(Edge).ToArray());
        }

        /// <summary>
        /// Workpiece setting remark of the electrode drawing: with Auto, a box centred on X is
        /// "symmetry" and one with a side at 0 on Y is "unilateral"; the Z remark follows the
        /// chosen Z type (bottom gives the bottom height with 3 decimals, lift-from-base the lift
        /// text, reference the type's name).
        /// </summary>
        [Fact]
        public void WorkpieceRemark_AutoXYFromBox_ZFollowsChosenType()
        {
            var box = new ValvaNia.Utils.Data.DetailedBox { WcsMinX = -10, WcsMaxX = 10, WcsMinY = 0, WcsMaxY = 20, WcsMinZ = -3.2, WcsMaxZ = 5 };
            var data = new ValvaNia.ElectrodeDrawing.WorkpieceSettingRemarkData
            {
                WorkpieceSettingXType = ValvaNia.Entity.WorkpieceSettingXYTypeEnum.Auto,
                WorkpieceSettingYType = ValvaNia.Entity.WorkpieceSettingXYTypeEnum.Auto,
                WorkpieceSettingZType = ValvaNia.Entity.WorkpieceSettingZTypeEnum.Bottom,
            };
            string Name(Type t, object v) => GalnoZo.PubClass.GetItemDispName(t.GetField(v.ToString()));
            var xy = typeof(ValvaNia.Entity.WorkpieceSettingXYTypeEnum);
            var z = typeof(ValvaNia.Entity.WorkpieceSettingZTypeEnum);

            data.GetWorkpieceRemark(box);
            Assert.Equal(Name(xy, ValvaNia.Entity.WorkpieceSettingXYTypeEnum.Symmetry), data.RemarkX);
            Assert.Equal(Name(xy, ValvaNia.Entity.WorkpieceSettingXYTypeEnum.Unilateral), data.RemarkY);
            Assert.Equal(Name(z, ValvaNia.Entity.WorkpieceSettingZTypeEnum.Bottom) + "=-3.200", data.RemarkZ);

            data.WorkpieceSettingZType = ValvaNia.Entity.WorkpieceSettingZTypeEnum.Reference;
            data.GetWorkpieceRemark(box);
            Assert.Equal(Name(z, ValvaNia.Entity.WorkpieceSettingZTypeEnum.Reference), data.RemarkZ);

            data.WorkpieceSettingZType = ValvaNia.Entity.WorkpieceSettingZTypeEnum.LiftfromBase;
            data.RemarkZ = null;
            data.GetWorkpieceRemark(box);
            Assert.False(string.IsNullOrEmpty(data.RemarkZ));
            Assert.NotEqual(Name(z, ValvaNia.Entity.WorkpieceSettingZTypeEnum.Reference), data.RemarkZ);
        }
    }
}
