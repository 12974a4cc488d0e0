// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class SelectionIntentRule : TaggedObject
    {
        /// <summary>The objects the rule names.</summary>
        internal TaggedObject[] Objects { get; set; } = new TaggedObject[0];
    }
}
