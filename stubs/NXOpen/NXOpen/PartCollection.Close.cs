// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class PartCollection
    {
        public PartCloseResponses NewPartCloseResponses() { return new PartCloseResponses(); }

        /// <summary>Closes the parts the responses name.</summary>
        public void CloseAll(PartCloseResponses responses, out PartCloseStatus closeStatus)
        {
            if (responses != null)
            {
                foreach (BasePart part in responses.Parts.ToArray()) Remove(part);
            }
            closeStatus = new PartCloseStatus();
        }
    }
}
