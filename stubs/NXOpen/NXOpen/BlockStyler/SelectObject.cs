// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.BlockStyler
{
    public partial class SelectObject : SelectionBlock
    {
        /// <summary>Whether a selection is required ("Required", "Optional" ...).</summary>
        public string StepStatusAsString { get; set; } = "Required";

    }
}
