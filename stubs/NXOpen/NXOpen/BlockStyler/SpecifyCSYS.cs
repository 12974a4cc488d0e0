// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Linq;

namespace NXOpen.BlockStyler
{
    public partial class SpecifyCSYS : SelectionBlock
    {
        /// <summary>An answer "x,y,z; X axis; Y axis" (origin and two axes, three numbers each) is the
        /// coordinate system: one made in the work part is selected. Else the answer names objects,
        /// as for any selection.</summary>
        internal override void TakeAnswer(string answer)
        {
            double[][] c = answer.Split(';').Select(Coordinates).ToArray();
            if (c.Length != 3 || c.Any(v => v == null))
            {
                base.TakeAnswer(answer);
                return;
            }
            double[] x = c[1], y = c[2], z = StoredGeometry.Cross(x, y);
            Matrix3x3 m = new Matrix3x3
            {
                Xx = x[0], Xy = x[1], Xz = x[2],
                Yx = y[0], Yy = y[1], Yz = y[2],
                Zx = z[0], Zy = z[1], Zz = z[2]
            };
            SetSelectedObjects(new TaggedObject[] { Session.GetSession().Parts.Work.CoordinateSystems.CreateCoordinateSystem(new Point3d(c[0][0], c[0][1], c[0][2]), m, false) });
        }
    }
}
