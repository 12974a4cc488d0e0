/*
 * Keeps one shared CAM configuration in a static field and builds a default one when none can be
 * read. The Config getter first deserializes the config file. If that gives nothing, it creates an
 * empty CamConfig and fills it through InitializeConfig, which calls the Init builders for tool
 * libraries, operation applications, schemes, holders, machines, scenarios and presets. Some of
 * those builders read the static field while it is still being filled, so the order of additions
 * in InitializeConfig matters. SaveConfig writes the same field back to the config file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoZo.Utils;
using static GalnoZo.CAM.ManufacturingSchemeItem;

namespace GalnoZo.CAM
{
    public partial class CamConfigData
    {
        /// <summary>
        /// Cached instance shared by every member; null means it has not been loaded yet.
        /// </summary>
        private static CamConfig config = null;

        public static CamConfig Config
        {
            get
            {
                // First check: nothing cached yet, so try the file.
                if (config == null)
                {
                    config = LoadConfig();
                }
                // Second check: the file could not be read or did not hold a CamConfig, so fall
                // back to built-in defaults.
                if (config == null)
                {
                    config = new CamConfig();
                    // Must come after the assignment above, because InitializeConfig and the
                    // builders it calls write into and read from the static field rather than a
                    // local.
                    InitializeConfig();
                }
                // A rebuilt default is only held in memory here; it reaches the file only when
                // SaveConfig is called.
                return config;
            }
            set
            {
                // No validation; assigning null makes the next get reload from the file or rebuild
                // the defaults.
                config = value;
            }
        }

        /// <summary>
        /// Builds a planar-mill datum operation with zero floor and side stock, 0.005 tolerance and
        /// D6 as the default tool, selecting the electrode's outer side walls and not setting a
        /// reference tool.
        /// </summary>
        private static OperationApplication CreatePlanarBase3DOperationApplication()
        {
            return new OperationApplication()
            {
                Name = "Planar Base3D",
                MachiningMethod = CuttingParameterTypeEnum.FinishPlanar,
                Cutting = "精光侧光",
                OperationTemplate = "LanrelorCamV1",
                OperationName = "PLANAR_BASE3D",
                OperationTypeName = "mill_planar",
                PartFloorStock = 0,
                PartSideStock = 0,
                Tolerance = 0.005,
                DefaultTool = "D6",
                OperationStep = OperationStepEnum.Datum,
                isSetReferenceTool = false,
                SelectionStrategy =
                ManufacturingSchemeItem.SelectionStrategyEnum.ElectrodeOuterSideWalls

            };
        }

        /// <summary>
        /// 加载OAD配置配置
        /// </summary>
        private static CamConfig LoadConfig()
        {
            RunResult result = PubClass.Deserialize<CamConfig>(ConfigFile);
            // A Result of 0 marks a successful read, and the object is carried in Tag.
            if (result.Result == 0)
            {
                // The "as" cast gives null if Tag is not a CamConfig, and the getter then treats
                // it like a failed load.
                return result.Tag as CamConfig;
            }
            return null;
        }

        /// <summary>
        /// OAD配置保存
        /// </summary>
        /// <returns></returns>
        public static bool SaveConfig()
        {
            // Serializes the static field directly, not through the Config property, so it writes
            // whatever instance is cached at this moment.
            RunResult result = PubClass.Serialize(ConfigFile, config);
            if (result.Result != 0)
            {
                // On failure the user sees ResultInfo in a message box, and the caller only gets
                // false.
                System.Windows.Forms.MessageBox.Show(result.ResultInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 初始化基准库中的默认数值
        /// </summary>
        private static void InitializeConfig()
        {
            // Tool libraries go in first because InitManufacturingScenarios reads ToolLibrarys[0].
            config.ToolLibrarys.AddRange(InitToolLibrarys());
            config.OperationApplications.AddRange(InitOperationApplications()); ;
            // Schemes must be added before InitConfigurationPreset runs, because that method reads
            // ManufacturingSchemes[1].
            config.ManufacturingSchemes.AddRange(InitManufacturingSchemes()); ;
            config.Holders.AddRange(InitHolders());
            config.MachineTools.AddRange(InitMachineTemplate());
            config.ManufacturingScenarios.AddRange(InitManufacturingScenarios());
            config.ConfigPreset.ConfigurationPreset.AddRange(InitConfigurationPreset());
            // The second scheme (index 1) becomes the default, so at least two schemes must exist
            // by now, or the List indexer throws ArgumentOutOfRangeException.
            config.ConfigPreset.SchemeGuid = config.ManufacturingSchemes[1].Guid;
            config.ConfigPreset.ToolLibraryName = config.ManufacturingSchemes[1].ToolLibraryName;
        }

        /// <summary>
        /// Returns a new list on each call: three machines with IDs 1 to 3, each paired with its
        /// own postprocessor name.
        /// </summary>
        public static List<MachineTool> InitMachineTemplate()
        {
            List<MachineTool> machines = new List<MachineTool>();
            MachineTool machine = new MachineTool
            {
                ID = 1,
                Name = "Fanuc",
                PostName = "MILL_3_AXIS"
            };
            machines.Add(machine);
            machine = new MachineTool 
            { 
                ID = 2, 
                Name = "Sodick", 
                PostName = "SodickMILL_3_AXIS"

            };
            machines.Add(machine);

            machine = new MachineTool
            {
                ID = 3,
                Name = "Makino",
                PostName = "MakinoMILL_3_AXIS"

            };
            machines.Add(machine);

            return machines;
        }

        /// <summary>
        /// 初始化加工方案工艺流程
        /// </summary>
        /// <returns></returns>
        public static List<PresetItem> InitConfigurationPreset()
        {
            List<PresetItem> presets = new List<PresetItem>();
            // Reads the static field, so it only works once config holds at least two schemes; the
            // second scheme's items are the source for every preset below.
            var defaultSchemeItems = config.ManufacturingSchemes[1]
                .ManufacturingSchemeItems;
            //粗加工工步预设
            PresetItem preset = new PresetItem(OperationStepEnum.Roughing);

            // Keeps the Roughing items in scheme order and renumbers the list that ToClone
            // returns. For example, three Roughing items with StepIndex 2, 5 and 7 become 1, 2 and
            // 3 in the preset.
            var roughingStep = defaultSchemeItems.Where(item => item.OperationStep == OperationStepEnum.Roughing).ToList().ToClone();
            for (int i = 0; i < roughingStep.Count(); i++)
            {
                roughingStep[i].StepIndex = i + 1;
            }
            preset.Items.AddRange(roughingStep);
            // The preset is added even when no item matched, so each step type below always gets
            // exactly one preset.
            presets.Add(preset);

            //二次开粗工步预设
            preset = new PresetItem(OperationStepEnum.RestRoughing);
            // Same filter-and-renumber as roughing, for RestRoughing items.
            var restRoughingSteps = defaultSchemeItems.Where(item => item.OperationStep == OperationStepEnum.RestRoughing).ToList().ToClone();
            for (int i = 0; i < restRoughingSteps.Count(); i++)
            {
                restRoughingSteps[i].StepIndex = i + 1;
            }
            preset.Items.AddRange(restRoughingSteps);
            presets.Add(preset);

            //基准加工工步预设
            preset = new PresetItem(OperationStepEnum.Datum);
            // Same filter-and-renumber, for Datum items.
            var datumSteps = defaultSchemeItems.Where(item => item.OperationStep == OperationStepEnum.Datum).ToList().ToClone();
            for (int i = 0; i < datumSteps.Count(); i++)
            {
                datumSteps[i].StepIndex = i + 1;
            }
            preset.Items.AddRange(datumSteps);
            presets.Add(preset);

            //半精加工工步预设
            preset = new PresetItem(OperationStepEnum.SemiFinishing);
            // Same filter-and-renumber, for SemiFinishing items.
            var semiFinishingSteps = defaultSchemeItems.Where(item => item.OperationStep == OperationStepEnum.SemiFinishing).ToList().ToClone();
            for (int i = 0; i < semiFinishingSteps.Count(); i++)
            {
                semiFinishingSteps[i].StepIndex = i + 1;
            }
            preset.Items.AddRange(semiFinishingSteps);
            presets.Add(preset);

            //精加工工步预设
            preset = new PresetItem(OperationStepEnum.Finishing);
            // Same filter-and-renumber, for Finishing items.
            var finishingSteps = defaultSchemeItems.Where(item => item.OperationStep == OperationStepEnum.Finishing).ToList().ToClone();
            for (int i = 0; i < finishingSteps.Count(); i++)
            {
                finishingSteps[i].StepIndex = i + 1;
            }
            preset.Items.AddRange(finishingSteps);
            presets.Add(preset);

            //文字刻字工步预设
            preset = new PresetItem(OperationStepEnum.TextEngraving);
            // Same filter-and-renumber, for TextEngraving items.
            var textEngravingSteps = defaultSchemeItems.Where(item => item.OperationStep == OperationStepEnum.TextEngraving).ToList().ToClone();
            for (int i = 0; i < textEngravingSteps.Count(); i++)
            {
                textEngravingSteps[i].StepIndex = i + 1;
            }
            preset.Items.AddRange(textEngravingSteps);
            presets.Add(preset);
            // Returns six presets in a fixed order: roughing, rest roughing, datum,
            // semi-finishing, finishing, text engraving.
            return presets;
        }

        /// <summary>
        /// 初始化加工场景采用不同加工方案的工步
        /// </summary>
        /// <returns></returns>
        public static List<ManufacturingScenario> InitManufacturingScenarios()
        {
            // Builds three scenarios. Only the copper electrode one gets tool library, items and a
            // scheme.
            List<ManufacturingScenario> manufacturing_scenarios = new List<ManufacturingScenario>();
            // Reads ToolLibrarys[0] from the static field, so the tool libraries must already be
            // added to config when this runs.
            ManufacturingScenario manufacturing_scenario = new ManufacturingScenario()
            {
                Name = "铜电极加工",
                // The first library (电极高速机刀库): InitToolLibrarys gives it a new Guid, so its seed Guid is taken from the config.
                ToolLibraryGuid = config.ToolLibrarys[0].Guid,
                Description = "铜电极加工",
                ScenarioType = ScenarioTypeEnum.CopperElectrode,
                ManufacturingSchemeItems =
                new List<ManufacturingSchemeItem>()
                {
                    new ManufacturingSchemeItem()
                    {

                        // Scenario-level item list: three rough-cut steps numbered 1 to 3, all
                        // with an empty default tool and zero stock and tolerance.
                        Name = "FACE_TOP_SWEEP",
                        MachiningMethod=CuttingParameterTypeEnum.RoughCut,
                        OperationTemplate = "LanrelorAutoCam",
                        OperationName="FACE_TOP_SWEEP",
                        StepIndex = 1,
                        DefaultTool="",
                        PartSideStock=0,
                        PartFloorStock=0,
                        Tolerance=0
                    },
                     new ManufacturingSchemeItem()
                    {
                        Name = "CAVITY_ROUGH",
                        MachiningMethod=CuttingParameterTypeEnum.RoughCut,
                        OperationTemplate = "LanrelorAutoCam",
                        OperationName="CAVITY_ROUGH",
                        StepIndex = 2,
                        DefaultTool="",
                        PartSideStock=0,
                        PartFloorStock=0,
                        Tolerance=0
                    },
                    new ManufacturingSchemeItem()
                    {
                        Name = "CAVITY_DATUM",
                        MachiningMethod=CuttingParameterTypeEnum.RoughCut,
                        OperationTemplate = "LanrelorAutoCam",
                        OperationName="CAVITY_DATUM",
                        StepIndex = 3,
                         DefaultTool="",
                        PartSideStock=0,
                        PartFloorStock=0,
                        Tolerance=0
                    }
                },
                ManufacturingSchemes = new List<ManufacturingScheme>()
                {
                    new ManufacturingScheme()
                    {
                        // The fixed Guid literal gives this scheme the same identity every time
                        // the defaults are rebuilt.
                        Name="加工方案1",
                        Guid="b7ba1a74-2b89-44dd-8c5c-cacee7f24ee7",
                        ManufacturingSchemeItems =new List<ManufacturingSchemeItem>()
                        {
                            new ManufacturingSchemeItem()
                            {
                                // The scheme holds its own item objects matching the scenario's
                                // first two steps, FACE_TOP_SWEEP and CAVITY_ROUGH; CAVITY_DATUM
                                // is not part of it.
                                Name = "FACE_TOP_SWEEP",
                                MachiningMethod=CuttingParameterTypeEnum.RoughCut,
                                OperationTemplate = "LanrelorAutoCam",
                                OperationName="FACE_TOP_SWEEP",
                                StepIndex = 1,
                                DefaultTool="",
                                PartSideStock=0,
                                PartFloorStock=0,
                                Tolerance=0
                            },
                             new ManufacturingSchemeItem()
                            {
                                Name = "CAVITY_ROUGH",
                                MachiningMethod=CuttingParameterTypeEnum.RoughCut,
                                OperationTemplate = "LanrelorAutoCam",
                                OperationName="CAVITY_ROUGH",
                                StepIndex = 2,
                                DefaultTool="",
                                PartSideStock=0,
                                PartFloorStock=0,
                                Tolerance=0
                            }
                        }
                    }
                }
            };
            manufacturing_scenarios.Add(manufacturing_scenario);

            // Graphite electrode scenario sets only its name and type; its other members keep
            // whatever ManufacturingScenario gives them by default.
            manufacturing_scenario = new ManufacturingScenario()
            {
                Name = "石墨电极加工",
                ScenarioType = ScenarioTypeEnum.GraphiteElectrode

            };
            manufacturing_scenarios.Add(manufacturing_scenario);

            // Mold part scenario is set up the same minimal way as the graphite one.
            manufacturing_scenario = new ManufacturingScenario()
            {
                Name = "模具零件加工",
                ScenarioType = ScenarioTypeEnum.MoldPart

            };
            manufacturing_scenarios.Add(manufacturing_scenario);

            // Order is copper, graphite, then mold part.
            return manufacturing_scenarios;
        }
    }
}
