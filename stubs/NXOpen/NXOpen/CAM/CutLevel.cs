// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>The cut levels of an operation: its ranges (bottom Z and depth per cut of each), global depth per cut and top.</summary>
    public partial class CutLevel : TaggedObject
    {
        public enum Types { Automatic, UserDefined, Single, CutLevels, Range, CommonDepth, Constant, Optimized, BottomOnly }
        public enum RangeTypes { Automatic, UserDefined, Single }
        /// <summary>One range: the Z of its bottom and the depth per cut in it.</summary>
        public struct Range { public double Bottom; public double DepthPerCut; }
        internal readonly List<Range> ranges = new List<Range>();
        public Types CutLevelType { get; set; } = Types.Automatic;
        public RangeTypes RangeType { get; set; } = RangeTypes.Automatic;
        public StepoverBuilder GlobalDepthPerCut { get; } = new StepoverBuilder();
        public InheritableToolDepBuilder CommonDepth { get; } = new InheritableToolDepBuilder();
        public double TopZc { get; set; }
        internal TaggedObject TopGeometry { get; private set; }
        /// <summary>Makes the automatic levels: one range (at the current top) when there is none, as the host's first range.</summary>
        public void InitializeData() { if (ranges.Count == 0) ranges.Add(new Range { Bottom = TopZc, DepthPerCut = GlobalDepthPerCut.DistanceBuilder.Value }); }
        /// <summary>Sets the depth per cut of every range to the global one.</summary>
        public void ApplyGlobalDepthPerCut() { for (int i = 0; i < ranges.Count; i++) { Range r = ranges[i]; r.DepthPerCut = GlobalDepthPerCut.DistanceBuilder.Value; ranges[i] = r; } }
        /// <summary>Adds a range whose bottom is at the object given: a face's lowest Z (its stored box), else the current top.</summary>
        public void AddRangeFromGeometry(TaggedObject geometry, double depthPerCut) { ranges.Add(new Range { Bottom = geometry is Face face && face.Box != null ? Math.Min(face.Box[2], face.Box[5]) : TopZc, DepthPerCut = depthPerCut }); RangeType = RangeTypes.UserDefined; }
        public void DeleteRange(int index) { ranges.RemoveAt(index); }
        public void SetRangeDepthPerCut(int index, double depthPerCut) { Range r = ranges[index]; r.DepthPerCut = depthPerCut; ranges[index] = r; }
        public void SetTopGeometry(TaggedObject geometry) { TopGeometry = geometry; }
        public int NumberOfRanges { get { return ranges.Count; } }
    }
}
