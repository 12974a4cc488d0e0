// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    public partial class UFModl
    {
        /// <summary>Parameter (0..1 along start-end) of the point of a curve/edge nearest to refPoint, and that point.</summary>
        public void AskCurveParm(Tag curve, double[] refPoint, out double parm, double[] curvePoint)
        {
            parm = 0;
            Point3d a = new Point3d(), b = new Point3d();
            object o = Utilities.NXObjectManager.Get(curve);
            if (o is Edge e) e.GetVertices(out a, out b);
            else if (o is Line l) { a = l.StartPoint; b = l.EndPoint; }
            double[] d = { b.X - a.X, b.Y - a.Y, b.Z - a.Z };
            double len2 = d[0] * d[0] + d[1] * d[1] + d[2] * d[2];
            if (len2 > 0)
                parm = System.Math.Max(0, System.Math.Min(1, ((refPoint[0] - a.X) * d[0] + (refPoint[1] - a.Y) * d[1] + (refPoint[2] - a.Z) * d[2]) / len2));
            if (curvePoint != null)
            {
                curvePoint[0] = a.X + parm * d[0];
                curvePoint[1] = a.Y + parm * d[1];
                curvePoint[2] = a.Z + parm * d[2];
            }
        }

        /// <summary>The face's (u,v) at refPoint: the stand-in holds no surface, so (0,0) and the point itself.</summary>
        public void AskFaceParm(Tag face, double[] refPoint, double[] parm, double[] facePoint)
        {
            parm[0] = 0; parm[1] = 0;
            for (int i = 0; i < 3; i++) facePoint[i] = refPoint[i];
        }

        /// <summary>Face properties at (u,v): the normal is the face's direction as AskFaceData gives it; derivatives and radii zero.</summary>
        public void AskFaceProps(Tag face, double[] parm, double[] point, double[] u1, double[] v1, double[] u2, double[] v2, double[] unitNorm, double[] radii)
        {
            double[] p = new double[3], dir = new double[3], box = new double[6];
            AskFaceData(face, out int type, p, dir, box, out double r, out double rd, out int nd);
            for (int i = 0; i < 3; i++) unitNorm[i] = dir[i];
        }
    }
}
