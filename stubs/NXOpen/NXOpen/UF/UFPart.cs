// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    /// <summary>Part calls of the function library.</summary>
    public partial class UFPart
    {
        /// <summary>Makes a new part with that name and makes it the display and work part.</summary>
        public void New(string partName, int units, out Tag part)
        {
            part = Session.GetSession().Parts.NewDisplay(partName).Tag;
        }

        /// <summary>
        /// Imports a part file into the work part as a group: the bodies its part file holds, their
        /// stored geometry placed at destPoint along the axes of destCsys (X, Y, Z) and scaled.
        /// </summary>
        public void Import(string partName, ref ImportPartModes modes, double[] destCsys, double[] destPoint, double scale, out Tag group)
        {
            if (!System.IO.File.Exists(partName)) throw new NXException("File not found: " + partName, 1020001);
            Part work = Session.GetSession().Parts.Work;
            double[] x = { destCsys[0], destCsys[1], destCsys[2] }, y = { destCsys[3], destCsys[4], destCsys[5] };
            double[][] axes = { x, y, destCsys.Length >= 9 ? new[] { destCsys[6], destCsys[7], destCsys[8] } : StoredGeometry.Cross(x, y) };
            double[] m = new double[12];
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++) m[i * 4 + j] = scale * axes[j][i];
                m[i * 4 + 3] = destPoint[i];
            }
            Body[] bodies = PartFile.ImportBodies(work, partName);
            foreach (Body body in bodies) StoredGeometry.Transform(body, m);
            UFSession.GetUFSession().Group.CreateGroup(System.Array.ConvertAll(bodies, b => b.Tag), bodies.Length, out group);
        }
    }
}
