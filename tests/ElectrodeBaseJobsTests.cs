using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NXOpen;
using ValvaNia.ElectrodeBase;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The electrode base and design jobs, each run as a user runs it: ./start.sh's way
    /// (JobRun) on a mould part written by hand and the user's answers, the part saved with the
    /// host's 'save' (File > Save) and read back. Where a job stops at WPF (the standard-stock
    /// prompt PubTools.MessageShow), its entry class is run in this process past that call.
    /// </summary>
    public class ElectrodeBaseJobsTests
    {
        /// <summary>A mould part: a steel body, a clamp on layer 12 and two electrodes on layers 10
        /// and 11. E1 has a side face, its top face and a datum face (FaceB) under its base.</summary>
        private const string MouldPart = @"nxpart
attribute string MouldId = M100
body STEEL
  layer 1
  box -100 -80 -50 100 80 0
  face TOP
    type planar
    point 0 0 0
    normal 0 0 1
    box -100 -80 0 100 80 0
body CLAMP
  layer 12
  box 70 60 -50 90 80 0
body E1
  layer 10
  box -20 -10 -5 20 10 40
  attribute string Object_Type = GeneralElectrode
  attribute string Electorde_ID = M100-E1
  attribute real Rough_Gap = 0.15
  attribute integer Rough_Count = 1
  face E1_SIDE
    type planar
    point 0 -10 20
    normal 0 -1 0
    box -20 -10 -5 20 -10 40
  face E1_TOP
    type planar
    point 0 0 40
    normal 0 0 1
    box -20 -10 40 20 10 40
  face E1_DATUM
    type planar
    point 0 0 30
    normal 0 0 -1
    box -20 -10 30 20 10 30
    attribute string FaceB = 1
body E2
  layer 11
  box 30 -10 -5 50 10 30
  attribute string Object_Type = GeneralElectrode
  attribute string Electorde_ID = M100-E2
  face E2_TOP
    type planar
    point 40 0 30
    normal 0 0 1
    box 30 -10 30 50 10 30
  face E2_TIP
    type planar
    point 40 0 -5
    normal 0 0 -1
    box 39.5 -0.5 -5 40.5 0.5 -5
";

        /// <summary>An electrode made by another program (its attributes in that program's layout:
        /// ELE_*, the base faces marked QUICK_BASE_FACE_TYPE), in front of a steel body.</summary>
        private const string OtherElectrodePart = @"nxpart
attribute string MouldId = M100
body STEEL
  layer 1
  box -100 -80 -50 100 80 0
body E1
  layer 10
  box -25 -15 -5 25 15 40
  attribute string ATTR_NAME_MARK = ELECTRODE
  attribute string ELE_BLANK_SIZE = 55*35*50
  attribute string ELE_MATERIAL = CU
  attribute string ELE_R_COUNT = 1
  attribute string ELE_R_SG = 0.2
  attribute string ELE_F_COUNT = 1
  attribute string ELE_F_SG = 0.1
  attribute string ELE_CHAMFER_QUA = 1
  face E1_HEAD
    type planar
    point 0 0 -5
    normal 0 0 -1
    box -20 -10 -5 20 10 -5
  face E1_BASE_BOTTOM
    type planar
    point 0 0 30
    normal 0 0 -1
    box -25 -15 30 25 15 30
    attribute string QUICK_BASE_FACE_TYPE = BASE_TOP
  face E1_BASE_LEFT
    type planar
    point -25 0 35
    normal -1 0 0
    box -25 -15 30 -25 15 40
    attribute string QUICK_BASE_FACE_TYPE = BASE_SIDE
  face E1_BASE_FRONT
    type planar
    point 0 -15 35
    normal 0 -1 0
    box -25 -15 30 25 -15 40
    attribute string QUICK_BASE_FACE_TYPE = BASE_SIDE
  face E1_BACK
    type planar
    point 0 0 40
    normal 0 0 1
    box -25 -15 40 25 15 40
";

        /// <summary>The lines of body NAME in a saved part (up to the next body), or null.</summary>
        private static string Body(string part, string name)
        {
            int start = part.IndexOf("\nbody " + name + "\n", StringComparison.Ordinal);
            if (start < 0) return null;
            int end = part.IndexOf("\nbody ", start + 1, StringComparison.Ordinal);
            return end < 0 ? part.Substring(start) : part.Substring(start, end - start);
        }

        /// <summary>The lines of face NAME in a saved part (up to the next face or body), or null.</summary>
        private static string Face(string part, string name)
        {
            int start = part.IndexOf("\n  face " + name + "\n", StringComparison.Ordinal);
            if (start < 0) return null;
            int end = part.IndexOf("\n  face ", start + 1, StringComparison.Ordinal);
            int nextBody = part.IndexOf("\nbody ", start + 1, StringComparison.Ordinal);
            if (end < 0 || (nextBody >= 0 && nextBody < end)) end = nextBody;
            return end < 0 ? part.Substring(start) : part.Substring(start, end - start);
        }

        private static string RunOnMould(JobRun run, string answers, params string[] actions)
        {
            string part = run.File("parts/M100.prt", MouldPart);
            run.Answers(answers);
            string output = run.Run(new[] { part }.Concat(actions).Concat(new[] { "save" }).ToArray());
            Assert.DoesNotContain(" failed:", output);
            return output;
        }

        /// <summary>
        /// Mirror: the picked electrodes are mirrored in the plane x = 0; the steel picked with them
        /// is refused by the dialog's electrode filter. Each copy takes the next electrode number
        /// after the last one and the first empty layer from the one after the last electrode's
        /// (12 holds the clamp, so 13 and 14), with the source's attributes under its new ID.
        /// </summary>
        [Fact]
        public void MirrorElectrodeNamesNumbersAndLayersTheCopies()
        {
            using (var run = new JobRun())
            {
                RunOnMould(run, "[MirrorElectrodeDialog]\nselection0 = STEEL,E1,E2\nplane0 = 0,0,0; 1,0,0\n", "Mt_Mirror_Electrode");
                string part = run.Read("parts/M100.prt");
                string e3 = Body(part, "M100-E3"), e4 = Body(part, "M100-E4");
                Assert.NotNull(e3);
                Assert.NotNull(e4);
                Assert.Contains("  layer 13\n", e3);
                Assert.Contains("attribute string [Pritarix] Electorde_ID = M100-E3", e3);
                Assert.Contains("attribute string [Pritarix] Object_Type = GeneralElectrode", e3);
                Assert.Contains("attribute real [Pritarix] Rough_Gap = 0.15", e3);
                Assert.Contains("  layer 14\n", e4);
                Assert.Contains("box -50 -10 -5 -30 10 30", e4);
                Assert.Null(Body(part, "M100-E5"));
                Assert.Contains("attribute string Electorde_ID = M100-E1", Body(part, "E1"));
            }
        }

        /// <summary>
        /// Batch renumbering of picked electrodes: a start name that changes nothing is not taken
        /// (the dialog shows again); a new start name numbers the electrodes on from it, names and
        /// attributes both.
        /// </summary>
        [Fact]
        public void BatchModifyElectrodeNumberRenumbersFromTheStartName()
        {
            using (var run = new JobRun())
            {
                RunOnMould(run,
                    "[BatchModifyElectrodeNumberDialog]\nenumProcessType = 1\nselection0 = E1,E2\nstringName = M100-E1\n" +
                    "[BatchModifyElectrodeNumberDialog]\nenumProcessType = 1\nselection0 = E1,E2\nstringName = M100-E10\n",
                    "Mt_Batch_Modify_Electrode_Number");
                string part = run.Read("parts/M100.prt");
                Assert.Contains("attribute string [Pritarix] Electorde_ID = M100-E10", Body(part, "M100-E10"));
                Assert.Contains("attribute string [Pritarix] Electorde_ID = M100-E11", Body(part, "M100-E11"));
                Assert.Null(Body(part, "E1"));
            }
        }

        /// <summary>
        /// Batch renumbering from a start name ending in a separator and a 9 carries into a new
        /// digit (M100-9, M100-10), not back to M100-0.
        /// </summary>
        [Fact]
        public void BatchModifyElectrodeNumberCarriesPastASeparator()
        {
            using (var run = new JobRun())
            {
                RunOnMould(run, "[BatchModifyElectrodeNumberDialog]\nenumProcessType = 1\nselection0 = E1,E2\nstringName = M100-9\n",
                    "Mt_Batch_Modify_Electrode_Number");
                string part = run.Read("parts/M100.prt");
                Assert.Contains("attribute string [Pritarix] Electorde_ID = M100-9", Body(part, "M100-9"));
                Assert.Contains("attribute string [Pritarix] Electorde_ID = M100-10", Body(part, "M100-10"));
            }
        }

        /// <summary>
        /// Rename: an empty search text is refused ("Please enter search") and the dialog shows
        /// again; searching M100 and replacing it by M200 renames the part file and the electrodes.
        /// </summary>
        [Fact]
        public void ElectrodeRenameRenamesThePartAndItsElectrodes()
        {
            using (var run = new JobRun())
            {
                string output = RunOnMould(run,
                    "[ElectrodeRenameDialog]\nstringReplace = M200\n[ElectrodeRenameDialog]\nstringFind = M100\nstringReplace = M200\n",
                    "Mt_Electrode_Rename");
                // An empty search is refused: the dialog stays open for the next answers.
                Assert.Contains("ElectrodeRenameDialog: OK refused", output);
                Assert.Null(run.Read("parts/M100.prt"));
                string part = run.Read("parts/M200.prt");
                Assert.Contains("Electorde_ID = M200-E1", Body(part, "E1"));
                Assert.Contains("Electorde_ID = M200-E2", Body(part, "E2"));
            }
        }

        /// <summary>
        /// Combine: a single electrode picked combines nothing; two picked are united into the
        /// first, whose box grows over both.
        /// </summary>
        [Fact]
        public void CombinedElectrodeUnitesThePickedElectrodesIntoTheFirst()
        {
            using (var run = new JobRun())
            {
                RunOnMould(run, "[Pick]\nobjects = E2\n[Pick]\nobjects = E1,E2\n", "Mt_Combined_Electrode", "Mt_Combined_Electrode");
                string part = run.Read("parts/M100.prt");
                Assert.Null(Body(part, "E2"));
                Assert.Contains("box -20 -10 -5 50 10 40", Body(part, "E1"));
            }
        }

        /// <summary>
        /// EDM direction: a retract distance too short for the electrode to leave the steel is
        /// refused with the interference warning and the dialog shows again; 60 along -Z is kept
        /// with its remark.
        /// </summary>
        [Fact]
        public void EditElectrodeEDMDirectionKeepsARetractThatClearsTheSteel()
        {
            using (var run = new JobRun())
            {
                // E1's top is its base's top face (ZDirPlan), as the base job marks it: the
                // electrode's axes come from it.
                string part = run.File("parts/M100.prt", MouldPart.Replace("    box -20 -10 40 20 10 40\n", "    box -20 -10 40 20 10 40\n    attribute string ZDirPlan = 1\n"));
                run.Answers("[Selection]\nobjects = E1\n" +
                    "[EditElectrodeEDMDirectionDialog]\ntoggleSideDirectionEDM = yes\ndoubleSideDistance = 2\n" +
                    "[EditElectrodeEDMDirectionDialog]\ntoggleSideDirectionEDM = yes\ndoubleSideDistance = 60\n");
                string output = run.Run(part, "Mt_Edit_Electrode_EDM_Direction", "save");
                Assert.DoesNotContain(" failed:", output);
                Assert.Contains("interference", output);
                string e1 = Body(run.Read("parts/M100.prt"), "M100-E1");
                Assert.Contains("attribute string [Pritarix] Processing_Side_Direction = MinusZ", e1);
                Assert.Contains("attribute real [Pritarix] Processing_Retreat_Distance = 60", e1);
                Assert.Contains("attribute string [Pritarix] EDM_Retreat_DistanceRemark = EDM direction: -Z Retract distance: 60.00", e1);
            }
        }

        /// <summary>
        /// EDM direction confirmed without moving the fixture: the stored fixture offset stays.
        /// </summary>
        [Fact]
        public void EditElectrodeEDMDirectionKeepsTheStoredFixtureOffset()
        {
            using (var run = new JobRun())
            {
                string part = run.File("parts/M100.prt", MouldPart.Replace("    box -20 -10 40 20 10 40\n", "    box -20 -10 40 20 10 40\n    attribute string ZDirPlan = 1\n")
                    .Replace("  attribute real Rough_Gap = 0.15\n", "  attribute real Rough_Gap = 0.15\n  attribute real Fixture_Center_Offset_X = 5\n  attribute real Fixture_Center_Offset_Y = -3\n"));
                run.Answers("[Selection]\nobjects = E1\n[EditElectrodeEDMDirectionDialog]\ntoggleSideDirectionEDM = yes\ndoubleSideDistance = 60\n");
                run.Run(part, "Mt_Edit_Electrode_EDM_Direction", "save");
                string e1 = Body(run.Read("parts/M100.prt"), "M100-E1");
                Assert.Contains("attribute real [Pritarix] Fixture_Center_Offset_X = 5\n", e1);
                Assert.Contains("attribute real [Pritarix] Fixture_Center_Offset_Y = -3\n", e1);
            }
        }

        /// <summary>
        /// Delete base: E1's attributes and name go and its datum face (FaceB) is found and marked
        /// (colour 106) as the face the base is trimmed at; E2 has no datum face, so only its
        /// attributes go and the user is told the platform stays.
        /// </summary>
        [Fact]
        public void DeleteElectrodeBaseStripsTheElectrodesAndTrimsAtTheDatumFace()
        {
            using (var run = new JobRun())
            {
                string output = RunOnMould(run, "[Pick]\nobjects = E1,E2\n", "Mt_Delete_Electrode_Base");
                Assert.Contains("E2The electrode properties have been deleted The electrode datum plane was not found", output);
                Assert.DoesNotContain("E1The electrode properties", output);
                string part = run.Read("parts/M100.prt");
                Assert.DoesNotContain("Electorde_ID", part);
                Assert.DoesNotContain("Object_Type", part);
                Assert.Contains("    color 106\n", Face(part, "E1_DATUM") ?? "");
            }
        }

        /// <summary>
        /// Delete electrode property: the electrode's Object_Type (what makes it an electrode) and
        /// its faces' datum attributes go; the body and its other attributes stay.
        /// </summary>
        [Fact]
        public void DeleteElectrodePropertyTakesTheElectrodeMarksOff()
        {
            using (var run = new JobRun())
            {
                RunOnMould(run, "[Pick]\nobjects = E1\n", "Mt_Delete_Electrode_Property");
                string part = run.Read("parts/M100.prt");
                string e1 = Body(part, "E1");
                Assert.DoesNotContain("Object_Type", e1);
                Assert.DoesNotContain("FaceB", e1);
                Assert.Contains("Electorde_ID = M100-E1", e1);
                Assert.Contains("Object_Type = GeneralElectrode", Body(part, "E2"));
            }
        }

        /// <summary>
        /// Work positions: a steel pick is refused (not an electrode) and the job ends; on E1 two
        /// positions are added, the top face given to W1 and (W2 clicked in the list) the side face to W2.
        /// </summary>
        [Fact]
        public void MultiBodyWorkPositionMarksTheFacesOfEachPosition()
        {
            using (var run = new JobRun())
            {
                RunOnMould(run,
                    "[Pick]\nobjects = STEEL\n[Pick]\nobjects = E1\n" +
                    "[MultiBodyWorkpiecePosDialog]\nbuttonAdd = 1\nselectionFace = E1_TOP\nbuttonAdd = 1\ntree_control0 = W2\nselectionFace = E1_SIDE\n",
                    "Mt_Multi_Body_Work_Position", "Mt_Multi_Body_Work_Position");
                string part = run.Read("parts/M100.prt");
                Assert.Contains("attribute integer [Pritarix] WorkpiecePos = 1", Face(part, "E1_TOP"));
                Assert.Contains("attribute integer [Pritarix] WorkpiecePos = 2", Face(part, "E1_SIDE"));
                Assert.DoesNotContain("WorkpiecePos", Body(part, "STEEL"));
            }
        }

        /// <summary>
        /// Multi-body electrode: E1 becomes a multi-body electrode of two columns 60 apart
        /// (interference check off), its first work position 1.
        /// </summary>
        [Fact]
        public void MultiBodyElectrodeStoresTheArray()
        {
            using (var run = new JobRun())
            {
                RunOnMould(run,
                    "[Selection]\nobjects = E1\n[MultiBodyElectrodeDialog]\ntoggleInterfere = no\nenumElectrodeMulti = 2\nIntegerXCol = 2\nDoubleDXC = 60\n",
                    "Mt_Multi_Body_Electrode");
                string e1 = Body(run.Read("parts/M100.prt"), "E1");
                Assert.Contains("attribute string [Pritarix_Multi_Body] Object_Type = MultiBodiesElectrode", e1);
                Assert.Contains("attribute integer [Pritarix_Multi_Body] Matrix_Colunm = 2", e1);
                Assert.Contains("attribute real [Pritarix_Multi_Body] Matrix_DXC = 60", e1);
                Assert.Contains("attribute integer [Pritarix_Multi_Body] WorkpiecePosition = 1", e1);
            }
        }

        /// <summary>
        /// Quick carve on a face: the steel's face is refused (its body is no electrode), a 1 x 1
        /// face of E2 is too small for the text (the face's size is told, nothing is cut); on E1's
        /// top face the electrode number and its rough gap are cut in (the cut's faces marked with the
        /// text, the body Carve).
        /// Delete carve then removes those faces and the body's mark.
        /// </summary>
        [Fact]
        public void QuickCarveCutsTheElectrodeNumberAndDeleteCarveRemovesIt()
        {
            using (var run = new JobRun())
            {
                string output = RunOnMould(run, "[Pick]\nobjects = TOP\n[Pick]\nobjects = E2_TIP\n[Pick]\nobjects = E1_TOP\n",
                    "Mt_Quick_Carve_Characters", "Mt_Quick_Carve_Characters", "Mt_Quick_Carve_Characters");
                Assert.Contains("Cannot read the electrode attributes; please confirm the face belongs to an electrode", output);
                Assert.Contains("The face (1 x 1) is too small to carve the configured text.", output);
                Assert.DoesNotContain("Carve", Body(run.Read("parts/M100.prt"), "E2"));
                string e1 = Body(run.Read("parts/M100.prt"), "E1");
                Assert.Contains("  attribute integer [Pritarix] Carve = 1", e1);
                // Two lines of text (the number; the rough gap and count), each a cut of six faces.
                Assert.Equal(12, e1.Split('\n').Count(l => l.Trim() == "attribute string [Pritarix] Carve = M100-E1_0.15/1R"));

                run.Answers("[Pick]\nobjects = E1\n");
                output = run.Run(Path.Combine(run.Root, "parts/M100.prt"), "Mt_Delete_Carve_Characters", "save");
                Assert.DoesNotContain(" failed:", output);
                e1 = Body(run.Read("parts/M100.prt"), "E1");
                Assert.DoesNotContain("Carve", e1);
                Assert.Contains("  face E1_TOP\n", e1);
            }
        }

        /// <summary>
        /// Attributes to another program's layout: the steel picked with the electrodes is refused;
        /// both electrodes get the target layout (the chosen first target), e.g. 电极名称.
        /// </summary>
        [Fact]
        public void ToOtherWritesTheOtherProgramsAttributes()
        {
            using (var run = new JobRun())
            {
                string output = RunOnMould(run,
                    "[OtherElectrodeAttributeTypeDialog]\nenumEleProperty = 1\n[ElectrodeAttributeToOtherDialog]\nbuttonSelectOtherElectrode = 1\n[Pick]\nobjects = STEEL,E1,E2\n",
                    "Mt_To_Other");
                Assert.Contains("NUM:2", output);
                string part = run.Read("parts/M100.prt");
                Assert.Contains("attribute string 电极名称 = M100-E1", Body(part, "E1"));
                Assert.Contains("attribute string 电极名称 = M100-E2", Body(part, "E2"));
                Assert.DoesNotContain("电极名称", Body(part, "STEEL"));
            }
        }

        /// <summary>
        /// From another program: with the first type, the other program's electrode (its layout
        /// ELE_*, base faces marked) becomes this add-in's electrode: Object_Type, number, gaps.
        /// Run again with no attribute type chosen, the conversion is refused ("Please select the
        /// attribute type") until the user closes the dialog.
        /// </summary>
        [Fact]
        public void FromOtherMakesTheOtherProgramsElectrodeAnElectrode()
        {
            using (var run = new JobRun())
            {
                string part = run.File("parts/M100.prt", OtherElectrodePart);
                run.Answers(
                    "[OtherElectrodeAttributeTypeDialog]\nenumEleProperty = 1\n[Pick]\nobjects = E1\n[OtherElectrodeAttributeToLanrelorDialog]\n" +
                    "[OtherElectrodeAttributeTypeDialog]\nenumEleProperty = 0\n[Pick]\nobjects = E1\n[OtherElectrodeAttributeToLanrelorDialog]\n");
                string output = run.Run(part, "Mt_From_Other", "Mt_From_Other", "save");
                Assert.DoesNotContain(" failed:", output);
                Assert.Contains("Please select the attribute type", output);
                string e1 = Body(run.Read("parts/M100.prt"), "E1");
                Assert.Contains("attribute string [Pritarix] Object_Type = GeneralElectrode", e1);
                Assert.Contains("attribute string [Pritarix] Electorde_ID = E1", e1);
                Assert.Contains("attribute real [Pritarix] Rough_Gap = 0.2", e1);
                Assert.Contains("attribute real [Pritarix] Fine_Gap = 0.1", e1);
            }
        }

        /// <summary>Clicks Upload in each of the electrode material list windows as they show.</summary>
        private static Task UploadMaterialLists(int windows)
        {
            return Task.Run(() =>
            {
                string last = null;
                for (int i = 0; i < 180 && windows > 0; i++)
                {
                    Thread.Sleep(1000);
                    string window = Desktop.Xdotool("search --name '^Electrode Material List$'").Split('\n')[0].Trim();
                    if (window.Length == 0 || window == last) continue;
                    Thread.Sleep(2000);
                    // The tool strip's Upload button (Open, Save, Upload ...), in the window's own place.
                    Desktop.Xdotool("mousemove --window " + window + " 236 21 click 1");
                    last = window;
                    windows--;
                }
                // The last upload's progress window stays open at 100/100 (see the report): the user
                // closes it with its title bar's close button.
                for (int i = 0; i < 30; i++)
                {
                    Thread.Sleep(1000);
                    string progress = Desktop.Xdotool("search --name '^Uploading$'").Split('\n')[0].Trim();
                    if (progress.Length == 0) continue;
                    Desktop.Xdotool("mousemove --window " + progress + " 414 9 click 1");
                    return;
                }
            });
        }

        /// <summary>
        /// Attributes to another program's layout for part files: the two files chosen in the file
        /// dialog are opened, their electrodes converted to the configured target and the files
        /// saved.
        /// </summary>
        [Fact]
        public void ToOtherPrtFilesConvertsEachChosenFile()
        {
            using (var run = new JobRun())
            {
                string m100 = run.File("parts/M100.prt", MouldPart);
                string m101 = run.File("parts/M101.prt", MouldPart.Replace("M100", "M101"));
                Task typing = Desktop.ChooseFiles("^Open$", m100, m101);
                string output = run.Run("Mt_To_Other_Prt_Files");
                typing.Wait();
                Assert.Contains("Succeeded: 2", output);
                Assert.Contains("attribute string 电极名称 = M100-E2", Body(run.Read("parts/M100.prt"), "E2"));
                Assert.Contains("attribute string 电极名称 = M101-E1", Body(run.Read("parts/M101.prt"), "E1"));
            }
        }

        /// <summary>
        /// Fast non-standard: with the mould open, the two electrode part files chosen (electrodes
        /// of another program) are each made an electrode (quick-cam layout read, base datum faces
        /// as marked); each mould's material list is uploaded (the server keeps the pole demand),
        /// then every electrode part gets its number, gaps and mould and is saved.
        /// </summary>
        [Fact]
        public void FastNonStandardMakesEachChosenPartAnElectrodeAndUploadsItsMaterial()
        {
            using (var run = new JobRun())
            {
                string electrode = OtherElectrodePart.Replace("body STEEL\n  layer 1\n  box -100 -80 -50 100 80 0\n", "");
                string e1 = run.File("parts/E1.prt", electrode);
                string e2 = run.File("parts/E2.prt", electrode.Replace("body E1", "body E2").Replace("face E1_", "face E2_"));
                string mould = run.File("parts/M100.prt", MouldPart);
                Task user = Task.WhenAll(Desktop.ChooseFiles("^Open$", e1, e2), UploadMaterialLists(2));
                string output = run.Run(mould, "Mt_Fast_NonStandard");
                user.Wait();
                Assert.DoesNotContain(" failed:", output);
                string part1 = run.Read("parts/E1.prt"), part2 = run.Read("parts/E2.prt");
                Assert.Contains("attribute string [Pritarix] Electorde_ID = E1_E01", Body(part1, "E1_E01"));
                Assert.Contains("attribute string [Pritarix] ROUGH = -0.15/1", Body(part1, "E1_E01"));
                Assert.Contains("attribute string [Pritarix] MouldId = E1", part1);
                Assert.NotNull(Body(part2, "E2_E01"));
                string demand = run.Read("server/data/PoleDemand.json");
                Assert.Contains("\"ResId\": \"E1_E01\"", demand);
                Assert.Contains("\"ResId\": \"E2_E01\"", demand);
            }
        }

        /// <summary>
        /// Deleting carve text while keeping the workstation's (as the multi-body refresh does):
        /// faces marked WorkstationCarve, or whose text is an old workstation text W + digits, stay
        /// (the old one gets the mark), the others go, and the body keeps its Carve mark so a later
        /// full delete still finds them; the full delete then takes every carve face and the mark.
        /// </summary>
        [Fact]
        public void DeleteCarveKeepsTheWorkstationTextOnlyWhenAsked()
        {
            const string carved = @"nxpart
body C1
  layer 10
  box -20 -10 -5 20 10 40
  attribute integer Carve = 1
  face E1_TOP
    type planar
    box -20 -10 40 20 10 40
  face NUMBER
    type planar
    box -5 -2 39 5 2 40
    attribute string Carve = M100-E1
  face OLD_STATION
    type planar
    box -5 4 39 5 6 40
    attribute string Carve = W40
  face STATION
    type planar
    box -5 -6 39 5 -4 40
    attribute string Carve = W2
    attribute integer WorkstationCarve = 1
  face W4A
    type planar
    box 6 -2 39 8 2 40
    attribute string Carve = W4A
";
            Func<Tag> e1 = () => Session.GetSession().Parts.Work.Bodies.ToArray().First(b => b.Name == "C1").Tag;
            string kept = InProcess(carved, "", () => ValvaNia.ElectrodeTools.CarveCharacters.DeleteCarveCharacters(e1(), true));
            Assert.NotNull(Face(kept, "OLD_STATION"));
            Assert.Contains("WorkstationCarve = 1", Face(kept, "OLD_STATION"));
            Assert.NotNull(Face(kept, "STATION"));
            Assert.Null(Face(kept, "NUMBER"));
            Assert.Null(Face(kept, "W4A"));
            Assert.Contains("  attribute integer Carve = 1", Body(kept, "C1"));

            string cleared = InProcess(kept, "", () => ValvaNia.ElectrodeTools.CarveCharacters.DeleteCarveCharacters(e1()));
            Assert.Null(Face(cleared, "OLD_STATION"));
            Assert.Null(Face(cleared, "STATION"));
            Assert.NotNull(Face(cleared, "E1_TOP"));
            Assert.DoesNotContain("Carve", cleared);
        }

        /// <summary>
        /// Opens the part in this process as the host does, with the user's answers, and runs the
        /// body; the part is saved (File > Save) and closed after it, and returned as saved.
        /// </summary>
        private static string InProcess(string partText, string answers, Action body)
        {
            string dir = Path.Combine(Path.GetTempPath(), "eb_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "M100.prt");
            File.WriteAllText(path, partText);
            File.WriteAllText(Path.Combine(dir, "answers.txt"), answers);
            // The host's language, as NxHost sets it.
            if (Environment.GetEnvironmentVariable("UGII_LANG") == null) Environment.SetEnvironmentVariable("UGII_LANG", "english");
            string saved = Environment.GetEnvironmentVariable("NX_STUB_DIALOG_ANSWERS");
            Environment.SetEnvironmentVariable("NX_STUB_DIALOG_ANSWERS", Path.Combine(dir, "answers.txt"));
            Part part = null;
            try
            {
                PartLoadStatus status;
                part = (Part)Session.GetSession().Parts.OpenActiveDisplay(path, DisplayPartOption.AllowAdditional, out status);
                body();
                part.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.False);
                return File.ReadAllText(path);
            }
            finally
            {
                part?.Close(BasePart.CloseWholeTree.True, BasePart.CloseModified.CloseModified, null);
                Environment.SetEnvironmentVariable("NX_STUB_DIALOG_ANSWERS", saved);
                try { Directory.Delete(dir, true); } catch (IOException) { }
            }
        }

        /// <summary>
        /// Create base (its menu action stops at WPF: the standard-stock lookup's prompt): the
        /// entry's own steps past that call, with the blank length given by hand so the lookup is
        /// not needed. The pick (E1's top face) makes E1 the electrode's shape; OK with no stage
        /// ticked is refused and the dialog shows again; with a rough stage the base is drawn and
        /// united with the shape, which becomes the next electrode with its attributes.
        /// </summary>
        [Fact]
        public void CreateElectrodeBasePastTheStandardStockPrompt()
        {
            string part = InProcess(MouldPart, "[Pick]\nobjects = E1_TOP\n[CreateElectrodeBaseDialog]\nuseRough = no\nuseSemiFinish = no\nuseFine = no\n[CreateElectrodeBaseDialog]\nuseRough = yes\nRoughCount = 2\nRoughGap = 0.2\n", () =>
            {
                var analysis = new AnalysisSteelElectrodeDataInitrial();
                Assert.True(analysis.GetPartBodys());
                CreateElectrodeBaseData data = analysis.GetInitData();
                Assert.NotNull(data);
                data.IsManualBlankLength = true;
                data.BlankLength = 50;
                data.InitrialData();
                Assert.True(CreateElectrodeBase.ShowCreateElectrodeBaseDialog(data, new CreateElectrodeBaseHelper(data)));
            });
            string e = Body(part, "M100_E03");
            Assert.NotNull(e);
            Assert.Null(Body(part, "E1"));
            Assert.Contains("box -23.1 -11.5 -5 23.1 11.5 48", e);
            Assert.Contains("attribute string [Pritarix] Object_Type = GeneralElectrode", e);
            Assert.Contains("attribute integer [Pritarix] Rough_Count = 2", e);
            Assert.Contains("attribute real [Pritarix] Rough_Gap = 0.2", e);
            Assert.Contains("attribute string [Pritarix] Material_Spec = 50*", e);
        }

        /// <summary>
        /// Create base with the blank's auto increment switched off in the dialog: the blank is
        /// as tall as shape and base (53) and the clamping height (18) together, plus 1 for a
        /// clamp of 5 or more, as with the increment on.
        /// </summary>
        [Fact]
        public void CreateElectrodeBaseBlankHoldsTheClampWithoutAutoIncrement()
        {
            // Its own names: objects of the parts closed before stay known to the session.
            string part = InProcess(MouldPart.Replace("E1", "E8"), "[Pick]\nobjects = E8_TOP\n[CreateElectrodeBaseDialog]\ntoggleBlackAutoIncremental = no\nuseRough = yes\nRoughCount = 1\n", () =>
            {
                var analysis = new AnalysisSteelElectrodeDataInitrial();
                Assert.True(analysis.GetPartBodys());
                CreateElectrodeBaseData data = analysis.GetInitData();
                data.IsManualBlankLength = true;
                data.BlankLength = 50;
                data.InitrialData();
                Assert.True(CreateElectrodeBase.ShowCreateElectrodeBaseDialog(data, new CreateElectrodeBaseHelper(data)));
            });
            Assert.Contains("attribute string [Pritarix] Material_Spec = 50*22*72", Body(part, "M100_E09"));
        }

        /// <summary>An electrode modelled with its base (no attributes yet): the base's underside
        /// marked DatumPlan, two of its sides DatumFace, in front of a steel body.</summary>
        private const string NonStandardPart = @"nxpart
attribute string MouldId = M100
body STEEL
  layer 1
  box -100 -80 -50 100 80 0
body E1
  layer 10
  box -25 -15 -5 25 15 40
  face E1_HEAD
    type planar
    point 0 0 -5
    normal 0 0 -1
    box -20 -10 -5 20 10 -5
  face E1_BASE_BOTTOM
    type planar
    point 0 0 30
    normal 0 0 -1
    box -25 -15 30 25 15 30
    attribute string DatumPlan = 1
  face E1_BASE_LEFT
    type planar
    point -25 0 35
    normal -1 0 0
    box -25 -15 30 -25 15 40
    attribute string DatumFace = 1
  face E1_BASE_FRONT
    type planar
    point 0 -15 35
    normal 0 -1 0
    box -25 -15 30 25 -15 40
    attribute string DatumFace = 1
  face E1_BACK
    type planar
    point 0 0 40
    normal 0 0 1
    box -25 -15 40 25 15 40
";

        /// <summary>The steps of ElectrodeNonStandard.Main past the standard-stock prompt (WPF), with
        /// the blank length given by hand so the lookup is not needed.</summary>
        private static void NonStandardPastTheStockPrompt(bool isEdit)
        {
            var initrial = new AnalysisSteelElectrodeDataInitrial { IsEdit = isEdit };
            Assert.True(initrial.GetPartBodys());
            initrial.NonStandard = true;
            CreateElectrodeBaseData eleData = initrial.GetInitData();
            Assert.NotNull(eleData);
            eleData.IsManualBlankLength = true;
            eleData.BlankLength = 60;
            var data = new ElectrodeNonStandardData { EleData = eleData };
            data.Initrial();
            var show = typeof(ElectrodeNonStandard).GetMethod("ShowElectrodeNonStadardDialog", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            Assert.True((bool)show.Invoke(null, new object[] { data, new ElectrodeNonStandardHelper(data) }));
        }

        /// <summary>
        /// Non-standard electrode (the menu action stops at WPF as Create base does): E1, modelled
        /// with its base, picked; its marked datum faces are taken, and confirmed with a rough
        /// stage it becomes the next electrode: number, attributes, blank from the given length.
        /// </summary>
        [Fact]
        public void ElectrodeNonStandardPastTheStandardStockPrompt()
        {
            string part = InProcess(NonStandardPart, "[Pick]\nobjects = E1\n[ElectrodeNonStandardDialog]\nuseRough = yes\nRoughCount = 1\nRoughGap = 0.2\n", () => NonStandardPastTheStockPrompt(false));
            string e = Body(part, "M100_E01");
            Assert.NotNull(e);
            Assert.Contains("attribute string [Pritarix] Object_Type = GeneralElectrode", e);
            Assert.Contains("attribute real [Pritarix] Rough_Gap = 0.2", e);
            Assert.Contains("attribute string [Pritarix] Material_Spec = 60*35*65", e);
        }

        /// <summary>
        /// Editing a non-standard electrode (WPF-bound as above): the electrode picked keeps its
        /// number and layer and takes the new rough gap.
        /// </summary>
        [Fact]
        public void EditElectrodeNonStandardPastTheStandardStockPrompt()
        {
            // Its own body name: objects of the parts closed before stay known to the session.
            string electrode = NonStandardPart.Replace("body E1\n", "body E7\n").Replace("  box -25 -15 -5 25 15 40\n", "  box -25 -15 -5 25 15 40\n  attribute string Object_Type = GeneralElectrode\n  attribute string Electorde_ID = M100-E7\n  attribute integer Rough_Count = 1\n  attribute real Rough_Gap = 0.1\n");
            string part = InProcess(electrode, "[Pick]\nobjects = E7\n[ElectrodeNonStandardDialog]\nRoughGap = 0.25\n", () => NonStandardPastTheStockPrompt(true));
            string e = Body(part, "M100-E7");
            Assert.NotNull(e);
            Assert.Contains("  layer 10\n", e);
            Assert.Contains("attribute real [Pritarix] Rough_Gap = 0.25", e);
            Assert.Contains("attribute integer [Pritarix] Rough_Count = 1", e);
        }
    }
}
