// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.IO;
using NXOpen.Utilities;

namespace NXOpen.UF
{
    public partial class UFAssem
    {
        /// <summary>Adds the part file (opened, or made in memory when no file is there) as a
        /// component of the parent part; instance is the new component.</summary>
        public void AddPartToAssembly(Tag parentPart, string partName, string refsetName, string instanceName, double[] origin, double[] csysMatrix, int layer, out Tag instance, out UFPart.LoadStatus errorStatus)
        {
            errorStatus = new UFPart.LoadStatus();
            Part parent = NXObjectManager.Get(parentPart) as Part;
            PartCollection parts = Session.GetSession().Parts;
            PartLoadStatus status;
            BasePart child = parts.FindObject(partName) as BasePart ?? (File.Exists(partName) ? parts.OpenBase(partName, out status) : parts.Add(partName));
            Matrix3x3 orientation = csysMatrix != null && csysMatrix.Length >= 6
                ? OrientationOf(csysMatrix)
                : new Matrix3x3 { Xx = 1, Yy = 1, Zz = 1 };
            Point3d position = origin != null && origin.Length >= 3 ? new Point3d(origin[0], origin[1], origin[2]) : new Point3d();
            Assemblies.Component component = parent.ComponentAssembly.AddMasterPartComponent(child, refsetName, instanceName, position, orientation, layer, out status);
            instance = component.Tag;
        }

        /// <summary>The component's part, name, reference set, origin, orientation (9 values) and 4x4 transform.</summary>
        public void AskComponentData(Tag component, out string partName, out string refsetName, out string instanceName, double[] origin, double[] csysMatrix, double[,] transform)
        {
            Assemblies.Component c = NXObjectManager.Get(component) as Assemblies.Component;
            partName = c != null && c.Prototype is BasePart part ? part.FullPath : string.Empty;
            refsetName = c != null ? c.ReferenceSet : string.Empty;
            instanceName = c != null ? c.Name : string.Empty;
            Point3d p = c != null ? c.Position : new Point3d();
            Matrix3x3 m = c != null ? c.Orientation : new Matrix3x3 { Xx = 1, Yy = 1, Zz = 1 };
            if (origin != null && origin.Length >= 3) { origin[0] = p.X; origin[1] = p.Y; origin[2] = p.Z; }
            double[] rows = { m.Xx, m.Xy, m.Xz, m.Yx, m.Yy, m.Yz, m.Zx, m.Zy, m.Zz };
            if (csysMatrix != null) for (int i = 0; i < csysMatrix.Length && i < 9; i++) csysMatrix[i] = rows[i];
            if (transform != null && transform.GetLength(0) >= 4 && transform.GetLength(1) >= 4)
            {
                // Rotation in the upper 3x3 (columns are the component's axes), translation in the last column.
                for (int i = 0; i < 3; i++) for (int j = 0; j < 3; j++) transform[i, j] = rows[j * 3 + i];
                transform[0, 3] = p.X; transform[1, 3] = p.Y; transform[2, 3] = p.Z;
                transform[3, 0] = 0; transform[3, 1] = 0; transform[3, 2] = 0; transform[3, 3] = 1;
            }
        }

        /// <summary>X and Y axes given (6 values) or the whole matrix (9 values); Z completes the set.</summary>
        private static Matrix3x3 OrientationOf(double[] csys)
        {
            Matrix3x3 m = new Matrix3x3 { Xx = csys[0], Xy = csys[1], Xz = csys[2], Yx = csys[3], Yy = csys[4], Yz = csys[5] };
            if (csys.Length >= 9) { m.Zx = csys[6]; m.Zy = csys[7]; m.Zz = csys[8]; }
            else { m.Zx = m.Xy * m.Yz - m.Xz * m.Yy; m.Zy = m.Xz * m.Yx - m.Xx * m.Yz; m.Zz = m.Xx * m.Yy - m.Xy * m.Yx; }
            return m;
        }
    }
}
