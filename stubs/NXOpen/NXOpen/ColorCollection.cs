// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen
{
    /// <summary>The part's colour table (one colour object per number).</summary>
    public partial class ColorCollection : TaggedObjectCollection
    {
        private readonly Dictionary<int, NXColor> colors = new Dictionary<int, NXColor>();

        public NXColor Find(int colorId)
        {
            NXColor color;
            if (!colors.TryGetValue(colorId, out color)) colors[colorId] = color = new NXColor(colorId);
            return color;
        }
    }
}
