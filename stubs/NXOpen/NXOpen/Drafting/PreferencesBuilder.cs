// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drafting
{
    /// <summary>Edits a part's drafting preferences: annotation and view styles, table settings.</summary>
    public partial class PreferencesBuilder : Builder
    {
        public Annotations.AnnotationStyleBuilder AnnotationStyle { get; } = new Annotations.AnnotationStyleBuilder();
        public Drawings.ViewStyleBuilder ViewStyle { get; } = new Drawings.ViewStyleBuilder();
        public Annotations.TableSectionStyleBuilder TableSection { get; } = new Annotations.TableSectionStyleBuilder();
    }
}
