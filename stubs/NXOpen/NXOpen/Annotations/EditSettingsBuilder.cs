// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>Edits the style of existing annotations; Commit applies the style to them.</summary>
    public partial class EditSettingsBuilder : Builder
    {
        internal EditSettingsBuilder(DisplayableObject[] objects) { Objects = objects ?? new DisplayableObject[0]; }
        public DisplayableObject[] Objects { get; }
        public AnnotationStyleBuilder AnnotationStyle { get; } = new AnnotationStyleBuilder();
    }
}
