// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>Changes colour and translucency of objects (kept on the objects).</summary>
    public partial class DisplayModification
    {
        public bool ApplyToAllFaces { get; set; }

        public bool ApplyToOwningParts { get; set; }

        public int NewTranslucency { get; set; } = -1;

        public int NewColor { get; set; }

        public void Apply(DisplayableObject[] objects)
        {
            foreach (DisplayableObject o in objects)
            {
                if (NewColor > 0) o.Color = NewColor;
                if (NewTranslucency > -1) o.Translucency = NewTranslucency;
            }
        }

        public void Dispose() { }
    }
}
