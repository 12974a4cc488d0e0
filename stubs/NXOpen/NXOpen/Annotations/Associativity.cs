// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>What a dimension end is attached to.</summary>
    public partial class Associativity : TaggedObject
    {
        public TaggedObject FirstObject { get; set; }

        public TaggedObject SecondObject { get; set; }

        public View ObjectView { get; set; }

        public AssociativityPointOption PointOption { get; set; }

        public AssociativityLineOption LineOption { get; set; }

        public Point3d PickPoint { get; set; }

        public double Angle { get; set; }

        public void Dispose() { }
    }
}
