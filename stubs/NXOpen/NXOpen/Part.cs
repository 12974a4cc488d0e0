// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>A part: holds its bodies and other objects in memory.</summary>
    public partial class Part : BasePart
    {
        public Part()
        {
            Bodies = new BodyCollection(this);
        }

        public BodyCollection Bodies { get; }
    }
}
