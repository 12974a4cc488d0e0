// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>A drafting note: its lines of text.</summary>
    public partial class Note : Annotation
    {
    }
}
