// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>The cut pattern of an operation.</summary>
    public partial class CutPatternBuilder : TaggedObject
    {
        public enum Types { Zigzag, Zig, ZigWithContour, FollowPeriphery, Follow, FollowPart, Profile, ProfileReversed, Trochoidal, Spiral, Zigzagger, ZigzaggerXY, Direction_Parallel }
        public Types CutPattern { get; set; } = Types.Follow;
    }
}
