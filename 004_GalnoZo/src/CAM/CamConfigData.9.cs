/*
 * Builds and persists the CAM configuration held in one static field. The Config getter loads it
 * from ConfigFile on first use. If loading yields nothing, it creates a new CamConfig and fills
 * its lists with built-in defaults. The Init methods each return a new list of default objects:
 * machine templates, manufacturing schemes, seven tool libraries with their tools, and scenarios
 * that point at the first library already in the config. SaveConfig writes the field back through
 * PubClass.Serialize and shows a message box when that fails. InitManufacturingScenarios reads the
 * field directly, so a config with at least one tool library must exist before it is called.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GalnoZo.CAM
{
    public partial class CamConfigData
    {
        /// <summary>
        /// Shared backing field behind Config. SaveConfig and InitManufacturingScenarios read it
        /// directly rather than through the property, so they never trigger the lazy load and see
        /// whatever the field holds at that moment.
        /// </summary>
        private static CamConfig config;
        public static CamConfig Config
        {
            // Lazy initialisation in two stages. A null field first tries LoadConfig. Only when
            // that also returns null is a default config built. Once the field is set, later reads
            // return the same instance without touching the file again.
            get
            {
                if (config == null)
                {
                    config = LoadConfig();
                }

                // Reached when LoadConfig returned null, that is when Deserialize reported a
                // non-zero Result or its Tag was not a CamConfig. The new object must be assigned
                // to the field before InitializeConfig runs, because that method adds to the
                // field's lists rather than to a local.
                if (config == null)
                {
                    config = new CamConfig();
                    // InitializeConfig appends and does not clear, so it must run once per fresh
                    // CamConfig. Calling it again on the same object would add every default entry
                    // a second time.
                    InitializeConfig();
                }
                return config;
            }
            // Replaces the instance in memory only. Nothing reaches ConfigFile until SaveConfig is
            // called, and a null assigned here makes the next read of Config load or rebuild the
            // configuration.
            set { config = value; }
        }


        private static CamConfig LoadConfig()
        {
            // Deserialize reports through a result object: Result 0 means success and Tag carries
            // the deserialised object.
            var result = PubClass.Deserialize<CamConfig>(ConfigFile);
            if (result.Result == 0)
            {
                // The cast uses as, so an object of another type becomes null here too and sends
                // Config down the defaults path instead of throwing.
                return result.Tag as CamConfig;
            }

            return null;
        }

        public static bool SaveConfig()
        {
            // Serialises the field as it currently stands, not through Config, so it writes
            // whatever was last loaded, built or assigned.
            var result = PubClass.Serialize(ConfigFile, config);
            if (result.Result != 0)
            {
                // A non-zero Result shows ResultInfo in a modal box, which blocks until the user
                // closes it, and then reports false. Success returns true with no message.
                MessageBox.Show(result.ResultInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fills a newly created config with defaults in a fixed order: schemes, tool libraries,
        /// operation applications, holders, machine tools. It relies on each of these CamConfig
        /// lists already being non-null, since AddRange is called on them directly. Manufacturing
        /// scenarios are not added here. InitManufacturingScenarios can only run once ToolLibrarys
        /// has at least one entry, as it has after this method.
        /// </summary>
        private static void InitializeConfig()
        {
            config.ManufacturingSchemes.AddRange(InitManufacturingSchemes());
            config.ToolLibrarys.AddRange(InitToolLibrarys());
            config.OperationApplications.AddRange(InitOperationApplications());
            config.Holders.AddRange(InitHolders());
            config.MachineTools.AddRange(InitMachineTemplate());
        }

        /// <summary>
        /// 基础后处理模版
        /// </summary>
        /// <returns></returns>
        public static List<MachineTool> InitMachineTemplate()
        {
            // Three fixed templates with hand-written IDs 1, 2 and 3, each pairing a Name with a
            // PostName string. A new entry needs the next unused ID, because nothing here assigns
            // or checks IDs.
            var result = new List<MachineTool>();

            var item = new MachineTool
            {
                ID = 1,
                Name = "Fanuc",
                PostName = "MILL_3_AXIS",
            };
            result.Add(item);


            item = new MachineTool
            {
                ID = 2,
                Name = "Sodick",
                PostName = "SodickMILL_3_AXIS",
            };
            result.Add(item);


            item = new MachineTool
            {
                ID = 3,
                Name = "Makino",
                PostName = "MakinoMILL_3_AXIS",
            };
            result.Add(item);

            return result;
        }

        /// <summary>
        /// 初始化加工场景
        /// </summary>
        /// <returns></returns>
        public static List<ManufacturingScenario> InitManufacturingScenarios()
        {
            // Builds three scenarios. Only the first is fully populated, with a tool library link,
            // three step items and one scheme. The other two carry just a Name and a ScenarioType
            // and leave every other property at its default. The config field must be non-null and
            // hold at least one tool library, or the [0] index below throws.
            var result = new List<ManufacturingScenario>();
            var item = new ManufacturingScenario
            {
                Name = "铜电极加工",
                // The first library: InitToolLibrarys gives it a new Guid, so it is taken from the config.
                ToolLibraryGuid = config.ToolLibrarys[0].Guid,
                Description = "铜电极加工",
                ScenarioType = ScenarioTypeEnum.CopperElectrode,
                ManufacturingSchemeItems = new List<ManufacturingSchemeItem>()
                    {
                        new ManufacturingSchemeItem
                        {
                            // The three scenario items run in a matching order: StepIndex 1, 2, 3
                            // pairs with OperationStep1, OperationStep2, OperationStep3. All are
                            // Rough, use the "LanrelorAutoCam" template, set OperationName equal
                            // to Name, leave DefaultTool empty and have zero side stock, floor
                            // stock and tolerance.
                            Name = "FACE_TOP_SWEEP",
                            MachiningMethod=MachiningMethodType.Rough,
                            OperationTemplate = "LanrelorAutoCam",
                            OperationName = "FACE_TOP_SWEEP",
                            StepIndex = 1,
                            DefaultTool = "",
                            OperationStep="OperationStep1",
                            PartSideStock=0,
                            PartFloorStock=0,
                            Tolerance=0
                        },
                        new ManufacturingSchemeItem
                        {
                            Name = "CAVITY_ROUGH",
                            MachiningMethod=MachiningMethodType.Rough,
                            OperationTemplate = "LanrelorAutoCam",
                            OperationName = "CAVITY_ROUGH",
                            StepIndex = 2,
                            DefaultTool = "",
                            OperationStep="OperationStep2",
                            PartSideStock=0,
                            PartFloorStock=0,
                            Tolerance=0
                        },
                        new ManufacturingSchemeItem
                        {
                            Name = "CAVITY_DATUM",
                            MachiningMethod=MachiningMethodType.Rough,
                            OperationTemplate = "LanrelorAutoCam",
                            OperationName = "CAVITY_DATUM",
                            StepIndex = 3,
                            DefaultTool = "",
                            OperationStep="OperationStep3",
                            PartSideStock=0,
                            PartFloorStock=0,
                            Tolerance=0
                        }
                    },
                ManufacturingSchemes = new List<ManufacturingScheme>()
                    {
                        new ManufacturingScheme
                        {
                            // The scheme repeats the first two of the scenario's three items,
                            // FACE_TOP_SWEEP and CAVITY_ROUGH, as separate objects with the same
                            // values, so editing one copy leaves the other unchanged. Its Guid is
                            // a fixed literal and is not regenerated, unlike the tool library
                            // Guids that InitToolLibrarys replaces.
                            Name="加工方案1",
                            Guid="b7ba1a74-2b89-44dd-8c5c-cacee7f24ee7",
                            ManufacturingSchemeItems = new List<ManufacturingSchemeItem>()
                            {
                                new ManufacturingSchemeItem
                                {
                                    Name = "FACE_TOP_SWEEP",
                                    MachiningMethod=MachiningMethodType.Rough,
                                    OperationTemplate = "LanrelorAutoCam",
                                    OperationName = "FACE_TOP_SWEEP",
                                    StepIndex = 1,
                                    DefaultTool = "",
                                    OperationStep="OperationStep1",
                                    PartSideStock=0,
                                    PartFloorStock=0,
                                    Tolerance=0
                                },
                                new ManufacturingSchemeItem
                                {
                                    Name = "CAVITY_ROUGH",
                                    MachiningMethod=MachiningMethodType.Rough,
                                    OperationTemplate = "LanrelorAutoCam",
                                    OperationName = "CAVITY_ROUGH",
                                    StepIndex = 2,
                                    DefaultTool = "",
                                    OperationStep="OperationStep2",
                                    PartSideStock=0,
                                    PartFloorStock=0,
                                    Tolerance=0
                                }
                            }
                        }
                    }
            };
            result.Add(item);

            // The second scenario has no ToolLibraryGuid, items or schemes, so code reading those
            // properties gets the ManufacturingScenario defaults.
            item = new ManufacturingScenario
            {
                Name = "石墨电极加工",
                ScenarioType = ScenarioTypeEnum.GraphiteElectrode,
            };
            result.Add(item);

            // The third scenario is built like the second, differing only in Name and
            // ScenarioType.
            item = new ManufacturingScenario
            {
                Name = "模具零件加工",
                ScenarioType = ScenarioTypeEnum.MoldPart,
            };
            // The list order fixes the scenario positions: the fully populated CopperElectrode
            // scenario is at index 0, followed by GraphiteElectrode and then MoldPart.
            result.Add(item);
            return result;
        }

        /// <summary>
        /// 初始化加工方案
        /// </summary>
        /// <returns></returns>
        public static List<ManufacturingScheme> InitManufacturingSchemes()
        {
            // One default scheme with only a Name. Its Guid and its items stay at whatever
            // ManufacturingScheme gives a new instance.
            var result = new List<ManufacturingScheme>();

            result.Add(new ManufacturingScheme
            {
                Name = "通用电极"
            });

            return result;
        }

        /// <summary>
        /// 初始刀库
        /// </summary>
        /// <returns></returns>
        public static  List<ToolLibrary> InitToolLibrarys()
        {
            // Builds seven libraries. InitTools1 to InitTools7 fill them one per library in that
            // order, and each library is appended to the result in the same order. The tools are
            // added to the library's own Tools list, which must already exist on a new
            // ToolLibrary.
            var result = new List<ToolLibrary>();

            // The Guid literal written in each initialiser here does not survive: the loop before
            // the return replaces every library Guid.
            var toolLibrary = new ToolLibrary
            {
                Name = "电极高速机刀库",
                Guid = "fd98655b-2284-494e-8274-6bda335f9937"
            };
            // InitTools1 supplies the 51 tools of the first library, the one
            // InitManufacturingScenarios links through config.ToolLibrarys[0].
            toolLibrary.Tools.AddRange(InitTools1());
            result.Add(toolLibrary);

            toolLibrary = new ToolLibrary
            {
                Name = "电极通用刀库",
                Guid = "3e620e0e-5d6b-4368-92a2-bc1f4b700eef"
            };
            toolLibrary.Tools.AddRange(InitTools2());
            result.Add(toolLibrary);

            toolLibrary = new ToolLibrary
            {
                Name = "钢料高速机刀库",
                Guid = "a9b7d4dc-3097-4ab5-8eef-e0859d7675b4"
            };
            toolLibrary.Tools.AddRange(InitTools3());
            result.Add(toolLibrary);

            toolLibrary = new ToolLibrary
            {
                Name = "钢料通用刀库",
                Guid = "b0e40835-27e8-4781-980f-1709f4acf714"
            };
            toolLibrary.Tools.AddRange(InitTools4());
            result.Add(toolLibrary);

            toolLibrary = new ToolLibrary
            {
                Name = "铝件加工刀库",
                Guid = "5773e457-7cb9-4129-a605-ab383553b1fa"
            };
            toolLibrary.Tools.AddRange(InitTools5());
            result.Add(toolLibrary);


            // Sixth library, filled from InitTools6. Its position in the list follows the order of
            // these blocks, not any sorting.
            toolLibrary = new ToolLibrary
            {
                Name = "模士登电极通用刀库",
                Guid = "2a89efdb-0a3d-41ba-932c-39dc514c2f90"
            };
            toolLibrary.Tools.AddRange(InitTools6());
            result.Add(toolLibrary);

            toolLibrary = new ToolLibrary
            {
                Name = "石墨电极刀库",
                Guid = "1b71cb2c-18b8-4949-a9df-d3cdebc0c4cf"
            };
            toolLibrary.Tools.AddRange(InitTools7());
            result.Add(toolLibrary);

            // Every library and every tool gets a fresh random Guid here, so no two default builds
            // share identifiers. This also overwrites the fixed Guids written above, so the first
            // scenario takes its ToolLibraryGuid from the config's first library.
            foreach (var item in result)
            {
                // Runs after every library is filled, so tools added above receive their Guid
                // here. Two separate calls to this method therefore return libraries and tools
                // that cannot be matched by Guid.
                item.Guid = Guid.NewGuid().ToString();
                foreach(var tool in item.Tools)
                {
                    tool.Guid = Guid.NewGuid().ToString();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns 51 tools numbered 1 to 51. AdjustRegister and CutcomRegister equal ToolNumber
        /// for every tool. The tools fall into three groups: 23 MILL tools (1 to 23), 15
        /// SPHERICAL_MILL tools (24 to 38) and 13 BALL_MILL tools (39 to 51). Every tool has Flutes
        /// = 4. No Guid is set here.
        /// </summary>
        public static  List<Tool> InitTools1()
        {
            var result = new List<Tool>();
            // The MILL tools run in descending Diameter. From 16 down to 2, each size appears
            // twice, first under the name with a trailing C and then under the plain name, with
            // identical values apart from the number. For example, D16C and D16 both have Diameter
            // 16, Length 70 and FluteLength 30.
            result.Add(new Tool
            {
                ToolName = "D16C",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 1,
                AdjustRegister = 1,
                CutcomRegister = 1,
                Diameter = 16,
                Length = 70,
                FluteLength = 30,
                Flutes = 4
            });

            result.Add(new Tool
            {
                ToolName = "D16",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 2,
                AdjustRegister = 2,
                CutcomRegister = 2,
                Diameter = 16,
                Length = 70,
                FluteLength = 30,
                Flutes = 4
            });

            // FluteLength shrinks with diameter but not at the same rate as Length. Sizes 12 and
            // 10 use 25, and size 8 drops Length to 60 while keeping FluteLength 25.
            result.Add(new Tool
            {
                ToolName = "D12C",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 3,
                AdjustRegister = 3,
                CutcomRegister = 3,
                Diameter = 12,
                Length = 70,
                FluteLength = 25,
                Flutes = 4
            });

            result.Add(new Tool
            {
                ToolName = "D12",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 4,
                AdjustRegister = 4,
                CutcomRegister = 4,
                Diameter = 12,
                Length = 70,
                FluteLength = 25,
                Flutes = 4
            });

            result.Add(new Tool
            {
                ToolName = "D10C",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 5,
                AdjustRegister = 5,
                CutcomRegister = 5,
                Diameter = 10,
                Length = 70,
                FluteLength = 25,
                Flutes = 4
            });

            result.Add(new Tool
            {
                ToolName = "D10",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 6,
                AdjustRegister = 6,
                CutcomRegister = 6,
                Diameter = 10,
                Length = 70,
                FluteLength = 25,
                Flutes = 4
            });

            // Length steps down with Diameter: 70 for sizes 16 to 10, 60 for 8, 50 for 6 and 40
            // for 4 and below. FluteLength stays below Length throughout.
            result.Add(new Tool
            {
                ToolName = "D8C",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 7,
                AdjustRegister = 7,
                CutcomRegister = 7,
                Diameter = 8,
                Length = 60,
                FluteLength = 25,
                Flutes = 4
            });


            result.Add(new Tool
            {
                ToolName = "D8",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 8,
                AdjustRegister = 8,
                CutcomRegister = 8,
                Diameter = 8,
                Length = 60,
                FluteLength = 25,
                Flutes = 4
            });

            result.Add(new Tool
            {
                ToolName = "D6C",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 9,
                AdjustRegister = 9,
                CutcomRegister = 9,
                Diameter = 6,
                Length = 50,
                FluteLength = 20,
                Flutes = 4
            });

            result.Add(new Tool
            {
                ToolName = "D6",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 10,
                AdjustRegister = 10,
                CutcomRegister = 10,
                Diameter = 6,
                Length = 50,
                FluteLength = 20,
                Flutes = 4
            });

            // From Diameter 4 down, Length holds at 40 while FluteLength keeps falling: 13 for 4,
            // 11 for 3 and 8 for 2.
            result.Add(new Tool
            {
                ToolName = "D4C",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 11,
                AdjustRegister = 11,
                CutcomRegister = 11,
                Diameter = 4,
                Length = 40,
                FluteLength = 13,
                Flutes = 4
            });

            result.Add(new Tool
            {
                ToolName = "D4",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 12,
                AdjustRegister = 12,
                CutcomRegister = 12,
                Diameter = 4,
                Length = 40,
                FluteLength = 13,
                Flutes = 4
            });

            result.Add(new Tool
            {
                ToolName = "D3C",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 13,
                AdjustRegister = 13,
                CutcomRegister = 13,
                Diameter = 3,
                Length = 40,
                FluteLength = 11,
                Flutes = 4
            });


            result.Add(new Tool
            {
                ToolName = "D3",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 14,
                AdjustRegister = 14,
                CutcomRegister = 14,
                Diameter = 3,
                Length = 40,
                FluteLength = 11,
                Flutes = 4
            });

            result.Add(new Tool
            {
                ToolName = "D2C",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 15,
                AdjustRegister = 15,
                CutcomRegister = 15,
                Diameter = 2,
                Length = 40,
                FluteLength = 8,
                Flutes = 4
            });

            result.Add(new Tool
            {
                ToolName = "D2",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 16,
                AdjustRegister = 16,
                CutcomRegister = 16,
                Diameter = 2,
                Length = 40,
                FluteLength = 8,
                Flutes = 4
            });

            // From 1.5 down there is one entry per size with no C variant. FluteLength is 8 for
            // Diameters 1.5 and 1, and 6 for Diameters 0.8 to 0.3.
            result.Add(new Tool
            {
                ToolName = "D1.5",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 17,
                AdjustRegister = 17,
                CutcomRegister = 17,
                Diameter = 1.5,
                Length = 40,
                FluteLength = 8,
                Flutes = 4
            });

            result.Add(new Tool
            {
                ToolName = "D1",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 18,
                AdjustRegister = 18,
                CutcomRegister = 18,
                Diameter = 1,
                Length = 40,
                FluteLength = 8,
                Flutes = 4
            });

            result.Add(new Tool
            {
                ToolName = "D0.8",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 19,
                AdjustRegister = 19,
                CutcomRegister = 19,
                Diameter = 0.8,
                Length = 40,
                FluteLength = 6,
                Flutes = 4
            });

            result.Add(new Tool
            {
                ToolName = "D0.7",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 20,
                AdjustRegister = 20,
                CutcomRegister = 20,
                Diameter = 0.7,
                Length = 40,
                FluteLength = 6,
                Flutes = 4
            });

            result.Add(new Tool
            {
                ToolName = "D0.6",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 21,
                AdjustRegister = 21,
                CutcomRegister = 21,
                Diameter = 0.6,
                Length = 40,
                FluteLength = 6,
                Flutes = 4
            });

            result.Add(new Tool
            {
                ToolName = "D0.5",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 22,
                AdjustRegister = 22,
                CutcomRegister = 22,
                Diameter = 0.5,
                Length = 40,
                FluteLength = 6,
                Flutes = 4
            });

            // D0.3 is the smallest MILL tool and closes the first group at ToolNumber 23. The next
            // group continues the numbering without a gap.
            result.Add(new Tool
            {
                ToolName = "D0.3",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 23,
                AdjustRegister = 23,
                CutcomRegister = 23,
                Diameter = 0.3,
                Length = 40,
                FluteLength = 6,
                Flutes = 4
            });

            // In the SPHERICAL_MILL group, Diameter is always twice LowerRadius, and the number in
            // the name is the radius. For example, R5 has Diameter 10 and LowerRadius 5.
            result.Add(new Tool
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
                LowerRadius = 5
            });

            result.Add(new Tool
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
                LowerRadius = 4
            });


            // The pairs R3C/R3, R2C/R2 and R1.5C/R1.5 share every dimension and differ only in
            // number and registers, like the C pairs in the MILL group.
            result.Add(new Tool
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
                LowerRadius = 3
            });

            result.Add(new Tool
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
                LowerRadius = 3
            });


            // R2.5 has a single entry with Diameter 5, Length 40 and LowerRadius 2.5. From here
            // down, Length stays 40 for the rest of the spherical group.
            result.Add(new Tool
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
                LowerRadius = 2.5
            });

            result.Add(new Tool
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
                LowerRadius = 2
            });

            result.Add(new Tool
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
                LowerRadius = 2
            });

            result.Add(new Tool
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
                LowerRadius = 1.5
            });


            result.Add(new Tool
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
                LowerRadius = 1.5
            });

            result.Add(new Tool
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
                LowerRadius = 1
            });

            // The smallest spherical sizes keep Length 40. FluteLength is 8 down to R0.5 and 7 for
            // R0.3 and R0.25, so the ratio of FluteLength to Diameter grows as the tools shrink.
            result.Add(new Tool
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
                LowerRadius = 0.75
            });

            result.Add(new Tool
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
                LowerRadius = 0.6
            });

            result.Add(new Tool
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
                LowerRadius = 0.5
            });

            result.Add(new Tool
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
                LowerRadius = 0.3
            });

            // R0.25 is the last SPHERICAL_MILL entry at ToolNumber 38. Its Diameter 0.5 follows
            // the twice-the-radius rule of the group.
            result.Add(new Tool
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
                LowerRadius = 0.25
            });

            // The BALL_MILL names follow D<Diameter>R<LowerRadius>; for example, D17R0.8 gives
            // Diameter 17 and LowerRadius 0.8. Unlike the spherical group, LowerRadius here is
            // much smaller than half the Diameter.
            result.Add(new Tool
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
                LowerRadius = 0.8
            });

            result.Add(new Tool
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
                LowerRadius = 1
            });

            // D10R1 and D10R0.5 share Diameter 10, Length 70 and FluteLength 25 and differ only in
            // LowerRadius. D8R1 and D8R0.5 follow the same pattern at Length 60 and FluteLength
            // 20.
            result.Add(new Tool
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
                LowerRadius = 0.5
            });


            result.Add(new Tool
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
                LowerRadius = 1
            });

            result.Add(new Tool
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
                LowerRadius = 0.5
            });


            result.Add(new Tool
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
                LowerRadius = 0.5
            });


            result.Add(new Tool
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
                LowerRadius = 0.5
            });

            // Diameters 4 and 3 also come in two radii, 0.5 and 0.2. For example, D4R0.5 and
            // D4R0.2 share Diameter 4, Length 40 and FluteLength 13.
            result.Add(new Tool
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
                LowerRadius = 0.2
            });

            result.Add(new Tool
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
                LowerRadius = 0.5
            });


            result.Add(new Tool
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
                LowerRadius = 0.2
            });


            // Below Diameter 3, only LowerRadius 0.2 is offered, with Length 40 and FluteLength 8
            // for Diameters 2, 1.5 and 1.
            result.Add(new Tool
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
                LowerRadius = 0.2
            });

            result.Add(new Tool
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
                LowerRadius = 0.2
            });


            result.Add(new Tool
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
                LowerRadius = 0.2
            });



            // The list leaves without Guids assigned by this method. InitToolLibrarys gives each
            // tool a new Guid only after the list has been added to a library.
            return result;
        }
    }
}
