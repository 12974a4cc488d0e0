// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.Annotations
{
    /// <summary>Walking a part's dimensions: every dimension still alive that the part owns.</summary>
    public partial class DimensionCollection : IEnumerable<Dimension>
    {
        public IEnumerator<Dimension> GetEnumerator()
        {
            return Utilities.NXObjectManager.All().OfType<Dimension>().Where(d => d.OwningPart == owner).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
