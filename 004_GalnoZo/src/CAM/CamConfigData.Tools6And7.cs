/*
 * Builds two fixed cutting-tool tables as lists of Tool objects, one per method, with each entry
 * filled through an object initializer and appended in the order the list will keep. InitTools6
 * returns 40 entries and InitTools7 returns 46, and each is split into three groups: entries with
 * ToolType MILL and no LowerRadius except one, entries with ToolType SPHERICAL_MILL whose
 * LowerRadius is half the Diameter, and entries with mostly BALL_MILL type and a LowerRadius well
 * under half the Diameter. In both lists ToolNumber runs upward by one from 1, and AdjustRegister
 * and CutcomRegister repeat the ToolNumber in every entry. The methods share no state, so every
 * call builds new objects.
 */
using System.Collections.Generic;

namespace GalnoZo.CAM
{
    public partial class CamConfigData
    {
        /// <summary>
        /// 初始化刀具
        /// </summary>
        public static List<Tool> InitTools6()
        {
            // A new list per call, so a caller may sort, remove or edit entries without changing
            // what the next call returns; list index is ToolNumber minus one because numbers are
            // handed out in Add order.
            List<Tool> tools = new List<Tool>();
            // 平底刀锐角
            tools.Add(new Tool { ToolName = "D10C", ToolType = ToolTypeEnum.MILL, ToolNumber = 1, AdjustRegister = 1, CutcomRegister = 1, Diameter = 10.0, Length = 75.0, FluteLength = 50.0, Flutes = 2 });
            // Same Diameter, Length, FluteLength and Flutes as the D10C entry above; only the name
            // and the three numbering values differ. The numeric part of each name matches
            // Diameter here, for example "D10" with Diameter 10.0.
            tools.Add(new Tool { ToolName = "D10", ToolType = ToolTypeEnum.MILL, ToolNumber = 2, AdjustRegister = 2, CutcomRegister = 2, Diameter = 10.0, Length = 75.0, FluteLength = 50.0, Flutes = 2 });
            tools.Add(new Tool { ToolName = "D8C", ToolType = ToolTypeEnum.MILL, ToolNumber = 3, AdjustRegister = 3, CutcomRegister = 3, Diameter = 8.0, Length = 70.0, FluteLength = 25.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D8", ToolType = ToolTypeEnum.MILL, ToolNumber = 4, AdjustRegister = 4, CutcomRegister = 4, Diameter = 8.0, Length = 70.0, FluteLength = 25.0, Flutes = 4 });
            // D6C and D6 share Diameter 6.0 but not length: D6C is 60.0 long with 17.0 of flute,
            // while D6 is 100.0 long with 30.0 of flute.
            tools.Add(new Tool { ToolName = "D6C", ToolType = ToolTypeEnum.MILL, ToolNumber = 5, AdjustRegister = 5, CutcomRegister = 5, Diameter = 6.0, Length = 60.0, FluteLength = 17.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D6", ToolType = ToolTypeEnum.MILL, ToolNumber = 6, AdjustRegister = 6, CutcomRegister = 6, Diameter = 6.0, Length = 100.0, FluteLength = 30.0, Flutes = 4 });
            // The only diameter in this group without a second, same-size entry; numbering carries
            // straight on from 6 to 7.
            tools.Add(new Tool { ToolName = "D5", ToolType = ToolTypeEnum.MILL, ToolNumber = 7, AdjustRegister = 7, CutcomRegister = 7, Diameter = 5.0, Length = 40.0, FluteLength = 13.0, Flutes = 4 });
            // D4C and D4 differ in more than name: D4C is 40.0 long, 13.0 flute, 4 flutes, while
            // D4 is 75.0 long, 50.0 flute, 2 flutes.
            tools.Add(new Tool { ToolName = "D4C", ToolType = ToolTypeEnum.MILL, ToolNumber = 8, AdjustRegister = 8, CutcomRegister = 8, Diameter = 4.0, Length = 40.0, FluteLength = 13.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D4", ToolType = ToolTypeEnum.MILL, ToolNumber = 9, AdjustRegister = 9, CutcomRegister = 9, Diameter = 4.0, Length = 75.0, FluteLength = 50.0, Flutes = 2 });
            // From here down to D2 the plain and C entries come in pairs with identical
            // dimensions.
            tools.Add(new Tool { ToolName = "D3C", ToolType = ToolTypeEnum.MILL, ToolNumber = 10, AdjustRegister = 10, CutcomRegister = 10, Diameter = 3.0, Length = 40.0, FluteLength = 11.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D3", ToolType = ToolTypeEnum.MILL, ToolNumber = 11, AdjustRegister = 11, CutcomRegister = 11, Diameter = 3.0, Length = 40.0, FluteLength = 11.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D2C", ToolType = ToolTypeEnum.MILL, ToolNumber = 12, AdjustRegister = 12, CutcomRegister = 12, Diameter = 2.0, Length = 40.0, FluteLength = 8.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D2", ToolType = ToolTypeEnum.MILL, ToolNumber = 13, AdjustRegister = 13, CutcomRegister = 13, Diameter = 2.0, Length = 40.0, FluteLength = 8.0, Flutes = 4 });
            // Below Diameter 2.0 each diameter appears once, and diameters keep falling as
            // ToolNumber rises.
            tools.Add(new Tool { ToolName = "D1.5", ToolType = ToolTypeEnum.MILL, ToolNumber = 14, AdjustRegister = 14, CutcomRegister = 14, Diameter = 1.5, Length = 40.0, FluteLength = 8.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D1", ToolType = ToolTypeEnum.MILL, ToolNumber = 15, AdjustRegister = 15, CutcomRegister = 15, Diameter = 1.0, Length = 40.0, FluteLength = 8.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D0.8", ToolType = ToolTypeEnum.MILL, ToolNumber = 16, AdjustRegister = 16, CutcomRegister = 16, Diameter = 0.8, Length = 40.0, FluteLength = 6.0, Flutes = 4 });
            // The only entry in either list that sets TipAngle, and the only one in this group
            // with a LowerRadius (0.1); its 75.0 length, 50.0 flute and 2 flutes also differ from
            // the 40.0, 6.0 and 4 of its neighbours.
            tools.Add(new Tool { ToolName = "D0.6", ToolType = ToolTypeEnum.MILL, ToolNumber = 17, AdjustRegister = 17, CutcomRegister = 17, Diameter = 0.6, Length = 75.0, FluteLength = 50.0, Flutes = 2 ,LowerRadius=0.1,TipAngle=45});
            tools.Add(new Tool { ToolName = "D0.5", ToolType = ToolTypeEnum.MILL, ToolNumber = 18, AdjustRegister = 18, CutcomRegister = 18, Diameter = 0.5, Length = 40.0, FluteLength = 6.0, Flutes = 4 });
            // Last entry of the first group, ToolNumber 19; the next group starts at 20, so
            // inserting a tool above this line means renumbering every later entry and its two
            // registers.
            tools.Add(new Tool { ToolName = "D0.3", ToolType = ToolTypeEnum.MILL, ToolNumber = 19, AdjustRegister = 19, CutcomRegister = 19, Diameter = 0.3, Length = 40.0, FluteLength = 6.0, Flutes = 4 });
            // 平底刀R角
            tools.Add(new Tool { ToolName = "R5", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 20, AdjustRegister = 20, CutcomRegister = 20, Diameter = 10.0, Length = 70.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 5.0 });
            // In this group LowerRadius is half of Diameter, and the name gives that radius: the
            // R5 entry just above has Diameter 10.0 and LowerRadius 5.0, this R4 entry has
            // Diameter 8.0 and LowerRadius 4.0.
            tools.Add(new Tool { ToolName = "R4", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 21, AdjustRegister = 21, CutcomRegister = 21, Diameter = 8.0, Length = 70.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 4.0 });
            tools.Add(new Tool { ToolName = "R3C", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 22, AdjustRegister = 22, CutcomRegister = 22, Diameter = 6.0, Length = 60.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 3.0 });
            // R3 has the same radius as R3C but is longer with fewer flutes: 75.0 length, 50.0
            // flute, 2 flutes against 60.0, 15.0 and 4.
            tools.Add(new Tool { ToolName = "R3", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 23, AdjustRegister = 23, CutcomRegister = 23, Diameter = 6.0, Length = 75.0, FluteLength = 50.0, Flutes = 2, LowerRadius = 3.0 });
            // Diameter 5.0 with LowerRadius 2.5, keeping the half-diameter rule of this group.
            tools.Add(new Tool { ToolName = "R2.5", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 24, AdjustRegister = 24, CutcomRegister = 24, Diameter = 5.0, Length = 60.0, FluteLength = 15.0, Flutes = 4, LowerRadius = 2.5 });
            tools.Add(new Tool { ToolName = "R2C", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 25, AdjustRegister = 25, CutcomRegister = 25, Diameter = 4.0, Length = 40.0, FluteLength = 13.0, Flutes = 4, LowerRadius = 2.0 });
            tools.Add(new Tool { ToolName = "R2", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 26, AdjustRegister = 26, CutcomRegister = 26, Diameter = 4.0, Length = 40.0, FluteLength = 13.0, Flutes = 4, LowerRadius = 2.0 });
            tools.Add(new Tool { ToolName = "R1.5C", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 27, AdjustRegister = 27, CutcomRegister = 27, Diameter = 3.0, Length = 40.0, FluteLength = 11.0, Flutes = 4, LowerRadius = 1.5 });
            tools.Add(new Tool { ToolName = "R1.5", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 28, AdjustRegister = 28, CutcomRegister = 28, Diameter = 3.0, Length = 40.0, FluteLength = 11.0, Flutes = 4, LowerRadius = 1.5 });
            // Diameter 2.0 and LowerRadius 1.0; the R0.75 entry below follows with 1.5 and 0.75.
            tools.Add(new Tool { ToolName = "R1", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 29, AdjustRegister = 29, CutcomRegister = 29, Diameter = 2.0, Length = 40.0, FluteLength = 8.0, Flutes = 4, LowerRadius = 1.0 });
            tools.Add(new Tool { ToolName = "R0.75", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 30, AdjustRegister = 30, CutcomRegister = 30, Diameter = 1.5, Length = 40.0, FluteLength = 8.0, Flutes = 4, LowerRadius = 0.75 });
            // The only entry in either list whose Length equals its FluteLength (both 10.0); it
            // also has 2 flutes where the rest of this group has 4 except R3.
            tools.Add(new Tool { ToolName = "R0.5", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 31, AdjustRegister = 31, CutcomRegister = 31, Diameter = 1.0, Length = 10.0, FluteLength = 10.0, Flutes = 2, LowerRadius = 0.5 });
            // 球头刀
            tools.Add(new Tool { ToolName = "D10R1", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 32, AdjustRegister = 32, CutcomRegister = 32, Diameter = 10.0, Length = 70.0, FluteLength = 25.0, Flutes = 4, LowerRadius = 1.0 });
            // In this group LowerRadius is far below half the Diameter and the name holds both
            // values: D10R1 above has Diameter 10.0 and LowerRadius 1.0, this one Diameter 10.0
            // and LowerRadius 0.5.
            tools.Add(new Tool { ToolName = "D10R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 33, AdjustRegister = 33, CutcomRegister = 33, Diameter = 10.0, Length = 70.0, FluteLength = 25.0, Flutes = 4, LowerRadius = 0.5 });
            tools.Add(new Tool { ToolName = "D8R1", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 34, AdjustRegister = 34, CutcomRegister = 34, Diameter = 8.0, Length = 70.0, FluteLength = 20.0, Flutes = 4, LowerRadius = 1.0 });
            // Sizes step down in pairs of radius 1.0 and 0.5 for Diameter 10, 8 and 6 before
            // single entries take over.
            tools.Add(new Tool { ToolName = "D8R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 35, AdjustRegister = 35, CutcomRegister = 35, Diameter = 8.0, Length = 70.0, FluteLength = 20.0, Flutes = 4, LowerRadius = 0.5 });
            tools.Add(new Tool { ToolName = "D6R1", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 36, AdjustRegister = 36, CutcomRegister = 36, Diameter = 6.0, Length = 60.0, FluteLength = 20.0, Flutes = 4, LowerRadius = 1.0 });
            tools.Add(new Tool { ToolName = "D6R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 37, AdjustRegister = 37, CutcomRegister = 37, Diameter = 6.0, Length = 60.0, FluteLength = 20.0, Flutes = 4, LowerRadius = 0.5 });
            tools.Add(new Tool { ToolName = "D4R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 38, AdjustRegister = 38, CutcomRegister = 38, Diameter = 4.0, Length = 40.0, FluteLength = 13.0, Flutes = 4, LowerRadius = 0.5 });
            // Sits in this group and sets LowerRadius 0.3 but carries ToolType MILL, unlike its
            // BALL_MILL neighbours; Length is written as the integer 75, which converts to the
            // same double value as 75.0.
            tools.Add(new Tool { ToolName = "D4R0.3", ToolType = ToolTypeEnum.MILL, ToolNumber = 39, AdjustRegister = 39, CutcomRegister = 39, Diameter = 4.0, Length = 75, FluteLength = 50.0, Flutes = 2, LowerRadius = 0.3 });
            // Last entry, ToolNumber 40, so the list holds 19 + 12 + 9 = 40 tools.
            tools.Add(new Tool { ToolName = "D3R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 40, AdjustRegister = 40, CutcomRegister = 40, Diameter = 3.0, Length = 40.0, FluteLength = 11.0, Flutes = 4, LowerRadius = 0.5 });
            // The caller receives the only reference to this list; nothing here keeps it.
            return tools;
        }

        /// <summary>
        /// Builds a second table with the same three-group layout but its own sizes and numbering,
        /// 21 + 17 + 8 = 46 tools. Names overlap with InitTools6 yet point at different tools: D10C
        /// is ToolNumber 1 with Length 75.0, FluteLength 50.0 and 2 flutes there, but ToolNumber 3
        /// with Length 60.0, FluteLength 25.0 and 4 flutes here, so a name is only unique within
        /// one list.
        /// </summary>
        public static List<Tool> InitTools7()
        {
            // A fresh list on each call, as in InitTools6; entries are numbered in the order they
            // are added.
            List<Tool> tools = new List<Tool>();

            // 平底刀锐角
            tools.Add(new Tool { ToolName = "D12C", ToolType = ToolTypeEnum.MILL, ToolNumber = 1, AdjustRegister = 1, CutcomRegister = 1, Diameter = 12, Length = 70, FluteLength = 25, Flutes = 4 });
            // D12 has the same dimensions as D12C above; Diameter is written as the integer 12,
            // which converts to a double like 12.0.
            tools.Add(new Tool { ToolName = "D12", ToolType = ToolTypeEnum.MILL, ToolNumber = 2, AdjustRegister = 2, CutcomRegister = 2, Diameter = 12, Length = 70, FluteLength = 25, Flutes = 4 });
            // Same name as tool 1 of InitTools6 but here ToolNumber 3, Length 60.0 and 4 flutes.
            tools.Add(new Tool { ToolName = "D10C", ToolType = ToolTypeEnum.MILL, ToolNumber = 3, AdjustRegister = 3, CutcomRegister = 3, Diameter = 10.0, Length = 60.0, FluteLength = 25.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D10", ToolType = ToolTypeEnum.MILL, ToolNumber = 4, AdjustRegister = 4, CutcomRegister = 4, Diameter = 10.0, Length = 60.0, FluteLength = 25.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D8C", ToolType = ToolTypeEnum.MILL, ToolNumber = 5, AdjustRegister = 5, CutcomRegister = 5, Diameter = 8.0, Length = 70.0, FluteLength = 20.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D8", ToolType = ToolTypeEnum.MILL, ToolNumber = 6, AdjustRegister = 6, CutcomRegister = 6, Diameter = 8.0, Length = 70.0, FluteLength = 20.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D6C", ToolType = ToolTypeEnum.MILL, ToolNumber = 7, AdjustRegister = 7, CutcomRegister = 7, Diameter = 6.0, Length = 60.0, FluteLength = 20.0, Flutes = 4 });
            // D6C and D6 are identical apart from name and numbering, unlike the pair in
            // InitTools6 where D6 is longer.
            tools.Add(new Tool { ToolName = "D6", ToolType = ToolTypeEnum.MILL, ToolNumber = 8, AdjustRegister = 8, CutcomRegister = 8, Diameter = 6.0, Length = 60.0, FluteLength = 20.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D4C", ToolType = ToolTypeEnum.MILL, ToolNumber = 9, AdjustRegister = 9, CutcomRegister = 9, Diameter = 4.0, Length = 40.0, FluteLength = 13.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D4", ToolType = ToolTypeEnum.MILL, ToolNumber = 10, AdjustRegister = 10, CutcomRegister = 10, Diameter = 4.0, Length = 40.0, FluteLength = 13.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D3C", ToolType = ToolTypeEnum.MILL, ToolNumber = 11, AdjustRegister = 11, CutcomRegister = 11, Diameter = 3.0, Length = 40.0, FluteLength = 11.0, Flutes = 4 });
            // The last plain and C pair in this group; from D2 down each diameter appears once.
            tools.Add(new Tool { ToolName = "D3", ToolType = ToolTypeEnum.MILL, ToolNumber = 12, AdjustRegister = 12, CutcomRegister = 12, Diameter = 3.0, Length = 40.0, FluteLength = 11.0, Flutes = 4 });
            // No D2C entry in this list, so numbering goes straight from D3 at 12 to D2 at 13.
            tools.Add(new Tool { ToolName = "D2", ToolType = ToolTypeEnum.MILL, ToolNumber = 13, AdjustRegister = 13, CutcomRegister = 13, Diameter = 2.0, Length = 40.0, FluteLength = 8.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D1.5", ToolType = ToolTypeEnum.MILL, ToolNumber = 14, AdjustRegister = 14, CutcomRegister = 14, Diameter = 1.5, Length = 40.0, FluteLength = 8.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D1", ToolType = ToolTypeEnum.MILL, ToolNumber = 15, AdjustRegister = 15, CutcomRegister = 15, Diameter = 1.0, Length = 40.0, FluteLength = 8.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D0.8", ToolType = ToolTypeEnum.MILL, ToolNumber = 16, AdjustRegister = 16, CutcomRegister = 16, Diameter = 0.8, Length = 40.0, FluteLength = 6.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D0.6", ToolType = ToolTypeEnum.MILL, ToolNumber = 17, AdjustRegister = 17, CutcomRegister = 17, Diameter = 0.6, Length = 40.0, FluteLength = 6.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D0.5", ToolType = ToolTypeEnum.MILL, ToolNumber = 18, AdjustRegister = 18, CutcomRegister = 18, Diameter = 0.5, Length = 40.0, FluteLength = 6.0, Flutes = 4 });
            // D0.4 has no counterpart in InitTools6; every entry from D1 down shares Length 40.0
            // and FluteLength 6.0 or 8.0.
            tools.Add(new Tool { ToolName = "D0.4", ToolType = ToolTypeEnum.MILL, ToolNumber = 19, AdjustRegister = 19, CutcomRegister = 19, Diameter = 0.4, Length = 40.0, FluteLength = 6.0, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D0.3", ToolType = ToolTypeEnum.MILL, ToolNumber = 20, AdjustRegister = 20, CutcomRegister = 20, Diameter = 0.3, Length = 40.0, FluteLength = 6.0, Flutes = 4 });
            // Smallest flat tool of either list at Diameter 0.2, ToolNumber 21; the radius group
            // begins at 22.
            tools.Add(new Tool { ToolName = "D0.2", ToolType = ToolTypeEnum.MILL, ToolNumber = 21, AdjustRegister = 21, CutcomRegister = 21, Diameter = 0.2, Length = 40.0, FluteLength = 6.0, Flutes = 4 });

            // 平底刀R角
            tools.Add(new Tool { ToolName = "R5", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 22, AdjustRegister = 22, CutcomRegister = 22, Diameter = 10.0, Length = 60.0, FluteLength = 10.0, Flutes = 4, LowerRadius = 5.0 });
            // The radius group here starts at 22 with R5 above; lengths and flute lengths are
            // shorter than in InitTools6, for example R4 has FluteLength 9.0 here against 15.0
            // there.
            tools.Add(new Tool { ToolName = "R4", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 23, AdjustRegister = 23, CutcomRegister = 23, Diameter = 8.0, Length = 60.0, FluteLength = 9.0, Flutes = 4, LowerRadius = 4.0 });
            // ToolNumber is written without a space before the equals sign, which does not change
            // its value of 24.
            tools.Add(new Tool { ToolName = "R3C", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber= 24, AdjustRegister = 24, CutcomRegister = 24, Diameter = 6.0, Length = 60.0, FluteLength = 8.0, Flutes = 4, LowerRadius = 3.0 });
            tools.Add(new Tool { ToolName = "R3", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 25, AdjustRegister = 25, CutcomRegister = 25, Diameter = 6.0, Length = 60.0, FluteLength = 8.0, Flutes = 4, LowerRadius = 3.0 });
            // FluteLength given as the integer 7, equal to 7.0 once converted.
            tools.Add(new Tool { ToolName = "R2C", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 26, AdjustRegister = 26, CutcomRegister = 26, Diameter = 4.0, Length = 40.0, FluteLength =7, Flutes = 4, LowerRadius = 2.0 });
            tools.Add(new Tool { ToolName = "R2", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 27, AdjustRegister = 27, CutcomRegister = 27, Diameter = 4.0, Length = 40.0, FluteLength = 7.0, Flutes = 4, LowerRadius = 2.0 });
            tools.Add(new Tool { ToolName = "R1.5C", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 28, AdjustRegister = 28, CutcomRegister = 28, Diameter = 3.0, Length = 40.0, FluteLength = 5.0, Flutes = 4, LowerRadius = 1.5 });
            tools.Add(new Tool { ToolName = "R1.5", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 29, AdjustRegister = 29, CutcomRegister = 29, Diameter = 3.0, Length = 40.0, FluteLength = 5.0, Flutes = 4, LowerRadius = 1.5 });
            // R1.25 with Diameter 2.5 has no counterpart in InitTools6, and its FluteLength 10.0
            // is longer than that of R1.5 above it.
            tools.Add(new Tool { ToolName = "R1.25", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 30, AdjustRegister = 30, CutcomRegister = 30, Diameter = 2.5, Length = 40.0, FluteLength = 10.0, Flutes = 4, LowerRadius = 1.25 });
            tools.Add(new Tool { ToolName = "R1", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 31, AdjustRegister = 31, CutcomRegister = 31, Diameter = 2.0, Length = 40.0, FluteLength =9.0, Flutes = 4, LowerRadius = 1.0 });
            tools.Add(new Tool { ToolName = "R0.75", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 32, AdjustRegister = 32, CutcomRegister = 32, Diameter = 1.5, Length = 40.0, FluteLength = 8.0, Flutes = 4, LowerRadius = 0.75 });
            tools.Add(new Tool { ToolName = "R0.5", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 33, AdjustRegister = 33, CutcomRegister = 33, Diameter = 1.0, Length = 40.0, FluteLength =8.0, Flutes = 4, LowerRadius = 0.5 });
            // Below Diameter 1.0 the radius stays half the diameter: R0.3 has Diameter 0.6, R0.25
            // has 0.5, down to R0.1 with 0.2.
            tools.Add(new Tool { ToolName = "R0.3", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 34, AdjustRegister = 34, CutcomRegister = 34, Diameter = 0.6, Length = 40.0, FluteLength = 6.0, Flutes = 4, LowerRadius = 0.3 });
            tools.Add(new Tool { ToolName = "R0.25", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 35, AdjustRegister = 35, CutcomRegister = 35, Diameter = 0.5, Length = 40.0, FluteLength = 6.0, Flutes = 4, LowerRadius = 0.25 });
            tools.Add(new Tool { ToolName = "R0.2", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 36, AdjustRegister = 36, CutcomRegister = 36, Diameter = 0.4, Length = 40.0, FluteLength = 6.0, Flutes = 4, LowerRadius = 0.2 });
            tools.Add(new Tool { ToolName = "R0.15", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 37, AdjustRegister = 37, CutcomRegister = 37, Diameter = 0.3, Length = 40.0, FluteLength = 6.0, Flutes = 4, LowerRadius = 0.15 });
            // Last radius entry, ToolNumber 38, with FluteLength 5.5, the only non-whole flute
            // length in this list.
            tools.Add(new Tool { ToolName = "R0.1", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 38, AdjustRegister = 38, CutcomRegister = 38, Diameter = 0.2, Length = 40.0, FluteLength = 5.5, Flutes = 4, LowerRadius = 0.1 });

            // 球头刀
            tools.Add(new Tool { ToolName = "D17R0.8", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 39, AdjustRegister = 39, CutcomRegister = 39, Diameter = 17, Length = 60.0, FluteLength = 6.0, Flutes = 4, LowerRadius = 0.8 });
            // The group starts at 39 with D17R0.8, the largest Diameter in either list; this
            // D10R0.5 keeps FluteLength 6.0 where the entry of the same name in InitTools6 has
            // 25.0.
            tools.Add(new Tool { ToolName = "D10R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 40, AdjustRegister = 40, CutcomRegister = 40, Diameter = 10.0, Length = 70.0, FluteLength = 6.0, Flutes = 4, LowerRadius = 0.5 });
            tools.Add(new Tool { ToolName = "D8R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 41, AdjustRegister = 41, CutcomRegister = 41, Diameter = 8.0, Length = 60.0, FluteLength = 25.0, Flutes = 4, LowerRadius = 0.5 });
            tools.Add(new Tool { ToolName = "D6R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 42, AdjustRegister = 42, CutcomRegister = 42, Diameter = 6.0, Length = 60.0, FluteLength =20.0, Flutes = 4, LowerRadius = 0.5 });
            // From this entry on, Length is 60.0 for every remaining entry, while the InitTools6
            // D4R0.5 is 40.0 long.
            tools.Add(new Tool { ToolName = "D4R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 43, AdjustRegister = 43, CutcomRegister = 43, Diameter = 4.0, Length = 60.0, FluteLength = 13.0, Flutes = 4, LowerRadius = 0.5 });
            // D4R0.2 keeps ToolType BALL_MILL, where InitTools6 puts its D4R0.3 under MILL.
            tools.Add(new Tool { ToolName = "D4R0.2", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 44, AdjustRegister = 44, CutcomRegister = 44, Diameter = 4.0, Length = 60.0, FluteLength = 13.0, Flutes = 4, LowerRadius = 0.2 });
            tools.Add(new Tool { ToolName = "D3R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 45, AdjustRegister = 45, CutcomRegister = 45, Diameter = 3.0, Length = 60.0, FluteLength = 11.0, Flutes = 4, LowerRadius = 0.5 });
            // Last entry, ToolNumber 46; adding a tool after it only needs the next number for
            // ToolNumber and both registers.
            tools.Add(new Tool { ToolName = "D2R0.2", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 46, AdjustRegister = 46, CutcomRegister = 46, Diameter = 2.0, Length = 60.0, FluteLength = 8.0, Flutes = 4, LowerRadius = 0.2 });

            // Returns the list of 46 new Tool objects; properties not set above keep whatever
            // value Tool gives them by default.
            return tools;
        }
      
    }

}
