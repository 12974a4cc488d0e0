// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.BlockStyler
{
    public partial class SpecifyPoint : SelectionBlock
    {
        public Point3d Point { get { return properties.GetPoint("Point"); } set { properties.SetPoint("Point", value); } }

        /// <summary>An answer "x,y,z" is the point: a point made there in the work part is
        /// selected. Else the answer names objects, as for any selection.</summary>
        internal override void TakeAnswer(string answer)
        {
            double[] c = Coordinates(answer);
            if (c == null)
            {
                base.TakeAnswer(answer);
                return;
            }
            Point = new Point3d(c[0], c[1], c[2]);
            SetSelectedObjects(new TaggedObject[] { Session.GetSession().Parts.Work.Points.CreatePoint(Point) });
        }
    }
}
