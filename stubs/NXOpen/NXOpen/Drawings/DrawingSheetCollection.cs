// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.Drawings
{
    /// <summary>The drawing sheets of a part, in the order made.</summary>
    public partial class DrawingSheetCollection : TaggedObjectCollection, IEnumerable<DrawingSheet>
    {
        internal readonly List<DrawingSheet> sheets = new List<DrawingSheet>();
        private readonly BasePart owner;

        internal DrawingSheetCollection(BasePart owner) { this.owner = owner; }

        public DrawingSheet CurrentDrawingSheet { get; internal set; }

        public DrawingSheet[] ToArray() { return sheets.ToArray(); }

        public IEnumerator<DrawingSheet> GetEnumerator() { return sheets.ToList().GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
