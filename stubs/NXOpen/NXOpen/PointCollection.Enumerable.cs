// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen
{
    /// <summary>Walking a part's points: every point still alive that the part owns.</summary>
    public partial class PointCollection : IEnumerable<Point>
    {
        public IEnumerator<Point> GetEnumerator()
        {
            return Utilities.NXObjectManager.All().OfType<Point>().Where(p => p.OwningPart == owner).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
