/*
 * Builds the default set of CAM tool libraries in memory. InitToolLibrarys creates eight named
 * ToolLibrary objects in a fixed order and fills each one's Tools list from the matching
 * InitToolsN method: index 0 from InitTools1, index 1 from InitTools2, and so on up to index 7
 * from InitTools8. It then replaces every library and tool Guid with a newly generated one before
 * returning the list. InitTools1 supplies the first library's 51 tools in three consecutively
 * numbered runs, typed MILL, SPHERICAL_MILL and BALL_MILL. Each call constructs new ToolLibrary
 * objects, so libraries returned by two calls never share a Guid.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GalnoZo.CAM
{
    public partial class CamConfigData
    {
        /// <summary>
        /// 初始化刀库
        /// </summary>
        public static List<ToolLibrary> InitToolLibrarys()
        {
            // The list starts with only the first library, built by a collection expression whose
            // target-typed new() creates a ToolLibrary. Later libraries are appended with Add, and
            // their positions in the list are what the indexed AddRange calls below depend on.
            List<ToolLibrary> camLibraryModels =
            [
                new()
                {
                    // The Guid literals set in these initializers are temporary. The loop at the
                    // end of the method overwrites every one of them, so callers never see these
                    // values, and code that searches the returned list for one of these literals
                    // will not find it.
                    Name = "电极高速机刀库",
                    Guid = "fd98655b-2284-494e-8274-6bda335f9937",
                }
            ];
            // AddRange is called on the Tools property without creating a list first. This relies
            // on a newly constructed ToolLibrary already holding a non-null Tools collection.
            camLibraryModels[0].Tools.AddRange(InitTools1());

            // Each later library is appended and then filled through camLibraryModels[n], so n
            // must equal the library's position in the list. Inserting, removing or reordering a
            // block without renumbering the following indexes would put a tool set into the wrong
            // library or throw ArgumentOutOfRangeException.
            camLibraryModels.Add(new ToolLibrary()
            {
                Name = "电极通用刀库",
                Guid = "3e620e0e-5d6b-4368-92a2-bc1f4b700eef"
            });
            // Index 1 is the library added just above, and InitTools2 supplies its tools.
            camLibraryModels[1].Tools.AddRange(InitTools2());

            camLibraryModels.Add(new ToolLibrary()
            {
                Name = "钢料高速机刀库",
                Guid = "a9b7d4dc-3097-4ab5-8eef-e0859d7675b4",
            });
            // Index 2 takes InitTools3. The same rule, that index n takes InitTools(n+1), holds
            // for every block in this method.
            camLibraryModels[2].Tools.AddRange(InitTools3());

            camLibraryModels.Add(new ToolLibrary()
            {
                Name = "钢料通用刀库",
                Guid = "b0e40835-27e8-4781-980f-1709f4acf714",
            });
            camLibraryModels[3].Tools.AddRange(InitTools4());

            camLibraryModels.Add(new ToolLibrary()
            {
                Name = "铝件加工刀库",
                Guid = "5773e457-7cb9-4129-a605-ab383553b1fa",
            });
            // Index 4 is filled from InitTools5, following the same positional pairing.
            camLibraryModels[4].Tools.AddRange(InitTools5());

            camLibraryModels.Add(new ToolLibrary()
            {
                Name = "示例甲电极通用刀库",
                Guid = "2a89efdb-0a3d-41ba-932c-39dc514c2f90",
            });
            // The AddRange for index 5 runs only after the Add above it, so the list has six
            // entries at this point.
            camLibraryModels[5].Tools.AddRange(InitTools6());

            camLibraryModels.Add(new ToolLibrary()
            {
                Name = "石墨电极刀库",
                Guid = "1b71cb2c-18b8-4949-a9df-d3cdebc0c4cf",
            });
            camLibraryModels[6].Tools.AddRange(InitTools7());

            camLibraryModels.Add(new ToolLibrary()
            {
                Name = "示例乙电极",
                Guid = "a1b2c3d4-e5f6-7890-abcd-ef1234567890",
            });
            // After this block the list holds eight libraries at indexes 0 to 7, each filled by
            // exactly one AddRange call.
            camLibraryModels[7].Tools.AddRange(InitTools8());

            // 重置 GUID: 确保每次启动程序时都生成新 GUID
            foreach (var library in camLibraryModels)
            {
                // Regenerating identities means every call returns new Guid strings. Any saved
                // data that refers to a default library or tool by Guid will not match these
                // freshly built defaults. Guid.NewGuid().ToString() yields the 36-character
                // hyphenated form, the same shape as the literals it replaces.
                library.Guid = Guid.NewGuid().ToString();
                // The inner loop runs after every AddRange above has completed, so it reaches
                // every tool placed in every library, not just the library objects.
                foreach (var tool in library.Tools)
                {
                    // Any Guid assigned inside an InitToolsN method is discarded here. InitTools1
                    // assigns none, so its tools receive their Guid only at this point.
                    tool.Guid = Guid.NewGuid().ToString();
                }
            }

            // The libraries are returned in the order they were added. Callers that address a
            // library by index rely on that order.
            return camLibraryModels;
        }

        /// <summary>
        /// 首次导入用的铣刀
        /// </summary>
        public static List<Tool> InitTools1()
        {
            // Each call builds new Tool objects and returns them in insertion order. ToolNumber
            // runs from 1 to 51 without gaps, and on every entry AdjustRegister and CutcomRegister
            // copy ToolNumber, so tool n uses n for both registers.
            List <Tool> tools = new List <Tool>();

            // The MILL run covers tool numbers 1 to 23, with diameters listed from largest to
            // smallest. From 16 down to 2 each diameter appears twice, first with a C suffix and
            // then without, with identical dimensions. Every entry in this method has Flutes set
            // to 4.
            tools.Add(new Tool()
            {
                ToolName = "D16C",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 1,
                AdjustRegister = 1,
                CutcomRegister = 1,
                Diameter = 16,
                Length = 70,
                FluteLength = 30,
                Flutes = 4,
            });

            // This entry matches D16C above in every dimension. The two differ only in ToolName,
            // ToolNumber and the two registers.
            tools.Add(new Tool()
            {
                ToolName = "D16",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 2,
                AdjustRegister = 2,
                CutcomRegister = 2,
                Diameter = 16,
                Length = 70,
                FluteLength = 30,
                Flutes = 4,
            });

            // Length follows Diameter in tiers that repeat across all three runs: 70 for diameter
            // 10 or more, 60 for 8, 50 for 6, and 40 for 5 or less. For example, D12C has Diameter
            // 12 and Length 70, while D8C below has Diameter 8 and Length 60.
            tools.Add(new Tool()
            {
                ToolName = "D12C",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 3,
                AdjustRegister = 3,
                CutcomRegister = 3,
                Diameter = 12,
                Length = 70,
                FluteLength = 25,
                Flutes = 4,
            });

            tools.Add(new Tool()
            {
                ToolName = "D12",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 4,
                AdjustRegister = 4,
                CutcomRegister = 4,
                Diameter = 12,
                Length = 70,
                FluteLength = 25,
                Flutes = 4,
            });

            tools.Add(new Tool()
            {
                ToolName = "D10C",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 5,
                AdjustRegister = 5,
                CutcomRegister = 5,
                Diameter = 10,
                Length = 70,
                FluteLength = 25,
                Flutes = 4,
            });

            tools.Add(new Tool()
            {
                ToolName = "D10",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 6,
                AdjustRegister = 6,
                CutcomRegister = 6,
                Diameter = 10,
                Length = 70,
                FluteLength = 25,
                Flutes = 4,
            });

            // D8C is the first MILL entry in the 60 tier. D8 follows with the same dimensions.
            tools.Add(new Tool()
            {
                ToolName = "D8C",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 7,
                AdjustRegister = 7,
                CutcomRegister = 7,
                Diameter = 8,
                Length = 60,
                FluteLength = 25,
                Flutes = 4,
            });

            tools.Add(new Tool()
            {
                ToolName = "D8",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 8,
                AdjustRegister = 8,
                CutcomRegister = 8,
                Diameter = 8,
                Length = 60,
                FluteLength = 25,
                Flutes = 4,
            });

            // FluteLength shrinks with diameter in the MILL run: 30 at 16, 25 from 12 to 8, 20 at
            // 6, 13 at 4, 11 at 3, 8 from 2 down to 1, and 6 from 0.8 down.
            tools.Add(new Tool()
            {
                ToolName = "D6C",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 9,
                AdjustRegister = 9,
                CutcomRegister = 9,
                Diameter = 6,
                Length = 50,
                FluteLength = 20,
                Flutes = 4,
            });

            tools.Add(new Tool()
            {
                ToolName = "D6",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 10,
                AdjustRegister = 10,
                CutcomRegister = 10,
                Diameter = 6,
                Length = 50,
                FluteLength = 20,
                Flutes = 4,
            });

            tools.Add(new Tool()
            {
                ToolName = "D4C",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 11,
                AdjustRegister = 11,
                CutcomRegister = 11,
                Diameter = 4,
                Length = 40,
                FluteLength = 13,
                Flutes = 4,
            });

            tools.Add(new Tool()
            {
                ToolName = "D4",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 12,
                AdjustRegister = 12,
                CutcomRegister = 12,
                Diameter = 4,
                Length = 40,
                FluteLength = 13,
                Flutes = 4,
            });

            tools.Add(new Tool()
            {
                ToolName = "D3C",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 13,
                AdjustRegister = 13,
                CutcomRegister = 13,
                Diameter = 3,
                Length = 40,
                FluteLength = 11,
                Flutes = 4,
            });

            tools.Add(new Tool()
            {
                ToolName = "D3",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 14,
                AdjustRegister = 14,
                CutcomRegister = 14,
                Diameter = 3,
                Length = 40,
                FluteLength = 11,
                Flutes = 4,
            });

            tools.Add(new Tool()
            {
                ToolName = "D2C",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 15,
                AdjustRegister = 15,
                CutcomRegister = 15,
                Diameter = 2,
                Length = 40,
                FluteLength = 8,
                Flutes = 4,
            });

            tools.Add(new Tool()
            {
                ToolName = "D2",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 16,
                AdjustRegister = 16,
                CutcomRegister = 16,
                Diameter = 2,
                Length = 40,
                FluteLength = 8,
                Flutes = 4,
            });

            // From here to D0.3 the C and plain pairing stops. Each remaining diameter has a
            // single entry, and all of them keep Length 40.
            tools.Add(new Tool()
            {
                ToolName = "D1.5",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 17,
                AdjustRegister = 17,
                CutcomRegister = 17,
                Diameter = 1.5,
                Length = 40,
                FluteLength = 8,
                Flutes = 4,
            });

            tools.Add(new Tool()
            {
                ToolName = "D1",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 18,
                AdjustRegister = 18,
                CutcomRegister = 18,
                Diameter = 1,
                Length = 40,
                FluteLength = 8,
                Flutes = 4,
            });

            tools.Add(new Tool()
            {
                ToolName = "D0.8",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 19,
                AdjustRegister = 19,
                CutcomRegister = 19,
                Diameter = 0.8,
                Length = 40,
                FluteLength = 6,
                Flutes = 4,
            });

            tools.Add(new Tool()
            {
                ToolName = "D0.7",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 20,
                AdjustRegister = 20,
                CutcomRegister = 20,
                Diameter = 0.7,
                Length = 40,
                FluteLength = 6,
                Flutes = 4,
            });

            tools.Add(new Tool()
            {
                ToolName = "D0.6",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 21,
                AdjustRegister = 21,
                CutcomRegister = 21,
                Diameter = 0.6,
                Length = 40,
                FluteLength = 6,
                Flutes = 4,
            });

            tools.Add(new Tool()
            {
                ToolName = "D0.5",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 22,
                AdjustRegister = 22,
                CutcomRegister = 22,
                Diameter = 0.5,
                Length = 40,
                FluteLength = 6,
                Flutes = 4,
            });

            // D0.3 ends the MILL run at tool number 23. No MILL entry sets LowerRadius, so those
            // tools keep whatever value Tool gives that property by default.
            tools.Add(new Tool()
            {
                ToolName = "D0.3",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 23,
                AdjustRegister = 23,
                CutcomRegister = 23,
                Diameter = 0.3,
                Length = 40,
                FluteLength = 6,
                Flutes = 4,
            });

            // The SPHERICAL_MILL run covers numbers 24 to 38. On every entry LowerRadius is
            // exactly half of Diameter, and the number after R in ToolName equals LowerRadius. For
            // example, R5 has Diameter 10 and LowerRadius 5. Changing one of these values without
            // the other would break that pattern.
            tools.Add(new Tool()
            {
                ToolName = "R5",
                ToolType = ToolTypeEnum.SPHERICAL_MILL,
                ToolNumber = 24,
                AdjustRegister = 24,
                CutcomRegister = 24,
                Diameter = 10,
                Length = 70,
                FluteLength = 10,
                Flutes = 4,
                LowerRadius = 5,
            });

            tools.Add(new Tool()
            {
                ToolName = "R4",
                ToolType = ToolTypeEnum.SPHERICAL_MILL,
                ToolNumber = 25,
                AdjustRegister = 25,
                CutcomRegister = 25,
                Diameter = 8,
                Length = 60,
                FluteLength = 9,
                Flutes = 4,
                LowerRadius = 4,
            });

            // R3C and R3 form a pair with identical dimensions, as do R2C with R2 and R1.5C with
            // R1.5 below. Every other size has a single entry.
            tools.Add(new Tool()
            {
                ToolName = "R3C",
                ToolType = ToolTypeEnum.SPHERICAL_MILL,
                ToolNumber = 26,
                AdjustRegister = 26,
                CutcomRegister = 26,
                Diameter = 6,
                Length = 50,
                FluteLength = 8,
                Flutes = 4,
                LowerRadius = 3,
            });

            tools.Add(new Tool()
            {
                ToolName = "R3",
                ToolType = ToolTypeEnum.SPHERICAL_MILL,
                ToolNumber = 27,
                AdjustRegister = 27,
                CutcomRegister = 27,
                Diameter = 6,
                Length = 50,
                FluteLength = 8,
                Flutes = 4,
                LowerRadius = 3,
            });

            // R2.5, with Diameter 5, falls into the Length 40 tier, the same as all smaller tools
            // in this run.
            tools.Add(new Tool()
            {
                ToolName = "R2.5",
                ToolType = ToolTypeEnum.SPHERICAL_MILL,
                ToolNumber = 28,
                AdjustRegister = 28,
                CutcomRegister = 28,
                Diameter = 5,
                Length = 40,
                FluteLength = 10,
                Flutes = 4,
                LowerRadius = 2.5,
            });

            tools.Add(new Tool()
            {
                ToolName = "R2C",
                ToolType = ToolTypeEnum.SPHERICAL_MILL,
                ToolNumber = 29,
                AdjustRegister = 29,
                CutcomRegister = 29,
                Diameter = 4,
                Length = 40,
                FluteLength = 8,
                Flutes = 4,
                LowerRadius = 2,
            });

            tools.Add(new Tool()
            {
                ToolName = "R2",
                ToolType = ToolTypeEnum.SPHERICAL_MILL,
                ToolNumber = 30,
                AdjustRegister = 30,
                CutcomRegister = 30,
                Diameter = 4,
                Length = 40,
                FluteLength = 8,
                Flutes = 4,
                LowerRadius = 2,
            });

            tools.Add(new Tool()
            {
                ToolName = "R1.5C",
                ToolType = ToolTypeEnum.SPHERICAL_MILL,
                ToolNumber = 31,
                AdjustRegister = 31,
                CutcomRegister = 31,
                Diameter = 3,
                Length = 40,
                FluteLength = 8,
                Flutes = 4,
                LowerRadius = 1.5,
            });

            tools.Add(new Tool()
            {
                ToolName = "R1.5",
                ToolType = ToolTypeEnum.SPHERICAL_MILL,
                ToolNumber = 32,
                AdjustRegister = 32,
                CutcomRegister = 32,
                Diameter = 3,
                Length = 40,
                FluteLength = 8,
                Flutes = 4,
                LowerRadius = 1.5,
            });

            tools.Add(new Tool()
            {
                ToolName = "R1",
                ToolType = ToolTypeEnum.SPHERICAL_MILL,
                ToolNumber = 33,
                AdjustRegister = 33,
                CutcomRegister = 33,
                Diameter = 2,
                Length = 40,
                FluteLength = 8,
                Flutes = 4,
                LowerRadius = 1,
            });

            // Below Diameter 2 the radii step down in finer increments: R0.75 has Diameter 1.5,
            // R0.6 has 1.2 and R0.5 has 1.
            tools.Add(new Tool()
            {
                ToolName = "R0.75",
                ToolType = ToolTypeEnum.SPHERICAL_MILL,
                ToolNumber = 34,
                AdjustRegister = 34,
                CutcomRegister = 34,
                Diameter = 1.5,
                Length = 40,
                FluteLength = 8,
                Flutes = 4,
                LowerRadius = 0.75,
            });

            tools.Add(new Tool()
            {
                ToolName = "R0.6",
                ToolType = ToolTypeEnum.SPHERICAL_MILL,
                ToolNumber = 35,
                AdjustRegister = 35,
                CutcomRegister = 35,
                Diameter = 1.2,
                Length = 40,
                FluteLength = 8,
                Flutes = 4,
                LowerRadius = 0.6,
            });

            tools.Add(new Tool()
            {
                ToolName = "R0.5",
                ToolType = ToolTypeEnum.SPHERICAL_MILL,
                ToolNumber = 36,
                AdjustRegister = 36,
                CutcomRegister = 36,
                Diameter = 1,
                Length = 40,
                FluteLength = 8,
                Flutes = 4,
                LowerRadius = 0.5,
            });

            // The last two SPHERICAL_MILL entries use FluteLength 7, where the entries from R2
            // down to R0.5 use 8.
            tools.Add(new Tool()
            {
                ToolName = "R0.3",
                ToolType = ToolTypeEnum.SPHERICAL_MILL,
                ToolNumber = 37,
                AdjustRegister = 37,
                CutcomRegister = 37,
                Diameter = 0.6,
                Length = 40,
                FluteLength = 7,
                Flutes = 4,
                LowerRadius = 0.3,
            });

            tools.Add(new Tool()
            {
                ToolName = "R0.25",
                ToolType = ToolTypeEnum.SPHERICAL_MILL,
                ToolNumber = 38,
                AdjustRegister = 38,
                CutcomRegister = 38,
                Diameter = 0.5,
                Length = 40,
                FluteLength = 7,
                Flutes = 4,
                LowerRadius = 0.25,
            });

            // The BALL_MILL run covers numbers 39 to 51, and each ToolName has the form DxRy,
            // where x is Diameter and y is LowerRadius. For example, D17R0.8 has Diameter 17 and
            // LowerRadius 0.8. In this run LowerRadius is always smaller than half of Diameter,
            // unlike the SPHERICAL_MILL run, where it is exactly half.
            tools.Add(new Tool()
            {
                ToolName = "D17R0.8",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 39,
                AdjustRegister = 39,
                CutcomRegister = 39,
                Diameter = 17,
                Length = 70,
                FluteLength = 6,
                Flutes = 4,
                LowerRadius = 0.8,
            });

            // Diameters 10, 8, 4 and 3 each appear with two corner radii, larger radius first, and
            // each pair shares Length and FluteLength. Diameter 6 appears only once.
            tools.Add(new Tool()
            {
                ToolName = "D10R1",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 40,
                AdjustRegister = 40,
                CutcomRegister = 40,
                Diameter = 10,
                Length = 70,
                FluteLength = 25,
                Flutes = 4,
                LowerRadius = 1,
            });

            tools.Add(new Tool()
            {
                ToolName = "D10R0.5",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 41,
                AdjustRegister = 41,
                CutcomRegister = 41,
                Diameter = 10,
                Length = 70,
                FluteLength = 25,
                Flutes = 4,
                LowerRadius = 0.5,
            });

            tools.Add(new Tool()
            {
                ToolName = "D8R1",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 42,
                AdjustRegister = 42,
                CutcomRegister = 42,
                Diameter = 8,
                Length = 60,
                FluteLength = 20,
                Flutes = 4,
                LowerRadius = 1,
            });

            tools.Add(new Tool()
            {
                ToolName = "D8R0.5",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 43,
                AdjustRegister = 43,
                CutcomRegister = 43,
                Diameter = 8,
                Length = 60,
                FluteLength = 20,
                Flutes = 4,
                LowerRadius = 0.5,
            });

            tools.Add(new Tool()
            {
                ToolName = "D6R0.5",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 44,
                AdjustRegister = 44,
                CutcomRegister = 44,
                Diameter = 6,
                Length = 50,
                FluteLength = 20,
                Flutes = 4,
                LowerRadius = 0.5,
            });


            // Tool 45 starts the Length 40 tier of this run, matching D4 and R2 in the earlier
            // runs.
            tools.Add(new Tool()
            {
                ToolName = "D4R0.5",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 45,
                AdjustRegister = 45,
                CutcomRegister = 45,
                Diameter = 4,
                Length = 40,
                FluteLength = 13,
                Flutes = 4,
                LowerRadius = 0.5,
            });

            tools.Add(new Tool()
            {
                ToolName = "D4R0.2",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 46,
                AdjustRegister = 46,
                CutcomRegister = 46,
                Diameter = 4,
                Length = 40,
                FluteLength = 13,
                Flutes = 4,
                LowerRadius = 0.2,
            });

            tools.Add(new Tool()
            {
                ToolName = "D3R0.5",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 47,
                AdjustRegister = 47,
                CutcomRegister = 47,
                Diameter = 3,
                Length = 40,
                FluteLength = 10,
                Flutes = 4,
                LowerRadius = 0.5,
            });

            tools.Add(new Tool()
            {
                ToolName = "D3R0.2",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 48,
                AdjustRegister = 48,
                CutcomRegister = 48,
                Diameter = 3,
                Length = 40,
                FluteLength = 10,
                Flutes = 4,
                LowerRadius = 0.2,
            });

            // From here to the end every entry uses LowerRadius 0.2 and FluteLength 8, and only
            // Diameter changes.
            tools.Add(new Tool()
            {
                ToolName = "D2R0.2",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 49,
                AdjustRegister = 49,
                CutcomRegister = 49,
                Diameter = 2,
                Length = 40,
                FluteLength = 8,
                Flutes = 4,
                LowerRadius = 0.2,
            });

            tools.Add(new Tool()
            {
                ToolName = "D1.5R0.2",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 50,
                AdjustRegister = 50,
                CutcomRegister = 50,
                Diameter = 1.5,
                Length = 40,
                FluteLength = 8,
                Flutes = 4,
                LowerRadius = 0.2,
            });

            // D1R0.2 is the last entry. To continue the sequence, a tool appended after it would
            // take 52 for ToolNumber, AdjustRegister and CutcomRegister.
            tools.Add(new Tool()
            {
                ToolName = "D1R0.2",
                ToolType = ToolTypeEnum.BALL_MILL,
                ToolNumber = 51,
                AdjustRegister = 51,
                CutcomRegister = 51,
                Diameter = 1,
                Length = 40,
                FluteLength = 8,
                Flutes = 4,
                LowerRadius = 0.2,
            });

            // InitToolLibrarys copies these items into the first library with AddRange and does
            // not keep the returned list itself.
            return tools;
        }
    }
}
