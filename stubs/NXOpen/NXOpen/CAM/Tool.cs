// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen.CAM
{
    /// <summary>A cutting tool (a group of the machine tool view).</summary>
    public partial class Tool : NCGroup
    {
        public enum Types { Generic, Mill, Drill, Turn, Groove, Thread, Form, Barrel, Tcutter, Laser, Wedm, Probe, Solid, Soft }

        public enum Subtypes { Generic, Mill5, Mill7, Mill10, MillBall, MillChamfer, MillSpherical, MillDovetail, MillThread, Barrel, Tcutter, Drill, DrillSpotDrill, DrillReam, DrillCore, DrillCenterBell, DrillCountersink, DrillCounterbore, DrillBore, DrillTap, DrillStep, DrillSpotface, DrillThreadMill }

        /// <summary>Type and subtype of each template subtype name a tool is made from.</summary>
        private static readonly Dictionary<string, KeyValuePair<Types, Subtypes>> kinds = new Dictionary<string, KeyValuePair<Types, Subtypes>>
        {
            { "MILL", new KeyValuePair<Types, Subtypes>(Types.Mill, Subtypes.Mill5) },
            { "BALL_MILL", new KeyValuePair<Types, Subtypes>(Types.Mill, Subtypes.MillBall) },
            { "CHAMFER_MILL", new KeyValuePair<Types, Subtypes>(Types.Mill, Subtypes.MillChamfer) },
            { "SPHERICAL_MILL", new KeyValuePair<Types, Subtypes>(Types.Mill, Subtypes.MillSpherical) },
            { "DOVETAIL_MILL", new KeyValuePair<Types, Subtypes>(Types.Mill, Subtypes.MillDovetail) },
            { "T_CUTTER", new KeyValuePair<Types, Subtypes>(Types.Tcutter, Subtypes.Tcutter) },
            { "BARREL", new KeyValuePair<Types, Subtypes>(Types.Barrel, Subtypes.Barrel) },
            { "THREAD_MILL", new KeyValuePair<Types, Subtypes>(Types.Drill, Subtypes.DrillThreadMill) },
            { "STD_DRILL", new KeyValuePair<Types, Subtypes>(Types.Drill, Subtypes.Drill) },
            { "SPOT_DRILL", new KeyValuePair<Types, Subtypes>(Types.Drill, Subtypes.DrillSpotDrill) },
            { "REAMER", new KeyValuePair<Types, Subtypes>(Types.Drill, Subtypes.DrillReam) },
            { "CORE_DRILL", new KeyValuePair<Types, Subtypes>(Types.Drill, Subtypes.DrillCore) },
            { "CENTERDRILL", new KeyValuePair<Types, Subtypes>(Types.Drill, Subtypes.DrillCenterBell) },
            { "COUNTER_SINK", new KeyValuePair<Types, Subtypes>(Types.Drill, Subtypes.DrillCountersink) },
            { "COUNTER_BORE", new KeyValuePair<Types, Subtypes>(Types.Drill, Subtypes.DrillCounterbore) },
            { "BORE", new KeyValuePair<Types, Subtypes>(Types.Drill, Subtypes.DrillBore) },
            { "TAP", new KeyValuePair<Types, Subtypes>(Types.Drill, Subtypes.DrillTap) },
            { "STEP_DRILL", new KeyValuePair<Types, Subtypes>(Types.Drill, Subtypes.DrillStep) },
            { "SPOT_FACING", new KeyValuePair<Types, Subtypes>(Types.Drill, Subtypes.DrillSpotface) },
        };

        public void GetTypeAndSubtype(out Types type, out Subtypes subtype)
        {
            KeyValuePair<Types, Subtypes> kind;
            // Type is guessed from the subtype name, and an unlisted name gives Mill/Mill5. The
            // host reports the tool's own type.
            if (kinds.TryGetValue((SubtypeName ?? string.Empty).ToUpperInvariant(), out kind)) { type = kind.Key; subtype = kind.Value; }
            else { type = Types.Mill; subtype = Subtypes.Mill5; }
        }
    }
}
