// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Assemblies
{
    /// <summary>A part's assembly: its root component (null for a part without components).</summary>
    public partial class ComponentAssembly : TaggedObject
    {
        internal ComponentAssembly(BasePart owner) { Owner = owner; }

        public BasePart Owner { get; }

        public Component RootComponent { get; internal set; }

        public Positioning.ComponentPositioner Positioner { get; } = new Positioning.ComponentPositioner();
    }
}
