using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The electrode information, check, export and drawing jobs, run as a user runs them (JobRun:
    /// ./start.sh ROOT parts/M100.prt ACTION ...) on a mould part with a steel body and two
    /// electrodes written by hand, and the follow-up chain (EnableFunctionChain) that runs a
    /// configured job after another.
    /// </summary>
    public class ElectrodeInfoJobsTests
    {
        /// <summary>
        /// The mould part M100: a steel body with a pocket under each electrode, and electrodes
        /// E1 and E2 carrying every electrode attribute as the electrode base job writes them, with
        /// their base top (ZDirPlan), datum plane (DatumPlan), datum side (DatumFace) and shape
        /// face. Extra text goes at the end (sheets, more bodies).
        /// </summary>
        private static string MouldPart(string extra = "")
        {
            var text = new StringBuilder("nxpart\nattribute string Mould_ID = M100\n");
            text.Append("body STEEL\n  layer 1\n  box -100 -80 -50 100 80 0\n  attribute string Materials = P20\n");
            text.Append(Face("TOP", 1, "0 0 0", "0 0 1", "-100 -80 0 100 80 0"));
            text.Append(Face("POCKET1", 1, "0 0 -5", "0 0 1", "-20 -10 -5 20 10 -5"));
            text.Append(Face("POCKET2", 1, "40 0 -5", "0 0 1", "30 -10 -5 50 10 -5"));
            text.Append(Electrode("E1", -20, 20, 40)).Append(Electrode("E2", 30, 50, 30));
            return text.Append(extra).ToString();
        }

        private static string Face(string name, int layer, string point, string normal, string box, string attribute = null)
        {
            return "  face " + name + "\n    layer " + layer + "\n    type planar\n    point " + point + "\n    normal " + normal + "\n    box " + box + "\n"
                + (attribute == null ? "" : "    attribute integer " + attribute + " = 1\n");
        }

        internal static string Electrode(string name, int x0, int x1, int top)
        {
            var values = new System.Collections.Generic.Dictionary<string, string>
            {
                { "Object_Type", "GeneralElectrode" }, { "Electorde_ID", "M100-" + name }, { "Mould_ID", "M100" }, { "Object_Name", name },
                { "Material_Spec", "45*25*50" }, { "Rough_Count", "1" }, { "Fine_Count", "1" }, { "Rough_Materials", "CU" }, { "Fine_Materials", "CU" },
                { "Rough_Gap", "0.15" }, { "Fine_Gap", "0.05" },
            };
            var text = new StringBuilder("body " + name + "\n  layer 10\n  box " + x0 + " -10 -5 " + x1 + " 10 " + top + "\n");
            foreach (PropertyInfo p in typeof(DormeTia.ElectrodeAttribute).GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                Type t = p.PropertyType;
                string type = t == typeof(string) || t.IsEnum ? "string" : t == typeof(int) ? "integer" : t == typeof(double) ? "real" : t == typeof(bool) ? "boolean" : null;
                if (type == null) continue;
                string value;
                if (!values.TryGetValue(p.Name, out value)) value = t == typeof(string) ? "" : t == typeof(bool) ? "false" : t.IsEnum ? Enum.GetNames(t)[0] : "0";
                text.Append("  attribute " + type + " " + p.Name + " = " + value + "\n");
            }
            double cx = (x0 + x1) / 2.0;
            text.Append(Face(name + "_BASE_TOP", 10, cx + " 0 " + top, "0 0 1", x0 + " -10 " + top + " " + x1 + " 10 " + top, "ZDirPlan"));
            text.Append(Face(name + "_DATUM", 10, cx + " 0 " + (top - 10), "0 0 -1", x0 + " -10 " + (top - 10) + " " + x1 + " 10 " + (top - 10), "DatumPlan"));
            text.Append(Face(name + "_SIDE", 10, cx + " -10 " + (top - 5), "0 -1 0", x0 + " -10 " + (top - 10) + " " + x1 + " -10 " + top, "DatumFace"));
            text.Append(Face(name + "_BOTTOM", 10, cx + " 0 -5", "0 0 -1", x0 + " -10 -5 " + x1 + " 10 -5"));
            return text.ToString();
        }

        /// <summary>Probe styli (layer 210), as the stylus template holds them: a main Z stylus and -Z and -Y ones.</summary>
        private static string Styli()
        {
            var text = new StringBuilder();
            foreach (var s in new[] { new[] { "Z", "Z", "1" }, new[] { "NZ", "-Z", "-1" }, new[] { "NY", "-Y", "0" } })
            {
                text.Append("body STYLUS_" + s[0] + "\n  layer 210\n  box -1 -1 -1 1 1 1\n  attribute string Check_Head_Name = H1\n")
                    .Append("  attribute string Use_Direction = " + s[1] + "\n  attribute real Check_Pin_Radius = 1\n  attribute real Check_Pin_K = " + s[2] + "\n")
                    .Append("  face BALL_" + s[0] + "\n    type spherical\n    point 0 0 0\n    radius 1\n    box -1 -1 -1 1 1 1\n    attribute integer PinSphere = 1\n");
            }
            return text.ToString();
        }

        private const string ExportAnswers = "[ExportDialog]\ntoggle3D = yes\ntoggleUpload = yes\n";

        /// <summary>Files under ROOT/server/data/Files (what the server replacement was sent), by name.</summary>
        private static string[] ServerFiles(JobRun run)
        {
            string files = Path.Combine(run.Root, "server", "data", "Files");
            return Directory.Exists(files) ? Directory.GetFiles(files, "*", SearchOption.AllDirectories).Select(Path.GetFileName).ToArray() : new string[0];
        }

        /// <summary>
        /// What the user does in a window the job leaves open (xdotool on the run's display): once
        /// the window titled title is shown and laid out (its tree of windows, places and sizes,
        /// the same for a second), a click at (x, y) in it unless x is negative, then, after the
        /// job had time to act, the window is closed (asked again while the job still works and
        /// refuses) and the run goes on.
        /// </summary>
        private static Task InWindow(string title, int x = -1, int y = -1)
        {
            return Task.Run(() =>
            {
                string search = "search --onlyvisible --name \"^" + title + "$\"";
                string id = Desktop.Xdotool(search.Replace("search", "search --sync")).Split('\n')[0].Trim();
                if (id.Length == 0) return;
                string tree = null, last;
                do { last = tree; System.Threading.Thread.Sleep(1000); tree = Desktop.Run("xwininfo", "-tree -id " + id); } while (tree != last);
                if (x >= 0) Desktop.Xdotool("mousemove --window " + id + " " + x + " " + y + " click 1");
                System.Threading.Thread.Sleep(10000);
                for (int i = 0; i < 40 && Desktop.Xdotool(search).Contains(id); i++)
                {
                    Desktop.Xdotool("windowclose " + id);
                    System.Threading.Thread.Sleep(2000);
                }
            });
        }

        [Fact]
        public void ContactSurfaceAnalyze_FindsEachElectrodesContact_NoneOnceMatrixCheckMovesOneAway()
        {
            using (var run = new JobRun())
            {
                string part = run.File("parts/M100.prt", MouldPart());
                run.Answers("[ElectrodeContactSurfaceAnalysisDialog]\nenumAnalysisType = 0\n"
                    + "[Pick]\nobjects = E2\n[ElectrodeMatrixCheckDialog]\nenumChangeCategory = 1\ndoubleDistance = 200\nenumDirection = 1\n"
                    + "[ElectrodeContactSurfaceAnalysisDialog]\nenumAnalysisType = 0\n");
                string output = run.Run(part, "Mt_Electrode_Contact_Surface_Analyze", "Mt_Electrode_Matrix_Check", "Mt_Electrode_Contact_Surface_Analyze");
                int moved = output.IndexOf("Mt_Electrode_Matrix_Check returned", StringComparison.Ordinal);

                Assert.True(moved > 0, output);
                Assert.Contains("contact surfaces of 2 electrodes", output.Substring(0, moved));
                Assert.DoesNotContain("has no contact", output.Substring(0, moved));
                Assert.Contains("[Pick] Please select a solid body: E2 (1 taken)", output);
                Assert.Contains("Electrode M100-E2 has no contact with the part", output.Substring(moved));
                Assert.DoesNotContain("M100-E1 has no contact", output);
            }
        }

        [Fact]
        public void MatrixCheck_MoveByZero_KeepsTheElectrode()
        {
            using (var run = new JobRun())
            {
                string part = run.File("parts/M100.prt", MouldPart());
                run.Answers("[Pick]\nobjects = E2\n[ElectrodeMatrixCheckDialog]\nenumChangeCategory = 1\ndoubleDistance = 0\n");
                string output = run.Run(part, "Mt_Electrode_Matrix_Check", "save");

                Assert.Contains("[Pick] Please select a solid body: E2 (1 taken)", output);
                Assert.Contains("body E2", run.Read("parts/M100.prt"));
            }
        }

        [Fact]
        public void Export_WritesEachElectrodePartWithItsFaces_AndUploadsItsFiles()
        {
            using (var run = new JobRun())
            {
                string part = run.File("parts/M100.prt", MouldPart());
                run.Answers(ExportAnswers);
                string output = run.Run(part, "Mt_Electrode_Export");

                foreach (string e in new[] { "E1", "E2" })
                {
                    string exported = run.Read("parts/M100/Part/M100-" + e + ".prt");
                    Assert.True(exported != null, output);
                    Assert.Contains("[Pritarix] Electorde_ID = M100-" + e, exported);
                    Assert.Contains("face " + e + "_DATUM", exported);
                    Assert.Contains("M100-" + e + ".JT", ServerFiles(run));
                    Assert.Contains("M100-" + e + ".prt", ServerFiles(run));
                }
            }
        }

        /// <summary>Export with the JMML files split by material: E1's rough and fine of copper, semi
        /// of graphite; E2's fine of copper-tungsten. The semi stage gets a graphite file of its own;
        /// E1's copper file keeps rough and fine, E2's each stage in its material's file.</summary>
        [Fact]
        public void Export_JmmlSplitByMaterial_WritesTheSemiStageToItsOwnMaterialsFile()
        {
            using (var run = new JobRun())
            {
                string text = MouldPart().Replace("Semi_Finish_Count = 0", "Semi_Finish_Count = 1").Replace("Semi_Finish_Materials = \n", "Semi_Finish_Materials = GR\n");
                int e2 = text.IndexOf("body E2", StringComparison.Ordinal);
                string part = run.File("parts/M100.prt", text.Substring(0, e2) + text.Substring(e2).Replace("Fine_Materials = CU", "Fine_Materials = CUW"));
                // The settings as the label designer saves them, with the JMML output split by material.
                run.Answers("[LabelPositionDesignerDialog]\n");
                run.Run(part, "Mt_Label_Position_Designer");
                run.File("application/Config.xml", run.Read("application/Config.xml")
                    .Replace("<OutPropertyToJmml>false", "<OutPropertyToJmml>true").Replace("<JmmlSplitMatrial>false", "<JmmlSplitMatrial>true"));
                run.Answers(ExportAnswers);
                string output = run.Run(part, "Mt_Electrode_Export");

                string copper = run.Read("parts/M100/Part/jmml/CUM100-E1.jmml"), graphite = run.Read("parts/M100/Part/jmml/GRM100-E1.jmml");
                Assert.True(copper != null && graphite != null, output);
                Assert.Contains("ELECTRODE_RSF=1,0.15,0,0,1,0.05", copper);
                Assert.Contains("ELECTRODE_MATERIAL=CU", copper);
                Assert.Contains("ELECTRODE_RSF=0,0,1,0,0,0", graphite);
                Assert.Contains("ELECTRODE_MATERIAL=GR", graphite);
                Assert.Contains("ELECTRODE_RSF=1,0.15,0,0,0,0", run.Read("parts/M100/Part/jmml/CUM100-E2.jmml"));
                Assert.Contains("ELECTRODE_MATERIAL=GR", run.Read("parts/M100/Part/jmml/GRM100-E2.jmml") ?? output);
                Assert.Contains("ELECTRODE_RSF=0,0,0,0,1,0.05", run.Read("parts/M100/Part/jmml/CUWM100-E2.jmml"));
            }
        }

        [Fact]
        public void EditElectrodeInformation_NewMouldIdIsWhatExportWrites_DeletedLocalDataIsGone()
        {
            using (var run = new JobRun())
            {
                string part = run.File("parts/M100.prt", MouldPart());
                run.Answers("[EditElectrodeInformationDialog]\ntree_control0 = M100-E2\ntoggleOnlyMouldID = yes\nstringMouldID = M200\nbuttonMtApply = 1\n"
                    + "[ExportDialog]\ntoggle3D = yes\n");
                string output = run.Run(part, "Mt_Edit_Electrode_Information", "Mt_Electrode_Export");

                Assert.Contains("[Pritarix] Mould_ID = M200", run.Read("parts/M100/Part/M100-E2.prt") ?? output);
                Assert.Contains("[Pritarix] Mould_ID = M100", run.Read("parts/M100/Part/M100-E1.prt"));

                // Then E1's local data is deleted: the files export wrote for it go, E2's stay.
                run.Answers("[EditElectrodeInformationDialog]\ntree_control0 = M100-E1\nbuttonDelete = 1\n[FileDataDialog]\ntoggleDeleteServerData = no\ntoggleDeleteLocalData = yes\n");
                output = run.Run(part, "Mt_Edit_Electrode_Information");
                Assert.True(Directory.GetFiles(Path.Combine(run.Root, "parts", "M100"), "M100-E1*", SearchOption.AllDirectories).Length == 0, output);
                Assert.NotNull(run.Read("parts/M100/Part/M100-E2.prt"));
            }
        }

        /// <summary>Two electrodes selected together and applied: each one's own bodies take its
        /// new attributes.</summary>
        [Fact]
        public void EditElectrodeInformation_TwoSelected_WritesEachElectrodesBodies()
        {
            using (var run = new JobRun())
            {
                string part = run.File("parts/M100.prt", MouldPart());
                run.Answers("[EditElectrodeInformationDialog]\ntree_control0 = M100-E1\ntree_control0 = +M100-E2\ntoggleOnlyMouldID = yes\nstringMouldID = M200\nbuttonMtApply = 1\n");
                string output = run.Run(part, "Mt_Edit_Electrode_Information", "save");

                string[] bodies = run.Read("parts/M100.prt").Split(new[] { "\nbody " }, StringSplitOptions.None);
                foreach (string e in new[] { "E1", "E2" })
                {
                    string body = bodies.Single(b => b.Contains("Electorde_ID = M100-" + e + "\n"));
                    Assert.True(body.Contains("Mould_ID = M200"), output + body);
                }
            }
        }

        /// <summary>An electrode's local data deleted with the NC program folder setting left empty:
        /// the user's own folder named after the electrode, beside the part, stays.</summary>
        [Fact]
        public void EditElectrodeInformation_DeleteLocalDataWithoutNcFolder_KeepsTheUsersFolderNamedAfterTheElectrode()
        {
            using (var run = new JobRun())
            {
                string part = run.File("parts/M100.prt", MouldPart());
                // The settings as the label designer saves them, with the NC folder emptied.
                run.Answers("[LabelPositionDesignerDialog]\n");
                run.Run(part, "Mt_Label_Position_Designer");
                run.File("application/Config.xml", run.Read("application/Config.xml")
                    .Replace("<ElectrodeExportNcProgramFolder>NcProgram</ElectrodeExportNcProgramFolder>", "<ElectrodeExportNcProgramFolder />"));
                run.File("parts/M100-E1/notes.txt", "the user's notes");
                run.Answers("[EditElectrodeInformationDialog]\ntree_control0 = M100-E1\nbuttonDelete = 1\n[FileDataDialog]\ntoggleDeleteServerData = no\ntoggleDeleteLocalData = yes\n");
                string output = run.Run(part, "Mt_Edit_Electrode_Information");

                Assert.True(File.Exists(Path.Combine(run.Root, "parts", "M100-E1", "notes.txt")), output);
            }
        }

        [Fact]
        public void OnlyUpdatePdf_WritesAndUploadsEachElectrodesSheet_AndSaysSoWithoutSheets()
        {
            using (var run = new JobRun())
            {
                string withSheets = run.File("parts/M100.prt", MouldPart("sheet M100-E1\n  size 210 297\nsheet M100-E2\n  size 210 297\n"));
                string without = run.File("parts/M300.prt", MouldPart());
                run.Answers("[ElectrodeOnlyUpdatePdfDialog]\n[ElectrodeOnlyUpdatePdfDialog]\n");
                string output = run.Run(withSheets, "Mt_Electrode_Only_Update_PDF", without, "Mt_Electrode_Only_Update_PDF");

                Assert.True(File.Exists(Path.Combine(run.Root, "parts", "M100", "Other", "M100-E1.pdf")), output);
                Assert.True(File.Exists(Path.Combine(run.Root, "parts", "M100", "Other", "M100-E2.pdf")));
                Assert.Contains("M100-E1.pdf", ServerFiles(run));
                Assert.Contains("M100-E2.pdf", ServerFiles(run));
                Assert.Contains("没有图纸可上传更新", output);
            }
        }

        [Fact]
        public void CheckData_OnAnExportedElectrodePart_NeedsStyli_ThenMakesItsPoints_AndUploadsThem()
        {
            using (var run = new JobRun())
            {
                string part = run.File("parts/M100.prt", MouldPart());
                run.Answers(ExportAnswers + "[ElectrodeCheckPointDialog]\n[ElectrodeCheckPointDialog]\ntoggleIsEDMMiddleZ = no\ntoggleUpload = yes\n");
                string electrode = Path.Combine(run.Root, "parts", "M100", "Part", "M100-E1.prt");
                string output = run.Run(part, "Mt_Electrode_Export", electrode, "Mt_Electrode_Check_Data");
                Assert.Contains("M100-E1No measuring needle", output);

                File.AppendAllText(electrode, Styli());
                run.File("server/data/Mk_MouldRes.json", "[{\"ResId\": \"M100-E1\", \"MouldId\": \"M100\"}]");
                output = run.Run(electrode, "Mt_Electrode_Check_Data");
                // The datum plane, datum side and shape points are made; the template's EDM
                // centring point at the datum base point meets the shape's box here, so the user
                // turns it off and ticks Upload: the saved points reach the server.
                Assert.DoesNotContain("No measuring needle", output);
                Assert.DoesNotContain("Can not find the datum", output);
                Assert.DoesNotContain("The shape surface has no points", output);
                Assert.Contains("EDM automatic centering", output);
                Assert.Contains("\"PoleId\": \"M100-E1\"", run.Read("server/data/El_CheckData.json") ?? output);
            }
        }

        /// <summary>Check_Data with Upload ticked for an electrode not on the server's list: the
        /// refused upload is shown to the user (a warning box, Error) and logged, not dropped.</summary>
        [Fact]
        public void CheckData_UploadRefusedByTheServer_IsShownToTheUser()
        {
            using (var run = new JobRun())
            {
                string part = run.File("parts/M100.prt", MouldPart());
                run.Answers(ExportAnswers + "[ElectrodeCheckPointDialog]\ntoggleIsEDMMiddleZ = no\ntoggleUpload = yes\n");
                string electrode = Path.Combine(run.Root, "parts", "M100", "Part", "M100-E1.prt");
                run.Run(part, "Mt_Electrode_Export");
                File.AppendAllText(electrode, Styli());
                bool shown = false;
                Task user = Task.Run(() =>
                {
                    shown = Desktop.Xdotool("search --sync --onlyvisible --name \"^Error$\"", 60000).Length > 0;
                    Desktop.Xdotool("search --onlyvisible --name \"^OK$\" mousemove --window %1 5 5 click 1");
                });
                string output = run.Run(electrode, "Mt_Electrode_Check_Data");
                user.Wait();
                Assert.True(shown, output);
                Assert.Contains("Measurement point upload failed", output);
            }
        }

        [Fact]
        public void LabelPositionDesigner_DeletedLabel_IsGoneFromTheSavedSettings_TheOthersReadBack()
        {
            using (var run = new JobRun())
            {
                string part = run.File("parts/M100.prt", MouldPart("sheet SHEET1\n  size 210 297\n"));
                run.Answers("[LabelPositionDesignerDialog]\n");
                run.Run(part, "Mt_Label_Position_Designer");
                string before = run.Read("application/Config.xml");
                run.Answers("[LabelPositionDesignerDialog]\ntree_control0 = Discharge remarks\nbuttonDelete = 1\nbuttonGenerate = 1\nbuttonReadBack = 1\n");
                run.Run(part, "Mt_Label_Position_Designer");
                string after = run.Read("application/Config.xml");

                Func<string, int> count = s => (s.Length - s.Replace("<DisplayText>Discharge remarks</DisplayText>", "").Length) / "<DisplayText>Discharge remarks</DisplayText>".Length;
                Assert.Equal(count(before) - 1, count(after));
                // Read back from the preview notes: each other label keeps its place and style.
                Func<string, string> labels = s => Regex.Match(s, "<Name>A4_EDM</Name>.*?</ViewLabels>", RegexOptions.Singleline).Value;
                Assert.Equal(Regex.Replace(labels(before), "<ViewLable>(?:(?!</ViewLable>).)*<Name>EDM_Remarks</Name>.*?</ViewLable>\\s*", "", RegexOptions.Singleline), labels(after));
            }
        }

        /// <summary>
        /// Electrode_List: the explorer window lists each electrode of the open part, and its Export
        /// Part, clicked twice, writes each electrode's part beside the mould's both times.
        /// </summary>
        [Fact]
        public void ElectrodeList_ListsEachElectrodeOfThePart()
        {
            using (var run = new JobRun())
            {
                run.File("parts/M100.prt", MouldPart());
                run.Run();
                SettingsJobsTests.InHost(run, () =>
                {
                    NXOpen.PartLoadStatus status;
                    // The user opens ROOT/parts/M100.prt (the host's folder is above the add-in's).
                    NXOpen.Session.GetSession().Parts.OpenDisplay(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "parts", "M100.prt"), out status);
                    MtImsV2.MainClass.Mt_Electrode_List(null);
                    var explorer = System.Windows.Forms.Application.OpenForms.OfType<ValvaNia.ElectrodeInfo.ElectrodeExplorerForm>().Single();
                    string[] listed = SettingsJobsTests.Controls(explorer).OfType<System.Windows.Forms.ListView>()
                        .SelectMany(v => v.Items.Cast<System.Windows.Forms.ListViewItem>()).Select(i => i.Text).ToArray();
                    // Export Part twice in the window, overwriting: each time the mould is made the display part again.
                    var exportPart = SettingsJobsTests.Controls(explorer).OfType<System.Windows.Forms.ToolStrip>().SelectMany(t => t.Items.Cast<System.Windows.Forms.ToolStripItem>()).Single(i => i.Name == "tsExportPart");
                    for (int n = 0; n < 2; n++)
                        SettingsJobsTests.WhileShown<ValvaNia.ElectrodeInfo.OperationSelectionForm>(form =>
                        {
                            SettingsJobsTests.Controls(form).OfType<System.Windows.Forms.CheckBox>().Single(c => c.Name == "cbOverwrite").Checked = true;
                            SettingsJobsTests.Controls(form).OfType<System.Windows.Forms.Button>().Single(c => c.Name == "ctOK").PerformClick();
                        }, exportPart.PerformClick);
                    explorer.Close();
                    Assert.Contains("M100-E1", listed);
                    Assert.Contains("M100-E2", listed);
                    Assert.Equal("M100", NXOpen.Session.GetSession().Parts.Display.Leaf);
                });
                Assert.Contains("face E2_DATUM", run.Read("parts/M100/Part/M100-E2.prt"));
                Assert.False(Directory.Exists(Path.Combine(run.Root, "parts", "M100", "Part", "M100-E1")));
            }
        }

        [Fact]
        public void ElectrodeMaterial_UploadClicked_StoresTheBillAndABarcodePerElectrode()
        {
            using (var run = new JobRun())
            {
                string part = run.File("parts/M100.prt", MouldPart());
                Task click = InWindow("Electrode Material List", 211, 21);
                run.Run(part, "Mt_Electrode_Material");
                click.Wait();

                string demand = run.Read("server/data/PoleDemand.json"), poles = run.Read("server/data/El_PoleInfo.json");
                Assert.Contains("\"ResId\": \"M100-E1\"", demand);
                Assert.Contains("\"ResId\": \"M100-E2\"", demand);
                Assert.Contains("-M100-E1-", poles);
                Assert.Contains("-M100-E2-", poles);
                // The bill saved beside the part keeps its demand date.
                string bill = Directory.GetFiles(Path.Combine(run.Root, "parts"), "*.mat", SearchOption.AllDirectories).Single();
                Assert.NotNull(DormeTia.SerializerHelper.SecureDeserializeFromFile<DormeTia.Server.ElectrodeMaterialBill>(bill).DemandDate);
            }
        }

        [Fact]
        public void BatchPostProcess_PostProcessClicked_ReportsElectrodesWithoutPrograms()
        {
            using (var run = new JobRun())
            {
                string part = run.File("parts/M100.prt", MouldPart());
                run.Answers(ExportAnswers);
                Task click = InWindow("Post Process", 125, 10);
                string output = run.Run(part, "Mt_Electrode_Export", "Mt_Batch_Post_Process");
                click.Wait();

                Assert.Contains("电极未编程，无法生成程单", output);
            }
        }

        [Fact]
        public void BatchCheckPoint_CheckPointClicked_SavesEachElectrodesPointsWithItsPart()
        {
            using (var run = new JobRun())
            {
                string part = run.File("parts/M100.prt", MouldPart());
                run.File("application/ElectrodeCheckPin.prt", "nxpart\n" + Styli());
                run.Answers(ExportAnswers + "[ElectrodeCheckPointDialog]\ntoggleIsEDMMiddleZ = no\n[ElectrodeCheckPointDialog]\ntoggleIsEDMMiddleZ = no\n");
                Task click = InWindow("Check Point", 137, 11);
                string output = run.Run(part, "Mt_Electrode_Export", "Mt_Batch_Check_Point", "save");
                click.Wait();

                Assert.True(File.Exists(Path.Combine(run.Root, "parts", "M100", "Part", "CheckPoint", "M100-E1.cpt")), output);
                Assert.True(File.Exists(Path.Combine(run.Root, "parts", "M100", "Part", "CheckPoint", "M100-E2.cpt")));
                Assert.False(Directory.Exists(Path.Combine(run.Root, "parts", "CheckPoint")));
                Assert.DoesNotContain("STYLUS", run.Read("parts/M100.prt"));
            }
        }

        /// <summary>
        /// A scanned barcode whose electrode has check points and results on the server: the
        /// report looks for the measured part under the read-only path (not set by default) and
        /// says in its prompt that the drawing file does not exist.
        /// </summary>
        [Fact]
        public void BatchMeasurementResult_ScannedBarcode_PromptsForTheMeasuredPartFile()
        {
            using (var run = new JobRun())
            {
                string part = run.File("parts/M100.prt", MouldPart());
                Task click = InWindow("Electrode Material List", 211, 21);
                run.Run(part, "Mt_Electrode_Material");
                click.Wait();
                string barcode = System.Text.RegularExpressions.Regex.Match(run.Read("server/data/El_PoleInfo.json"), "\"BarcodeId\": \"([^\"]*-M100-E1-F)\"").Groups[1].Value;
                run.File("server/data/El_CheckData.json", "[{\"PoleId\": \"M100-E1\", \"CheckType\": \"A\", \"PointId\": 1, \"Z\": -5}]");
                run.File("server/data/El_CheckResult.json", "[{\"BarcodeId\": \"" + barcode + "\", \"PoleId\": \"M100-E1\", \"CheckType\": \"A\", \"PointId\": 1, \"Z\": -5.01}]");

                bool prompt = false;
                Task user = Task.Run(() =>
                {
                    Desktop.Xdotool("search --sync --onlyvisible --name \"^Measurement Result$\" sleep 3 mousemove --window %1 814 65 click 1 sleep 1 type " + barcode);
                    Desktop.Xdotool("search --onlyvisible --name \"^Measurement Result$\" mousemove --window %1 949 65 click 1");
                    prompt = Desktop.Xdotool("search --sync --onlyvisible --name \"^Prompt$\"", 30000).Length > 0;
                    Desktop.Xdotool("search --onlyvisible --name \"^OK$\" mousemove --window %1 5 5 click 1 sleep 2");
                    Desktop.Xdotool("search --onlyvisible --name \"^Measurement Result$\" windowclose %1");
                });
                string output = run.Run(part, "Mt_Batch_Measurement_Result");
                user.Wait();

                Assert.NotEqual("", barcode);
                Assert.True(prompt, output);
                Assert.DoesNotContain("ArgumentNullException", output);
            }
        }

        /// <summary>
        /// The follow-up chain: off by default; with EnableFunctionChain on, the job set as
        /// NextAfterContactSurfaceAnalyze (here Mt_Batch_Post_Process, whose window the user then
        /// closes) runs after the contact analysis. The settings are those the label designer
        /// saves, edited as the settings window edits them.
        /// </summary>
        [Fact]
        public void FunctionChain_RunsTheConfiguredFollowUp_OnlyWhenEnabled()
        {
            using (var run = new JobRun())
            {
                string part = run.File("parts/M100.prt", MouldPart());
                run.Answers("[LabelPositionDesignerDialog]\n[ElectrodeContactSurfaceAnalysisDialog]\nenumAnalysisType = 0\n");
                string output = run.Run(part, "Mt_Label_Position_Designer", "Mt_Electrode_Contact_Surface_Analyze");
                Assert.Contains("Mt_Electrode_Contact_Surface_Analyze returned Continue", output);
                Assert.DoesNotContain("批量后处理入口", run.Read("startup/bug.log") ?? "");

                string config = run.Read("application/Config.xml")
                    .Replace("<EnableFunctionChain>false</EnableFunctionChain>", "<EnableFunctionChain>true</EnableFunctionChain>")
                    .Replace("<NextAfterContactSurfaceAnalyze>None</NextAfterContactSurfaceAnalyze>", "<NextAfterContactSurfaceAnalyze>Mt_Batch_Post_Process</NextAfterContactSurfaceAnalyze>");
                run.File("application/Config.xml", config);
                run.Answers("[ElectrodeContactSurfaceAnalysisDialog]\nenumAnalysisType = 0\n");
                Task close = InWindow("Post Process");
                output = run.Run(part, "Mt_Electrode_Contact_Surface_Analyze");
                close.Wait();

                Assert.DoesNotContain("KeyNotFoundException", output);
                Assert.Contains("批量后处理：准备打开窗口", run.Read("startup/bug.log"));
            }
        }
    }
}
