// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drafting
{
    /// <summary>Makes the builders that edit drafting preferences and annotation settings.</summary>
    public partial class SettingsManager : TaggedObject
    {
        public PreferencesBuilder CreatePreferencesBuilder() { return new PreferencesBuilder(); }
        public Annotations.EditSettingsBuilder CreateAnnotationEditSettingsBuilder(DisplayableObject[] objects) { return new Annotations.EditSettingsBuilder(objects); }
    }
}
