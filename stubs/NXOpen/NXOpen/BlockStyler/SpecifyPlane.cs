// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.BlockStyler
{
    public partial class SpecifyPlane : SelectionBlock
    {
        /// <summary>An answer "x,y,z; nx,ny,nz" (a point and the normal) is the plane: a plane made
        /// in the work part is selected. Else the answer names objects, as for any selection.</summary>
        internal override void TakeAnswer(string answer)
        {
            string[] parts = answer.Split(';');
            double[] p = Coordinates(parts[0]);
            double[] n = parts.Length == 2 ? Coordinates(parts[1]) : null;
            if (p == null || n == null)
            {
                base.TakeAnswer(answer);
                return;
            }
            Plane plane = Session.GetSession().Parts.Work.Planes.CreatePlane(new Point3d(p[0], p[1], p[2]), new Vector3d(n[0], n[1], n[2]), SmartObject.UpdateOption.WithinModeling);
            SetSelectedObjects(new TaggedObject[] { plane });
        }
    }
}
