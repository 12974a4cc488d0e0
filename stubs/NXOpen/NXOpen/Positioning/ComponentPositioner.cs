// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Positioning
{
    /// <summary>Moves components: the stand-in keeps no positions, so moves change nothing.</summary>
    public partial class ComponentPositioner : TaggedObject
    {
        public Network EstablishNetwork() { return new ComponentNetwork(); }

        public void BeginMoveComponent() { }

        public void EndMoveComponent() { }
    }
}
