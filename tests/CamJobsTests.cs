using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The CAM programming and post-processing jobs, each run as a user runs it from
    /// ./start.sh: the menu action through NxHost, on parts and answers written here. The CAM
    /// settings they keep are ROOT/application/CamConfig.xml.
    /// </summary>
    public class CamJobsTests
    {
        private static XElement CamConfig(JobRun run)
        {
            string text = run.Read("application/CamConfig.xml");
            Assert.NotNull(text);
            return XDocument.Parse(text).Root;
        }

        /// <summary>A text of the add-in's resources (ValvaNia), as the English run shows it.</summary>
        private static string Text(string resources, string key)
        {
            return new System.Resources.ResourceManager(resources, typeof(ValvaNia.CAM.QuickProgramGrouping).Assembly).GetString(key, System.Globalization.CultureInfo.InvariantCulture);
        }

        private static string[] Names(XElement config, string list, string item)
        {
            return config.Element(list).Elements(item).Select(e => (string)e.Element("Name")).ToArray();
        }

        [Fact]
        public void ManufacturingScenario_SavesTheSeededScenariosTheCopperOneOnItsToolLibrary()
        {
            using (var run = new JobRun())
            {
                run.Answers("[ManufacturingScenarioDialog]\n");
                string output = run.Run("Mt_Manufacturing_Scenario");

                Assert.Contains("Mt_Manufacturing_Scenario returned Continue", output);
                XElement config = CamConfig(run);
                Assert.Equal(new[] { "铜电极加工", "石墨电极加工", "模具零件加工" }, Names(config, "ManufacturingScenarios", "ManufacturingScenario"));
                string libraryGuid = (string)config.Element("ToolLibrarys").Elements("ToolLibrary").First(l => (string)l.Element("Name") == "电极高速机刀库").Element("Guid");
                Assert.Equal(libraryGuid, (string)config.Element("ManufacturingScenarios").Elements("ManufacturingScenario").First().Element("ToolLibraryGuid"));
            }
        }

        [Fact]
        public void ToolLibrary_SavesANewLibraryAndRefusesANameTakenInAnotherCase()
        {
            using (var run = new JobRun())
            {
                run.Answers("[ToolLibraryDialog]\nbuttonNew=1\n[InputStringDialog]\nstringValue=HSM-Copper\n"
                    + "[ToolLibraryDialog]\nbuttonNew=1\n[InputStringDialog]\nstringValue=hsm-copper\n");
                string output = run.Run("Mt_Tool_Library", "Mt_Tool_Library");

                Assert.Contains("A tool library named hsm-copper already exists.", output);
                string[] libraries = Names(CamConfig(run), "ToolLibrarys", "ToolLibrary");
                Assert.Equal(9, libraries.Length);
                Assert.Equal("HSM-Copper", libraries.Last());
            }
        }

        [Fact]
        public void ToolLibrary_ImportsAnNxMillWithALowerRadiusAsARoundNoseMill()
        {
            using (var run = new JobRun())
            {
                string part = run.File("parts/E1.prt", "nxpart\ncamsetup mill_contour\ntool T10R1\n  subtype mill_contour MILL\n  param 1000 real 10\n  value TlCor1RadBuilder real 1\n");
                run.Answers("[ToolLibraryDialog]\nbuttonImportFromNx = 1\n");
                run.Run(part, "Mt_Tool_Library");

                XElement tool = CamConfig(run).Descendants("Tool").Single(t => (string)t.Element("ToolName") == "T10R1");
                Assert.Equal("ROUND_NOSE_MILL", (string)tool.Element("ToolType"));
                Assert.Equal("1", (string)tool.Element("LowerRadius"));
            }
        }

        [Fact]
        public void HolderLibrary_SavesANewHolderAndRefusesANameTakenInAnotherCase()
        {
            using (var run = new JobRun())
            {
                run.Answers("[HolderLibraryDialog]\nbuttonNew=1\n[InputStringDialog]\nstringValue=HSK63-A\n"
                    + "[HolderLibraryDialog]\nbuttonNew=1\n[InputStringDialog]\nstringValue=hsk63-a\n");
                string output = run.Run("Mt_Holder_Library", "Mt_Holder_Library");

                Assert.Contains("hsk63-a", output);
                string[] holders = CamConfig(run).Element("Holders").Elements("Holder").Select(h => (string)h.Element("HolderName")).ToArray();
                Assert.Equal(1, holders.Count(h => h.ToUpperInvariant() == "HSK63-A"));
                Assert.Equal("HSK63-A", holders.Last());
            }
        }

        [Fact]
        public void ManufacturingScheme_SavesACopyAndRefusesASchemeWithoutOperations()
        {
            using (var run = new JobRun())
            {
                run.Answers("[ManufacturingSchemeDialog]\ntreeScheme=铜电极通用\nbtCopyScheme=1\n"
                    + "[ManufacturingSchemeDialog]\nbtNewScheme=1\n[NewManufacturingSchemeDialog]\nstringSchemeName=Empty scheme\n");
                string output = run.Run("Mt_Manufacturing_Scheme", "Mt_Manufacturing_Scheme");

                Assert.Contains("Empty scheme", output);
                XElement[] schemes = CamConfig(run).Element("ManufacturingSchemes").Elements("ManufacturingScheme").ToArray();
                XElement source = schemes.Single(s => (string)s.Element("Name") == "铜电极通用");
                XElement copy = schemes.Single(s => (string)s.Element("Name") == "铜电极通用_Copy0");
                Assert.NotEqual((string)source.Element("Guid"), (string)copy.Element("Guid"));
                Assert.Equal(source.Element("ManufacturingSchemeItems").Elements().Count(), copy.Element("ManufacturingSchemeItems").Elements().Count());
                Assert.DoesNotContain(schemes, s => (string)s.Element("Name") == "Empty scheme");
            }
        }

        [Fact]
        public void ManufacturingScheme_EditsTheStockOfAnItemWhoseStepTheEditDialogDoesNotList()
        {
            using (var run = new JobRun())
            {
                // The edit dialog lists the steps before semi-finishing; Planar Text is a text engraving item.
                run.Answers("[ManufacturingSchemeDialog]\ntreeScheme=铜电极通用\ntreeSchemeItems=PLANAR_TEXT\nbtEditItem=1\n"
                    + "[ManufacturingSchemeItemEditDialog]\ndoublePartSideStock = 0.07\n");
                run.Run("Mt_Manufacturing_Scheme");

                XElement item = CamConfig(run).Element("ManufacturingSchemes").Elements("ManufacturingScheme")
                    .Single(s => (string)s.Element("Name") == "铜电极通用").Element("ManufacturingSchemeItems").Elements()
                    .Single(i => (string)i.Element("Name") == "Planar Text");
                Assert.Equal("0.07", (string)item.Element("PartSideStock"));
                Assert.Equal("TextEngraving", (string)item.Element("OperationStep"));
            }
        }

        /// <summary>
        /// An electrode part as a user writes it: one body with its faces, a CAM setup with two
        /// tools (D10 with a shank, D4R2 without), MCS and workpiece, the electrode's program with a
        /// rough and a finish stage holding two operations each.
        /// </summary>
        private static string ElectrodePart(string id, int d10NumberInOperations = 1)
        {
            return "nxpart\n"
                + "attribute string Electorde_ID = " + id + "\n"
                + "attribute string Rough_Materials = CU\n"
                + "attribute string Fine_Materials = CU\n"
                + "body E1\n  layer 1\n  box -20 -10 -5 20 10 40\n  attribute string Electorde_ID = " + id + "\n"
                + "  face TOP\n    type planar\n    point 0 0 40\n    normal 0 0 1\n    box -20 -10 40 20 10 40\n"
                + "  face BASE\n    type planar\n    point 0 0 10\n    normal 0 0 1\n    box -25 -15 10 25 15 10\n"
                + "  face SIDE\n    type planar\n    point 20 0 25\n    normal 1 0 0\n    box 20 -10 10 20 10 40\n"
                + "  face BOTTOM\n    type planar\n    point 0 0 -5\n    normal 0 0 -1\n    box -25 -15 -5 25 15 -5\n"
                + "camsetup mill_contour\n"
                + "tool D10\n  subtype mill_contour MILL\n  param 1000 real 10\n  param 1001 real 75\n  param 1002 real 25\n  param 1038 integer 1\n  param 1040 integer 1\n"
                + "  value TlHeightBuilder real 50\n  value TlFluteLnBuilder real 25\n  value UseTaperedShank integer 1\n  value TaperedShankLengthBuilder real 30\n"
                + "tool D4R2\n  subtype mill_contour BALL_MILL\n  param 1000 real 4\n  param 1001 real 50\n  param 1002 real 12\n  param 1038 integer 2\n  param 1040 integer 2\n"
                + "geometry MCS\n  subtype mill_contour MCS\n"
                + "geometry " + id + "-W\n  parent MCS\n  subtype mill_contour WORKPIECE\n"
                + "program " + id + "\n  subtype mill_contour PROGRAM\n"
                + "program " + id + "R\n  parent " + id + "\n  subtype mill_contour PROGRAM\n"
                + "program " + id + "F\n  parent " + id + "\n  subtype mill_contour PROGRAM\n"
                + Operation("TOP_ROUGH", "CAVITY_MILL", id + "R", "D10", id, d10NumberInOperations, "2.5 800")
                + Operation("CONTOUR_ROUGH", "CAVITY_MILL", id + "R", "D10", id, d10NumberInOperations, "3 900")
                + Operation("CONTOUR_FINISH", "CONTOUR_AREA", id + "F", "D4R2", id, 2, "6 2400")
                + Operation("ZLEVEL_FINISH", "ZLEVEL_PROFILE", id + "F", "D4R2", id, 2, "4 1500");
        }

        private static string Operation(string name, string subtype, string program, string tool, string id, int toolNumber, string toolpath)
        {
            return "operation " + name + "\n  subtype mill_contour " + subtype + "\n  parent program " + program + "\n  parent tool " + tool
                + "\n  parent geometry " + id + "-W\n  status complete\n  toolpath " + toolpath
                + "\n  param 1038 integer " + toolNumber + "\n  param 1040 integer " + toolNumber + "\n";
        }

        [Fact]
        public void ElectrodeProgram_GroupedRemarkedReportedAndPostProcessed()
        {
            using (var run = new JobRun())
            {
                string part = run.File("parts/E1.prt", ElectrodePart("M100-E1"));
                run.Answers("[ProgramRemarkDialog]\n"
                    // A stage row is selected too: only the program rows take the remark.
                    + "tree_control0 = M100-E1/M100-E1R\ntree_control0 = +M100-E1/M100-E1R/M100-E1R1\ntree_control0 = +M100-E1/M100-E1F/M100-E1F1\n"
                    + "stringRemark = Polish the datum\n"
                    + "[ReportMinToolLengthDialog]\ntoggleGougeCheck = 1\ntoggleCheckHolder = 1\nenumReport = 2\n"
                    + "[PostProcessDialog]\ntoggleUpload = 1\n");
                string output = run.Run(part, "Mt_Quick_Program_Grouping", "Mt_Program_Remark", "Mt_Report_Min_Tool_Length", "Mt_Post_Process");

                Assert.Equal(0, run.ExitCode);
                // Report_Min_Tool_Length: D10 has a shank and gets lengths, D4R2 has neither shank nor holder.
                Assert.Contains("刀具: D10  操作: TOP_ROUGH, CONTOUR_ROUGH", output);
                Assert.Contains("原刀长: 50.000", output);
                Assert.Contains("完成 1 把刀具的最短刀长/刃长计算，1 把刀具无刀柄和夹持器。", output);
                // Post_Process saved the part: the grouping (one sub-group per run of a tool), the
                // remarks on the program groups, the program sheet.
                string saved = run.Read("parts/E1.prt");
                Assert.Contains("program M100-E1R1\n  parent M100-E1R\n", saved);
                Assert.Contains("program M100-E1F1\n  parent M100-E1F\n", saved);
                Assert.Contains("operation TOP_ROUGH\n  subtype mill_contour CAVITY_MILL\n  parent program M100-E1R1\n", saved);
                Assert.Contains("operation ZLEVEL_FINISH\n  subtype mill_contour ZLEVEL_PROFILE\n  parent program M100-E1F1\n", saved);
                Assert.Equal(2, saved.Split('\n').Count(l => l.EndsWith("Remarks = Polish the datum")));
                Assert.Contains("sheet M100-E1\n", saved);
                // ... and uploaded the bill with its two programs and their NC files.
                string bills = run.Read("server/data/Nc_ProgramBill.json");
                Assert.Contains("\"ResId\": \"M100-E1\"", bills);
                Assert.Contains("\"FileName\": \"M100-E1R1\"", bills);
                Assert.Contains("\"FileName\": \"M100-E1F1\"", bills);
                Assert.NotEmpty(Directory.GetFiles(Path.Combine(run.Root, "server", "data", "Files"), "M100-E1R1.nc", SearchOption.AllDirectories));
            }
        }

        [Fact]
        public void PostProcess_TickingSeveralSelectedSheetsTicksTheProgramsOfEach()
        {
            using (var run = new JobRun())
            {
                // Two sheets, P1 and P2, of one program each.
                string text = ElectrodePart("M100-E1"), operations = "";
                text = text.Substring(0, text.IndexOf("program "));
                foreach (string p in new[] { "P1", "P2" })
                {
                    text += "program " + p + "\n  subtype mill_contour PROGRAM\nprogram " + p + "R\n  parent " + p + "\n  subtype mill_contour PROGRAM\n"
                        + "program " + p + "R1\n  parent " + p + "R\n  subtype mill_contour PROGRAM\n";
                    operations += Operation(p + "_ROUGH", "CAVITY_MILL", p + "R1", "D10", "M100-E1", 1, "2.5 800");
                }
                string part = run.File("parts/E1.prt", text + operations);
                // Both unticked one by one, then both selected and ticked with one click.
                run.Answers("[PostProcessDialog]\ntree_control0 = P1 [ ]\ntree_control0 = P2 [ ]\ntree_control0 = P1\ntree_control0 = +P2\ntree_control0 = P1 [x]\n");
                run.Run(part, "Mt_Post_Process");

                Assert.Equal(0, run.ExitCode);
                string saved = run.Read("parts/E1.prt");
                Assert.Contains("sheet P1\n", saved);
                Assert.Contains("sheet P2\n", saved);
            }
        }

        [Fact]
        public void ToolLibrary_RefusesAMillWhoseLowerRadiusIsLargerThanItsRadius()
        {
            using (var run = new JobRun())
            {
                // A D30 mill with a lower radius of 20: OK is refused, the user then closes the
                // tool dialog.
                run.Answers("[ToolLibraryDialog]\nbuttonNew=1\nbuttonAddTool=1\n[InputStringDialog]\nstringValue=HSM-Copper\n"
                    + "[InputStringDialog]\nstringValue=D30R20\n[CreateToolDialog]\ndoubleLowerRadius=20\n");
                string output = run.Run("Mt_Tool_Library");

                Assert.Contains("The lower radius cannot be larger than the radius", output);
                XElement library = CamConfig(run).Element("ToolLibrarys").Elements("ToolLibrary").Single(l => (string)l.Element("Name") == "HSM-Copper");
                Assert.Empty(library.Descendants("ToolName"));
            }
        }

        [Fact]
        public void CamJobs_StopAtTheMistakesTheyCheckFor()
        {
            using (var run = new JobRun())
            {
                string noCam = Path.Combine(run.Root, "parts", "NoCam.prt");
                // The second electrode's D10 operations carry tool number 3, unlike their tool (1).
                string part = run.File("parts/E2.prt", ElectrodePart("M100-E2", 3));
                run.Answers("[ReportMinToolLengthDialog]\n[PostProcessDialog]\ntoggleUpload = 1\n");
                string output = run.Run(noCam, "Mt_Quick_Program_Grouping", "Mt_Upload_Program_PDF", "Mt_Post_Process",
                    part, "Mt_Test_B", "Mt_Test_B", "Mt_Report_Min_Tool_Length", "Mt_Post_Process");

                Assert.Equal(0, run.ExitCode);
                // A part without a CAM setup; the upload setting left off.
                Assert.Contains(Text("ValvaNia.CAM.ElectrodeProgramRes", "QuickGroupingOpenCamPart"), output);
                Assert.Contains(Text("ValvaNia.Utils.ToolsRes", "Please_set_the_upload_data_first"), output);
                // Post-processing it says so and opens no dialog.
                Assert.Contains(Text("ValvaNia.PostProcess.PostProcessRes", "The_electrode_is_not_programmed_and_the_program_sheet_cannot_be_generated"), output);
                // Grouping twice: the second time there is nothing left to group.
                Assert.Contains(Text("ValvaNia.CAM.ElectrodeProgramRes", "QuickGroupingNoGroups"), output);
                // The report with the gouge check off asks for it.
                Assert.Contains("请先启用过切检查", output);
                Assert.DoesNotContain("报告刀长:", output);
                // Post-processing lists the operations whose tool number differs and posts nothing.
                Assert.Contains(Text("ValvaNia.PostProcess.PostProcessRes", "The_following_tool_numbers_are_inconsistent_in_output_Please_reset_the_tool_numbers"), output);
                Assert.Contains("TOP_ROUGH  D10", output);
                Assert.DoesNotContain("CONTOUR_FINISH  D4R2", output);
                Assert.Null(run.Read("server/data/Nc_ProgramBill.json"));
                Assert.DoesNotContain("sheet M100-E2", run.Read("parts/E2.prt"));
            }
        }

        [Fact]
        public void ConfigurationPreset_AddsTheTickedTemplateOperationsToTheStepAndNothingWhenNoneIsTicked()
        {
            using (var run = new JobRun())
            {
                run.Answers("[ElectrodeConfigDetailDialog]\ntreeTemple = PLANAR_FINISH [x]\ntreeTemple = CONTOUR_ROUGH_REF [x]\nbuttonAdd = 1\n"
                    + "[ElectrodeConfigDetailDialog]\nbuttonAdd = 1\n");
                run.Run("Mt_ConfigurationPreset", "Mt_ConfigurationPreset");

                XElement rough = CamConfig(run).Element("ConfigPreset").Element("ConfigurationPreset").Elements("PresetItem").First();
                Assert.Equal("Roughing", (string)rough.Element("Step"));
                XElement[] items = rough.Element("Items").Elements().ToArray();
                Assert.Equal(new[] { "Top Rough", "Contour Testing", "Contour Rough", "Datum Rough", "Planar Finish", "Contour Rough Ref" }, items.Select(i => (string)i.Element("Name")).ToArray());
                Assert.Equal(new[] { "5", "6" }, items.Skip(4).Select(i => (string)i.Element("StepIndex")).ToArray());
                Assert.All(items, i => Assert.Equal("Roughing", (string)i.Element("OperationStep")));
            }
        }

        /// <summary>The CAM template the settings name (LanrelorCamV1.prt), as a user gives it: operations with their tools and stock.</summary>
        private const string CamTemplate = "nxpart\ncamsetup mill_contour\n"
            + "tool D10\n  subtype mill_contour MILL\n  param 1000 real 10\ntool D6\n  subtype mill_contour MILL\n  param 1000 real 6\n"
            + "program PROGRAM\n  subtype mill_contour PROGRAM\n"
            + "operation TOP_ROUGH\n  subtype mill_contour CAVITY_MILL\n  parent program PROGRAM\n  parent tool D10\n  param 264 real 0.3\n  param 265 real 0.3\n"
            + "operation PLANAR_FINISH\n  subtype mill_planar PLANAR_MILL\n  parent program PROGRAM\n  parent tool D6\n"
            + "operation FLOOR_FINISH\n  subtype mill_planar FLOOR_WALL\n  parent program PROGRAM\n  parent tool D6\n  param 264 real 0.02\n";

        [Fact]
        public void OperationApplication_ListsRenamesAndDeletesTheTemplatesOperations()
        {
            using (var run = new JobRun())
            {
                string part = Path.Combine(run.Root, "parts", "E1.prt");
                run.File("application/LanrelorCamV1.prt", CamTemplate);
                run.Answers("[OperationApplicationDialog]\ntreeOperation = FLOOR_FINISH\nbtRename = 1\ntreeOperation = PLANAR_FINISH\nbtRename = 1\nbtDelete = 1\n"
                    + "[InputStringDialog]\nstringValue = FLOOR_FINISH_D6\n[InputStringDialog]\nstringValue = TOP_ROUGH\n");
                string output = run.Run(part, "Mt_Operation_Application");

                // A name another operation has is refused.
                Assert.Contains("TOP_ROUGH", output.Split('\n').Single(l => l.StartsWith("[Warning]")));
                XElement[] applications = CamConfig(run).Element("OperationApplications").Elements().ToArray();
                // PLANAR_FINISH, deleted, is no longer listed.
                Assert.Equal(new[] { "TOP_ROUGH", "FLOOR_FINISH_D6" }, applications.Select(a => (string)a.Element("OperationName")).ToArray());
                // A configured operation keeps its name and step; the stock and tool come from the template.
                Assert.Equal(new[] { "Top Rough", "Roughing", "D10", "0.3", "LanrelorCamV1" },
                    new[] { "Name", "OperationStep", "DefaultTool", "PartFloorStock", "OperationTemplate" }.Select(n => (string)applications[0].Element(n)).ToArray());
                Assert.Equal("face_milling", (string)applications[1].Element("OperationTypeName"));
                // The template part is saved with the renamed operation and without the deleted one.
                string template = run.Read("application/LanrelorCamV1.prt");
                Assert.Contains("operation FLOOR_FINISH_D6\n", template);
                Assert.DoesNotContain("operation PLANAR_FINISH", template);
            }
        }

        [Fact]
        public void OperationApplication_ListsATemplateOperationThatHasNoTool()
        {
            using (var run = new JobRun())
            {
                string part = Path.Combine(run.Root, "parts", "E1.prt");
                run.File("application/LanrelorCamV1.prt", CamTemplate + "operation PLANAR_TEXT\n  subtype mill_planar PLANAR_TEXT\n  parent program PROGRAM\n");
                run.Answers("[OperationApplicationDialog]\n");
                run.Run(part, "Mt_Operation_Application");

                XElement[] applications = CamConfig(run).Element("OperationApplications").Elements().ToArray();
                Assert.Equal(new[] { "TOP_ROUGH", "PLANAR_FINISH", "FLOOR_FINISH", "PLANAR_TEXT" }, applications.Select(a => (string)a.Element("OperationName")).ToArray());
                Assert.Equal("D10", (string)applications[0].Element("DefaultTool"));
            }
        }

        [Fact]
        public void CamNewTool_MakesTheChosenLibraryToolsLessTheRoughGapInManufacturingOnly()
        {
            using (var run = new JobRun())
            {
                string part = run.File("parts/E1.prt", ElectrodePart("M100-E1"));
                run.Answers("[CreateNegativeToolDialog]\nenumToolTemplate = 电极通用刀库\ntree_control0 = MILL/D10\ntree_control0 = +MILL/D8\n"
                    + "toggleNotGap = 0\nuseRough = 1\nRoughGap = -0.1\n[ToolLibraryDialog]\nbuttonImportFromNx = 1\n");
                // First in modelling, where the job asks for manufacturing; then there. The tools it
                // made in the part are seen by importing them into a library.
                string output = run.Run(part, "Mt_Cam_New_Tool", "module=manufacturing", "Mt_Cam_New_Tool", "Mt_Tool_Library");

                Assert.Contains(Text("ValvaNia.CreateCamTools.CreateNegativeToolRes", "Switch_to_Manufacturing"), output);
                XElement[] tools = CamConfig(run).Descendants("Tool").Where(t => ((string)t.Element("ToolName")).Contains("_SG")).ToArray();
                Assert.Equal(new[] { "D10_SG0.1", "D8_SG0.1" }, tools.Select(t => (string)t.Element("ToolName")).OrderBy(n => n).ToArray());
            }
        }

        /// <summary>
        /// Starts a user at a Windows Forms window titled title (on the run's display): once it
        /// shows, the xdotool commands given run ($w is the window); it exits 1 when the window or
        /// a command fails.
        /// </summary>
        private static Process User(JobRun run, string title, params string[] xdotool)
        {
            string script = run.File("user.sh", "for i in $(seq 60); do w=$(xdotool search --onlyvisible --name '" + title + "' | head -1); "
                + "[ -n \"$w\" ] && break; sleep 1; done\n[ -n \"$w\" ] || exit 1\nset -e\nsleep 1\n"
                + string.Concat(xdotool.Select(x => "xdotool " + x + "\nsleep 2\n")));
            return Process.Start(new ProcessStartInfo("bash", script) { UseShellExecute = false });
        }

        [Fact]
        public void BatchQuickProgramGrouping_GroupsAndSavesEachChosenPartInManufacturingOnly()
        {
            using (var run = new JobRun())
            {
                string e1 = run.File("parts/E1.prt", ElectrodePart("M100-E1"));
                string e2 = run.File("parts/E2.prt", ElectrodePart("M100-E2"));
                string output;
                Task user = Desktop.ChooseFiles(Text("ValvaNia.CAM.ElectrodeProgramRes", "QuickGroupingBatchSelectFiles"), e1, e2);
                output = run.Run("Mt_Batch_Quick_Program_Grouping", "module=manufacturing", "Mt_Test_A");
                user.Wait(10000);

                // In modelling the job asks for manufacturing first.
                Assert.Contains(Text("ValvaNia.CAM.ElectrodeProgramRes", "QuickGroupingBatchSwitchToManufacturing"), output);
                Assert.Contains(string.Format(Text("ValvaNia.CAM.ElectrodeProgramRes", "QuickGroupingBatchSummary"), 2, 0, 0), output);
                foreach (string id in new[] { "M100-E1", "M100-E2" })
                {
                    string saved = run.Read("parts/" + id.Substring(5) + ".prt");
                    Assert.Contains("program " + id + "R1\n  parent " + id + "R\n", saved);
                    Assert.Contains("program " + id + "F1\n  parent " + id + "F\n", saved);
                    Assert.Contains("operation CONTOUR_ROUGH\n  subtype mill_contour CAVITY_MILL\n  parent program " + id + "R1\n", saved);
                }
            }
        }

        [Fact]
        public void Analysis_ColoursTheElectrodesFacesByKindAndAsksAgainWithoutABody()
        {
            using (var run = new JobRun())
            {
                string part = run.File("parts/E1.prt", ElectrodePart("M100-E1"));
                string empty = run.File("parts/E9.prt", "nxpart\n");
                run.Answers("[PostProcessDialog]\n");
                // The analysed part is saved by grouping and post-processing its programs.
                string output = run.Run(empty, "Mt_Analysis", part, "Mt_Analysis", "Mt_Quick_Program_Grouping", "Mt_Post_Process");

                Assert.Equal(0, run.ExitCode);
                // A part without bodies: nothing is analysed.
                Assert.Contains("[Information] Tip: 请先分析电极实体。", output);
                string saved = run.Read("parts/E1.prt");
                // The highest upward flat face is the datum, the lower one a top face, then the
                // vertical and the bottom face: the settings' colours of each kind.
                foreach (var face in new[] { "TOP 143", "BASE 108", "SIDE 211", "BOTTOM 181" })
                {
                    string[] f = face.Split(' ');
                    string block = saved.Substring(saved.IndexOf("  face " + f[0] + "\n"));
                    Assert.Contains("    color " + f[1] + "\n", block.Substring(0, block.IndexOf("    normal")));
                }
                Assert.Contains("geometry MCS\n  subtype mill_contour MCS\n  mcs 0 0 0 1 0 0 0 1 0 0 0 1\n", saved);
            }
        }

        [Fact]
        public void Analysis_ColoursAWallWhoseNormalHasATinyZAsVertical()
        {
            using (var run = new JobRun())
            {
                string part = run.File("parts/E1.prt", ElectrodePart("M100-E1").Replace("normal 1 0 0\n", "normal 1 0 0.0000002\n"));
                run.Run(part, "Mt_Analysis", "save");

                string saved = run.Read("parts/E1.prt");
                string side = saved.Substring(saved.IndexOf("  face SIDE\n"));
                Assert.Contains("    color 211\n", side.Substring(0, side.IndexOf("    normal")));
            }
        }

        [Fact]
        public void UploadProgramPdf_UploadsTheProgramSheetOfThePostProcessedPart()
        {
            using (var run = new JobRun())
            {
                // The user turns the upload on in the settings (Attributes, Electrode information
                // storage, Upload Electrode Data, OK), then posts the electrode and uploads its sheet.
                using (Process user = User(run, "Pritarix System Config", "mousemove --window $w 450 65 click 1", "mousemove --window $w 27 102 click 1",
                    "mousemove --window $w 833 638 click 1", "search --onlyvisible --name '^OK$' mousemove --window %1 20 10 click 1"))
                {
                    run.Run("Mt_System_Config");
                    user.WaitForExit(10000);
                }
                Assert.Contains("<UploadElectrodeData>true</UploadElectrodeData>", run.Read("application/Config.xml"));
                string part = run.File("parts/E1.prt", ElectrodePart("M100-E1"));
                run.Answers("[PostProcessDialog]\ntoggleUpload = 1\n[SelectProgramBillDialog]\n");
                run.Run(part, "Mt_Quick_Program_Grouping", "Mt_Post_Process", "Mt_Upload_Program_PDF");

                Assert.Equal(0, run.ExitCode);
                string[] annexes = Directory.GetFiles(Path.Combine(run.Root, "server", "data", "Files", "CncAnnex"), "*.pdf", SearchOption.AllDirectories);
                Assert.Equal("M100-E1.pdf", Path.GetFileName(annexes.Single()));
            }
        }

        /// <summary>The CAM template with every operation the settings' schemes and applications name, as a user gives it.</summary>
        private static string FullCamTemplate()
        {
            string[] rough = { "TOP_ROUGH", "CONTOUR_TESTING", "CONTOUR_ROUGH", "DATUM_ROUGH", "CONTOUR_ROUGH_REF" };
            string[] planar = { "PLANAR_FINISH", "PLANAR_FINISH_SELECT", "DATUM_PLANAR_FINISH", "DATUM_FINISH", "VERTICAL_PLANAR_FINISH", "DATUM_DEBURRING", "PLANAR_FINISH_SEL_SURF", "PLANAR_BASE3D", "PLANAR_TEXT" };
            string[] zlevel = { "ZLEVEL_NOT_STEEP_FINISH", "ZLEVEL_STEEP_FINISH", "ZLEVEL_SELECT_FINISH", "ZLEVEL_FINISH_ENGAGE_RETRACT", "ZLEVEL_IN_OUT", "ZLEVEL_FINISH_PLANE", "ZLEVEL_HYBRID_DIRECTION" };
            var text = new System.Text.StringBuilder("nxpart\ncamsetup mill_contour\ntool D10\n  subtype mill_contour MILL\ntool D6\n  subtype mill_contour MILL\nprogram PROGRAM\n  subtype mill_contour PROGRAM\n");
            foreach (var op in rough.Select(n => n + " mill_contour CAVITY_MILL D10").Concat(planar.Select(n => n + " mill_planar PLANAR_MILL D6"))
                .Concat(new[] { "CONTOUR_FINISH mill_contour CONTOUR_AREA D6", "CONTOUR_FINISH_FLOW_CUT mill_contour FLOWCUT_SINGLE D6" }).Concat(zlevel.Select(n => n + " mill_contour ZLEVEL_PROFILE D6")))
            {
                string[] w = op.Split(' ');
                text.Append("operation " + w[0] + "\n  subtype " + w[1] + " " + w[2] + "\n  parent program PROGRAM\n  parent tool " + w[3] + "\n");
            }
            return text.ToString();
        }

        [Fact]
        public void LanrelorProgram_AutoMakesTheSchemesOperationsFromTheTemplateOnceTheElectrodeIsAnalysedAndApplyCompletesTheProject()
        {
            using (var run = new JobRun())
            {
                run.File("application/LanrelorCamV1.prt", FullCamTemplate());
                // The electrode's base is marked as its datum face; its head stands above it.
                string part = run.File("parts/E5.prt", ElectrodePart("M100-E5").Substring(0, ElectrodePart("M100-E5").IndexOf("camsetup"))
                    .Replace("  face BASE\n", "  face BASE\n    attribute string DatumPlan = 1\n"));
                // After Auto the user deletes the two operations this part has no room for (outer
                // side walls, engraving on the datum), ticks rough and finish with their spark
                // gaps as a tool Z offset, and completes the project.
                run.Answers("[ElectrodeProgramDialogV2]\nbuttonAuto = 1\n[ElectrodeProgramDialogV2]\nbuttonAnalyze = 1\nbuttonAuto = 1\n"
                    + "treeProgram = TextEngraving/Planar Text\nbuttonDelete = 1\ntreeProgram = Datum/Planar Base3D\nbuttonDelete = 1\n"
                    + "useRough = yes\nRoughGap = 0.2\nuseFine = yes\nFinishGap = 0.1\nenumProcessingMethod = Negative Tool Z\nbuttonApply = 1\n");
                string output = run.Run(part, "Mt_Lanrelor_Program", "Mt_Lanrelor_Program", "save");

                Assert.Equal(0, run.ExitCode);
                // Auto before the analysis asks for it.
                Assert.Contains("[Information] Tip: 请先完成电极分析。", output);
                // After it, the auto scheme's 22 operations are made from the template (the
                // PLANAR_BASE3D one needs the electrode's outer side walls, which this part lacks).
                var made = System.Text.RegularExpressions.Regex.Match(output, "请求 22 个，成功 (\\d+) 个");
                Assert.True(made.Success, output);
                Assert.True(int.Parse(made.Groups[1].Value) >= 21, made.Value);
                // Apply completed the project: the 21 operations of each stage are saved in the
                // part, the preview's are gone.
                string saved = run.Read("parts/E5.prt");
                Assert.Equal(42, System.Text.RegularExpressions.Regex.Matches(saved, "^operation .*-[RF]\\d+\n", System.Text.RegularExpressions.RegexOptions.Multiline).Count);
                Assert.Equal(42, System.Text.RegularExpressions.Regex.Matches(saved, "^operation ", System.Text.RegularExpressions.RegexOptions.Multiline).Count);
                // A rough operation's bottom level, on the datum (Z 10) under the top (40), is read
                // through the host's cut level library and raised by the spark gap and the datum
                // protect (0.05); the gap is the tool's Z offset.
                string rough = System.Text.RegularExpressions.Regex.Match(saved, "operation TOP_ROUGH-R1\n(  .*\n)*").Value;
                Assert.Contains("  cutlevel 40 0.5\n  cutlevel 10.25 0.5\n", rough);
                Assert.Contains("  param 1034 real 0.2\n", rough);
                string finish = System.Text.RegularExpressions.Regex.Match(saved, "operation TOP_ROUGH-F1\n(  .*\n)*").Value;
                Assert.Contains("  cutlevel 40 0.5\n  cutlevel 10.15 0.5\n", finish);
                Assert.Contains("  param 1034 real 0.1\n", finish);
            }
        }

        [Fact]
        public void LanrelorProgram_SetAreaConvexButtonLeavesOutTheConcaveFaces()
        {
            using (var run = new JobRun())
            {
                run.File("application/LanrelorCamV1.prt", FullCamTemplate());
                string part = run.File("parts/E5.prt", ElectrodePart("M100-E5").Substring(0, ElectrodePart("M100-E5").IndexOf("camsetup"))
                    .Replace("  face BASE\n", "  face BASE\n    attribute string DatumPlan = 1\n"));
                // The top face has no higher or lower neighbour, so the analysis counts it concave,
                // not convex: the convex faces button takes nothing and OK asks for a face; the
                // concave faces button then takes it.
                run.Answers("[ElectrodeProgramDialogV2]\nbuttonAnalyze = 1\nbuttonAuto = 1\n"
                    + "treeProgram = Finishing/ZLevel Select Finish\nbuttonSetArea = 1\n"
                    + "[SetAreaDialog]\nbuttonConvex = 1\n[SetAreaDialog]\nbuttonConcave = 1\n");
                string output = run.Run(part, "Mt_Lanrelor_Program");

                Assert.Equal(0, run.ExitCode);
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "SetAreaDialog: OK refused"));
                Assert.Contains("[Information] Tip: 请至少选择一个区域面", output);
                Assert.DoesNotContain("SetAreaDialog: no answers left", output);
            }
        }

        /// <summary>An electrode as the batch window takes it: no CAM setup yet, its datum face marked.</summary>
        private static string BatchElectrode(string id)
        {
            string part = ElectrodePart(id);
            return part.Substring(0, part.IndexOf("camsetup")).Replace("  face BASE\n", "  face BASE\n    attribute string DatumPlan = 1\n");
        }

        [Fact]
        public void BatchLanrelorProgram_GeneratesTheOpenAndTwoAddedElectrodesAndPostsEachRowsNcPrograms()
        {
            using (var run = new JobRun { TimeoutSeconds = 300 })
            {
                run.File("application/LanrelorCamV1.prt", FullCamTemplate());
                string part = run.File("parts/E5.prt", BatchElectrode("M100-E5"));
                string e6 = run.File("parts/E6.prt", BatchElectrode("M100-E6"));
                string e7 = run.File("parts/E7.prt", BatchElectrode("M100-E7"));
                // Each scheme page (E5, E7, E6): analyse, Auto, the two operations the part has no
                // room for deleted, rough and finish ticked with their gaps, post ticked; E7's
                // sends its output too.
                string page = "[ElectrodeProgramDialogV2]\nbuttonAnalyze = 1\nbuttonAuto = 1\n"
                    + "treeProgram = TextEngraving/Planar Text\nbuttonDelete = 1\ntreeProgram = Datum/Planar Base3D\nbuttonDelete = 1\n"
                    + "useRough = yes\nRoughGap = 0.2\nuseFine = yes\nFinishGap = 0.1\nenumProcessingMethod = Negative Tool Z\ntogglePost = 1\n";
                run.Answers(page + page + "toggleUpload = 1\n" + page);
                Task files = Desktop.ChooseFiles("^Open$", e6, e7);
                string click = "' mousemove --window %1 20 10 click 1";
                string editScheme = "search --onlyvisible --name '^" + Text("ValvaNia.CAM.ElectrodeProgramRes", "BatchEditScheme") + click;
                // The window hides while the scheme page is open and shows again when it closes.
                string schemeClosed = "search --sync --onlyvisible --name '^" + Text("ValvaNia.CAM.ElectrodeProgramRes", "BatchEditScheme") + "$'";
                string generate = "search --onlyvisible --name '^" + Text("ValvaNia.CAM.ElectrodeProgramRes", "BatchGenerate") + click;
                using (Process user = User(run, Text("ValvaNia.CAM.ElectrodeProgramRes", "BatchProgramTitle"),
                    "search --onlyvisible --name 'parts/E5.prt$'", editScheme, "sleep 5", schemeClosed,
                    "search --onlyvisible --name '^" + Text("ValvaNia.CAM.ElectrodeProgramRes", "BatchAddElectrodes") + click,
                    "search --sync --onlyvisible --name 'parts/E7.prt$'", editScheme, "sleep 5", schemeClosed,
                    // E6 has no scheme yet: Generate stops at it.
                    generate, "sleep 5",
                    "mousemove --window $w 200 45 click 1", "search --sync --onlyvisible --name 'parts/E6.prt$'", editScheme, "sleep 5", schemeClosed,
                    generate, "sleep 20",
                    "search --onlyvisible --name '^" + Text("ValvaNia.CAM.ElectrodeProgramRes", "BatchPostProcess") + click,
                    // Once posted, the button offers a retry of the rows left to post.
                    "search --sync --onlyvisible --name '^" + Text("ValvaNia.CAM.ElectrodeProgramRes", "BatchRetryPost") + "$'",
                    "search --onlyvisible --name '^" + Text("ValvaNia.CAM.ElectrodeProgramRes", "BatchClose") + click))
                {
                    string output = run.Run(part, "Mt_Batch_Lanrelor_Program", "save");
                    user.WaitForExit(10000);
                    files.Wait(10000);
                    Assert.Contains("Mt_Batch_Lanrelor_Program returned Continue", output);
                    Assert.Equal(0, user.ExitCode);
                    // The first Generate: E6's row fails with the job's own message, nothing is made.
                    Assert.Contains("E6 | Failed | Not saved | " + Text("ValvaNia.CAM.ElectrodeProgramRes", "BatchSchemeRequired"), output);
                    // The second: each row made and saved.
                    foreach (string id in new[] { "E5", "E6", "E7" }) Assert.Contains(id + " | Completed | Saved", output);
                    // Post Process: each row's NC programs, kept in its program bill beside the part
                    // (E5, E6) or sent with it to the server (E7).
                    Assert.Contains(string.Format(Text("ValvaNia.CAM.ElectrodeProgramRes", "BatchPostSummary"), 3, 3, 0, 0), output);
                    foreach (string id in new[] { "M100-E5", "M100-E6" })
                    {
                        var bill = ValvaNia.ElectrodeInfo.LocalFileManager.ReadDataFormFile<DormeTia.Server.ProgramBillPacket>(
                            Path.Combine(run.Root, "parts", "NcProgram", id, id + ".ncd")).ProgramBills.Single();
                        string[] programs = bill.ProgramRows.SelectMany(r => r.MachinePrograms).Select(p => p.File.FileName).ToArray();
                        Assert.Contains(id + "-R1.nc", programs);
                        Assert.Contains(id + "-F1.nc", programs);
                    }
                    string bills = run.Read("server/data/Nc_ProgramBill.json");
                    Assert.Contains("\"ResId\": \"M100-E7\"", bills);
                    Assert.DoesNotContain("M100-E5", bills);
                    Assert.NotEmpty(Directory.GetFiles(Path.Combine(run.Root, "server", "data", "Files"), "M100-E7-R1.nc", SearchOption.AllDirectories));
                }
            }
        }
    }
}
