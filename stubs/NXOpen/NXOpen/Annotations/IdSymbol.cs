// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>An ID symbol (balloon).</summary>
    public partial class IdSymbol : Annotation
    {
    }
}
