// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Part
    {
        private Annotations.NoteCollection notes;

        public Annotations.NoteCollection Notes { get { return notes ?? (notes = new Annotations.NoteCollection(this)); } }
    }
}
