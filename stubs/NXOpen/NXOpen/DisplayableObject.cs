// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>An object that is shown: colour, layer, blanked or not, highlighted or not.</summary>
    public partial class DisplayableObject : NXObject
    {
        public int Color { get; set; } = 1;

        public virtual int Layer { get; set; } = 1;

        public int Translucency { get; set; }

        public bool IsBlanked { get; private set; }

        public bool IsHighlighted { get; private set; }

        public void Blank() { IsBlanked = true; }

        public void Unblank() { IsBlanked = false; }

        public void Highlight() { IsHighlighted = true; }

        public void Unhighlight() { IsHighlighted = false; }

        public void RedisplayObject() { }
    }
}
