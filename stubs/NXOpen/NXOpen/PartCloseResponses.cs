// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>The parts a close is asked for, each with how to treat unsaved changes.</summary>
    public partial class PartCloseResponses : TaggedObject, System.IDisposable
    {
        internal readonly System.Collections.Generic.List<BasePart> Parts = new System.Collections.Generic.List<BasePart>();

        public void Add(BasePart part, BasePart.CloseModified closeModified, BasePart responsePart)
        {
            if (part != null && !Parts.Contains(part)) Parts.Add(part);
        }

        public void Dispose() { Parts.Clear(); }
    }
}
