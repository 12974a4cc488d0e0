using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using GalnoZo.CAM;
using Xunit;

namespace Tests
{
    public class GalnoZoCamTests
    {
        /// <summary>
        /// The CAM settings every CAM job reads (CamConfigData.Config): what SaveConfig writes is
        /// what the next read of Config loads, tools, holders, operation settings and preset.
        /// </summary>
        [Fact]
        public void SavedCamConfigIsWhatTheNextReadLoads()
        {
            // SaveConfig is expected to write this file beside the test binaries; the finally
            // block deletes it, so no settings file outlives the test.
            string file = AppDomain.CurrentDomain.BaseDirectory + "CamConfig.xml";
            try
            {
                var config = new CamConfig { AutoCamTemplateFileName = "TestCam.prt" };
                var library = new ToolLibrary { Name = "Lib-A", Guid = "lib-guid" };
                library.Tools.Add(new Tool { ToolName = "D8R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 7, AdjustRegister = 7, Diameter = 8, LowerRadius = 0.5 });
                config.ToolLibrarys.Add(library);
                var holder = new Holder { HolderName = "BT40-50-L70" };
                // The sections come from InitHolder6 rather than being set here, so the asserts on
                // count 10 and UpperDiameter 61.203 check the built-in holder values after the
                // round trip.
                holder.HolderSections.AddRange(CamConfigData.InitHolder6());
                config.Holders.Add(holder);
                config.OperationApplications.Add(new OperationApplication
                {
                    OperationName = "CONTOUR_FINISH",
                    DefaultTool = "R2",
                    PartSideStock = 0.05,
                    OperationStep = OperationStepEnum.Finishing,
                    SelectionStrategy = ManufacturingSchemeItem.SelectionStrategyEnum.AllFaces
                });
                config.MachineTools.Add(new MachineTool { ID = 2, Name = "Sodick", PostName = "SodickMILL_3_AXIS" });
                config.ConfigPreset.SchemeGuid = "scheme-guid";

                // SaveConfig writes whatever Config holds, so the test settings must be in place
                // before it is called.
                CamConfigData.Config = config;
                Assert.True(CamConfigData.SaveConfig());
                Assert.True(File.Exists(file));

                // Dropping the cached settings makes the next read load the file.
                CamConfigData.Config = null;
                CamConfig back = CamConfigData.Config;

                // A different instance proves the values were read from the file and not returned
                // from the cache.
                Assert.NotSame(config, back);
                Assert.Equal("TestCam.prt", back.AutoCamTemplateFileName);
                Tool tool = back.ToolLibrarys.Single(l => l.Name == "Lib-A").Tools.Single();
                Assert.Equal("D8R0.5", tool.ToolName);
                Assert.Equal(ToolTypeEnum.BALL_MILL, tool.ToolType);
                Assert.Equal(7, tool.ToolNumber);
                Assert.Equal(0.5, tool.LowerRadius);
                Holder holderBack = back.Holders.Single();
                Assert.Equal(10, holderBack.HolderSections.Count);
                Assert.Equal(61.203, holderBack.HolderSections[1].UpperDiameter);
                OperationApplication operation = back.OperationApplications.Single();
                Assert.Equal("R2", operation.DefaultTool);
                Assert.Equal(OperationStepEnum.Finishing, operation.OperationStep);
                // OperationStepIndex must equal the enum's integer value after reloading, so the
                // enum and the index cannot drift apart in the saved file.
                Assert.Equal((int)OperationStepEnum.Finishing, operation.OperationStepIndex);
                Assert.Equal(ManufacturingSchemeItem.SelectionStrategyEnum.AllFaces, operation.SelectionStrategy);
                Assert.Equal("SodickMILL_3_AXIS", back.MachineTools.Single().PostName);
                Assert.Equal("scheme-guid", back.ConfigPreset.SchemeGuid);
            }
            finally
            {
                // Config is static and shared, so it is cleared even when an assert fails, and the
                // next reader starts fresh.
                CamConfigData.Config = null;
                File.Delete(file);
            }
        }

        /// <summary>
        /// The built-in machining schemes are copies of the configured operations with per-scheme
        /// overrides: an override changes only that scheme's step, never the configured (master)
        /// step, and each scheme numbers its own steps from 1.
        /// </summary>
        [Fact]
        public void SchemeOverridesLeaveTheMasterStepsAlone()
        {
            // The placeholder pictures go in first because building the schemes below runs after
            // the start-up would have written them.
            WriteSchemePictures();
            try
            {
                // The schemes copy the configured tools and operations, so both lists must be
                // filled before InitManufacturingSchemes runs.
                CamConfigData.Config = new CamConfig();
                CamConfigData.Config.ToolLibrarys.AddRange(CamConfigData.InitToolLibrarys());
                CamConfigData.Config.OperationApplications.AddRange(CamConfigData.InitOperationApplications());

                var schemes = CamConfigData.InitManufacturingSchemes();

                // schemes[0] is the master scheme, which holds one item for every configured
                // operation.
                Assert.Equal(14, schemes.Count);
                ManufacturingScheme master = schemes[0];
                ManufacturingScheme copper = schemes.Single(s => s.Name == "铜电极通用");
                Assert.Equal(CamConfigData.Config.OperationApplications.Count, master.ManufacturingSchemeItems.Count);
                // The copper scheme numbers its own steps 1 to 25 without gaps, whatever order the
                // master uses.
                Assert.Equal(Enumerable.Range(1, 25), copper.ManufacturingSchemeItems.Select(i => i.StepIndex));

                OperationApplication configured = CamConfigData.Config.OperationApplications.Single(o => o.OperationName == "DATUM_ROUGH");
                ManufacturingSchemeItem masterDatum = master.ManufacturingSchemeItems.Single(i => i.OperationName == "DATUM_ROUGH");
                ManufacturingSchemeItem copperDatum = copper.ManufacturingSchemeItems.Single(i => i.OperationName == "DATUM_ROUGH");
                Assert.Equal(configured.PartSideStock, masterDatum.PartSideStock);
                Assert.Equal(configured.DefaultTool, masterDatum.DefaultTool);
                // These values are the copper scheme's overrides; the master keeps the configured
                // stock and tool.
                Assert.Equal(0.1, copperDatum.PartSideStock);
                Assert.Equal("D10_R", copperDatum.DefaultTool);

                // The _Copy0 item is a second copy of CONTOUR_FINISH whose step is overridden. The
                // master item keeping Finishing shows that the copies share no state.
                ManufacturingSchemeItem semi = copper.ManufacturingSchemeItems.Single(i => i.OperationName == "CONTOUR_FINISH_Copy0");
                Assert.Equal(OperationStepEnum.SemiFinishing, semi.OperationStep);
                Assert.Equal(OperationStepEnum.Finishing, master.ManufacturingSchemeItems.Single(i => i.OperationName == "CONTOUR_FINISH").OperationStep);
            }
            finally
            {
                CamConfigData.Config = null;
            }
        }

        /// <summary>
        /// The start-up writes the scheme pictures to the add-in's application folder; a blank
        /// placeholder stands in for each one missing here.
        /// </summary>
        private static void WriteSchemePictures()
        {
            string folder = Path.Combine(new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName, "application");
            Directory.CreateDirectory(folder);
            string[] names =
            {
                "f88b0bbc_b9f4_4898_9700_3f9ba282530a", "2d44f988_b08b_43e9_acfc_986dd0989554", "13b680e8_8881_4c2b_b04a_df686fd7aee4",
                "1119d91c_5232_49b5_a108_9c16a74f9881", "333f31a2_1dc7_4404_9781_acd3963af2bc", "7b8b0a98_3dcb_4697_9e9d_875373371dc1",
                "d96c5060_4bc4_4b93_aed0_82654e6e8c99", "676d9458_2fc2_4125_8b35_6179627f6ce5", "05b22697_2768_4349_ab93_f8ab7e8c51e8",
                "24728bc4_78ba_42cd_922b_eb9cef7f1504", "a33a88c5_1b06_4bbb_b3b8_9f95fbc8aae0", "8fe76281_ac65_4481_9e76_85a962852722",
                "62da0725_358e_4c6a_87b9_d7cf3a3eeb26"
            };
            foreach (string name in names)
            {
                string file = Path.Combine(folder, "ManufacturingScheme_" + name + ".png");
                // Existing pictures are left as they are; only missing ones get a placeholder.
                if (File.Exists(file))
                    continue;
                // Only the file's existence matters, so a blank 4x4 image is enough.
                using (var bitmap = new Bitmap(4, 4))
                {
                    bitmap.Save(file, ImageFormat.Png);
                }
            }
        }
    }
}
