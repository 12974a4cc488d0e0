/*
 * Builds fixed in-memory catalogues for a CAM setup: two alternative tool libraries and one list
 * of tool holders. Each tool method creates a fresh List<Tool> and fills it in three blocks: flat
 * MILL tools, then SPHERICAL_MILL tools, then BALL_MILL tools. ToolNumber rises by one per entry
 * from 1, and both register fields equal it. The holder method names each Holder, fills its
 * HolderSections from a matching numbered InitHolder method, and appends it. Nothing is cached
 * between calls, so each call returns new objects that a caller may edit without touching another
 * call's result.
 */
using System.Collections.Generic;

namespace GalnoZo.CAM
{
    public partial class CamConfigData
    {
        /// <summary>
        /// Returns a 40-entry library: 19 MILL tools numbered 1 to 19, 12 SPHERICAL_MILL tools
        /// numbered 20 to 31, and 9 BALL_MILL tools numbered 32 to 40. Every entry sets Flutes to
        /// 4, and every entry's AdjustRegister and CutcomRegister equal its ToolNumber, so tool 27
        /// uses register 27 for both. Names here recur in InitTools7 with other numbers: D10C is
        /// tool 1 here but tool 3 there. A tool found by name in one list therefore cannot be
        /// matched by number in the other.
        /// </summary>
        public static List<Tool> InitTools6()
        {
            // The Add calls are written in ToolNumber order, so index i holds ToolNumber i + 1.
            // Inserting or removing a row in the middle breaks that pairing unless every later
            // row's ToolNumber and both register fields are renumbered.
            List<Tool> efToolDatas = new List<Tool>();
            // 平铣刀
            efToolDatas.Add(new Tool { ToolName = "D10C", ToolType = ToolTypeEnum.MILL, ToolNumber = 1, AdjustRegister = 1, CutcomRegister = 1, Diameter = 10, Length = 70, FluteLength = 25, Flutes = 4 }); 
            efToolDatas.Add(new Tool { ToolName = "D10", ToolType = ToolTypeEnum.MILL, ToolNumber = 2, AdjustRegister = 2, CutcomRegister = 2, Diameter = 10, Length = 70, FluteLength = 25, Flutes = 4 }); 
            efToolDatas.Add(new Tool { ToolName = "D8C", ToolType = ToolTypeEnum.MILL, ToolNumber = 3, AdjustRegister = 3, CutcomRegister = 3, Diameter = 8, Length = 70, FluteLength = 25, Flutes = 4 });
            efToolDatas.Add(new Tool { ToolName = "D8", ToolType = ToolTypeEnum.MILL, ToolNumber = 4, AdjustRegister = 4, CutcomRegister = 4, Diameter = 8, Length = 70, FluteLength = 25, Flutes = 4 });
            // Length drops from 70 to 60 at the D6 pair and FluteLength from 25 to 17, so geometry
            // falls in steps with Diameter rather than in proportion to it.
            efToolDatas.Add(new Tool { ToolName = "D6C", ToolType = ToolTypeEnum.MILL, ToolNumber = 5, AdjustRegister = 5, CutcomRegister = 5, Diameter = 6, Length = 60, FluteLength = 17, Flutes = 4 });
            efToolDatas.Add(new Tool { ToolName = "D6", ToolType = ToolTypeEnum.MILL, ToolNumber = 6, AdjustRegister = 6, CutcomRegister = 6, Diameter = 6, Length = 60, FluteLength = 17, Flutes = 4 });
            // D5 has no C twin and is the first row with Length 40; every smaller flat mill in
            // this list also has Length 40.
            efToolDatas.Add(new Tool { ToolName = "D5", ToolType = ToolTypeEnum.MILL, ToolNumber = 7, AdjustRegister = 7, CutcomRegister = 7, Diameter = 5, Length = 40, FluteLength = 13, Flutes = 4 });
            efToolDatas.Add(new Tool { ToolName = "D4C", ToolType = ToolTypeEnum.MILL, ToolNumber = 8, AdjustRegister = 8, CutcomRegister = 8, Diameter = 4, Length = 40, FluteLength = 13, Flutes = 4 });
            efToolDatas.Add(new Tool { ToolName = "D4", ToolType = ToolTypeEnum.MILL, ToolNumber = 9, AdjustRegister = 9, CutcomRegister = 9, Diameter = 4, Length = 40, FluteLength = 13, Flutes = 4 });
            efToolDatas.Add(new Tool { ToolName = "D3C", ToolType = ToolTypeEnum.MILL, ToolNumber = 10, AdjustRegister = 10, CutcomRegister = 10, Diameter = 3, Length = 40, FluteLength = 11, Flutes = 4 });
            efToolDatas.Add(new Tool { ToolName = "D3", ToolType = ToolTypeEnum.MILL, ToolNumber = 11, AdjustRegister = 11, CutcomRegister = 11, Diameter = 3, Length = 40, FluteLength = 11, Flutes = 4 });
            efToolDatas.Add(new Tool { ToolName = "D2C", ToolType = ToolTypeEnum.MILL, ToolNumber = 12, AdjustRegister = 12, CutcomRegister = 12, Diameter = 2, Length = 40, FluteLength = 8, Flutes = 4 });
            efToolDatas.Add(new Tool { ToolName = "D2", ToolType = ToolTypeEnum.MILL, ToolNumber = 13, AdjustRegister = 13, CutcomRegister = 13, Diameter = 2, Length = 40, FluteLength = 8, Flutes = 4 });
            // From D1.5 down, FluteLength stays at 8 and then 6 while Diameter keeps shrinking, so
            // FluteLength grows relative to Diameter; for D0.3 it is 6 / 0.3 = 20 times the
            // Diameter.
            efToolDatas.Add(new Tool { ToolName = "D1.5", ToolType = ToolTypeEnum.MILL, ToolNumber = 14, AdjustRegister = 14, CutcomRegister = 14, Diameter = 1.5, Length = 40, FluteLength = 8, Flutes = 4 });
            efToolDatas.Add(new Tool { ToolName = "D1", ToolType = ToolTypeEnum.MILL, ToolNumber = 15, AdjustRegister = 15, CutcomRegister = 15, Diameter = 1, Length = 40, FluteLength = 8, Flutes = 4 });
            efToolDatas.Add(new Tool { ToolName = "D0.8", ToolType = ToolTypeEnum.MILL, ToolNumber = 16, AdjustRegister = 16, CutcomRegister = 16, Diameter = 0.8, Length = 40, FluteLength = 6, Flutes = 4 });
            efToolDatas.Add(new Tool { ToolName = "D0.6", ToolType = ToolTypeEnum.MILL, ToolNumber = 17, AdjustRegister = 17, CutcomRegister = 17, Diameter = 0.6, Length = 40, FluteLength = 6, Flutes = 4 });
            efToolDatas.Add(new Tool { ToolName = "D0.5", ToolType = ToolTypeEnum.MILL, ToolNumber = 18, AdjustRegister = 18, CutcomRegister = 18, Diameter = 0.5, Length = 40, FluteLength = 6, Flutes = 4 });
            // D0.3 is the smallest flat mill in this list, and its ToolNumber 19 ends the flat
            // block; the spherical block starts at 20.
            efToolDatas.Add(new Tool { ToolName = "D0.3", ToolType = ToolTypeEnum.MILL, ToolNumber = 19, AdjustRegister = 19, CutcomRegister = 19, Diameter = 0.3, Length = 40, FluteLength = 6, Flutes = 4 });

            // Spherical rows are named R plus LowerRadius, and in each one LowerRadius is exactly
            // half of Diameter: R5 has Diameter 10 and R0.75 has Diameter 1.5. Changing a Diameter
            // here needs the LowerRadius and the name changed with it to keep that relation.
            efToolDatas.Add(new Tool { ToolName = "R5", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 20, AdjustRegister = 20, CutcomRegister = 20, Diameter = 10, Length = 70, FluteLength = 15, Flutes = 4, LowerRadius = 5 });
            efToolDatas.Add(new Tool { ToolName = "R4", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 21, AdjustRegister = 21, CutcomRegister = 21, Diameter = 8, Length = 70, FluteLength = 15, Flutes = 4, LowerRadius = 4 });
            // R3C and R3 share every geometric value, as do R2C and R2 and R1.5C and R1.5,
            // matching the C pairing used for flat mills.
            efToolDatas.Add(new Tool { ToolName = "R3C", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 22, AdjustRegister = 22, CutcomRegister = 22, Diameter = 6, Length = 60, FluteLength = 15, Flutes = 4, LowerRadius = 3 });
            efToolDatas.Add(new Tool { ToolName = "R3", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 23, AdjustRegister = 23, CutcomRegister = 23, Diameter = 6, Length = 60, FluteLength = 15, Flutes = 4, LowerRadius = 3 });
            // R2.5 appears only in this list; InitTools7 instead has R1.25 and several radii under
            // 0.5.
            efToolDatas.Add(new Tool { ToolName = "R2.5", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 24, AdjustRegister = 24, CutcomRegister = 24, Diameter = 5, Length = 60, FluteLength = 15, Flutes = 4, LowerRadius = 2.5 });
            efToolDatas.Add(new Tool { ToolName = "R2C", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 25, AdjustRegister = 25, CutcomRegister = 25, Diameter = 4, Length = 40, FluteLength = 13, Flutes = 4, LowerRadius = 2 });
            efToolDatas.Add(new Tool { ToolName = "R2", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 26, AdjustRegister = 26, CutcomRegister = 26, Diameter = 4, Length = 40, FluteLength = 13, Flutes = 4, LowerRadius = 2 });
            efToolDatas.Add(new Tool { ToolName = "R1.5C", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 27, AdjustRegister = 27, CutcomRegister = 27, Diameter = 3, Length = 40, FluteLength = 11, Flutes = 4, LowerRadius = 1.5 });
            efToolDatas.Add(new Tool { ToolName = "R1.5", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 28, AdjustRegister = 28, CutcomRegister = 28, Diameter = 3, Length = 40, FluteLength = 11, Flutes = 4, LowerRadius = 1.5 });
            efToolDatas.Add(new Tool { ToolName = "R1", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 29, AdjustRegister = 29, CutcomRegister = 29, Diameter = 2, Length = 40, FluteLength = 8, Flutes = 4, LowerRadius = 1 });
            efToolDatas.Add(new Tool { ToolName = "R0.75", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 30, AdjustRegister = 30, CutcomRegister = 30, Diameter = 1.5, Length = 40, FluteLength = 8, Flutes = 4, LowerRadius = 0.75 });
            // R0.5, tool 31, is the last spherical row; its Diameter 1 is twice its LowerRadius
            // 0.5.
            efToolDatas.Add(new Tool { ToolName = "R0.5", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 31, AdjustRegister = 31, CutcomRegister = 31, Diameter = 1, Length = 40, FluteLength = 8, Flutes = 4, LowerRadius = 0.5 });

            // BALL_MILL names read D plus Diameter, then R plus LowerRadius. Unlike the spherical
            // rows, LowerRadius here is smaller than half of Diameter: for D10R1 it is 1 against a
            // half-diameter of 5.
            efToolDatas.Add(new Tool { ToolName = "D10R1", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 32, AdjustRegister = 32, CutcomRegister = 32, Diameter = 10, Length = 70, FluteLength = 25, Flutes = 4, LowerRadius = 1 });
            efToolDatas.Add(new Tool { ToolName = "D10R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 33, AdjustRegister = 33, CutcomRegister = 33, Diameter = 10, Length = 70, FluteLength = 25, Flutes = 4, LowerRadius = 0.5 });
            // The D8 ball rows keep Length 70 but use FluteLength 20, while the flat D8 rows use
            // 25, so tools of equal Diameter can differ in FluteLength by type.
            efToolDatas.Add(new Tool { ToolName = "D8R1", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 34, AdjustRegister = 34, CutcomRegister = 34, Diameter = 8, Length = 70, FluteLength = 20, Flutes = 4, LowerRadius = 1 });
            efToolDatas.Add(new Tool { ToolName = "D8R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 35, AdjustRegister = 35, CutcomRegister = 35, Diameter = 8, Length = 70, FluteLength = 20, Flutes = 4, LowerRadius = 0.5 });
            efToolDatas.Add(new Tool { ToolName = "D6R1", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 36, AdjustRegister = 36, CutcomRegister = 36, Diameter = 6, Length = 60, FluteLength = 20, Flutes = 4, LowerRadius = 1 });
            efToolDatas.Add(new Tool { ToolName = "D6R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 37, AdjustRegister = 37, CutcomRegister = 37, Diameter = 6, Length = 60, FluteLength = 20, Flutes = 4, LowerRadius = 0.5 });
            // Two radii are listed for Diameter 4, 0.5 and 0.3, and the D3R0.5 row that follows
            // ends the list at ToolNumber 40.
            efToolDatas.Add(new Tool { ToolName = "D4R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 38, AdjustRegister = 38, CutcomRegister = 38, Diameter = 4, Length = 40, FluteLength = 13, Flutes = 4, LowerRadius = 0.5 });
            efToolDatas.Add(new Tool { ToolName = "D4R0.3", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 39, AdjustRegister = 39, CutcomRegister = 39, Diameter = 4, Length = 40, FluteLength = 13, Flutes = 4, LowerRadius = 0.3 });
            efToolDatas.Add(new Tool { ToolName = "D3R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 40, AdjustRegister = 40, CutcomRegister = 40, Diameter = 3, Length = 40, FluteLength = 11, Flutes = 4, LowerRadius = 0.5 });
            // The caller receives the list itself, and no other reference to it is kept here.
            return efToolDatas;
        }

        /// <summary>
        /// Returns a 46-entry library in the same three-block layout: 21 MILL tools numbered 1 to
        /// 21, 17 SPHERICAL_MILL tools numbered 22 to 38, and 8 BALL_MILL tools numbered 39 to 46.
        /// The numbering, register and four-flute patterns of InitTools6 hold here too. The sizes
        /// differ: this list starts at Diameter 12 and reaches down to 0.2 for both flat and
        /// spherical tools.
        /// </summary>
        public static List<Tool> InitTools7()
        {
            // As in InitTools6, the rows are added in ToolNumber order, so index i holds
            // ToolNumber i + 1. A row inserted mid-list needs every later row renumbered to keep
            // that.
            List<Tool> efToolDatas = new List<Tool>();
            // 平铣刀
            efToolDatas.Add(new Tool { ToolName = "D12C", ToolType = ToolTypeEnum.MILL, ToolNumber = 1, AdjustRegister = 1, CutcomRegister = 1, Diameter = 12, Length = 70, FluteLength = 25, Flutes = 4 }); 
            efToolDatas.Add(new Tool { ToolName = "D12", ToolType = ToolTypeEnum.MILL, ToolNumber = 2, AdjustRegister = 2, CutcomRegister = 2, Diameter = 12, Length = 70, FluteLength = 25, Flutes = 4 }); 
            efToolDatas.Add(new Tool { ToolName = "D10C", ToolType = ToolTypeEnum.MILL, ToolNumber = 3, AdjustRegister = 3, CutcomRegister = 3, Diameter = 10, Length = 60, FluteLength = 25, Flutes = 4 }); 
            efToolDatas.Add(new Tool { ToolName = "D10", ToolType = ToolTypeEnum.MILL, ToolNumber = 4, AdjustRegister = 4, CutcomRegister = 4, Diameter = 10, Length = 60, FluteLength = 25, Flutes = 4 }); 
            efToolDatas.Add(new Tool { ToolName = "D8C", ToolType = ToolTypeEnum.MILL, ToolNumber = 5, AdjustRegister = 5, CutcomRegister = 5, Diameter = 8, Length = 70, FluteLength = 20, Flutes = 4 });
            efToolDatas.Add(new Tool { ToolName = "D8", ToolType = ToolTypeEnum.MILL, ToolNumber = 6, AdjustRegister = 6, CutcomRegister = 6, Diameter = 8, Length = 70, FluteLength = 20, Flutes = 4 });
            efToolDatas.Add(new Tool { ToolName = "D6C", ToolType = ToolTypeEnum.MILL, ToolNumber = 7, AdjustRegister = 7, CutcomRegister = 7, Diameter = 6, Length = 60, FluteLength = 20, Flutes = 4 });
            efToolDatas.Add(new Tool { ToolName = "D6", ToolType = ToolTypeEnum.MILL, ToolNumber = 8, AdjustRegister = 8, CutcomRegister = 8, Diameter = 6, Length = 60, FluteLength = 20, Flutes = 4 });
            // From D4C down, every flat mill has Length 40. FluteLength steps down through 13, 11
            // and 8, then stays at 6 for every row from D0.8 on.
            efToolDatas.Add(new Tool { ToolName = "D4C", ToolType = ToolTypeEnum.MILL, ToolNumber = 9, AdjustRegister = 9, CutcomRegister = 9, Diameter = 4, Length = 40, FluteLength = 13, Flutes = 4 });
            efToolDatas.Add(new Tool { ToolName = "D4", ToolType = ToolTypeEnum.MILL, ToolNumber = 10, AdjustRegister = 10, CutcomRegister = 10, Diameter = 4, Length = 40, FluteLength = 13, Flutes = 4 });
            efToolDatas.Add(new Tool { ToolName = "D3C", ToolType = ToolTypeEnum.MILL, ToolNumber = 11, AdjustRegister = 11, CutcomRegister = 11, Diameter = 3, Length = 40, FluteLength = 11, Flutes = 4 });
            efToolDatas.Add(new Tool { ToolName = "D3", ToolType = ToolTypeEnum.MILL, ToolNumber = 12, AdjustRegister = 12, CutcomRegister = 12, Diameter = 3, Length = 40, FluteLength = 11, Flutes = 4 });
            // D2 has no C twin here, whereas InitTools6 lists both D2C and D2.
            efToolDatas.Add(new Tool { ToolName = "D2", ToolType = ToolTypeEnum.MILL, ToolNumber = 13, AdjustRegister = 13, CutcomRegister = 13, Diameter = 2, Length = 40, FluteLength = 8, Flutes = 4 });
            efToolDatas.Add(new Tool { ToolName = "D1.5", ToolType = ToolTypeEnum.MILL, ToolNumber = 14, AdjustRegister = 14, CutcomRegister = 14, Diameter = 1.5, Length = 40, FluteLength = 8, Flutes = 4 });
            efToolDatas.Add(new Tool { ToolName = "D1", ToolType = ToolTypeEnum.MILL, ToolNumber = 15, AdjustRegister = 15, CutcomRegister = 15, Diameter = 1, Length = 40, FluteLength = 8, Flutes = 4 });
            efToolDatas.Add(new Tool { ToolName = "D0.8", ToolType = ToolTypeEnum.MILL, ToolNumber = 16, AdjustRegister = 16, CutcomRegister = 16, Diameter = 0.8, Length = 40, FluteLength = 6, Flutes = 4 });
            efToolDatas.Add(new Tool { ToolName = "D0.6", ToolType = ToolTypeEnum.MILL, ToolNumber = 17, AdjustRegister = 17, CutcomRegister = 17, Diameter = 0.6, Length = 40, FluteLength = 6, Flutes = 4 });
            efToolDatas.Add(new Tool { ToolName = "D0.5", ToolType = ToolTypeEnum.MILL, ToolNumber = 18, AdjustRegister = 18, CutcomRegister = 18, Diameter = 0.5, Length = 40, FluteLength = 6, Flutes = 4 });
            efToolDatas.Add(new Tool { ToolName = "D0.4", ToolType = ToolTypeEnum.MILL, ToolNumber = 19, AdjustRegister = 19, CutcomRegister = 19, Diameter = 0.4, Length = 40, FluteLength = 6, Flutes = 4 });
            efToolDatas.Add(new Tool { ToolName = "D0.3", ToolType = ToolTypeEnum.MILL, ToolNumber = 20, AdjustRegister = 20, CutcomRegister = 20, Diameter = 0.3, Length = 40, FluteLength = 6, Flutes = 4 });
            // D0.2 is the smallest flat mill in either list and closes the flat block at
            // ToolNumber 21.
            efToolDatas.Add(new Tool { ToolName = "D0.2", ToolType = ToolTypeEnum.MILL, ToolNumber = 21, AdjustRegister = 21, CutcomRegister = 21, Diameter = 0.2, Length = 40, FluteLength = 6, Flutes = 4 });

            // These spherical rows use shorter FluteLength values than InitTools6: for R5 it is 10
            // against 15 there, falling to 8 for the R3 pair.
            efToolDatas.Add(new Tool { ToolName = "R5", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 22, AdjustRegister = 22, CutcomRegister = 22, Diameter = 10, Length = 60, FluteLength = 10, Flutes = 4, LowerRadius = 5 });
            efToolDatas.Add(new Tool { ToolName = "R4", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 23, AdjustRegister = 23, CutcomRegister = 23, Diameter = 8, Length = 60, FluteLength = 9, Flutes = 4, LowerRadius = 4 });
            efToolDatas.Add(new Tool { ToolName = "R3C", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 24, AdjustRegister = 24, CutcomRegister = 24, Diameter = 6, Length = 60, FluteLength = 8, Flutes = 4, LowerRadius = 3 });
            efToolDatas.Add(new Tool { ToolName = "R3", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 25, AdjustRegister = 25, CutcomRegister = 25, Diameter = 6, Length = 60, FluteLength = 8, Flutes = 4, LowerRadius = 3 });
            efToolDatas.Add(new Tool { ToolName = "R2C", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 26, AdjustRegister = 26, CutcomRegister = 26, Diameter = 4, Length = 40, FluteLength = 7, Flutes = 4, LowerRadius = 2 });
            efToolDatas.Add(new Tool { ToolName = "R2", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 27, AdjustRegister = 27, CutcomRegister = 27, Diameter = 4, Length = 40, FluteLength = 7, Flutes = 4, LowerRadius = 2 });
            efToolDatas.Add(new Tool { ToolName = "R1.5C", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 28, AdjustRegister = 28, CutcomRegister = 28, Diameter = 3, Length = 40, FluteLength = 5, Flutes = 4, LowerRadius = 1.5 });
            efToolDatas.Add(new Tool { ToolName = "R1.5", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 29, AdjustRegister = 29, CutcomRegister = 29, Diameter = 3, Length = 40, FluteLength = 5, Flutes = 4, LowerRadius = 1.5 });
            // R1.25 breaks the falling FluteLength run: its FluteLength is 10, while the R1.5 rows
            // just above use 5 and R1 after it uses 9.
            efToolDatas.Add(new Tool { ToolName = "R1.25", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 30, AdjustRegister = 30, CutcomRegister = 30, Diameter = 2.5, Length = 40, FluteLength = 10, Flutes = 4, LowerRadius = 1.25 });
            efToolDatas.Add(new Tool { ToolName = "R1", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 31, AdjustRegister = 31, CutcomRegister = 31, Diameter = 2, Length = 40, FluteLength = 9, Flutes = 4, LowerRadius = 1 });
            efToolDatas.Add(new Tool { ToolName = "R0.75", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 32, AdjustRegister = 32, CutcomRegister = 32, Diameter = 1.5, Length = 40, FluteLength = 8, Flutes = 4, LowerRadius = 0.75 });
            efToolDatas.Add(new Tool { ToolName = "R0.5", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 33, AdjustRegister = 33, CutcomRegister = 33, Diameter = 1, Length = 40, FluteLength = 8, Flutes = 4, LowerRadius = 0.5 });
            // From R0.3 down, each Diameter stays exactly twice LowerRadius, so R0.15 has Diameter
            // 0.3. FluteLength ends at 5.5 on R0.1, the only fractional FluteLength in either
            // list.
            efToolDatas.Add(new Tool { ToolName = "R0.3", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 34, AdjustRegister = 34, CutcomRegister = 34, Diameter = 0.6, Length = 40, FluteLength = 6, Flutes = 4, LowerRadius = 0.3 });
            efToolDatas.Add(new Tool { ToolName = "R0.25", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 35, AdjustRegister = 35, CutcomRegister = 35, Diameter = 0.5, Length = 40, FluteLength = 6, Flutes = 4, LowerRadius = 0.25 });
            efToolDatas.Add(new Tool { ToolName = "R0.2", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 36, AdjustRegister = 36, CutcomRegister = 36, Diameter = 0.4, Length = 40, FluteLength = 6, Flutes = 4, LowerRadius = 0.2 });
            efToolDatas.Add(new Tool { ToolName = "R0.15", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 37, AdjustRegister = 37, CutcomRegister = 37, Diameter = 0.3, Length = 40, FluteLength = 6, Flutes = 4, LowerRadius = 0.15 });
            efToolDatas.Add(new Tool { ToolName = "R0.1", ToolType = ToolTypeEnum.SPHERICAL_MILL, ToolNumber = 38, AdjustRegister = 38, CutcomRegister = 38, Diameter = 0.2, Length = 40, FluteLength = 5.5, Flutes = 4, LowerRadius = 0.1 });

            // D17R0.8 has the largest Diameter of any row in either list, and its LowerRadius of
            // 0.8 appears in no other row.
            efToolDatas.Add(new Tool { ToolName = "D17R0.8", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 39, AdjustRegister = 39, CutcomRegister = 39, Diameter = 17, Length = 60, FluteLength = 6, Flutes = 4, LowerRadius = 0.8 });
            efToolDatas.Add(new Tool { ToolName = "D10R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 40, AdjustRegister = 40, CutcomRegister = 40, Diameter = 10, Length = 70, FluteLength = 6, Flutes = 4, LowerRadius = 0.5 });
            efToolDatas.Add(new Tool { ToolName = "D8R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 41, AdjustRegister = 41, CutcomRegister = 41, Diameter = 8, Length = 60, FluteLength = 25, Flutes = 4, LowerRadius = 0.5 });
            efToolDatas.Add(new Tool { ToolName = "D6R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 42, AdjustRegister = 42, CutcomRegister = 42, Diameter = 6, Length = 60, FluteLength = 20, Flutes = 4, LowerRadius = 0.5 });
            // Rows from D4R0.5 down use Length 60, whereas InitTools6 gives its D4 and D3 ball
            // rows Length 40.
            efToolDatas.Add(new Tool { ToolName = "D4R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 43, AdjustRegister = 43, CutcomRegister = 43, Diameter = 4, Length = 60, FluteLength = 13, Flutes = 4, LowerRadius = 0.5 });
            efToolDatas.Add(new Tool { ToolName = "D4R0.2", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 44, AdjustRegister = 44, CutcomRegister = 44, Diameter = 4, Length = 60, FluteLength = 13, Flutes = 4, LowerRadius = 0.2 });
            efToolDatas.Add(new Tool { ToolName = "D3R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 45, AdjustRegister = 45, CutcomRegister = 45, Diameter = 3, Length = 60, FluteLength = 11, Flutes = 4, LowerRadius = 0.5 });
            // D2R0.2 ends the list at ToolNumber 46, the highest number in either library.
            efToolDatas.Add(new Tool { ToolName = "D2R0.2", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 46, AdjustRegister = 46, CutcomRegister = 46, Diameter = 2, Length = 60, FluteLength = 8, Flutes = 4, LowerRadius = 0.2 });
            // As with InitTools6, a new list and new Tool objects are returned on each call.
            return efToolDatas;
        }
        /// <summary>
        /// Returns 32 holders in a fixed order, each built in the same three steps: create a Holder
        /// with only HolderName set, add the sections from InitHolderN, then append it. The Nth
        /// holder always takes its sections from InitHolderN, for N from 1 to 32, so holder016,
        /// named D4-0.5-L73, is filled by InitHolder16.
        /// </summary>
        public static List<Holder> InitHolders()
        {
            // List order is the order of the blocks below. No sorting or duplicate check is done,
            // so each holder name stays unique only because every literal name differs.
            List<Holder> efToolHolders = new List<Holder>();
            // AddRange is called straight after the object initializer, so HolderSections must
            // already be a non-null collection once a Holder is constructed; otherwise this line
            // throws NullReferenceException.
            Holder holder001 = new Holder { HolderName = "BT40-28-L73" };
            holder001.HolderSections.AddRange(InitHolder1());
            // Each holder is appended only after its AddRange has run. If an InitHolder call
            // throws, the exception leaves this method before that holder, or any later one, is
            // added.
            efToolHolders.Add(holder001);
            Holder holder002 = new Holder { HolderName = "BT30-15-L60" };
            holder002.HolderSections.AddRange(InitHolder2());
            efToolHolders.Add(holder002);
            Holder holder003 = new Holder { HolderName = "BT40-30-L120" };
            holder003.HolderSections.AddRange(InitHolder3());
            efToolHolders.Add(holder003);

            // The remaining blocks repeat the same three steps; only the name string and the
            // InitHolder number change from one block to the next.
            Holder holder004 = new Holder { HolderName = "BT40-35-L73" };
            holder004.HolderSections.AddRange(InitHolder4());
            efToolHolders.Add(holder004);

            Holder holder005 = new Holder { HolderName = "BT40-42-L93" };
            holder005.HolderSections.AddRange(InitHolder5());
            efToolHolders.Add(holder005);

            Holder holder006 = new Holder { HolderName = "BT40-50-L70" };
            holder006.HolderSections.AddRange(InitHolder6());
            efToolHolders.Add(holder006);

            // BT40-L10 follows the same pattern as its neighbours; its name has no middle number,
            // but nothing here parses names, so that makes no difference to how it is built.
            Holder holder007 = new Holder { HolderName = "BT40-L10" };
            holder007.HolderSections.AddRange(InitHolder7());
            efToolHolders.Add(holder007);

            Holder holder008 = new Holder { HolderName = "BT40-L90-SDC" };
            holder008.HolderSections.AddRange(InitHolder8());
            efToolHolders.Add(holder008);
            Holder holder009 = new Holder { HolderName = "BT40-L200-SDC" };
            holder009.HolderSections.AddRange(InitHolder9());
            efToolHolders.Add(holder009);
            // From holder010 to holder015 the names start with BT50 instead of BT40, but the
            // construction steps are unchanged.
            Holder holder010 = new Holder { HolderName = "BT50-30-L60" };
            holder010.HolderSections.AddRange(InitHolder10());
            efToolHolders.Add(holder010);
            Holder holder011 = new Holder { HolderName = "BT50-42-L150" };
            holder011.HolderSections.AddRange(InitHolder11());
            efToolHolders.Add(holder011);
            Holder holder012 = new Holder { HolderName = "BT50-46-L150" };
            holder012.HolderSections.AddRange(InitHolder12());
            efToolHolders.Add(holder012);
            Holder holder013 = new Holder { HolderName = "BT50-46-L150-8" };
            holder013.HolderSections.AddRange(InitHolder13());
            efToolHolders.Add(holder013);
            Holder holder014 = new Holder { HolderName = "BT50-L10" };
            holder014.HolderSections.AddRange(InitHolder14());
            efToolHolders.Add(holder014);
            Holder holder015 = new Holder { HolderName = "BT50-L90-SDC" };
            holder015.HolderSections.AddRange(InitHolder15());
            efToolHolders.Add(holder015);
            // From holder016 on, names no longer start with BT; the numbering between variable
            // name, holder and InitHolder method still stays in step.
            Holder holder016 = new Holder { HolderName = "D4-0.5-L73" };
            holder016.HolderSections.AddRange(InitHolder16());
            efToolHolders.Add(holder016);
            Holder holder017 = new Holder { HolderName = "D4-1.5-L73" };
            holder017.HolderSections.AddRange(InitHolder17());
            efToolHolders.Add(holder017);
            Holder holder018 = new Holder { HolderName = "D4-1-L73" };
            holder018.HolderSections.AddRange(InitHolder18());
            efToolHolders.Add(holder018);
            Holder holder019 = new Holder { HolderName = "D4-2-L73" };
            holder019.HolderSections.AddRange(InitHolder19());
            efToolHolders.Add(holder019);
            Holder holder020 = new Holder { HolderName = "D4-3-L73" };
            holder020.HolderSections.AddRange(InitHolder20());
            efToolHolders.Add(holder020);
            Holder holder021 = new Holder { HolderName = "D13-L100" };
            holder021.HolderSections.AddRange(InitHolder21());
            efToolHolders.Add(holder021);
            Holder holder022 = new Holder { HolderName = "D16-L100" };
            holder022.HolderSections.AddRange(InitHolder22());
            efToolHolders.Add(holder022);
            Holder holder023 = new Holder { HolderName = "D23-L100" };
            holder023.HolderSections.AddRange(InitHolder23());
            efToolHolders.Add(holder023);
            Holder holder024 = new Holder { HolderName = "D26-L100" };
            holder024.HolderSections.AddRange(InitHolder24());
            efToolHolders.Add(holder024);
            Holder holder025 = new Holder { HolderName = "D40-L35" };
            holder025.HolderSections.AddRange(InitHolder25());
            efToolHolders.Add(holder025);
            // Three R10 holders differ only by the L part of their name and by which InitHolder
            // method, 26, 27 or 28, supplies their sections.
            Holder holder026 = new Holder { HolderName = "R10-L160" };
            holder026.HolderSections.AddRange(InitHolder26());
            efToolHolders.Add(holder026);
            Holder holder027 = new Holder { HolderName = "R10-L190" };
            holder027.HolderSections.AddRange(InitHolder27());
            efToolHolders.Add(holder027);
            Holder holder028 = new Holder { HolderName = "R10-L250" };
            holder028.HolderSections.AddRange(InitHolder28());
            efToolHolders.Add(holder028);
            // The last four holders pair two SLD sizes with two names each, still filled one to
            // one from InitHolder29 through InitHolder32.
            Holder holder029 = new Holder { HolderName = "SLD8-L150" };
            holder029.HolderSections.AddRange(InitHolder29());
            efToolHolders.Add(holder029);
            Holder holder030 = new Holder { HolderName = "SLD8-L200" };
            holder030.HolderSections.AddRange(InitHolder30());
            efToolHolders.Add(holder030);
            Holder holder031 = new Holder { HolderName = "SLD10-L150" };
            holder031.HolderSections.AddRange(InitHolder31());
            efToolHolders.Add(holder031);
            Holder holder032 = new Holder { HolderName = "SLD10-L250" };
            holder032.HolderSections.AddRange(InitHolder32());
            efToolHolders.Add(holder032);

            // A new holder needs its own block and its own InitHolder method placed before this
            // return. Its position in the returned list follows from where that block sits.
            return efToolHolders;
        }
    }
}
