// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    public partial class OrdinateDimensionPreferences : TaggedObject
    {
        public OrdinatePositiveDirection PositiveDirection { get; set; }

        public OrdinateOriginDisplayOption OriginDisplay { get; set; }

        public string UserDefinedText { get; set; } = string.Empty;

        public bool AlignSymbolWithBaseline { get; set; }

        public OrdinateLineArrowDisplayOption LineArrowDisplayOption { get; set; }

        public TextOrientation TextOrientation { get; set; }

        public OrdinateDoglegCreationOption DoglegCreationOption { get; set; }

        internal OrdinateDimensionPreferences Clone() { return (OrdinateDimensionPreferences)MemberwiseClone(); }

        public void Dispose() { }
    }
}
