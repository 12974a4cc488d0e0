/*
 * Builds a fixed catalogue of 85 cutting tools and returns it as a new list each call. The entries
 * come in four runs by ToolType: ball mills, flat mills, spherical mills and standard drills. In
 * every entry ToolNumber, AdjustRegister and CutcomRegister hold the same value. They count from 1
 * to 85 in the order the entries are added, so the tool at list index i has ToolNumber i + 1. Each
 * ToolName repeats the entry's own size values, and nothing keeps the two in step.
 */
using System.Collections.Generic;

namespace GalnoZo.CAM {
    public partial class CamConfigData {
        /// <summary>
        /// Returns a freshly built list on every call, with new Tool objects each time, so a caller
        /// that edits or removes entries does not change what later calls return. There is no
        /// input, so the result is always the same 85 entries in the same order. Entries are listed
        /// by ToolType group and then by hand within each group. Within the ball-mill run they are
        /// not ordered by diameter, so callers should not assume a sorted list.
        /// </summary>
        public static List<Tool> InitTools3() {
            // The list starts empty and grows in insertion order. That order alone makes the
            // index-to-ToolNumber match hold: inserting or removing a line in the middle shifts
            // every later index unless the numbers are shifted too.
            List<Tool> tools = new List<Tool>();
            // Ball-mill run, ToolNumber 1 to 38. Each name is "D" plus Diameter, then "R" plus
            // LowerRadius. Here that is 50 and 5. In every ball-mill entry LowerRadius is below
            // half the Diameter, for example 5 against 25 here. This sets them apart from the
            // spherical run, where LowerRadius is exactly half. The numbers 01 to 07 are written
            // with a leading zero. C# has no octal integer literals, so 01 is simply the decimal
            // value 1.
            tools.Add(new Tool() { ToolName = "D50R5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 01, AdjustRegister = 01, CutcomRegister = 01, Diameter = 50.0, Length = 55.0, FluteLength = 15.00, Flutes = 4, LowerRadius = 5.00 });
            tools.Add(new Tool() { ToolName = "D35R5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 02, AdjustRegister = 02, CutcomRegister = 02, Diameter = 35.0, Length = 60.0, FluteLength = 15.00, Flutes = 4, LowerRadius = 5.00 });
            tools.Add(new Tool() { ToolName = "D50R3", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 03, AdjustRegister = 03, CutcomRegister = 03, Diameter = 50.0, Length = 55.0, FluteLength = 15.00, Flutes = 4, LowerRadius = 3.00 });
            tools.Add(new Tool() { ToolName = "D50R0.8", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 04, AdjustRegister = 04, CutcomRegister = 04, Diameter = 50.0, Length = 55.0, FluteLength = 15.00, Flutes = 4, LowerRadius = 0.8 });
            tools.Add(new Tool() { ToolName = "D26R0.8", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 05, AdjustRegister = 05, CutcomRegister = 05, Diameter = 26.0, Length = 60.0, FluteLength = 15.00, Flutes = 4, LowerRadius = 0.8 });
            tools.Add(new Tool() { ToolName = "D25R0.8", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 06, AdjustRegister = 06, CutcomRegister = 06, Diameter = 25.0, Length = 60.0, FluteLength = 15.00, Flutes = 4, LowerRadius = 0.8 });
            tools.Add(new Tool() { ToolName = "D32R2", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 07, AdjustRegister = 07, CutcomRegister = 07, Diameter = 32.0, Length = 60.0, FluteLength = 15.00, Flutes = 4, LowerRadius = 2.00 });
            // From here the numbers drop the leading zero. The value 8 is the same integer that 08
            // would have been, so the written form makes no difference to the stored value.
            tools.Add(new Tool() { ToolName = "D30R5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 8, AdjustRegister = 8, CutcomRegister = 8, Diameter = 30.0, Length = 60.0, FluteLength = 15.00, Flutes = 4, LowerRadius = 5.00 });
            tools.Add(new Tool() { ToolName = "D26R2", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 9, AdjustRegister = 9, CutcomRegister = 9, Diameter = 26.0, Length = 60.0, FluteLength = 15.00, Flutes = 4, LowerRadius = 2.00 });
            tools.Add(new Tool() { ToolName = "D25R5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 10, AdjustRegister = 10, CutcomRegister = 10, Diameter = 25.0, Length = 60.0, FluteLength = 15.00, Flutes = 4, LowerRadius = 5.00 });
            tools.Add(new Tool() { ToolName = "D21R0.8", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 11, AdjustRegister = 11, CutcomRegister = 11, Diameter = 21.0, Length = 60.0, FluteLength = 15.00, Flutes = 4, LowerRadius = 0.8 });
            tools.Add(new Tool() { ToolName = "D21R2", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 12, AdjustRegister = 12, CutcomRegister = 12, Diameter = 21.0, Length = 60.0, FluteLength = 15.00, Flutes = 4, LowerRadius = 2.00 });
            tools.Add(new Tool() { ToolName = "D17R0.8", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 13, AdjustRegister = 13, CutcomRegister = 13, Diameter = 17.00, Length = 60.0, FluteLength = 15.00, Flutes = 4, LowerRadius = 0.8 });
            tools.Add(new Tool() { ToolName = "D16R0.8", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 14, AdjustRegister = 14, CutcomRegister = 14, Diameter = 16.00, Length = 60.0, FluteLength = 15.00, Flutes = 4, LowerRadius = 0.8 });
            // D17R2 and the D16 and D15 entries that follow keep a 60 overall length and 15 flute
            // length. Only LowerRadius tells the 0.8, 2 and 3.5 variants of a similar diameter
            // apart, together with the matching suffix in the name.
            tools.Add(new Tool() { ToolName = "D17R2", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 15, AdjustRegister = 15, CutcomRegister = 15, Diameter = 17.00, Length = 60.0, FluteLength = 15.00, Flutes = 4, LowerRadius = 2.00 });
            tools.Add(new Tool() { ToolName = "D16R3.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 16, AdjustRegister = 16, CutcomRegister = 16, Diameter = 16.00, Length = 60.0, FluteLength = 15.00, Flutes = 4, LowerRadius = 3.50 });
            tools.Add(new Tool() { ToolName = "D15R3.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 17, AdjustRegister = 17, CutcomRegister = 17, Diameter = 15.00, Length = 60.0, FluteLength = 15.00, Flutes = 4, LowerRadius = 3.50 });
            tools.Add(new Tool() { ToolName = "D12R2", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 18, AdjustRegister = 18, CutcomRegister = 18, Diameter = 12.0, Length = 60.0, FluteLength = 15.00, Flutes = 4, LowerRadius = 2.00 });
            tools.Add(new Tool() { ToolName = "D12R0.8", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 19, AdjustRegister = 19, CutcomRegister = 19, Diameter = 12.0, Length = 60.0, FluteLength = 15.00, Flutes = 4, LowerRadius = 0.8 });
            // FluteLength rises from 15 to 25 here and stays 25 through the D10 ball mills. After
            // that the D8 entries use 20, and the smaller ones step down to 15, 11, 13 and 8.
            // FluteLength stays below Length in every entry of the list.
            tools.Add(new Tool() { ToolName = "D12R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 20, AdjustRegister = 20, CutcomRegister = 20, Diameter = 12.0, Length = 60.0, FluteLength = 25.00, Flutes = 4, LowerRadius = 0.5 });
            tools.Add(new Tool() { ToolName = "D12R1", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 21, AdjustRegister = 21, CutcomRegister = 21, Diameter = 12.0, Length = 60.0, FluteLength = 25.00, Flutes = 4, LowerRadius = 1.00 });
            tools.Add(new Tool() { ToolName = "D10R1", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 22, AdjustRegister = 22, CutcomRegister = 22, Diameter = 10.00, Length = 60.0, FluteLength = 25.00, Flutes = 4, LowerRadius = 1.00 });
            tools.Add(new Tool() { ToolName = "D10R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 23, AdjustRegister = 23, CutcomRegister = 23, Diameter = 10.00, Length = 60.0, FluteLength = 25.00, Flutes = 4, LowerRadius = 0.5 });
            tools.Add(new Tool() { ToolName = "D10R0.8", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 24, AdjustRegister = 24, CutcomRegister = 24, Diameter = 10.00, Length = 60.0, FluteLength = 25.00, Flutes = 4, LowerRadius = 0.8 });
            tools.Add(new Tool() { ToolName = "D10R2", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 25, AdjustRegister = 25, CutcomRegister = 25, Diameter = 10.00, Length = 60.0, FluteLength = 25.00, Flutes = 4, LowerRadius = 2.00 });
            // D8R3 has LowerRadius 3 on an 8 diameter, so half the diameter is 4 and the 3 radius
            // stays below it. This keeps it inside the ball-mill group instead of matching the
            // spherical pattern, where radius equals half the diameter.
            tools.Add(new Tool() { ToolName = "D8R3", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 26, AdjustRegister = 26, CutcomRegister = 26, Diameter = 8.00, Length = 60.0, FluteLength = 20.00, Flutes = 4, LowerRadius = 3.00 });
            tools.Add(new Tool() { ToolName = "D8R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 27, AdjustRegister = 27, CutcomRegister = 27, Diameter = 8.00, Length = 60.0, FluteLength = 20.00, Flutes = 4, LowerRadius = 0.5 });
            tools.Add(new Tool() { ToolName = "D6R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 28, AdjustRegister = 28, CutcomRegister = 28, Diameter = 6.00, Length = 60.0, FluteLength = 15.00, Flutes = 4, LowerRadius = 0.5 });
            tools.Add(new Tool() { ToolName = "D6R1", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 29, AdjustRegister = 29, CutcomRegister = 29, Diameter = 6.00, Length = 60.0, FluteLength = 15.00, Flutes = 4, LowerRadius = 1.00 });
            tools.Add(new Tool() { ToolName = "D5R1", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 30, AdjustRegister = 30, CutcomRegister = 30, Diameter = 5.00, Length = 60.0, FluteLength = 11.00, Flutes = 4, LowerRadius = 1.00 });
            // The D4 ball mills use a shorter Length of 40 instead of 60. D3R0.5 goes back to 60
            // while the other D3 ball mills use 40, so Length does not follow diameter strictly
            // inside this run.
            tools.Add(new Tool() { ToolName = "D4R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 31, AdjustRegister = 31, CutcomRegister = 31, Diameter = 4.00, Length = 40.0, FluteLength = 13.00, Flutes = 4, LowerRadius = 0.5 });
            tools.Add(new Tool() { ToolName = "D4R0.3", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 32, AdjustRegister = 32, CutcomRegister = 32, Diameter = 4.00, Length = 40.0, FluteLength = 13.00, Flutes = 4, LowerRadius = 0.3 });
            tools.Add(new Tool() { ToolName = "D4R0.1", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 33, AdjustRegister = 33, CutcomRegister = 33, Diameter = 4.00, Length = 40.0, FluteLength = 13.00, Flutes = 4, LowerRadius = 0.1 });
            tools.Add(new Tool() { ToolName = "D3R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 34, AdjustRegister = 34, CutcomRegister = 34, Diameter = 3.00, Length = 60.0, FluteLength = 11.00, Flutes = 4, LowerRadius = 0.5 });
            tools.Add(new Tool() { ToolName = "D3R0.3", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 35, AdjustRegister = 35, CutcomRegister = 35, Diameter = 3.00, Length = 40.0, FluteLength = 11.00, Flutes = 4, LowerRadius = 0.3 });
            tools.Add(new Tool() { ToolName = "D3R0.1", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 36, AdjustRegister = 36, CutcomRegister = 36, Diameter = 3.00, Length = 40.0, FluteLength = 8.00, Flutes = 4, LowerRadius = 0.1 });
            tools.Add(new Tool() { ToolName = "D2R0.1", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 37, AdjustRegister = 37, CutcomRegister = 37, Diameter = 2.00, Length = 40.0, FluteLength = 8.00, Flutes = 4, LowerRadius = 0.1 });
            // Last ball mill, ToolNumber 38, with the smallest Diameter of 1 and LowerRadius 0.1.
            tools.Add(new Tool() { ToolName = "D1R0.1", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 38, AdjustRegister = 38, CutcomRegister = 38, Diameter = 1.00, Length = 40.0, FluteLength = 8.00, Flutes = 4, LowerRadius = 0.1 });
            // Flat-mill run, ToolNumber 39 to 53. LowerRadius is not set in these initializers, so
            // it stays at whatever default the Tool type gives it. The name is "D" plus Diameter
            // only. These entries run from 16 down to 0.2 in strictly falling diameter. D16 is the
            // only tool in the whole list with a Length of 85.
            tools.Add(new Tool() { ToolName = "D16", ToolType = ToolTypeEnum.MILL, ToolNumber = 39, AdjustRegister = 39, CutcomRegister = 39, Diameter = 16.0, Length = 85.0, FluteLength = 25.00, Flutes = 4 });
            tools.Add(new Tool() { ToolName = "D12", ToolType = ToolTypeEnum.MILL, ToolNumber = 40, AdjustRegister = 40, CutcomRegister = 40, Diameter = 12.0, Length = 60.0, FluteLength = 25.00, Flutes = 4 });
            tools.Add(new Tool() { ToolName = "D10", ToolType = ToolTypeEnum.MILL, ToolNumber = 41, AdjustRegister = 41, CutcomRegister = 41, Diameter = 10.0, Length = 60.0, FluteLength = 25.00, Flutes = 4 });
            tools.Add(new Tool() { ToolName = "D8", ToolType = ToolTypeEnum.MILL, ToolNumber = 42, AdjustRegister = 42, CutcomRegister = 42, Diameter = 8.0, Length = 60.0, FluteLength = 20.00, Flutes = 4 });
            // D6 keeps a flute length of 20, while the D6 ball mills above use 15. FluteLength is
            // set per entry and does not follow from Diameter.
            tools.Add(new Tool() { ToolName = "D6", ToolType = ToolTypeEnum.MILL, ToolNumber = 43, AdjustRegister = 43, CutcomRegister = 43, Diameter = 6.0, Length = 60.0, FluteLength = 20.00, Flutes = 4 });
            tools.Add(new Tool() { ToolName = "D4", ToolType = ToolTypeEnum.MILL, ToolNumber = 44, AdjustRegister = 44, CutcomRegister = 44, Diameter = 4.0, Length = 40.0, FluteLength = 13.00, Flutes = 4 });
            tools.Add(new Tool() { ToolName = "D3", ToolType = ToolTypeEnum.MILL, ToolNumber = 45, AdjustRegister = 45, CutcomRegister = 45, Diameter = 3.0, Length = 40.0, FluteLength = 11.00, Flutes = 4 });
            tools.Add(new Tool() { ToolName = "D2", ToolType = ToolTypeEnum.MILL, ToolNumber = 46, AdjustRegister = 46, CutcomRegister = 46, Diameter = 2.0, Length = 40.0, FluteLength = 8.00, Flutes = 4 });
            // The sub-millimetre flat mills, from D1.5 down to D0.2, all share Length 40. D1.5 and
            // D1 use FluteLength 8, and the four smallest use 6. Each name still carries the exact
            // Diameter, such as 1.5 for "D1.5".
            tools.Add(new Tool() { ToolName = "D1.5", ToolType = ToolTypeEnum.MILL, ToolNumber = 47, AdjustRegister = 47, CutcomRegister = 47, Diameter = 1.5, Length = 40.0, FluteLength = 8.00, Flutes = 4 });
            tools.Add(new Tool() { ToolName = "D1", ToolType = ToolTypeEnum.MILL, ToolNumber = 48, AdjustRegister = 48, CutcomRegister = 48, Diameter = 1.0, Length = 40.0, FluteLength = 8.00, Flutes = 4 });
            tools.Add(new Tool() { ToolName = "D0.6", ToolType = ToolTypeEnum.MILL, ToolNumber = 49, AdjustRegister = 49, CutcomRegister = 49, Diameter = 0.6, Length = 40.0, FluteLength = 6.00, Flutes = 4 });
            tools.Add(new Tool() { ToolName = "D0.5", ToolType = ToolTypeEnum.MILL, ToolNumber = 50, AdjustRegister = 50, CutcomRegister = 50, Diameter = 0.5, Length = 40.0, FluteLength = 6.00, Flutes = 4 });
            tools.Add(new Tool() { ToolName = "D0.4", ToolType = ToolTypeEnum.MILL, ToolNumber = 51, AdjustRegister = 51, CutcomRegister = 51, Diameter = 0.4, Length = 40.0, FluteLength = 6.00, Flutes = 4 });
            tools.Add(new Tool() { ToolName = "D0.3", ToolType = ToolTypeEnum.MILL, ToolNumber = 52, AdjustRegister = 52, CutcomRegister = 52, Diameter = 0.3, Length = 40.0, FluteLength = 6.00, Flutes = 4 });
            // Last flat mill, ToolNumber 53, with Diameter 0.2.
            tools.Add(new Tool() { ToolName = "D0.2", ToolType = ToolTypeEnum.MILL, ToolNumber = 53, AdjustRegister = 53, CutcomRegister = 53, Diameter = 0.2, Length = 40.0, FluteLength = 6.00, Flutes = 4 });
            // Spherical-mill run, ToolNumber 54 to 62. Here the name is "R" plus LowerRadius, not
            // the diameter. In every entry LowerRadius is exactly half of Diameter. Here Diameter
            // 12 gives LowerRadius 6, and later Diameter 1.5 gives 0.75. Changing one value
            // without the other breaks that pattern, because neither is derived from the other.
            tools.Add(new Tool() { ToolName = "R6", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 54, AdjustRegister = 54, CutcomRegister = 54, Diameter = 12.0, Length = 60.0, FluteLength = 15.00, Flutes = 4, LowerRadius = 6.00});
            tools.Add(new Tool() { ToolName = "R5", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 55, AdjustRegister = 55, CutcomRegister = 55, Diameter = 10.0, Length = 60.0, FluteLength = 15.00, Flutes = 4, LowerRadius = 5.00 });
            tools.Add(new Tool() { ToolName = "R4", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 56, AdjustRegister = 56, CutcomRegister = 56, Diameter = 8.0, Length = 60.0, FluteLength = 15.00, Flutes = 4, LowerRadius = 4.00 });
            // From R3 downward, Length drops from 60 to 40. FluteLength then steps from 15 to 10
            // at R2 and to 8 at R1.
            tools.Add(new Tool() { ToolName = "R3", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 57, AdjustRegister = 57, CutcomRegister = 57, Diameter = 6.0, Length = 40.0, FluteLength = 15.00, Flutes = 4, LowerRadius = 3.00 });
            tools.Add(new Tool() { ToolName = "R2", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 58, AdjustRegister = 58, CutcomRegister = 58, Diameter = 4.0, Length = 40.0, FluteLength = 10.00, Flutes = 4, LowerRadius = 2.00 });
            tools.Add(new Tool() { ToolName = "R1.5", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 59, AdjustRegister = 59, CutcomRegister = 59, Diameter = 3.0, Length = 40.0, FluteLength = 10.00, Flutes = 4, LowerRadius = 1.5 });
            tools.Add(new Tool() { ToolName = "R1", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 60, AdjustRegister = 60, CutcomRegister = 60, Diameter = 2.0, Length = 40.0, FluteLength = 8.00, Flutes = 4, LowerRadius = 1.00 });
            tools.Add(new Tool() { ToolName = "R0.75", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 61, AdjustRegister = 61, CutcomRegister = 61, Diameter = 1.5, Length = 40.0, FluteLength = 8.00, Flutes = 4, LowerRadius = 0.75});
            // Last spherical mill, ToolNumber 62, with Diameter 1 and LowerRadius 0.5.
            tools.Add(new Tool() { ToolName = "R0.5", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 62, AdjustRegister = 62, CutcomRegister = 62, Diameter = 1.0, Length = 40.0, FluteLength = 8.00, Flutes = 4, LowerRadius = 0.5 });
            // Standard-drill run, ToolNumber 63 to 85. Every drill has Length 50, FluteLength 45,
            // Flutes 4 and PointAngle 120. PointAngle is set only on this run. LowerRadius is left
            // at the Tool type's default, as for the flat mills. Each name is "Z" plus Diameter,
            // so "Z2" is a 2 diameter.
            tools.Add(new Tool() { ToolName = "Z2", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 63, AdjustRegister = 63, CutcomRegister = 63, Diameter = 2.0, Length = 50.0, FluteLength = 45.00, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool() { ToolName = "Z4", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 64, AdjustRegister = 64, CutcomRegister = 64, Diameter = 4.0, Length = 50.0, FluteLength = 45.00, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool() { ToolName = "Z6", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 65, AdjustRegister = 65, CutcomRegister = 65, Diameter = 6.0, Length = 50.0, FluteLength = 45.00, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool() { ToolName = "Z8", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 66, AdjustRegister = 66, CutcomRegister = 66, Diameter = 8.0, Length = 50.0, FluteLength = 45.00, Flutes = 4, PointAngle = 120 });
            // From here the drill diameters are no longer whole numbers only. Values such as 8.7
            // and 9.8 appear between the round sizes, and each name copies the decimal exactly, as
            // in "Z8.7". Diameter still rises entry by entry through to the end of the run.
            tools.Add(new Tool() { ToolName = "Z8.7", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 67, AdjustRegister = 67, CutcomRegister = 67, Diameter = 8.70, Length = 50.0, FluteLength = 45.00, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool() { ToolName = "Z9.8", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 68, AdjustRegister = 68, CutcomRegister = 68, Diameter = 9.80, Length = 50.0, FluteLength = 45.00, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool() { ToolName = "Z10", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 69, AdjustRegister = 69, CutcomRegister = 69, Diameter = 10.00, Length = 50.0, FluteLength = 45.00, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool() { ToolName = "Z10.5", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 70, AdjustRegister = 70, CutcomRegister = 70, Diameter = 10.50, Length = 50.0, FluteLength = 45.00, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool() { ToolName = "Z11.8", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 71, AdjustRegister = 71, CutcomRegister = 71, Diameter = 11.80, Length = 50.0, FluteLength = 45.00, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool() { ToolName = "Z12", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 72, AdjustRegister = 72, CutcomRegister = 72, Diameter = 12.00, Length = 50.0, FluteLength = 45.00, Flutes = 4, PointAngle = 120 });
            // The drills go on in rising diameter, with fractional sizes such as 12.5 and 13.8 set
            // between the whole sizes. All the other fields stay the same as the rest of the run.
            tools.Add(new Tool() { ToolName = "Z12.5", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 73, AdjustRegister = 73, CutcomRegister = 73, Diameter = 12.50, Length = 50.0, FluteLength = 45.00, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool() { ToolName = "Z13.8", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 74, AdjustRegister = 74, CutcomRegister = 74, Diameter = 13.80, Length = 50.0, FluteLength = 45.00, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool() { ToolName = "Z14.5", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 75, AdjustRegister = 75, CutcomRegister = 75, Diameter = 14.50, Length = 50.0, FluteLength = 45.00, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool() { ToolName = "Z15.8", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 76, AdjustRegister = 76, CutcomRegister = 76, Diameter = 15.80, Length = 50.0, FluteLength = 45.00, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool() { ToolName = "Z16", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 77, AdjustRegister = 77, CutcomRegister = 77, Diameter = 16.00, Length = 50.0, FluteLength = 45.00, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool() { ToolName = "Z16.5", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 78, AdjustRegister = 78, CutcomRegister = 78, Diameter = 16.50, Length = 50.0, FluteLength = 45.00, Flutes = 4, PointAngle = 120 });
            // Diameter keeps rising through 17.8, 18, 18.5, 19.8 and 20, and each name matches its
            // Diameter to the decimal.
            tools.Add(new Tool() { ToolName = "Z17.8", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 79, AdjustRegister = 79, CutcomRegister = 79, Diameter = 17.80, Length = 50.0, FluteLength = 45.00, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool() { ToolName = "Z18", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 80, AdjustRegister = 80, CutcomRegister = 80, Diameter = 18.00, Length = 50.0, FluteLength = 45.00, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool() { ToolName = "Z18.5", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 81, AdjustRegister = 81, CutcomRegister = 81, Diameter = 18.50, Length = 50.0, FluteLength = 45.00, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool() { ToolName = "Z19.8", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 82, AdjustRegister = 82, CutcomRegister = 82, Diameter = 19.80, Length = 50.0, FluteLength = 45.00, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool() { ToolName = "Z20", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 83, AdjustRegister = 83, CutcomRegister = 83, Diameter = 20.00, Length = 50.0, FluteLength = 45.00, Flutes = 4, PointAngle = 120 });
            tools.Add(new Tool() { ToolName = "Z20.5", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 84, AdjustRegister = 84, CutcomRegister = 84, Diameter = 20.50, Length = 50.0, FluteLength = 45.00, Flutes = 4, PointAngle = 120 });
            // Last entry: ToolNumber 85, Diameter 21.8, the largest drill. With 38 ball mills, 15
            // flat mills, 9 spherical mills and 23 drills, the list holds 85 entries in total.
            tools.Add(new Tool() { ToolName = "Z21.8", ToolType = ToolTypeEnum.STD_DRILL, ToolNumber = 85, AdjustRegister = 85, CutcomRegister = 85, Diameter = 21.80, Length = 50.0, FluteLength = 45.00, Flutes = 4, PointAngle = 120 });
            // Returns the list the method has just built. No other reference to it is kept, so the
            // caller becomes its only holder.
            return tools;
        }
    }
}
