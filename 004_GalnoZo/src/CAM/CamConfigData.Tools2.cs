/*
 * Builds a fixed catalogue of 60 cutting tools as a fresh list on every call, and nothing else in
 * this part of the class reads or stores it. The entries fall into three blocks in ToolNumber
 * order: numbers 1 to 35 are ToolTypeEnum.MILL, 36 to 51 are SPHERICAL_MILL, and 52 to 60 are
 * BALL_MILL. ToolNumber, AdjustRegister and CutcomRegister hold the same value in every entry.
 * Only the two non-MILL blocks set LowerRadius. Each entry has four flutes and a FluteLength
 * shorter than its Length.
 */
using System.Collections.Generic;

namespace GalnoZo.CAM
{
    public partial class CamConfigData
    {
        //初始化刀具
        public static List<Tool> InitTools2()
        {
            // The list and every Tool in it are created anew on each call, so a caller may change
            // or reorder its copy without affecting what the next call returns. Entries are
            // appended in ascending ToolNumber with no gaps, so the item at index i has ToolNumber
            // i + 1; for example, tools[0] is number 1 and tools[59] is number 60. Code that finds
            // a tool by index relies on that order staying intact.
            List<Tool> tools = new List<Tool>();
            // ToolName is the only field that tells these entries apart in most of the MILL block,
            // because several entries share identical geometry. This one, D10, D10_2, D10C_2,
            // D10_1 and D10C_1 all have Diameter 10, Length 70, FluteLength 25 and Flutes 4. All
            // 60 names are distinct, so a lookup by name finds at most one entry, while a lookup
            // by size can match several.
            tools.Add(new Tool { ToolName = "D10C", ToolType = ToolTypeEnum.MILL, ToolNumber = 1, AdjustRegister = 1, CutcomRegister = 1, Diameter = 10, Length = 70, FluteLength = 25, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D10", ToolType = ToolTypeEnum.MILL, ToolNumber = 2, AdjustRegister = 2, CutcomRegister = 2, Diameter = 10, Length = 70, FluteLength = 25, Flutes = 4 });
            // The first ten MILL entries run through diameters 10, 8, 6, 5, 4 and 3 in descending
            // order. Each diameter appears as a pair with identical numbers, apart from the single
            // D5.
            tools.Add(new Tool { ToolName = "D8C", ToolType = ToolTypeEnum.MILL, ToolNumber = 3, AdjustRegister = 3, CutcomRegister = 3, Diameter = 8, Length = 70, FluteLength = 25, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D8", ToolType = ToolTypeEnum.MILL, ToolNumber = 4, AdjustRegister = 4, CutcomRegister = 4, Diameter = 8, Length = 70, FluteLength = 25, Flutes = 4 });
            // The Length and FluteLength pair steps down with diameter: 70/25 for diameters 10 and
            // 8, 60/17 for 6, and 40/13 for 5 and 4.
            tools.Add(new Tool { ToolName = "D6C", ToolType = ToolTypeEnum.MILL, ToolNumber = 5, AdjustRegister = 5, CutcomRegister = 5, Diameter = 6, Length = 60, FluteLength = 17, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D6", ToolType = ToolTypeEnum.MILL, ToolNumber = 6, AdjustRegister = 6, CutcomRegister = 6, Diameter = 6, Length = 60, FluteLength = 17, Flutes = 4 });
            // D5 is the only 5-diameter MILL entry and has no paired twin.
            tools.Add(new Tool { ToolName = "D5", ToolType = ToolTypeEnum.MILL, ToolNumber = 7, AdjustRegister = 7, CutcomRegister = 7, Diameter = 5, Length = 40, FluteLength = 13, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D4C", ToolType = ToolTypeEnum.MILL, ToolNumber = 8, AdjustRegister = 8, CutcomRegister = 8, Diameter = 4, Length = 40, FluteLength = 13, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D4", ToolType = ToolTypeEnum.MILL, ToolNumber = 9, AdjustRegister = 9, CutcomRegister = 9, Diameter = 4, Length = 40, FluteLength = 13, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D3C", ToolType = ToolTypeEnum.MILL, ToolNumber = 10, AdjustRegister = 10, CutcomRegister = 10, Diameter = 3, Length = 40, FluteLength = 11, Flutes = 4 });
            // From ToolNumber 11 onward the diameters are no longer in descending order. Numbers
            // 11 to 26 repeat the 3, 6, 8 and 10 sizes under suffixed names, so the same geometry
            // reappears under several ToolNumbers and registers.
            tools.Add(new Tool { ToolName = "D3C_2", ToolType = ToolTypeEnum.MILL, ToolNumber = 11, AdjustRegister = 11, CutcomRegister = 11, Diameter = 3, Length = 40, FluteLength = 11, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D6_2", ToolType = ToolTypeEnum.MILL, ToolNumber = 12, AdjustRegister = 12, CutcomRegister = 12, Diameter = 6, Length = 60, FluteLength = 17, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D8C_2", ToolType = ToolTypeEnum.MILL, ToolNumber = 13, AdjustRegister = 13, CutcomRegister = 13, Diameter = 8, Length = 70, FluteLength = 25, Flutes = 4 });
            // The entries whose names contain -0.01 (numbers 14, 15, 17, 22, 23 and 25) have
            // Diameter 5.98 or 9.98. That is 0.02 below the 6 and 10 used by their unsuffixed
            // counterparts. The 5.98 entries also differ from the plain 6-diameter ones in Length
            // and FluteLength: 50 and 20 against 60 and 17.
            tools.Add(new Tool { ToolName = "D6-0.01_1", ToolType = ToolTypeEnum.MILL, ToolNumber = 14, AdjustRegister = 14, CutcomRegister = 14, Diameter = 5.98, Length = 50, FluteLength = 20, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D10-0.01_1", ToolType = ToolTypeEnum.MILL, ToolNumber = 15, AdjustRegister = 15, CutcomRegister = 15, Diameter = 9.98, Length = 70, FluteLength = 25, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D10_2", ToolType = ToolTypeEnum.MILL, ToolNumber = 16, AdjustRegister = 16, CutcomRegister = 16, Diameter = 10, Length = 70, FluteLength = 25, Flutes = 4 });
            // D10C-0.01_1 and D10C-0.01 (number 25) carry exactly the same values as D10-0.01_1
            // and D10-0.01. Only the name and the number or register differ.
            tools.Add(new Tool { ToolName = "D10C-0.01_1", ToolType = ToolTypeEnum.MILL, ToolNumber = 17, AdjustRegister = 17, CutcomRegister = 17, Diameter = 9.98, Length = 70, FluteLength = 25, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D10C_2", ToolType = ToolTypeEnum.MILL, ToolNumber = 18, AdjustRegister = 18, CutcomRegister = 18, Diameter = 10, Length = 70, FluteLength = 25, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D3C_1", ToolType = ToolTypeEnum.MILL, ToolNumber = 19, AdjustRegister = 19, CutcomRegister = 19, Diameter = 3, Length = 40, FluteLength = 11, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D6_1", ToolType = ToolTypeEnum.MILL, ToolNumber = 20, AdjustRegister = 20, CutcomRegister = 20, Diameter = 6, Length = 60, FluteLength = 17, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D8C_1", ToolType = ToolTypeEnum.MILL, ToolNumber = 21, AdjustRegister = 21, CutcomRegister = 21, Diameter = 8, Length = 70, FluteLength = 25, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D6-0.01", ToolType = ToolTypeEnum.MILL, ToolNumber = 22, AdjustRegister = 22, CutcomRegister = 22, Diameter = 5.98, Length = 50, FluteLength = 20, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D10-0.01", ToolType = ToolTypeEnum.MILL, ToolNumber = 23, AdjustRegister = 23, CutcomRegister = 23, Diameter = 9.98, Length = 70, FluteLength = 25, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D10_1", ToolType = ToolTypeEnum.MILL, ToolNumber = 24, AdjustRegister = 24, CutcomRegister = 24, Diameter = 10, Length = 70, FluteLength = 25, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D10C-0.01", ToolType = ToolTypeEnum.MILL, ToolNumber = 25, AdjustRegister = 25, CutcomRegister = 25, Diameter = 9.98, Length = 70, FluteLength = 25, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D10C_1", ToolType = ToolTypeEnum.MILL, ToolNumber = 26, AdjustRegister = 26, CutcomRegister = 26, Diameter = 10, Length = 70, FluteLength = 25, Flutes = 4 });
            // Numbers 27 to 35 return to descending diameter, from 3 down to 0.3. Lengths here are
            // all 40, and FluteLength shrinks from 11 through 8 to 6.
            tools.Add(new Tool { ToolName = "D3", ToolType = ToolTypeEnum.MILL, ToolNumber = 27, AdjustRegister = 27, CutcomRegister = 27, Diameter = 3, Length = 40, FluteLength = 11, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D2C", ToolType = ToolTypeEnum.MILL, ToolNumber = 28, AdjustRegister = 28, CutcomRegister = 28, Diameter = 2, Length = 40, FluteLength = 8, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D2", ToolType = ToolTypeEnum.MILL, ToolNumber = 29, AdjustRegister = 29, CutcomRegister = 29, Diameter = 2, Length = 40, FluteLength = 8, Flutes = 4 });
            // Non-integer diameters such as 1.5, 0.8, 0.6, 0.5 and 0.3 confirm that Diameter holds
            // fractional values.
            tools.Add(new Tool { ToolName = "D1.5", ToolType = ToolTypeEnum.MILL, ToolNumber = 30, AdjustRegister = 30, CutcomRegister = 30, Diameter = 1.5, Length = 40, FluteLength = 8, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D1", ToolType = ToolTypeEnum.MILL, ToolNumber = 31, AdjustRegister = 31, CutcomRegister = 31, Diameter = 1, Length = 40, FluteLength = 8, Flutes = 4 });
            // The three smallest MILL entries, 0.8, 0.6 and 0.5, share FluteLength 6 with the 0.3
            // entry that follows, so FluteLength stops shrinking below a diameter of 0.8.
            tools.Add(new Tool { ToolName = "D0.8", ToolType = ToolTypeEnum.MILL, ToolNumber = 32, AdjustRegister = 32, CutcomRegister = 32, Diameter = 0.8, Length = 40, FluteLength = 6, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D0.6", ToolType = ToolTypeEnum.MILL, ToolNumber = 33, AdjustRegister = 33, CutcomRegister = 33, Diameter = 0.6, Length = 40, FluteLength = 6, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D0.5", ToolType = ToolTypeEnum.MILL, ToolNumber = 34, AdjustRegister = 34, CutcomRegister = 34, Diameter = 0.5, Length = 40, FluteLength = 6, Flutes = 4 });
            tools.Add(new Tool { ToolName = "D0.3", ToolType = ToolTypeEnum.MILL, ToolNumber = 35, AdjustRegister = 35, CutcomRegister = 35, Diameter = 0.3, Length = 40, FluteLength = 6, Flutes = 4 });
            // In every SPHERICAL_MILL entry, LowerRadius is exactly half of Diameter. For example,
            // 5.98 / 2 = 2.99 here, 10 / 2 = 5 for R5, and 1.5 / 2 = 0.75 for R0.75. Any new entry
            // of this type that breaks that ratio would have a corner radius that differs from the
            // half-diameter tip every existing entry of this type has.
            tools.Add(new Tool { ToolName = "R3-0.01_1", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 36, AdjustRegister = 36, CutcomRegister = 36, Diameter = 5.98, Length = 50, FluteLength = 8, Flutes = 4, LowerRadius = 2.99 });
            tools.Add(new Tool { ToolName = "R3_2", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 37, AdjustRegister = 37, CutcomRegister = 37, Diameter = 6, Length = 50, FluteLength = 8, Flutes = 4, LowerRadius = 3 });
            tools.Add(new Tool { ToolName = "R3-0.01", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 38, AdjustRegister = 38, CutcomRegister = 38, Diameter = 5.98, Length = 50, FluteLength = 8, Flutes = 4, LowerRadius = 2.99 });
            tools.Add(new Tool { ToolName = "R3_1", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 39, AdjustRegister = 39, CutcomRegister = 39, Diameter = 6, Length = 50, FluteLength = 8, Flutes = 4, LowerRadius = 3 });
            // After the four 6-diameter entries numbered 36 to 39, the block runs from diameter 10
            // down to 1. FluteLength is 15 for diameters 10 to 5, 13 for 4, 11 for 3 and 8 below
            // that. These values are smaller than the 25, 17 and 13 flute lengths that MILL
            // entries of matching diameter use.
            tools.Add(new Tool { ToolName = "R5", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 40, AdjustRegister = 40, CutcomRegister = 40, Diameter = 10, Length = 70, FluteLength = 15, Flutes = 4, LowerRadius = 5 });
            tools.Add(new Tool { ToolName = "R4", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 41, AdjustRegister = 41, CutcomRegister = 41, Diameter = 8, Length = 70, FluteLength = 15, Flutes = 4, LowerRadius = 4 });
            // R3C and R3 are identical apart from name and number, as are R2C/R2 and R1.5C/R1.5
            // further down.
            tools.Add(new Tool { ToolName = "R3C", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 42, AdjustRegister = 42, CutcomRegister = 42, Diameter = 6, Length = 60, FluteLength = 15, Flutes = 4, LowerRadius = 3 });
            tools.Add(new Tool { ToolName = "R3", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 43, AdjustRegister = 43, CutcomRegister = 43, Diameter = 6, Length = 60, FluteLength = 15, Flutes = 4, LowerRadius = 3 });
            tools.Add(new Tool { ToolName = "R2.5", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 44, AdjustRegister = 44, CutcomRegister = 44, Diameter = 5, Length = 60, FluteLength = 15, Flutes = 4, LowerRadius = 2.5 });
            tools.Add(new Tool { ToolName = "R2C", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 45, AdjustRegister = 45, CutcomRegister = 45, Diameter = 4, Length = 40, FluteLength = 13, Flutes = 4, LowerRadius = 2 });
            tools.Add(new Tool { ToolName = "R2", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 46, AdjustRegister = 46, CutcomRegister = 46, Diameter = 4, Length = 40, FluteLength = 13, Flutes = 4, LowerRadius = 2 });
            tools.Add(new Tool { ToolName = "R1.5C", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 47, AdjustRegister = 47, CutcomRegister = 47, Diameter = 3, Length = 40, FluteLength = 11, Flutes = 4, LowerRadius = 1.5 });
            tools.Add(new Tool { ToolName = "R1.5", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 48, AdjustRegister = 48, CutcomRegister = 48, Diameter = 3, Length = 40, FluteLength = 11, Flutes = 4, LowerRadius = 1.5 });
            tools.Add(new Tool { ToolName = "R1", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 49, AdjustRegister = 49, CutcomRegister = 49, Diameter = 2, Length = 40, FluteLength = 8, Flutes = 4, LowerRadius = 1 });
            tools.Add(new Tool { ToolName = "R0.75", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 50, AdjustRegister = 50, CutcomRegister = 50, Diameter = 1.5, Length = 40, FluteLength = 8, Flutes = 4, LowerRadius = 0.75 });
            tools.Add(new Tool { ToolName = "R0.5", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 51, AdjustRegister = 51, CutcomRegister = 51, Diameter = 1, Length = 40, FluteLength = 8, Flutes = 4, LowerRadius = 0.5 });
            // BALL_MILL entries set a LowerRadius well below half the Diameter. For example, 1 on
            // a 10 diameter here, or 0.3 on a 4 diameter for D4R0.3. This separates them
            // numerically from the SPHERICAL_MILL block, where the radius equals half the
            // diameter. Each diameter of 10, 8, 6 and 4 appears twice with two radii, and diameter
            // 3 appears once.
            tools.Add(new Tool { ToolName = "D10R1", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 52, AdjustRegister = 52, CutcomRegister = 52, Diameter = 10, Length = 70, FluteLength = 25, Flutes = 4, LowerRadius = 1 });
            tools.Add(new Tool { ToolName = "D10R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 53, AdjustRegister = 53, CutcomRegister = 53, Diameter = 10, Length = 70, FluteLength = 25, Flutes = 4, LowerRadius = 0.5 });
            // The 8-diameter BALL_MILL entries use FluteLength 20, not the 25 of the 8-diameter
            // MILL entries, though Length stays at 70.
            tools.Add(new Tool { ToolName = "D8R1", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 54, AdjustRegister = 54, CutcomRegister = 54, Diameter = 8, Length = 70, FluteLength = 20, Flutes = 4, LowerRadius = 1 });
            tools.Add(new Tool { ToolName = "D8R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 55, AdjustRegister = 55, CutcomRegister = 55, Diameter = 8, Length = 70, FluteLength = 20, Flutes = 4, LowerRadius = 0.5 });
            tools.Add(new Tool { ToolName = "D6R1", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 56, AdjustRegister = 56, CutcomRegister = 56, Diameter = 6, Length = 60, FluteLength = 20, Flutes = 4, LowerRadius = 1 });
            tools.Add(new Tool { ToolName = "D6R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 57, AdjustRegister = 57, CutcomRegister = 57, Diameter = 6, Length = 60, FluteLength = 20, Flutes = 4, LowerRadius = 0.5 });
            // The 4-diameter BALL_MILL entries keep the 40/13 Length and FluteLength of the
            // 4-diameter MILL entries.
            tools.Add(new Tool { ToolName = "D4R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 58, AdjustRegister = 58, CutcomRegister = 58, Diameter = 4, Length = 40, FluteLength = 13, Flutes = 4, LowerRadius = 0.5 });
            tools.Add(new Tool { ToolName = "D4R0.3", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 59, AdjustRegister = 59, CutcomRegister = 59, Diameter = 4, Length = 40, FluteLength = 13, Flutes = 4, LowerRadius = 0.3 });
            tools.Add(new Tool { ToolName = "D3R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 60, AdjustRegister = 60, CutcomRegister = 60, Diameter = 3, Length = 40, FluteLength = 11, Flutes = 4, LowerRadius = 0.5 });
            // The returned list always holds 60 entries. Callers get nothing shared with other
            // calls, because no static field holds the result.
            return tools;
        }
    }
}
