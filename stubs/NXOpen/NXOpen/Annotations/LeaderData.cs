// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>One leader of a note or symbol: its arrowhead, stub and the point it points at.</summary>
    public partial class LeaderData : TaggedObject
    {
        public enum ArrowheadType { FilledArrow, ClosedArrow, OpenArrow, Dot, Small }
        public enum LeaderType { Plain, ShoulderSimple }

        public ArrowheadType Arrowhead { get; set; }

        public LeaderType TerminatorType { get; set; }

        public LeaderSide StubSide { get; set; }

        public double StubSize { get; set; }

        public SelectDisplayableObject Leader { get; } = new SelectDisplayableObject();
    }
}
