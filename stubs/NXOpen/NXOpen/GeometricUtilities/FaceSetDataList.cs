// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen.GeometricUtilities
{
    /// <summary>A builder's list of face sets.</summary>
    public partial class FaceSetDataList : ObjectList
    {
        private readonly List<FaceSetData> items = new List<FaceSetData>();

        public void Append(FaceSetData item) { items.Add(item); }

        public void Clear(DeleteOption option) { items.Clear(); }

        public int Length { get { return items.Count; } }
    }
}
