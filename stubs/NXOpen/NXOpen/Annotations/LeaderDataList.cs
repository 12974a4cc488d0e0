// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>The leaders of an annotation builder.</summary>
    public partial class LeaderDataList : TaggedObject
    {
        private readonly System.Collections.Generic.List<LeaderData> leaders = new System.Collections.Generic.List<LeaderData>();
        public int Length { get { return leaders.Count; } }
        public void Append(LeaderData leader) { leaders.Add(leader); }
        public LeaderData FindItem(int index) { return leaders[index]; }
    }
}
