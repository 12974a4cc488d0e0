// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class BasePart
    {
        private Annotations.AnnotationManager annotations;

        public Annotations.AnnotationManager Annotations { get { return annotations ?? (annotations = new Annotations.AnnotationManager(this)); } }
    }
}
