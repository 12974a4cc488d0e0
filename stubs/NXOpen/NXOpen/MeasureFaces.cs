// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class MeasureFaces : TaggedObject
    {
        public double Area { get; internal set; }

        public double Perimeter { get; internal set; }

        public void Dispose() { }
    }
}
