/*
 * Builds a fixed library of 81 cutting tools as a list of Tool objects, with diameters, lengths,
 * flute data, radii and drill point angles written into the code rather than read from input.
 * InitTools4 takes no arguments and reads no shared state. It creates each Tool with an object
 * initializer and appends it in ToolNumber order from 1 to 81, so list index i holds ToolNumber i
 * + 1. The entries come in four consecutive ToolType groups: BALL_MILL for tools 1 to 38, MILL for
 * 39 to 49, SPHERICAL_MILL for 50 to 58 and STD_DRILL for 59 to 81. In every entry AdjustRegister
 * and CutcomRegister equal ToolNumber, and Flutes is 4.
 */
using DormeTia;
using Newtonsoft.Json;
using NXOpen;
using System.Collections.Generic;

namespace GalnoZo.CAM
{
    public partial class CamConfigData
    {
        /// <summary>
        /// Each call builds a new list of new Tool instances, so a caller can edit or reorder its
        /// result without changing what later calls return. The method has no branches and no
        /// input, so the result always has exactly 81 entries and is never null or empty. A
        /// property that an entry's initializer does not set keeps whatever default Tool gives it.
        /// LowerRadius is left unset on the MILL and STD_DRILL entries, and PointAngle is left
        /// unset on every milling entry.
        /// </summary>
        public static List<Tool> InitTools4() {
            // The empty collection initializer adds nothing, so the list starts empty and only the
            // Add calls below fill it.
            var tools = new List<Tool>() { };
          
            // This is the first of 38 BALL_MILL entries, tools 1 to 38. Each name is D followed by
            // the Diameter, then R followed by the LowerRadius, and every name in the group
            // matches its fields. Here that gives Diameter 50 and LowerRadius 5. In every entry of
            // this group LowerRadius stays below half the Diameter, here 5 against 25. The
            // SPHERICAL_MILL group differs: there LowerRadius equals half the Diameter.
            tools.Add(new Tool()
            {
                ToolName = "D50R5",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 1,
                AdjustRegister = 1,
                CutcomRegister = 1,
                Diameter = 50,
                Length = 55,
                FluteLength = 15,
                Flutes = 4,
                LowerRadius = 5
            });
            // Tool 2 is narrower than tool 1 (35 against 50), yet tool 3 goes back to 50. The
            // group is therefore ordered by ToolNumber, not by size. Code that wants the largest
            // or smallest cutter has to compare Diameter values rather than take the first or last
            // entry.
            tools.Add(new Tool()
            {
                ToolName = "D35R5",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 2,
                AdjustRegister = 2,
                CutcomRegister = 2,
                Diameter = 35,
                Length = 60,
                FluteLength = 15,
                Flutes = 4,
                LowerRadius = 5
            });
            // Tools 1, 3 and 4 all have Diameter 50, Length 55 and FluteLength 15, and differ only
            // in LowerRadius (5, 3 and 0.8). Diameter alone therefore does not pick out one entry,
            // but ToolName or ToolNumber does.
            tools.Add(new Tool()
            {
                ToolName = "D50R3",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 3,
                AdjustRegister = 3,
                CutcomRegister = 3,
                Diameter = 50,
                Length = 55,
                FluteLength = 15,
                Flutes = 4,
                LowerRadius = 3
            });
            // LowerRadius 0.8 recurs on eight BALL_MILL entries, tools 4, 5, 6, 12, 13, 14, 19 and
            // 24, at Diameters 50, 26, 25, 21, 17, 16, 12 and 10. A search by radius alone returns
            // several tools.
            tools.Add(new Tool()
            {
                ToolName = "D50R0.8",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 4,
                AdjustRegister = 4,
                CutcomRegister = 4,
                Diameter = 50  ,    
                Length = 55,
                FluteLength = 15,
                Flutes = 4,
                LowerRadius = 0.8
            });
            // Length is 55 only for tools 1, 3 and 4. It is 40 for tools 31, 33 and 35 to 38, and
            // 60 for every other BALL_MILL entry, including tools 32 and 34.
            tools.Add(new Tool()
            {
                ToolName = "D26R0.8",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 5,
                AdjustRegister = 5,
                CutcomRegister = 5,
                Diameter = 26,
                Length = 60,
                FluteLength = 15,
                Flutes = 4,
                LowerRadius = 0.8
            });
            // Diameters 26 and 25 each appear twice, with LowerRadius 0.8 here at tools 5 and 6,
            // and again with 2 and 5 at tools 9 and 10. Sizes one unit apart are kept as separate
            // entries.
            tools.Add(new Tool()
            {
                ToolName = "D25R0.8",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 6,
                AdjustRegister = 6,
                CutcomRegister = 6,
                Diameter = 25,
                Length = 60,
                FluteLength = 15,
                Flutes = 4,
                LowerRadius = 0.8
            });
            // Diameter 32 lies between tool 2's 35 and tool 8's 30, which again shows that the
            // BALL_MILL list is not sorted by Diameter.
            tools.Add(new Tool()
            {
                ToolName = "D32R2",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 7,
                AdjustRegister = 7,
                CutcomRegister = 7,
                Diameter = 32,
                Length = 60,
                FluteLength = 15,
                Flutes = 4,
                LowerRadius = 2
            });
            // LowerRadius 5 is used on tools 1, 2, 8 and 10, at Diameters 50, 35, 30 and 25.
            tools.Add(new Tool()
            {
                ToolName = "D30R5",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 8,
                AdjustRegister = 8,
                CutcomRegister = 8,
                Diameter = 30,
                Length = 60,
                FluteLength = 15,
                Flutes = 4,
                LowerRadius = 5
            });
            // LowerRadius 2 appears on tools 7, 9, 11, 15, 18 and 25, at Diameters 32, 26, 21, 17,
            // 12 and 10.
            tools.Add(new Tool()
            {
                ToolName = "D26R2",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 9,
                AdjustRegister = 9,
                CutcomRegister = 9,
                Diameter = 26,
                Length = 60,
                FluteLength = 15,
                Flutes = 4,
                LowerRadius = 2
            });
            // Here, as in every entry, AdjustRegister and CutcomRegister repeat ToolNumber, giving
            // 10, 10, 10. Renumbering a tool means changing all three values together to keep that
            // pairing across the list.
            tools.Add(new Tool()
            {
                ToolName = "D25R5",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 10,
                AdjustRegister = 10,
                CutcomRegister = 10,
                Diameter = 25,
                Length = 60,
                FluteLength = 15,
                Flutes = 4,
                LowerRadius = 5
            });
            // FluteLength is 15 for every BALL_MILL entry from tool 1 through tool 19. The first
            // change comes at tool 20.
            tools.Add(new Tool()
            {
                ToolName = "D21R2",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 11,
                AdjustRegister = 11,
                CutcomRegister = 11,
                Diameter = 21,
                Length = 60,
                FluteLength = 15,
                Flutes = 4,
                LowerRadius = 2
            });
            // Tool 12 pairs with tool 11. Both have Diameter 21, Length 60 and FluteLength 15, and
            // only LowerRadius changes, from 2 to 0.8.
            tools.Add(new Tool()
            {
                ToolName = "D21R0.8",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 12,
                AdjustRegister = 12,
                CutcomRegister = 12,
                Diameter = 21,
                Length = 60,
                FluteLength = 15,
                Flutes = 4,
                LowerRadius = 0.8
            });
            // Diameter 17 appears twice, here with LowerRadius 0.8 and at tool 15 with 2. Tool 14,
            // between them, has Diameter 16.
            tools.Add(new Tool()
            {
                ToolName = "D17R0.8",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 13,
                AdjustRegister = 13,
                CutcomRegister = 13,
                Diameter = 17,
                Length = 60,
                FluteLength = 15,
                Flutes = 4,
                LowerRadius = 0.8
            });
            // Diameter 16 appears with LowerRadius 0.8 here and with 3.5 at tool 16. The same
            // Diameter is also used by the MILL entry D16 (tool 39) and the drill Z16 (tool 73).
            tools.Add(new Tool()
            {
                ToolName = "D16R0.8",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 14,
                AdjustRegister = 14,
                CutcomRegister = 14,
                Diameter = 16,
                Length = 60,
                FluteLength = 15,
                Flutes = 4,
                LowerRadius = 0.8
            });
            tools.Add(new Tool()
            {
                ToolName = "D17R2",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 15,
                AdjustRegister = 15,
                CutcomRegister = 15,
                Diameter = 17,
                Length = 60,
                FluteLength = 15,
                Flutes = 4,
                LowerRadius = 2
            });
            // LowerRadius 3.5 is shared with tool 17, which has Diameter 15. In both cases 3.5
            // stays below the half-diameter, which is 8 here and 7.5 there.
            tools.Add(new Tool()
            {
                ToolName = "D16R3.5",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 16,
                AdjustRegister = 16,
                CutcomRegister = 16,
                Diameter = 16,
                Length = 60,
                FluteLength = 15,
                Flutes = 4,
                LowerRadius = 3.5
            });
            tools.Add(new Tool()
            {
                ToolName = "D15R3.5",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 17,
                AdjustRegister = 17,
                CutcomRegister = 17,
                Diameter = 15,
                Length = 60,
                FluteLength = 15,
                Flutes = 4,
                LowerRadius = 3.5
            });
            // Four BALL_MILL entries have Diameter 12, tools 18 to 21, with LowerRadius 2, 0.8,
            // 0.5 and 1 in that order. Radii within one Diameter are not sorted either.
            tools.Add(new Tool()
            {
                ToolName = "D12R2",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 18,
                AdjustRegister = 18,
                CutcomRegister = 18,
                Diameter = 12,
                Length = 60,
                FluteLength = 15,
                Flutes = 4,
                LowerRadius = 2
            });
            tools.Add(new Tool()
            {
                ToolName = "D12R0.8",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 19,
                AdjustRegister = 19,
                CutcomRegister = 19,
                Diameter = 12,
                Length = 60,
                FluteLength = 15,
                Flutes = 4,
                LowerRadius = 0.8
            });
            // FluteLength rises from 15 to 25 at this entry and stays 25 through tool 27, even
            // though Diameter drops from 12 to 8 over that run. Length remains 60 throughout.
            tools.Add(new Tool()
            {
                ToolName = "D12R0.5",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 20,
                AdjustRegister = 20,
                CutcomRegister = 20,
                Diameter = 12,
                Length = 60,
                FluteLength = 25,
                Flutes = 4,
                LowerRadius = 0.5
            });
            tools.Add(new Tool()
            {
                ToolName = "D12R1",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 21,
                AdjustRegister = 21,
                CutcomRegister = 21,
                Diameter = 12,
                Length = 60,
                FluteLength = 25,
                Flutes = 4,
                LowerRadius = 1
            });
            // Tools 22 to 25 all have Diameter 10, with LowerRadius 1, 0.5, 0.8 and 2 in that
            // order, and all share Length 60 and FluteLength 25.
            tools.Add(new Tool()
            {
                ToolName = "D10R1",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 22,
                AdjustRegister = 22,
                CutcomRegister = 22,
                Diameter = 10,
                Length = 60,
                FluteLength = 25,
                Flutes = 4,
                LowerRadius = 1
            });
            tools.Add(new Tool()
            {
                ToolName = "D10R0.5",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 23,
                AdjustRegister = 23,
                CutcomRegister = 23,
                Diameter = 10,
                Length = 60,
                FluteLength = 25,
                Flutes = 4,
                LowerRadius = 0.5
            });
            tools.Add(new Tool()
            {
                ToolName = "D10R0.8",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 24,
                AdjustRegister = 24,
                CutcomRegister = 24,
                Diameter = 10,
                Length = 60,
                FluteLength = 25,
                Flutes = 4,
                LowerRadius = 0.8
            });
            tools.Add(new Tool()
            {
                ToolName = "D10R2",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 25,
                AdjustRegister = 25,
                CutcomRegister = 25,
                Diameter = 10,
                Length = 60,
                FluteLength = 25,
                Flutes = 4,
                LowerRadius = 2
            });
            // LowerRadius 3 against a half-diameter of 4 gives 3 / 4 = 0.75. That is the largest
            // ratio of LowerRadius to half-diameter among the BALL_MILL entries. The next largest
            // is tool 17 at 3.5 / 7.5, about 0.47.
            tools.Add(new Tool()
            {
                ToolName = "D8R3",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 26,
                AdjustRegister = 26,
                CutcomRegister = 26,
                Diameter = 8,
                Length = 60,
                FluteLength = 25,
                Flutes = 4,
                LowerRadius = 3
            });
            // This is the last BALL_MILL entry with FluteLength 25. Tools 28 and 29 switch to 20.
            tools.Add(new Tool()
            {
                ToolName = "D8R0.5",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 27,
                AdjustRegister = 27,
                CutcomRegister = 27,
                Diameter = 8,
                Length = 60,
                FluteLength = 25,
                Flutes = 4,
                LowerRadius = 0.5
            });
            // FluteLength is 20 for the two Diameter-6 entries, tools 28 and 29. It then falls to
            // 15 for tool 30 (Diameter 5), so within this group flute length does not shrink
            // steadily with Diameter.
            tools.Add(new Tool()
            {
                ToolName = "D6R0.5",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 28,
                AdjustRegister = 28,
                CutcomRegister = 28,
                Diameter = 6,
                Length = 60,
                FluteLength = 20,
                Flutes = 4,
                LowerRadius = 0.5
            });
            tools.Add(new Tool()
            {
                ToolName = "D6R1",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 29,
                AdjustRegister = 29,
                CutcomRegister = 29,
                Diameter = 6,
                Length = 60,
                FluteLength = 20,
                Flutes = 4,
                LowerRadius = 1
            });
            // Tool 30 is the only Diameter-5 cutter in the whole list. It has Length 60 and
            // FluteLength 15, the same as the larger tools 1 to 19.
            tools.Add(new Tool()
            {
                ToolName = "D5R1",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 30,
                AdjustRegister = 30,
                CutcomRegister = 30,
                Diameter = 5,
                Length = 60,
                FluteLength = 15,
                Flutes = 4,
                LowerRadius = 1
            });
            // Length drops to 40 here but returns to 60 for tool 32 (D4R0.3) and tool 34 (D3R0.5).
            // FluteLength 13 is shared by all three Diameter-4 BALL_MILL entries, tools 31 to 33.
            tools.Add(new Tool()
            {
                ToolName = "D4R0.5",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 31,
                AdjustRegister = 31,
                CutcomRegister = 31,
                Diameter = 4,
                Length = 40,
                FluteLength = 13,
                Flutes = 4,
                LowerRadius = 0.5
            });
            tools.Add(new Tool()
            {
                ToolName = "D4R0.3",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 32,
                AdjustRegister = 32,
                CutcomRegister = 32,
                Diameter = 4,
                Length = 60,
                FluteLength = 13,
                Flutes = 4,
                LowerRadius = 0.3
            });
            // LowerRadius 0.1 is the smallest radius in the list. It is used on tools 33, 36, 37
            // and 38, at Diameters 4, 3, 2 and 1.
            tools.Add(new Tool()
            {
                ToolName = "D4R0.1",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 33,
                AdjustRegister = 33,
                CutcomRegister = 33,
                Diameter = 4,
                Length = 40,
                FluteLength = 13,
                Flutes = 4,
                LowerRadius = 0.1
            });
            // FluteLength 11 applies to all three Diameter-3 BALL_MILL entries, tools 34 to 36,
            // whose Lengths are 60, 40 and 40.
            tools.Add(new Tool()
            {
                ToolName = "D3R0.5",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 34,
                AdjustRegister = 34,
                CutcomRegister = 34,
                Diameter = 3,
                Length = 60,
                FluteLength = 11,
                Flutes = 4,
                LowerRadius = 0.5
            });
            tools.Add(new Tool()
            {
                ToolName = "D3R0.3",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 35,
                AdjustRegister = 35,
                CutcomRegister = 35,
                Diameter = 3,
                Length = 40,
                FluteLength = 11,
                Flutes = 4,
                LowerRadius = 0.3
            });
            tools.Add(new Tool()
            {
                ToolName = "D3R0.1",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 36,
                AdjustRegister = 36,
                CutcomRegister = 36,
                Diameter = 3,
                Length = 40,
                FluteLength = 11,
                Flutes = 4,
                LowerRadius = 0.1
            });
            // FluteLength 8 applies to the last two BALL_MILL entries, tools 37 and 38, both with
            // Length 40 and LowerRadius 0.1.
            tools.Add(new Tool()
            {
                ToolName = "D2R0.1",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 37,
                AdjustRegister = 37,
                CutcomRegister = 37,
                Diameter = 2,
                Length = 40,
                FluteLength = 8,
                Flutes = 4,
                LowerRadius = 0.1
            });
            // This is the last BALL_MILL entry, and its Diameter 1 is the smallest in the group.
            // The next entry switches ToolType to MILL at ToolNumber 39.
            tools.Add(new Tool()
            {
                ToolName = "D1R0.1",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 38,
                AdjustRegister = 38,
                CutcomRegister = 38,
                Diameter = 1,
                Length = 40,
                FluteLength = 8,
                Flutes = 4,
                LowerRadius = 0.1
            });
            // This is the first of 11 MILL entries, tools 39 to 49. Their initializers set no
            // LowerRadius or PointAngle. For tools 39 to 48 the name is D followed by the
            // Diameter, and here that is 16.
            tools.Add(new Tool()
            {
                ToolName = "D16",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 39,
                AdjustRegister = 39,
                CutcomRegister = 39,
                Diameter = 16,
                Length = 85,
                FluteLength = 25,
                Flutes = 4
            });
            // Length 85 is shared by tools 39, 40 and 41, at Diameters 16, 12 and 10. It falls to
            // 70 at tool 42, to 60 at tool 43, and to 40 from tool 44 onward.
            tools.Add(new Tool()
            {
                ToolName = "D12",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 40,
                AdjustRegister = 40,
                CutcomRegister = 40,
                Diameter = 12,
                Length = 85,
                FluteLength = 25,
                Flutes = 4
            });
            tools.Add(new Tool()
            {
                ToolName = "D10",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 41,
                AdjustRegister = 41,
                CutcomRegister = 41,
                Diameter = 10,
                Length = 85,
                FluteLength = 25,
                Flutes = 4
            });
            // For Diameters 12, 10 and 8, the MILL entries and the SPHERICAL_MILL entries R6, R5
            // and R4 share the same Lengths: 85, 85 and 70. At Diameter 6 they differ, with 60 for
            // D6 against 40 for R3.
            tools.Add(new Tool()
            {
                ToolName = "D8",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 42,
                AdjustRegister = 42,
                CutcomRegister = 42,
                Diameter = 8,
                Length = 70,
                FluteLength = 25,
                Flutes = 4
            });
            tools.Add(new Tool()
            {
                ToolName = "D6",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 43,
                AdjustRegister = 43,
                CutcomRegister = 43,
                Diameter = 6,
                Length = 60,
                FluteLength = 20,
                Flutes = 4
            });
            // From here through tool 48, Length is 40. FluteLength matches the BALL_MILL entries
            // of equal Diameter: 13 at 4, 11 at 3 and 8 at 2.
            tools.Add(new Tool()
            {
                ToolName = "D4",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 44,
                AdjustRegister = 44,
                CutcomRegister = 44,
                Diameter = 4,
                Length = 40,
                FluteLength = 13,
                Flutes = 4
            });
            tools.Add(new Tool()
            {
                ToolName = "D3",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 45,
                AdjustRegister = 45,
                CutcomRegister = 45,
                Diameter = 3,
                Length = 40,
                FluteLength = 11,
                Flutes = 4
            });
            tools.Add(new Tool()
            {
                ToolName = "D2",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 46,
                AdjustRegister = 46,
                CutcomRegister = 46,
                Diameter = 2,
                Length = 40,
                FluteLength = 8,
                Flutes = 4
            });
            // Diameter 1.5 matches that of the SPHERICAL_MILL R0.75 (tool 57). Both also have
            // Length 40 and FluteLength 8.
            tools.Add(new Tool()
            {
                ToolName = "D1.5",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 47,
                AdjustRegister = 47,
                CutcomRegister = 47,
                Diameter = 1.5,
                Length = 40,
                FluteLength = 8,
                Flutes = 4
            });
            // This is the last MILL entry with a D-plus-Diameter name. Its values of Diameter 1,
            // Length 40 and FluteLength 8 repeat those of D1R0.1 (tool 38), apart from type and
            // radius.
            tools.Add(new Tool()
            {
                ToolName = "D1",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 48,
                AdjustRegister = 48,
                CutcomRegister = 48,
                Diameter = 1,
                Length = 40,
                FluteLength = 8,
                Flutes = 4
            });
            // Tool 49 sets Diameter 21.8, Length 50 and FluteLength 45. These are the same three
            // values as the STD_DRILL Z21.8 (tool 81), but this entry keeps ToolType MILL and sets
            // no PointAngle. The comma after Flutes is accepted by C# object initializer syntax.
            tools.Add(new Tool()
            {
                ToolName = "d66",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 49,
                AdjustRegister = 49,
                CutcomRegister = 49,
                Diameter = 21.8,
                Length = 50,
                FluteLength = 45,
                Flutes = 4,
            });
            // This is the first of nine SPHERICAL_MILL entries, tools 50 to 58. Each name is R
            // followed by the LowerRadius, and every entry sets LowerRadius to exactly half the
            // Diameter, here 12 / 2 = 6. Changing either value means changing the other to keep
            // that relation.
            tools.Add(new Tool()
            {
                ToolName = "R6",
                ToolType = ToolTypeEnum.SPHERICAL_MILL,
                ToolNumber = 50,
                AdjustRegister = 50,
                CutcomRegister = 50,
                Diameter = 12,
                Length = 85,
                FluteLength = 15,
                Flutes = 4,
                LowerRadius = 6
            });
            // Diameter 10 here with LowerRadius 5 follows the half-diameter rule, 10 / 2 = 5.
            // Length 85 matches the MILL D10.
            tools.Add(new Tool()
            {
                ToolName = "R5",
                ToolType = ToolTypeEnum.SPHERICAL_MILL,
                ToolNumber = 51,
                AdjustRegister = 51,
                CutcomRegister = 51,
                Diameter = 10,
                Length = 85,
                FluteLength = 15,
                Flutes = 4,
                LowerRadius = 5
            });
            tools.Add(new Tool()
            {
                ToolName = "R4",
                ToolType = ToolTypeEnum.SPHERICAL_MILL,
                ToolNumber = 52,
                AdjustRegister = 52,
                CutcomRegister = 52,
                Diameter = 8,
                Length = 70,
                FluteLength = 15,
                Flutes = 4,
                LowerRadius = 4
            });
            // R3 has Length 40, whereas the MILL D6 of the same Diameter has 60. This is the first
            // drop in Length within the SPHERICAL_MILL group.
            tools.Add(new Tool()
            {
                ToolName = "R3",
                ToolType = ToolTypeEnum.SPHERICAL_MILL,
                ToolNumber = 53,
                AdjustRegister = 53,
                CutcomRegister = 53,
                Diameter = 6,
                Length = 40,
                FluteLength = 15,
                Flutes = 4,
                LowerRadius = 3
            });
            // FluteLength is 15 for tools 50 to 53. It falls to 10 for tools 54 and 55, and to 8
            // for tools 56 to 58.
            tools.Add(new Tool()
            {
                ToolName = "R2",
                ToolType = ToolTypeEnum.SPHERICAL_MILL,
                ToolNumber = 54,
                AdjustRegister = 54,
                CutcomRegister = 54,
                Diameter = 4,
                Length = 40,
                FluteLength = 10,
                Flutes = 4,
                LowerRadius = 2
            });
            tools.Add(new Tool()
            {
                ToolName = "R1.5",
                ToolType = ToolTypeEnum.SPHERICAL_MILL,
                ToolNumber = 55,
                AdjustRegister = 55,
                CutcomRegister = 55,
                Diameter = 3,
                Length = 40,
                FluteLength = 10,
                Flutes = 4,
                LowerRadius = 1.5
            });
            tools.Add(new Tool()
            {
                ToolName = "R1",
                ToolType = ToolTypeEnum.SPHERICAL_MILL,
                ToolNumber = 56,
                AdjustRegister = 56,
                CutcomRegister = 56,
                Diameter = 2,
                Length = 40,
                FluteLength = 8,
                Flutes = 4,
                LowerRadius = 1
            });
            // 0.75 is half of 1.5. Tool 57 is the only SPHERICAL_MILL entry whose Diameter is not
            // a whole number.
            tools.Add(new Tool()
            {
                ToolName = "R0.75",
                ToolType = ToolTypeEnum.SPHERICAL_MILL,
                ToolNumber = 57,
                AdjustRegister = 57,
                CutcomRegister = 57,
                Diameter = 1.5,
                Length = 40,
                FluteLength = 8,
                Flutes = 4,
                LowerRadius = 0.75
            });
            // This is the last SPHERICAL_MILL entry, with Diameter 1 and LowerRadius 0.5. The next
            // entry starts the drill group at ToolNumber 59.
            tools.Add(new Tool()
            {
                ToolName = "R0.5",
                ToolType = ToolTypeEnum.SPHERICAL_MILL,
                ToolNumber = 58,
                AdjustRegister = 58,
                CutcomRegister = 58,
                Diameter = 1,
                Length = 40,
                FluteLength = 8,
                Flutes = 4,
                LowerRadius = 0.5
            });
            // This is the first of 23 STD_DRILL entries, tools 59 to 81. Each name is Z followed
            // by the Diameter. All of them set Length 50, FluteLength 45, Flutes 4 and PointAngle
            // 120, and none sets LowerRadius. Between drills, only ToolName, ToolNumber, the two
            // registers and Diameter differ.
            tools.Add(new Tool()
            {
                ToolName = "Z2",
                ToolType = ToolTypeEnum.STD_DRILL,
                ToolNumber = 59,
                AdjustRegister = 59,
                CutcomRegister = 59,
                Diameter = 2,
                Length = 50,
                FluteLength = 45,
                Flutes = 4,
                PointAngle =120
            });
            // Unlike the milling groups, the drills are listed in ascending Diameter order: 2, 4,
            // 6, 8, 8.7, 9.8, 10, and so on up to 21.8 at tool 81.
            tools.Add(new Tool()
            {
                ToolName = "Z4",
                ToolType = ToolTypeEnum.STD_DRILL,
                ToolNumber = 60,
                AdjustRegister = 60,
                CutcomRegister = 60,
                Diameter = 4,
                Length = 50,
                FluteLength = 45,
                Flutes = 4,
                PointAngle = 120
            });
            tools.Add(new Tool()
            {
                ToolName = "Z6",
                ToolType = ToolTypeEnum.STD_DRILL,
                ToolNumber = 61,
                AdjustRegister = 61,
                CutcomRegister = 61,
                Diameter = 6,
                Length = 50,
                FluteLength = 45,
                Flutes = 4,
                PointAngle = 120
            });
            tools.Add(new Tool()
            {
                ToolName = "Z8",
                ToolType = ToolTypeEnum.STD_DRILL,
                ToolNumber = 62,
                AdjustRegister = 62,
                CutcomRegister = 62,
                Diameter = 8,
                Length = 50,
                FluteLength = 45,
                Flutes = 4,
                PointAngle = 120
            });
            // The drill Diameters do not step evenly. For example, 8 to 8.7 is a step of 0.7, and
            // 8.7 to 9.8 is a step of 1.1. A lookup by exact Diameter finds a drill only for the
            // values listed here.
            tools.Add(new Tool()
            {
                ToolName = "Z8.7",
                ToolType = ToolTypeEnum.STD_DRILL,
                ToolNumber = 63,
                AdjustRegister = 63,
                CutcomRegister = 63,
                Diameter = 8.7,
                Length = 50,
                FluteLength = 45,
                Flutes = 4,
                PointAngle = 120
            });
            tools.Add(new Tool()
            {
                ToolName = "Z9.8",
                ToolType = ToolTypeEnum.STD_DRILL,
                ToolNumber = 64,
                AdjustRegister = 64,
                CutcomRegister = 64,
                Diameter = 9.8,
                Length = 50,
                FluteLength = 45,
                Flutes = 4,
                PointAngle = 120
            });
            // Diameter 10 appears in all four groups: BALL_MILL tools 22 to 25, MILL tool 41,
            // SPHERICAL_MILL R5 (tool 51) and this drill. A lookup by Diameter needs ToolType as
            // well to return one kind of tool.
            tools.Add(new Tool()
            {
                ToolName = "Z10",
                ToolType = ToolTypeEnum.STD_DRILL,
                ToolNumber = 65,
                AdjustRegister = 65,
                CutcomRegister = 65,
                Diameter = 10,
                Length = 50,
                FluteLength = 45,
                Flutes = 4,
                PointAngle = 120
            });
            tools.Add(new Tool()
            {
                ToolName = "Z10.5",
                ToolType = ToolTypeEnum.STD_DRILL,
                ToolNumber = 66,
                AdjustRegister = 66,
                CutcomRegister = 66,
                Diameter =10.5,
                Length = 50,
                FluteLength = 45,
                Flutes = 4,
                PointAngle = 120
            });
            tools.Add(new Tool()
            {
                ToolName = "Z11.8",
                ToolType = ToolTypeEnum.STD_DRILL,
                ToolNumber = 67,
                AdjustRegister = 67,
                CutcomRegister = 67,
                Diameter = 11.8,
                Length = 50,
                FluteLength = 45,
                Flutes = 4,
                PointAngle = 120
            });
            // Diameter 12 also appears in all four groups: BALL_MILL tools 18 to 21, MILL tool 40,
            // SPHERICAL_MILL R6 (tool 50) and this drill.
            tools.Add(new Tool()
            {
                ToolName = "Z12",
                ToolType = ToolTypeEnum.STD_DRILL,
                ToolNumber = 68,
                AdjustRegister = 68,
                CutcomRegister = 68,
                Diameter = 12,
                Length = 50,
                FluteLength = 45,
                Flutes = 4,
                PointAngle = 120
            });
            tools.Add(new Tool()
            {
                ToolName = "Z12.5",
                ToolType = ToolTypeEnum.STD_DRILL,
                ToolNumber = 69,
                AdjustRegister = 69,
                CutcomRegister = 69,
                Diameter = 12.5,
                Length = 50,
                FluteLength = 45,
                Flutes = 4,
                PointAngle = 120
            });
            tools.Add(new Tool()
            {
                ToolName = "Z13.8",
                ToolType = ToolTypeEnum.STD_DRILL,
                ToolNumber = 70,
                AdjustRegister = 70,
                CutcomRegister = 70,
                Diameter = 13.8,
                Length = 50,
                FluteLength = 45,
                Flutes = 4,
                PointAngle = 120
            });
            // Z14.5 follows Z13.8 directly, and no drill with Diameter 14 is listed between them.
            tools.Add(new Tool()
            {
                ToolName = "Z14.5",
                ToolType = ToolTypeEnum.STD_DRILL,
                ToolNumber = 71,
                AdjustRegister = 71,
                CutcomRegister = 71,
                Diameter = 14.5,
                Length = 50,
                FluteLength = 45,
                Flutes = 4,
                PointAngle = 120
            });
            tools.Add(new Tool()
            {
                ToolName = "Z15.8",
                ToolType = ToolTypeEnum.STD_DRILL,
                ToolNumber = 72,
                AdjustRegister = 72,
                CutcomRegister = 72,
                Diameter = 15.8,
                Length = 50,
                FluteLength = 45,
                Flutes = 4,
                PointAngle = 120
            });
            // Diameter 16 recurs in BALL_MILL tools 14 and 16, MILL tool 39 and this drill, but
            // not in the SPHERICAL_MILL group.
            tools.Add(new Tool()
            {
                ToolName = "Z16",
                ToolType = ToolTypeEnum.STD_DRILL,
                ToolNumber = 73,
                AdjustRegister = 73,
                CutcomRegister = 73,
                Diameter = 16,
                Length = 50,
                FluteLength = 45,
                Flutes = 4,
                PointAngle = 120
            });
            tools.Add(new Tool()
            {
                ToolName = "Z16.5",
                ToolType = ToolTypeEnum.STD_DRILL,
                ToolNumber = 74,
                AdjustRegister = 74,
                CutcomRegister = 74,
                Diameter = 16.5,
                Length = 50,
                FluteLength = 45,
                Flutes = 4,
                PointAngle = 120
            });
            tools.Add(new Tool()
            {
                ToolName = "Z17.8",
                ToolType = ToolTypeEnum.STD_DRILL,
                ToolNumber = 75,
                AdjustRegister = 75,
                CutcomRegister = 75,
                Diameter = 17.8,
                Length = 50,
                FluteLength = 45,
                Flutes = 4,
                PointAngle = 120
            });
            tools.Add(new Tool()
            {
                ToolName = "Z18",
                ToolType = ToolTypeEnum.STD_DRILL,
                ToolNumber = 76,
                AdjustRegister = 76,
                CutcomRegister = 76,
                Diameter = 18,
                Length = 50,
                FluteLength = 45,
                Flutes = 4,
                PointAngle = 120
            });
            tools.Add(new Tool()
            {
                ToolName = "Z18.5",
                ToolType = ToolTypeEnum.STD_DRILL,
                ToolNumber = 77,
                AdjustRegister = 77,
                CutcomRegister = 77,
                Diameter = 18.5,
                Length = 50,
                FluteLength = 45,
                Flutes = 4,
                PointAngle = 120
            });
            tools.Add(new Tool()
            {
                ToolName = "Z19.8",
                ToolType = ToolTypeEnum.STD_DRILL,
                ToolNumber = 78,
                AdjustRegister = 78,
                CutcomRegister = 78,
                Diameter = 19.8,
                Length = 50,
                FluteLength = 45,
                Flutes = 4,
                PointAngle = 120
            });
            // Z20 lies between Z19.8 and Z20.5. From Diameter 16 upward the sizes come in runs of
            // x.8, the next whole number, and that number plus 0.5.
            tools.Add(new Tool()
            {
                ToolName = "Z20",
                ToolType = ToolTypeEnum.STD_DRILL,
                ToolNumber = 79,
                AdjustRegister = 79,
                CutcomRegister = 79,
                Diameter = 20,
                Length = 50,
                FluteLength = 45,
                Flutes = 4,
                PointAngle = 120
            });
            tools.Add(new Tool()
            {
                ToolName = "Z20.5",
                ToolType = ToolTypeEnum.STD_DRILL,
                ToolNumber = 80,
                AdjustRegister = 80,
                CutcomRegister = 80,
                Diameter = 20.5,
                Length = 50,
                FluteLength = 45,
                Flutes = 4,
                PointAngle = 120
            });
            // This is the last entry, ToolNumber 81, which leaves the list with 81 tools and a
            // final index of 80. Keeping the numbering contiguous means a tool added after it
            // takes ToolNumber 82, with the same value in both registers.
            tools.Add(new Tool()
            {
                ToolName = "Z21.8",
                ToolType = ToolTypeEnum.STD_DRILL,
                ToolNumber = 81,
                AdjustRegister = 81,
                CutcomRegister = 81,
                Diameter = 21.8,
                Length = 50,
                FluteLength = 45,
                Flutes = 4,
                PointAngle = 120
            });
            // The filled list goes straight to the caller. The method keeps no other reference to
            // it or to its Tool objects.
            return tools;
        }

    }
}
