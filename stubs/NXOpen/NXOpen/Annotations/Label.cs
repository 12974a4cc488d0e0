// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>A drafting label (a note with a leader).</summary>
    public partial class Label : Annotation
    {
    }
}
