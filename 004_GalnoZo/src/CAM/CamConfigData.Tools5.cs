/*
 * Builds a fixed catalogue of 80 cutting tools as a list of Tool objects. The entries come in four
 * consecutive groups: 38 BALL_MILL, then 10 MILL, then 9 SPHERICAL_MILL, then 23 STD_DRILL.
 * InitTools5 is a static factory with no inputs and no shared state, so each call allocates a new
 * list and new Tool instances, and a caller may change the result without affecting later calls.
 * In every entry ToolNumber, AdjustRegister and CutcomRegister carry the same value, and that
 * value rises in list order. Each ToolName spells out the size fields set on its entry, so a name
 * and its numbers must be edited together.
 */
using System.Collections.Generic;

namespace GalnoZo.CAM
{
    public partial class CamConfigData
    {
        #region 底座侧面精铣刀库

        /// <summary>
        /// Takes no arguments and reads no fields; the result is built entirely from the literals
        /// below. The order of the returned list is exactly the order of the Add calls, so code
        /// that picks a tool by index depends on that order. No two entries share a ToolName and no
        /// two share a ToolNumber, and any added or edited entry has to keep both distinct.
        /// </summary>
        public static List<Tool> InitTools5()
        {
            // A fresh list for each call, filled in place and handed back whole. The method stores
            // it nowhere else, so there is no cache to invalidate when entries here change.
            List<Tool> tools = new List<Tool>();
            // BALL_MILL entries are named D followed by Diameter, then R followed by LowerRadius.
            // For example, D50R5 gives Diameter 50.0 and LowerRadius 5.0. Across this group
            // LowerRadius is always below half the Diameter (5 is less than 25 here), unlike the
            // SPHERICAL_MILL group further down. The largest 50.0 diameter entries use Length
            // 55.0, while most others in the group use 60.0.
            tools.Add(new Tool { ToolName = "D50R5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 1, AdjustRegister = 1, CutcomRegister = 1, Diameter = 50.0, Length = 55.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 5.0 });
            // The group is not sorted by size: this 35.0 diameter sits between 50.0 entries. Any
            // code needing size order has to sort the list itself.
            tools.Add(new Tool { ToolName = "D35R5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 2, AdjustRegister = 2, CutcomRegister = 2, Diameter = 35.0, Length = 60.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 5.0 });
            tools.Add(new Tool { ToolName = "D50R3", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 3, AdjustRegister = 3, CutcomRegister = 3, Diameter = 50.0, Length = 55.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 3.0 });
            // Three entries share Diameter 50.0 and differ only in LowerRadius (5.0, 3.0, 0.8). So
            // Diameter alone does not identify a tool; the name or ToolNumber does.
            tools.Add(new Tool { ToolName = "D50R0.8", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 4, AdjustRegister = 4, CutcomRegister = 4, Diameter = 50.0, Length = 55.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 0.8 });
            tools.Add(new Tool { ToolName = "D26R0.8", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 5, AdjustRegister = 5, CutcomRegister = 5, Diameter = 26.0, Length = 60.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 0.8 });
            tools.Add(new Tool { ToolName = "D25R0.8", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 6, AdjustRegister = 6, CutcomRegister = 6, Diameter = 25.0, Length = 60.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 0.8 });
            tools.Add(new Tool { ToolName = "D32R2", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 7, AdjustRegister = 7, CutcomRegister = 7, Diameter = 32.0, Length = 60.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 2.0 });
            // D30R5 and D25R5 reuse LowerRadius 5.0 at smaller diameters. Within this group a
            // given radius appears at several diameters, so LowerRadius alone does not identify a
            // tool either.
            tools.Add(new Tool { ToolName = "D30R5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 8, AdjustRegister = 8, CutcomRegister = 8, Diameter = 30.0, Length = 60.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 5.0 });
            tools.Add(new Tool { ToolName = "D26R2", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 9, AdjustRegister = 9, CutcomRegister = 9, Diameter = 26.0, Length = 60.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 2.0 });
            tools.Add(new Tool { ToolName = "D25R5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 10, AdjustRegister = 10, CutcomRegister = 10, Diameter = 25.0, Length = 60.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 5.0 });
            tools.Add(new Tool { ToolName = "D21R2", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 11, AdjustRegister = 11, CutcomRegister = 11, Diameter = 21.0, Length = 60.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 2.0 });
            tools.Add(new Tool { ToolName = "D21R0.8", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 12, AdjustRegister = 12, CutcomRegister = 12, Diameter = 21.0, Length = 60.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 0.8 });
            tools.Add(new Tool { ToolName = "D17R0.8", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 13, AdjustRegister = 13, CutcomRegister = 13, Diameter = 17.0, Length = 60.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 0.8 });
            tools.Add(new Tool { ToolName = "D16R0.8", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 14, AdjustRegister = 14, CutcomRegister = 14, Diameter = 16.0, Length = 60.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 0.8 });
            tools.Add(new Tool { ToolName = "D17R2", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 15, AdjustRegister = 15, CutcomRegister = 15, Diameter = 17.0, Length = 60.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 2.0 });
            // D16R3.5 and D15R3.5 carry a fractional radius in the name. The text after R must
            // match LowerRadius exactly (3.5 here), decimal point included.
            tools.Add(new Tool { ToolName = "D16R3.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 16, AdjustRegister = 16, CutcomRegister = 16, Diameter = 16.0, Length = 60.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 3.5 });
            tools.Add(new Tool { ToolName = "D15R3.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 17, AdjustRegister = 17, CutcomRegister = 17, Diameter = 15.0, Length = 60.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 3.5 });
            tools.Add(new Tool { ToolName = "D12R2", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 18, AdjustRegister = 18, CutcomRegister = 18, Diameter = 12.0, Length = 60.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 2.0 });
            tools.Add(new Tool { ToolName = "D12R0.8", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 19, AdjustRegister = 19, CutcomRegister = 19, Diameter = 12.0, Length = 60.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 0.8 });
            // FluteLength changes from 15.0 to 25.0 at D12R0.5, while D12R2 and D12R0.8 with the
            // same 12.0 diameter keep 15.0. Flute length therefore varies per entry and does not
            // follow from diameter.
            tools.Add(new Tool { ToolName = "D12R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 20, AdjustRegister = 20, CutcomRegister = 20, Diameter = 12.0, Length = 60.0, FluteLength = 25.0, Flutes = 4, LowerRadius = 0.5 });
            tools.Add(new Tool { ToolName = "D12R1", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 21, AdjustRegister = 21, CutcomRegister = 21, Diameter = 12.0, Length = 60.0, FluteLength = 25.0, Flutes = 4, LowerRadius = 1.0 });
            tools.Add(new Tool { ToolName = "D10R1", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 22, AdjustRegister = 22, CutcomRegister = 22, Diameter = 10.0, Length = 60.0, FluteLength = 25.0, Flutes = 4, LowerRadius = 1.0 });
            tools.Add(new Tool { ToolName = "D10R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 23, AdjustRegister = 23, CutcomRegister = 23, Diameter = 10.0, Length = 60.0, FluteLength = 25.0, Flutes = 4, LowerRadius = 0.5 });
            tools.Add(new Tool { ToolName = "D10R0.8", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 24, AdjustRegister = 24, CutcomRegister = 24, Diameter = 10.0, Length = 60.0, FluteLength = 25.0, Flutes = 4, LowerRadius = 0.8 });
            tools.Add(new Tool { ToolName = "D10R2", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 25, AdjustRegister = 25, CutcomRegister = 25, Diameter = 10.0, Length = 60.0, FluteLength = 25.0, Flutes = 4, LowerRadius = 2.0 });
            // D8R3 has the largest radius-to-diameter ratio among the ball mills: 3.0 against a
            // 4.0 half diameter. That is still below the point where it would match a
            // SPHERICAL_MILL of the same size.
            tools.Add(new Tool { ToolName = "D8R3", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 26, AdjustRegister = 26, CutcomRegister = 26, Diameter = 8.0, Length = 60.0, FluteLength = 25.0, Flutes = 4, LowerRadius = 3.0 });
            tools.Add(new Tool { ToolName = "D8R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 27, AdjustRegister = 27, CutcomRegister = 27, Diameter = 8.0, Length = 60.0, FluteLength = 25.0, Flutes = 4, LowerRadius = 0.5 });
            // The 6.0 diameter ball mills use FluteLength 20.0. The next entry, D5R1, drops back
            // to 15.0, so each value is set entry by entry rather than by a size band.
            tools.Add(new Tool { ToolName = "D6R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 28, AdjustRegister = 28, CutcomRegister = 28, Diameter = 6.0, Length = 60.0, FluteLength = 20.0, Flutes = 4, LowerRadius = 0.5 });
            tools.Add(new Tool { ToolName = "D6R1", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 29, AdjustRegister = 29, CutcomRegister = 29, Diameter = 6.0, Length = 60.0, FluteLength = 20.0, Flutes = 4, LowerRadius = 1.0 });
            tools.Add(new Tool { ToolName = "D5R1", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 30, AdjustRegister = 30, CutcomRegister = 30, Diameter = 5.0, Length = 60.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 1.0 });
            // Length drops to 40.0 for D4R0.5, but D4R0.3 just after it keeps 60.0 and D4R0.1
            // returns to 40.0. Length is an independent literal per tool, not derived from
            // Diameter or LowerRadius.
            tools.Add(new Tool { ToolName = "D4R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 31, AdjustRegister = 31, CutcomRegister = 31, Diameter = 4.0, Length = 40.0, FluteLength = 13.0, Flutes = 4, LowerRadius = 0.5 });
            tools.Add(new Tool { ToolName = "D4R0.3", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 32, AdjustRegister = 32, CutcomRegister = 32, Diameter = 4.0, Length = 60.0, FluteLength = 13.0, Flutes = 4, LowerRadius = 0.3 });
            tools.Add(new Tool { ToolName = "D4R0.1", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 33, AdjustRegister = 33, CutcomRegister = 33, Diameter = 4.0, Length = 40.0, FluteLength = 13.0, Flutes = 4, LowerRadius = 0.1 });
            tools.Add(new Tool { ToolName = "D3R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 34, AdjustRegister = 34, CutcomRegister = 34, Diameter = 3.0, Length = 60.0, FluteLength = 11.0, Flutes = 4, LowerRadius = 0.5 });
            tools.Add(new Tool { ToolName = "D3R0.3", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 35, AdjustRegister = 35, CutcomRegister = 35, Diameter = 3.0, Length = 40.0, FluteLength = 11.0, Flutes = 4, LowerRadius = 0.3 });
            tools.Add(new Tool { ToolName = "D3R0.1", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 36, AdjustRegister = 36, CutcomRegister = 36, Diameter = 3.0, Length = 40.0, FluteLength = 11.0, Flutes = 4, LowerRadius = 0.1 });
            // The two smallest ball mills close the group, both with LowerRadius 0.1. For D1R0.1
            // that radius is one fifth of the 0.5 half diameter.
            tools.Add(new Tool { ToolName = "D2R0.1", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 37, AdjustRegister = 37, CutcomRegister = 37, Diameter = 2.0, Length = 40.0, FluteLength = 8.0, Flutes = 4, LowerRadius = 0.1 });
            tools.Add(new Tool { ToolName = "D1R0.1", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 38, AdjustRegister = 38, CutcomRegister = 38, Diameter = 1.0, Length = 40.0, FluteLength = 8.0, Flutes = 4, LowerRadius = 0.1 });
            // MILL entries are named D followed by Diameter alone, for example D16 gives Diameter
            // 16.0. LowerRadius and PointAngle are left out of the initializer, so these tools
            // keep whatever defaults Tool itself assigns. The group runs from 16.0 down to 1.0 in
            // strictly falling diameter. The three largest use Length 85.0.
            tools.Add(new Tool { ToolName = "D16", ToolType = ToolTypeEnum.MILL, ToolNumber = 39, AdjustRegister = 39, CutcomRegister = 39, Diameter = 16.0, Length = 85.0, FluteLength = 25.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D12", ToolType = ToolTypeEnum.MILL, ToolNumber = 40, AdjustRegister = 40, CutcomRegister = 40, Diameter = 12.0, Length = 85.0, FluteLength = 25.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D10", ToolType = ToolTypeEnum.MILL, ToolNumber = 41, AdjustRegister = 41, CutcomRegister = 41, Diameter = 10.0, Length = 85.0, FluteLength = 25.0, Flutes = 4 });
            // Length steps down with size in this group: 85.0 for diameters 16 to 10, 70.0 for 8,
            // 60.0 for 6, and 40.0 from 4 down. FluteLength steps 25.0, 20.0, 13.0, 11.0, 8.0
            // along the same run.
            tools.Add(new Tool { ToolName = "D8", ToolType = ToolTypeEnum.MILL, ToolNumber = 42, AdjustRegister = 42, CutcomRegister = 42, Diameter = 8.0, Length = 70.0, FluteLength = 25.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D6", ToolType = ToolTypeEnum.MILL, ToolNumber = 43, AdjustRegister = 43, CutcomRegister = 43, Diameter = 6.0, Length = 60.0, FluteLength = 20.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D4", ToolType = ToolTypeEnum.MILL, ToolNumber = 44, AdjustRegister = 44, CutcomRegister = 44, Diameter = 4.0, Length = 40.0, FluteLength = 13.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D3", ToolType = ToolTypeEnum.MILL, ToolNumber = 45, AdjustRegister = 45, CutcomRegister = 45, Diameter = 3.0, Length = 40.0, FluteLength = 11.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D2", ToolType = ToolTypeEnum.MILL, ToolNumber = 46, AdjustRegister = 46, CutcomRegister = 46, Diameter = 2.0, Length = 40.0, FluteLength = 8.0, Flutes = 4 });
            // A fractional diameter keeps its decimal point in the name, so D1.5 pairs with
            // Diameter 1.5. Names are plain strings and are not parsed back into numbers here.
            tools.Add(new Tool { ToolName = "D1.5", ToolType = ToolTypeEnum.MILL, ToolNumber = 47, AdjustRegister = 47, CutcomRegister = 47, Diameter = 1.5, Length = 40.0, FluteLength = 8.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D1", ToolType = ToolTypeEnum.MILL, ToolNumber = 48, AdjustRegister = 48, CutcomRegister = 48, Diameter = 1.0, Length = 40.0, FluteLength = 8.0, Flutes = 4 });
            // SPHERICAL_MILL entries are named R followed by LowerRadius, and every one sets
            // Diameter to exactly twice LowerRadius. For example, R6 has 6.0 × 2 = 12.0 and R0.75
            // has 0.75 × 2 = 1.5. Changing either field on its own breaks that pairing, which the
            // BALL_MILL entries above do not follow.
            tools.Add(new Tool { ToolName = "R6", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 49, AdjustRegister = 49, CutcomRegister = 49, Diameter = 12.0, Length = 85.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 6.0 });
            tools.Add(new Tool { ToolName = "R5", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 50, AdjustRegister = 50, CutcomRegister = 50, Diameter = 10.0, Length = 85.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 5.0 });
            tools.Add(new Tool { ToolName = "R4", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 51, AdjustRegister = 51, CutcomRegister = 51, Diameter = 8.0, Length = 70.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 4.0 });
            // Length falls faster than size here: R5 and R6 use 85.0, R4 uses 70.0, and R3 and
            // below use 40.0. FluteLength drops from 15.0 to 10.0 at R2 and to 8.0 at R1.
            tools.Add(new Tool { ToolName = "R3", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 52, AdjustRegister = 52, CutcomRegister = 52, Diameter = 6.0, Length = 40.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 3.0 });
            tools.Add(new Tool { ToolName = "R2", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 53, AdjustRegister = 53, CutcomRegister = 53, Diameter = 4.0, Length = 40.0, FluteLength = 10.0, Flutes = 4, LowerRadius = 2.0 });
            tools.Add(new Tool { ToolName = "R1.5", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 54, AdjustRegister = 54, CutcomRegister = 54, Diameter = 3.0, Length = 40.0, FluteLength = 10.0, Flutes = 4, LowerRadius = 1.5 });
            // The three smallest spherical tools share Length 40.0 and FluteLength 8.0 and differ
            // only in radius and the doubled diameter.
            tools.Add(new Tool { ToolName = "R1", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 55, AdjustRegister = 55, CutcomRegister = 55, Diameter = 2.0, Length = 40.0, FluteLength = 8.0, Flutes = 4, LowerRadius = 1.0 });
            tools.Add(new Tool { ToolName = "R0.75", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 56, AdjustRegister = 56, CutcomRegister = 56, Diameter = 1.5, Length = 40.0, FluteLength = 8.0, Flutes = 4, LowerRadius = 0.75 });
            tools.Add(new Tool { ToolName = "R0.5", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 57, AdjustRegister = 57, CutcomRegister = 57, Diameter = 1.0, Length = 40.0, FluteLength = 8.0, Flutes = 4, LowerRadius = 0.5 });
            // STD_DRILL entries are named Z followed by Diameter, so Z2 gives Diameter 2.0. Every
            // drill uses the same Length 50.0, FluteLength 45.0, Flutes 4 and PointAngle 120.
            // LowerRadius is never set for them. The group rises in diameter from 2.0 to 21.8, the
            // reverse of the falling order in the MILL and SPHERICAL_MILL groups.
            tools.Add(new Tool { ToolName = "Z2", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 58, AdjustRegister = 58, CutcomRegister = 58, Diameter = 2.0, Length = 50.0, FluteLength = 45.0, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool { ToolName = "Z4", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 59, AdjustRegister = 59, CutcomRegister = 59, Diameter = 4.0, Length = 50.0, FluteLength = 45.0, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool { ToolName = "Z6", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 60, AdjustRegister = 60, CutcomRegister = 60, Diameter = 6.0, Length = 50.0, FluteLength = 45.0, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool { ToolName = "Z8", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 61, AdjustRegister = 61, CutcomRegister = 61, Diameter = 8.0, Length = 50.0, FluteLength = 45.0, Flutes = 4, PointAngle = 120 });
            // Whole and fractional diameters are mixed from here on, for example Z8.7 with 8.7 and
            // Z9.8 with 9.8. The name text must repeat the Diameter value exactly, because nothing
            // in this method derives one from the other.
            tools.Add(new Tool { ToolName = "Z8.7", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 62, AdjustRegister = 62, CutcomRegister = 62, Diameter = 8.7, Length = 50.0, FluteLength = 45.0, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool { ToolName = "Z9.8", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 63, AdjustRegister = 63, CutcomRegister = 63, Diameter = 9.8, Length = 50.0, FluteLength = 45.0, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool { ToolName = "Z10", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 64, AdjustRegister = 64, CutcomRegister = 64, Diameter = 10.0, Length = 50.0, FluteLength = 45.0, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool { ToolName = "Z10.5", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 65, AdjustRegister = 65, CutcomRegister = 65, Diameter = 10.5, Length = 50.0, FluteLength = 45.0, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool { ToolName = "Z11.8", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 66, AdjustRegister = 66, CutcomRegister = 66, Diameter = 11.8, Length = 50.0, FluteLength = 45.0, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool { ToolName = "Z12", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 67, AdjustRegister = 67, CutcomRegister = 67, Diameter = 12.0, Length = 50.0, FluteLength = 45.0, Flutes = 4, PointAngle = 120 });
            // Diameters near each whole size come in close steps, such as 12.0, 12.5 and then
            // 13.8. The list holds each as a separate tool rather than one tool for a range.
            tools.Add(new Tool { ToolName = "Z12.5", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 68, AdjustRegister = 68, CutcomRegister = 68, Diameter = 12.5, Length = 50.0, FluteLength = 45.0, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool { ToolName = "Z13.8", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 69, AdjustRegister = 69, CutcomRegister = 69, Diameter = 13.8, Length = 50.0, FluteLength = 45.0, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool { ToolName = "Z14.5", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 70, AdjustRegister = 70, CutcomRegister = 70, Diameter = 14.5, Length = 50.0, FluteLength = 45.0, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool { ToolName = "Z15.8", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 71, AdjustRegister = 71, CutcomRegister = 71, Diameter = 15.8, Length = 50.0, FluteLength = 45.0, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool { ToolName = "Z16", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 72, AdjustRegister = 72, CutcomRegister = 72, Diameter = 16.0, Length = 50.0, FluteLength = 45.0, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool { ToolName = "Z16.5", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 73, AdjustRegister = 73, CutcomRegister = 73, Diameter = 16.5, Length = 50.0, FluteLength = 45.0, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool { ToolName = "Z17.8", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 74, AdjustRegister = 74, CutcomRegister = 74, Diameter = 17.8, Length = 50.0, FluteLength = 45.0, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool { ToolName = "Z18", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 75, AdjustRegister = 75, CutcomRegister = 75, Diameter = 18.0, Length = 50.0, FluteLength = 45.0, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool { ToolName = "Z18.5", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 76, AdjustRegister = 76, CutcomRegister = 76, Diameter = 18.5, Length = 50.0, FluteLength = 45.0, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool { ToolName = "Z19.8", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 77, AdjustRegister = 77, CutcomRegister = 77, Diameter = 19.8, Length = 50.0, FluteLength = 45.0, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool { ToolName = "Z20", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 78, AdjustRegister = 78, CutcomRegister = 78, Diameter = 20.0, Length = 50.0, FluteLength = 45.0, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool { ToolName = "Z20.5", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 79, AdjustRegister = 79, CutcomRegister = 79, Diameter = 20.5, Length = 50.0, FluteLength = 45.0, Flutes = 4, PointAngle = 120 });
            // Last entry in the catalogue. Any tool appended after it needs a ToolName,
            // ToolNumber, AdjustRegister and CutcomRegister not already used above. Its three
            // number fields should keep the same value to follow the pattern of every other entry.
            tools.Add(new Tool { ToolName = "Z21.8", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 81, AdjustRegister = 81, CutcomRegister = 81, Diameter = 21.8, Length = 50.0, FluteLength = 45.0, Flutes = 4, PointAngle = 120 });

            // Hands back the 80 entries in insertion order. The caller owns the list and its Tool
            // objects outright, since nothing here keeps a reference.
            return tools;
        }

        #endregion
    }
}
