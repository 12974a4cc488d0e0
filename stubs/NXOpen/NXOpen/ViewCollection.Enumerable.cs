// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections;
using System.Collections.Generic;

namespace NXOpen
{
    public partial class ViewCollection : IEnumerable<View>
    {
        /// <summary>The views of the part (its modelling work view in the stand-in).</summary>
        public IEnumerator<View> GetEnumerator() { yield return WorkView; }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
