using System;
using System.IO;
using System.Linq;
using NXOpen;
using NXOpen.CAM;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Quick program grouping: inside each stage program of an electrode (E1-R, E1-F ...), the
    /// operations that follow one another with the same tool are moved into a PROGRAM sub-group
    /// of their own (E1-R1, E1-R2 ...), keeping their order; a stage that holds anything other
    /// than operations is left alone.
    /// </summary>
    public class ValvaNiaCamTests
    {
        private static CAMSetup NewCamPart()
        {
            string path = Path.Combine(Path.GetTempPath(), "valva_cam_" + Guid.NewGuid().ToString("N") + ".prt");
            Part part = Session.GetSession().Parts.NewDisplay(path);
            return part.CreateCamSetup("mill_planar");
        }

        [Fact]
        public void QuickProgramGrouping_SplitsEachStageIntoOneGroupPerRunOfTheSameTool()
        {
            CAMSetup setup = NewCamPart();
            NCGroupCollection groups = setup.CAMGroupCollection;
            OperationCollection ops = setup.CAMOperationCollection;
            NCGroup electrode = groups.CreateProgram(null, "LanrelorCamV1", "PROGRAM", NCGroupCollection.UseDefaultName.False, "E1");
            NCGroup rough = groups.CreateProgram(electrode, "LanrelorCamV1", "PROGRAM", NCGroupCollection.UseDefaultName.False, "E1-R");
            NCGroup finish = groups.CreateProgram(electrode, "LanrelorCamV1", "PROGRAM", NCGroupCollection.UseDefaultName.False, "E1-F");
            NCGroup d10 = groups.CreateTool(null, "mill_planar", "MILL", NCGroupCollection.UseDefaultName.False, "D10");
            NCGroup d4 = groups.CreateTool(null, "mill_planar", "MILL", NCGroupCollection.UseDefaultName.False, "D4");
            Operation r1 = ops.Create(rough, null, d10, null, "LanrelorCamV1", "CAVITY_MILL", OperationCollection.UseDefaultName.False, "R_A");
            Operation r2 = ops.Create(rough, null, d10, null, "LanrelorCamV1", "ZLEVEL_PROFILE", OperationCollection.UseDefaultName.False, "R_B");
            Operation r3 = ops.Create(rough, null, d4, null, "LanrelorCamV1", "CAVITY_MILL", OperationCollection.UseDefaultName.False, "R_C");
            Operation r4 = ops.Create(rough, null, d10, null, "LanrelorCamV1", "FLOOR_WALL", OperationCollection.UseDefaultName.False, "R_D");
            // The finish stage holds a sub-group, so it is not a plain list of operations and is skipped.
            NCGroup already = groups.CreateProgram(finish, "LanrelorCamV1", "PROGRAM", NCGroupCollection.UseDefaultName.False, "E1-F1");
            Operation f1 = ops.Create(already, null, d4, null, "LanrelorCamV1", "CONTOUR_AREA", OperationCollection.UseDefaultName.False, "F_A");

            ValvaNia.CAM.QuickProgramGrouping.Main();

            // Runs D10,D10 | D4 | D10: three groups named after the stage, in order.
            NCGroup[] runs = rough.GetMembers().Cast<NCGroup>().ToArray();
            Assert.Equal(new[] { "E1-R1", "E1-R2", "E1-R3" }, runs.Select(g => g.Name).ToArray());
            Assert.Equal(new CAMObject[] { r1, r2 }, runs[0].GetMembers());
            Assert.Equal(new CAMObject[] { r3 }, runs[1].GetMembers());
            Assert.Equal(new CAMObject[] { r4 }, runs[2].GetMembers());
            Assert.Same(runs[0], r1.GetParent(CAMSetup.View.ProgramOrder));
            // The tools keep their operations.
            Assert.Same(d10, r4.GetParent(CAMSetup.View.MachineTool));
            Assert.Equal(new CAMObject[] { already }, finish.GetMembers());
            Assert.Equal(new CAMObject[] { f1 }, already.GetMembers());
        }

        [Fact]
        public void QuickProgramGrouping_RefusesAStageWhoseGroupNameIsTakenAndChangesNothing()
        {
            CAMSetup setup = NewCamPart();
            NCGroupCollection groups = setup.CAMGroupCollection;
            NCGroup electrode = groups.CreateProgram(null, "LanrelorCamV1", "PROGRAM", NCGroupCollection.UseDefaultName.False, "E2");
            NCGroup rough = groups.CreateProgram(electrode, "LanrelorCamV1", "PROGRAM", NCGroupCollection.UseDefaultName.False, "E2-R");
            NCGroup d10 = groups.CreateTool(null, "mill_planar", "MILL", NCGroupCollection.UseDefaultName.False, "D10");
            Operation r1 = setup.CAMOperationCollection.Create(rough, null, d10, null, "LanrelorCamV1", "CAVITY_MILL", OperationCollection.UseDefaultName.False, "R_A");
            // A group elsewhere already bears the name the run would get.
            groups.CreateProgram(null, "LanrelorCamV1", "PROGRAM", NCGroupCollection.UseDefaultName.False, "e2-r1");

            ValvaNia.CAM.QuickProgramGrouping.Main();

            Assert.Equal(new CAMObject[] { r1 }, rough.GetMembers());
        }
            [Fact]
        public void ToolLibrary_CreatesEachLibraryToolInTheCamSetupWithItsKindAndSizes()
        {
            CAMSetup setup = NewCamPart();
            var tools = new System.Collections.Generic.List<GalnoZo.CAM.Tool>
            {
                new GalnoZo.CAM.Tool { ToolName = "D10", ToolType = GalnoZo.CAM.ToolTypeEnum.MILL, Diameter = 10, FluteLength = 20, Length = 50, Flutes = 4, ToolNumber = 1 },
                new GalnoZo.CAM.Tool { ToolName = "R3", ToolType = GalnoZo.CAM.ToolTypeEnum.BALL_MILL, Diameter = 6, FluteLength = 12, Length = 40, Flutes = 2, ToolNumber = 2 },
                new GalnoZo.CAM.Tool { ToolName = "SP6", ToolType = GalnoZo.CAM.ToolTypeEnum.SPOT_DRILL, Diameter = 6, Length = 40, ToolNumber = 3 },
                // No NX tool is made for this kind: it is counted as a failure and the others go on.
                new GalnoZo.CAM.Tool { ToolName = "RN10", ToolType = GalnoZo.CAM.ToolTypeEnum.ROUND_NOSE_MILL, Diameter = 10, LowerRadius = 1 },
            };

            new ValvaNia.CAM.ToolLibraryData().CreateToolToNx(tools);

            NCGroup machine = setup.GetRoot(CAMSetup.View.MachineTool);
            Assert.Equal(new[] { "D10", "R3", "SP6" }, machine.GetMembers().Select(t => t.Name).ToArray());
            var d10 = (NXOpen.CAM.Tool)setup.CAMGroupCollection.FindObject("D10");
            d10.GetTypeAndSubtype(out NXOpen.CAM.Tool.Types type, out NXOpen.CAM.Tool.Subtypes subtype);
            Assert.Equal(NXOpen.CAM.Tool.Types.Mill, type);
            Assert.Equal(NXOpen.CAM.Tool.Subtypes.Mill5, subtype);
            ((NXOpen.CAM.Tool)setup.CAMGroupCollection.FindObject("R3")).GetTypeAndSubtype(out type, out subtype);
            Assert.Equal(NXOpen.CAM.Tool.Subtypes.MillBall, subtype);
            ((NXOpen.CAM.Tool)setup.CAMGroupCollection.FindObject("SP6")).GetTypeAndSubtype(out type, out subtype);
            Assert.Equal(NXOpen.CAM.Tool.Types.Drill, type);
            // The sizes given to the tool's builder are the tool's own: a new builder reads them back.
            MillToolBuilder builder = setup.CAMGroupCollection.CreateMillToolBuilder(d10);
            Assert.Equal(10, builder.TlDiameterBuilder.Value);
            Assert.Equal(20, builder.TlFluteLnBuilder.Value);
            Assert.Equal(4, builder.TlNumFlutesBuilder.Value);
            // An existing library tool of the same kind can be updated in place.
            Assert.True(ValvaNia.CAM.ToolHelper.IsCompatibleNxToolType(d10, tools[0]));
            Assert.False(ValvaNia.CAM.ToolHelper.IsCompatibleNxToolType(d10, tools[1]));
        }

        /// <summary>
        /// Electrode programming, spark-gap stock mode: an operation goes onto its tool's spark-gap
        /// tool, which is made from the scheme's tool library when the part has none yet.
        /// </summary>
        [Fact]
        public void SetSpark_PutsTheOperationOnTheSparkGapToolMadeFromTheLibrary()
        {
            CAMSetup setup = NewCamPart();
            NCGroup d10 = setup.CAMGroupCollection.CreateTool(null, "mill_planar", "MILL", NCGroupCollection.UseDefaultName.False, "D10");
            Operation op = setup.CAMOperationCollection.Create(null, null, d10, null, "LanrelorCamV1", "CAVITY_MILL", OperationCollection.UseDefaultName.False, "CAVITY_MILL-F1");
            var library = new GalnoZo.CAM.ToolLibrary { Name = "LIB-S" };
            library.Tools.Add(new GalnoZo.CAM.Tool { ToolName = "D10", ToolType = GalnoZo.CAM.ToolTypeEnum.MILL, Diameter = 10, FluteLength = 20, Length = 50, Flutes = 4 });
            GalnoZo.CAM.CamConfigData.Config = new GalnoZo.CAM.CamConfig();
            GalnoZo.CAM.CamConfigData.Config.ToolLibrarys.Add(library);
            try
            {
                var item = new ValvaNia.CAM.OperationItemData { OperationName = "CAVITY_MILL", DefaultTool = "D10", OperationStep = GalnoZo.CAM.OperationStepEnum.Finishing };
                var scheme = new ValvaNia.CAM.Data.WorkingScheme { ToolLibrary = "LIB-S" };
                scheme.DisplayStepGroups = new System.Collections.Generic.List<ValvaNia.CAM.Data.StepGroup>
                {
                    new ValvaNia.CAM.Data.StepGroup(GalnoZo.CAM.OperationStepEnum.Finishing, new System.Collections.Generic.List<ValvaNia.CAM.OperationItemData> { item })
                };

                new ValvaNia.CAM.ElectrodeProgramHelper(scheme).SetSpark(op, item, ValvaNia.CAM.AutoCamStockTypeEnum.NegativeTool, 0.05);

                Assert.Equal("D10_SG0.05", op.GetParent(CAMSetup.View.MachineTool).Name);
            }
            finally
            {
                GalnoZo.CAM.CamConfigData.Config = null;
            }
        }

        /// <summary>
        /// An operation whose name no scheme group holds (a copy the user renamed) takes the step
        /// its item carries and still goes onto its spark-gap tool.
        /// </summary>
        [Fact]
        public void SetSpark_AnOperationInNoSchemeGroupTakesItsItemsStep()
        {
            CAMSetup setup = NewCamPart();
            NCGroup d10 = setup.CAMGroupCollection.CreateTool(null, "mill_planar", "MILL", NCGroupCollection.UseDefaultName.False, "D10");
            setup.CAMGroupCollection.CreateTool(null, "mill_planar", "MILL", NCGroupCollection.UseDefaultName.False, "D10_SG0.05");
            Operation op = setup.CAMOperationCollection.Create(null, null, d10, null, "LanrelorCamV1", "CAVITY_MILL", OperationCollection.UseDefaultName.False, "E1-CAV-COPY-F1");
            var item = new ValvaNia.CAM.OperationItemData { OperationName = op.Name, DefaultTool = "D10", OperationStep = GalnoZo.CAM.OperationStepEnum.Finishing };

            var scheme = new ValvaNia.CAM.Data.WorkingScheme { DisplayStepGroups = new System.Collections.Generic.List<ValvaNia.CAM.Data.StepGroup>() };

            new ValvaNia.CAM.ElectrodeProgramHelper(scheme).SetSpark(op, item, ValvaNia.CAM.AutoCamStockTypeEnum.NegativeTool, 0.05);

            Assert.Equal("D10_SG0.05", op.GetParent(CAMSetup.View.MachineTool).Name);
        }

        /// <summary>
        /// A face-list strategy on a cavity milling operation, which takes no cut-area faces,
        /// leaves the operation as it was.
        /// </summary>
        [Fact]
        public void SetCutArea_LeavesACavityMillingOperationAsItWas()
        {
            CAMSetup setup = NewCamPart();
            Operation op = setup.CAMOperationCollection.Create(null, null, null, null, "LanrelorCamV1", "CAVITY_MILL", OperationCollection.UseDefaultName.False, "CAVITY_MILL-R1");
            Face face = Session.GetSession().Parts.Work.Bodies.Add().AddFace();

            var helper = new ValvaNia.CAM.ElectrodeProgramHelper(new ValvaNia.CAM.Data.WorkingScheme());

            Assert.Null(Record.Exception(() => helper.SetCutArea(op, new System.Collections.Generic.List<Face> { face })));
        }

        /// <summary>
        /// Renaming a program item: the rename dialog is laid out from its layout resource and
        /// gives back the name the user typed into its stringNewName block.
        /// </summary>
        [Fact]
        public void RenameItem_ReturnsTheNameTypedIntoTheDialog()
        {
            string answers = Path.Combine(Path.GetTempPath(), "valva_cam2_" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(answers, "[RenameItemDialog]\nstringNewName = E7-SF-NEW\n");
            string previous = Environment.GetEnvironmentVariable("NX_STUB_DIALOG_ANSWERS");
            Environment.SetEnvironmentVariable("NX_STUB_DIALOG_ANSWERS", answers);
            try
            {
                Assert.Equal("E7-SF-NEW", ValvaNia.CAM.RenameItem.Main());
            }
            finally
            {
                Environment.SetEnvironmentVariable("NX_STUB_DIALOG_ANSWERS", previous);
            }
        }

        /// <summary>
        /// Electrode programming (V2) keeps each electrode page's settings and scheme on the part:
        /// a saved page state reads back whole, and a later, shorter save replaces it.
        /// </summary>
        [Fact]
        public void ElectrodeProgramPageState_SavedOnThePartReadsBackTheLastSave()
        {
            string path = Path.Combine(Path.GetTempPath(), "valva_ep_" + Guid.NewGuid().ToString("N") + ".prt");
            Part part = Session.GetSession().Parts.NewDisplay(path);
            var first = new ValvaNia.CAM.ElectrodeProgramPageSnapshotV2
            {
                ElectrodeId = "E7", ToolLibrary = "LIB-A", RoughGap = 0.15, EnableFinish = true, FinishGap = 0.05,
                McsName = "MCS_E7", ScanHeightUserSet = true, ScanHeightUserValue = 4.5
            };
            var group = new ValvaNia.CAM.ElectrodeProgramStepGroupSnapshotV2 { StepType = GalnoZo.CAM.OperationStepEnum.Roughing, DisplayName = "E7-R" };
            for (int i = 0; i < 6; i++)
            {
                group.Items.Add(new ValvaNia.CAM.OperationItemData { OperationName = "CAVITY_MILL_" + i, DefaultTool = "D10R0.5", PartSideStock = 0.2 + i, DepthPerCut = 0.3 });
            }
            first.Groups.Add(group);
            ValvaNia.CAM.ElectrodeProgramPageSnapshotStoreV2.SaveToObject(part, ValvaNia.CAM.ElectrodeProgramPageSnapshotStoreV2.Encode(first));

            var read = ValvaNia.CAM.ElectrodeProgramPageSnapshotStoreV2.Decode(ValvaNia.CAM.ElectrodeProgramPageSnapshotStoreV2.LoadFromObject(part));
            Assert.Equal("E7", read.ElectrodeId);
            Assert.Equal("MCS_E7", read.McsName);
            Assert.Equal(0.15, read.RoughGap);
            Assert.True(read.EnableFinish);
            Assert.Equal(4.5, read.ScanHeightUserValue);
            Assert.Equal("E7-R", read.Groups.Single().DisplayName);
            Assert.Equal(new[] { 0.2, 1.2, 2.2, 3.2, 4.2, 5.2 }, read.Groups.Single().Items.Select(x => x.PartSideStock).ToArray());
            Assert.Equal("D10R0.5", read.Groups.Single().Items[5].DefaultTool);

            // A shorter save (no groups) leaves older chunks behind; only the new state is read.
            var second = new ValvaNia.CAM.ElectrodeProgramPageSnapshotV2 { ElectrodeId = "E7", ScanHeightUserSet = null };
            ValvaNia.CAM.ElectrodeProgramPageSnapshotStoreV2.SaveToObject(part, ValvaNia.CAM.ElectrodeProgramPageSnapshotStoreV2.Encode(second));
            read = ValvaNia.CAM.ElectrodeProgramPageSnapshotStoreV2.Decode(ValvaNia.CAM.ElectrodeProgramPageSnapshotStoreV2.LoadFromObject(part));
            Assert.Empty(read.Groups);
            Assert.Null(read.ScanHeightUserSet);
            Assert.Equal("WCS", read.McsName);
        }
    }
}
