// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.BlockStyler
{
    public partial class SpecifyVector : SelectionBlock
    {
        public Vector3d Vector { get { return properties.GetVector("Vector"); } set { properties.SetVector("Vector", value); } }

        public Point3d Point { get { return properties.GetPoint("Point"); } set { properties.SetPoint("Point", value); } }

        /// <summary>An answer "i,j,k" (the direction) or "x,y,z; i,j,k" (a point and the direction)
        /// is the vector: a direction made in the work part is selected. Else the answer names
        /// objects, as for any selection.</summary>
        internal override void TakeAnswer(string answer)
        {
            string[] parts = answer.Split(';');
            double[] p = parts.Length == 2 ? Coordinates(parts[0]) : null;
            double[] v = parts.Length <= 2 ? Coordinates(parts[parts.Length - 1]) : null;
            if (v == null || (parts.Length == 2 && p == null))
            {
                base.TakeAnswer(answer);
                return;
            }
            if (p != null) Point = new Point3d(p[0], p[1], p[2]);
            Vector = new Vector3d(v[0], v[1], v[2]);
            SetSelectedObjects(new TaggedObject[] { Session.GetSession().Parts.Work.Directions.CreateDirection(Point, Vector, SmartObject.UpdateOption.WithinModeling) });
        }
    }
}
