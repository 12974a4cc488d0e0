// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>The holder of a tool: its sections from the tool upward, and its offset.</summary>
    public partial class HolderSectionBuilder : TaggedObject
    {
        public struct Section { public double Diameter; public double Length; public double TaperAngle; public double CornerRadius; }
        internal readonly List<Section> sections = new List<Section>();
        public InheritableDoubleBuilder TlHolderOffsetBuilder { get; } = new InheritableDoubleBuilder();
        public void Add(int index, double diameter, double length, double taperAngle, double cornerRadius) { sections.Insert(Math.Min(Math.Max(index, 0), sections.Count), new Section { Diameter = diameter, Length = length, TaperAngle = taperAngle, CornerRadius = cornerRadius }); }
        public int NumberOfSections { get { return sections.Count; } }
        public void Delete(int index) { sections.RemoveAt(index); }
    }
}
