using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The electrode modelling tools, run as a user runs them: each job on a part file of
    /// its own (bodies, faces and boxes written by hand), with the user's answers and picks, then
    /// "save" (File > Save All); the result is read from the saved part files.
    /// </summary>
    public class ModellingJobsTests
    {
        /// <summary>
        /// A mould part: a steel body P+STEEL and two electrode bodies P+1, P+2 with named faces
        /// (P1_TOP carries a carving, P2_TOP a datum face attribute).
        /// </summary>
        private static string Part(string p)
        {
            return string.Join("\n",
                "nxpart",
                "body " + p + "STEEL",
                "  box -100 -80 -50 100 80 0",
                "  face " + p + "TOP",
                "    type planar", "    point 0 0 0", "    normal 0 0 1", "    box -100 -80 0 100 80 0",
                "body " + p + "1",
                "  color 36",
                "  box -20 -10 -5 20 10 40",
                "  attribute string IsElectrode = YES",
                "  attribute string Electorde_ID = " + p + "-E1",
                "  face " + p + "1_TOP",
                "    type planar", "    point 0 0 40", "    normal 0 0 1", "    box -20 -10 40 20 10 40",
                "    attribute string Carve = " + p + "-E1",
                "  face " + p + "1_FRONT",
                "    type planar", "    point 0 -10 17", "    normal 0 -1 0", "    box -20 -10 -5 20 -10 40",
                "  face " + p + "1_HOLE",
                "    type cylindrical", "    point 0 0 20", "    normal 0 0 1", "    radius 3", "    box -3 -3 10 3 3 40",
                "body " + p + "2",
                "  color 36",
                "  box 30 -10 -5 50 10 30",
                "  attribute string IsElectrode = YES",
                "  attribute string Electorde_ID = " + p + "-E2",
                "  face " + p + "2_TOP",
                "    type planar", "    point 40 0 30", "    normal 0 0 1", "    box 30 -10 30 50 10 30",
                "    attribute string DatumFace = YES",
                "");
        }

        /// <summary>A rib (not an electrode): 4 x 30 x 10, its top and one side face.</summary>
        private static string Rib(string name)
        {
            return string.Join("\n",
                "nxpart",
                "body " + name,
                "  box 0 0 0 4 30 10",
                "  face " + name + "_TOP",
                "    type planar", "    point 2 15 10", "    normal 0 0 1", "    box 0 0 10 4 30 10",
                "  face " + name + "_SIDE",
                "    type planar", "    point 4 15 5", "    normal 1 0 0", "    box 4 0 0 4 30 10",
                "");
        }

        /// <summary>Writes parts/NAME.prt for each prefix.</summary>
        private static void Parts(JobRun run, params string[] prefixes)
        {
            foreach (string p in prefixes) run.File("parts/" + p + ".prt", Part(p));
        }

        /// <summary>The lines of an object in a saved part file, from "body NAME"/"face NAME" to the next object line.</summary>
        private static string Item(string file, string header)
        {
            string[] lines = file.Replace("\r", "").Split('\n');
            int start = Array.FindIndex(lines, l => l.Trim() == header);
            if (start < 0) return null;
            int end = Array.FindIndex(lines, start + 1, l => Regex.IsMatch(l.Trim(), "^(body|face|csys|component|sheet|camsetup)( |$)"));
            return string.Join("\n", lines.Skip(start).Take((end < 0 ? lines.Length : end) - start));
        }

        private static int Bodies(string file)
        {
            return Regex.Matches(file, "^body( |$)", RegexOptions.Multiline).Count;
        }

        /// <summary>Face_Color, Set_Face_Translucency, Delete_Face_Attributes, Flatten_The_Curve, Set_Wcs and ExportOBJ.</summary>
        [Fact]
        public void FaceJobsColourMarkFlattenPlaceTheWcsAndExport()
        {
            using (var run = new JobRun())
            {
                Parts(run, "A", "AA", "AB", "B", "C", "D", "E", "EE", "F");
                run.Answers(string.Join("\n",
                    "[FaceColorsDialog]", "toggle1 = yes", "face_select0 = A1_TOP",
                    "[FaceColorsDialog]", "colorPick1 = 20", "toggle1 = yes", "face_select0 = AA1_TOP",
                    "[FaceColorsDialog]", "toggle1 = yes", "btGetconfig = 1", "face_select0 = AB1_TOP",
                    "[Pick]", "objects = B1_TOP, B1_FRONT",
                    "[Pick]", "objects = C2_TOP",
                    "[Pick]", "objects = D1_TOP, D2_TOP",
                    "[Pick]", "objects = E1, E2",
                    "[SetWcsDialog]", "enumPosition = 1", "enumPointPosition = 2",
                    "[Pick]", "objects = EE1",
                    "[SetWcsDialog]", "enumRotateAxis = 2", "buttonRotate = 1", "enumPointPosition = 6",
                    "[ExportOBJDialog]"));

                run.Run("parts/A.prt", "Mt_Face_Color", "parts/AA.prt", "Mt_Face_Color", "parts/AB.prt", "Mt_Face_Color", "parts/B.prt", "Mt_Set_Face_Translucency",
                    "parts/C.prt", "Mt_Delete_Face_Attributes", "parts/D.prt", "Mt_Flatten_The_Curve", "parts/E.prt", "Mt_Set_Wcs", "parts/EE.prt", "Mt_Set_Wcs",
                    "parts/F.prt", "Mt_ExportOBJ", "save");

                Assert.Equal(0, run.ExitCode);
                // The second configured face colour (103), not the picker's starting colour; a
                // colour the user picks wins.
                Assert.Contains("color 103", Item(run.Read("parts/A.prt"), "face A1_TOP"));
                Assert.Contains("color 20", Item(run.Read("parts/AA.prt"), "face AA1_TOP"));
                // Reloading the configuration keeps the colour whose toggle is on.
                Assert.Contains("color 103", Item(run.Read("parts/AB.prt"), "face AB1_TOP"));
                string b = run.Read("parts/B.prt");
                Assert.Contains("translucency 100", Item(b, "face B1_TOP"));
                Assert.Contains("translucency 100", Item(b, "face B1_FRONT"));
                string c = run.Read("parts/C.prt");
                Assert.DoesNotContain("attribute", Item(c, "face C2_TOP"));
                Assert.Contains("Carve", Item(c, "face C1_TOP"));
                // Each top face's outline, projected on the WCS XY plane: four lines each.
                string d = run.Read("parts/D.prt");
                Assert.Equal(8, Regex.Matches(d, "^line ", RegexOptions.Multiline).Count);
                Assert.Contains("line -20 -10 0 20 -10 0", d);
                Assert.Contains("line 30 -10 0 50 -10 0", d);
                // Bottom, bottom left of both electrodes' box.
                Assert.Contains("wcs -20 -10 -5 1 0 0 0 1 0", run.Read("parts/E.prt"));
                // Turned a quarter about Z (X along Y, Y along -X), then top right of EE1 as the
                // turned WCS sees it: absolute (-20, 10, 40).
                Assert.Matches(@"wcs -20 10 40 [-0-9.E]+ 1 0 -1 [-0-9.E]+ 0\n", run.Read("parts/EE.prt").Replace("\r", ""));
                // Two triangles for each of the five faces with a box, and a face report.
                string obj = run.Read("parts/F.obj");
                Assert.Equal(10, Regex.Matches(obj, "^f ", RegexOptions.Multiline).Count);
                Assert.Contains("v -100 -80 0", obj);
                Assert.Equal(5, Regex.Matches(run.Read("parts/F.faces.csv"), "\"OK\"").Count);
            }
        }

        /// <summary>Set_Wcs: the reverse arrow turns the WCS over (X and Z reversed, still right-handed),
        /// so a quarter turn about X then lays Y along -Z.</summary>
        [Fact]
        public void SetWcsReverseTurnsTheWcsOver()
        {
            using (var run = new JobRun())
            {
                Parts(run, "R");
                run.Answers(string.Join("\n", "[Pick]", "objects = R1", "[SetWcsDialog]", "direction0 = 1", "enumRotateAxis = 0", "buttonRotate = 1", ""));
                run.Run("parts/R.prt", "Mt_Set_Wcs", "save");
                Assert.Equal(0, run.ExitCode);
                Assert.Matches(@"wcs \S+ \S+ \S+ -1 0 0 0 \S+ -1\n", run.Read("parts/R.prt").Replace("\r", ""));
            }
        }

        /// <summary>The five split jobs, each on a part of its own; each ends when the user picks nothing.</summary>
        [Fact]
        public void SplitJobsCutThePickedBodies()
        {
            using (var run = new JobRun())
            {
                Parts(run, "Q", "R", "T", "U");
                run.File("parts/P.prt", Part("P").Replace("body P1\n", "body P1\n  layer 10\n"));
                run.Answers(string.Join("\n",
                    "[Pick]", "objects = P1, P2", "[Point]", "point = 0, 0, 10", "[Pick]", "objects =",
                    "[Pick]", "objects = Q1", "[Point]", "point = -20, -10, 10", "[Point]", "point = 20, -10, 10", "[Point]", "point = 20, 10, 12", "[Pick]", "objects =",
                    "[Pick]", "objects = R1_HOLE", "[Pick]", "objects = R1_TOP, R2", "[Pick]", "objects =",
                    "[Pick]", "objects = T1, T2", "[Point]", "point = -30, 0, 10", "[Point]", "point = 60, 0, 10", "[Pick]", "objects =",
                    "[Pick]", "objects = U1", "[Point]", "point = 0, -20, 10", "[Point]", "point = 60, 20, 10", "[Pick]", "objects ="));

                run.Run("parts/P.prt", "Mt_Point_Split_Body", "parts/Q.prt", "Mt_Three_Point_Split_Body", "parts/R.prt", "Mt_Plane_Split_Body",
                    "parts/T.prt", "Mt_Line_Split_Body", "parts/U.prt", "Mt_Rectangular_Split_Body", "save");

                Assert.Equal(0, run.ExitCode);
                // P1 and P2 are cut at z = 10 (the WCS XY plane through the point): each keeps the
                // part below, a new body with its layer, colour and attributes (no name) the part above.
                string p = run.Read("parts/P.prt");
                Assert.Equal(5, Bodies(p));
                Assert.Contains("box -20 -10 -5 20 10 10", Item(p, "body P1"));
                string piece = Item(p, "body");
                Assert.Contains("box -20 -10 10 20 10 40", piece);
                Assert.Contains("layer 10", piece);
                Assert.Contains("color 36", piece);
                Assert.Contains("attribute string Electorde_ID = P-E1", piece);
                Assert.Equal(4, Bodies(run.Read("parts/Q.prt")));
                // R1 is cut round its hole face; after the split the delete pick takes bodies only:
                // R2 is deleted, the face used stays.
                string r = run.Read("parts/R.prt");
                Assert.Equal(3, Bodies(r));
                Assert.Null(Item(r, "body R2"));
                Assert.NotNull(Item(r, "face R1_TOP"));
                Assert.Equal(5, Bodies(run.Read("parts/T.prt")));
                Assert.Equal(4, Bodies(run.Read("parts/U.prt")));
            }
        }

        /// <summary>
        /// Create_Electrode_Body (directly and through Electrode_Design_Tools),
        /// Create_Electrode_Cylinder, Top_Face_Replace_Plane, Hole_Bottom_Avoiding,
        /// Delete_Body_Attributes and Fast_Remove_Params.
        /// </summary>
        [Fact]
        public void BodyJobsMakeReplaceAndClearElectrodes()
        {
            using (var run = new JobRun())
            {
                Parts(run, "G", "H", "I", "J", "K", "L", "M");
                run.Answers(string.Join("\n",
                    "[CreateElectrodeBodyDialog]", "enumSelectFilters = Body", "selection_Object = G1, G2", "doubleOffsetValue = 2",
                    "[CreateElectrodeCylinderDialog]", "enumSelectFilters = Body", "selection_Object = H1", "doubleOffsetValue = 1",
                    "[ReplaceFlatDialog]", "face_select0 = I1_TOP, I1_HOLE",
                    "[ReplaceFlatDialog]", "face_select0 = J1_TOP", "doubleDepth = 3",
                    "[Pick]", "objects = K1, K2",
                    "[ElectrodeDesignToolsDialog]", "enumTool = 0",
                    "[CreateElectrodeBodyDialog]", "enumSelectFilters = Body", "selection_Object = L2",
                    "[RemoveParamsDialog]"));

                run.Run("parts/G.prt", "Mt_Create_Electrode_Body", "parts/H.prt", "Mt_Create_Electrode_Cylinder",
                    "parts/I.prt", "Mt_Top_Face_Replace_Plane", "parts/J.prt", "Mt_Hole_Bottom_Avoiding",
                    "parts/K.prt", "Mt_Delete_Body_Attributes", "parts/L.prt", "Mt_Electrode_Design_Tools",
                    "parts/M.prt", "Mt_Fast_Remove_Params", "save");

                Assert.Equal(0, run.ExitCode);
                Assert.DoesNotContain("Error", run.Output);
                // A block round both bodies' box, 2 larger on every side, in the picker's colour.
                string g = Item(run.Read("parts/G.prt"), "body");
                Assert.Contains("box -22 -12 -7 52 12 42", g);
                Assert.Contains("color 53", g);
                // A cylinder round G1's box diagonal (40 x 20), 1 larger, 47 high.
                string h = Item(run.Read("parts/H.prt"), "face");
                Assert.Contains("type cylindrical", h);
                Assert.Matches(@"radius 23\.36", h);
                Assert.Matches(@"box -23\.36\d* -23\.36\d* -6 23\.36\d* 23\.36\d* 41", h);
                // The hole face is replaced by the plane at the top of the picked faces.
                string hole = Item(run.Read("parts/I.prt"), "face I1_HOLE");
                Assert.Contains("type planar", hole);
                Assert.Contains("box -3 -3 40 3 3 40", hole);
                // The avoiding cut leaves no tool or helper body behind.
                Assert.Equal(3, Bodies(run.Read("parts/J.prt")));
                string k = run.Read("parts/K.prt");
                Assert.Null(Item(k, "body K1"));
                Assert.DoesNotContain("IsElectrode", k);
                Assert.Null(Item(k, "face K1_TOP"));
                Assert.DoesNotContain("DatumFace", k);
                Assert.Contains("box 30 -10 -5 50 10 30", Item(run.Read("parts/L.prt"), "body"));
                Assert.Contains("Mt_Fast_Remove_Params returned Continue", run.Output);
                Assert.DoesNotContain("Please switch to modelling mode", run.Output);
            }
        }

        /// <summary>
        /// Create_Electrode_Cylinder along a turned WCS's Z axis (round the corners of the
        /// selection's WCS box) and along a direction the user gives.
        /// </summary>
        [Fact]
        public void CylinderFollowsTheWcsZAxisOrTheGivenDirection()
        {
            using (var run = new JobRun())
            {
                string h1 = "body H1\n  box -20 -10 -5 20 10 40\n";
                run.File("parts/HX.prt", "nxpart\nwcs 0 0 0 0 1 0 0 0 1\n" + h1);
                run.File("parts/HT.prt", "nxpart\nwcs 0 0 0 1 0 0 0 0.8660254037844386 0.5\n" + h1);
                run.File("parts/HV.prt", "nxpart\n" + h1);
                string answer = "[CreateElectrodeCylinderDialog]\nenumSelectFilters = Body\nselection_Object = H1\ndoubleOffsetValue = 1\n";
                run.Answers(answer + answer + answer + "vector0 = 1,0,0\n");

                run.Run("parts/HX.prt", "Mt_Create_Electrode_Cylinder", "parts/HT.prt", "Mt_Create_Electrode_Cylinder",
                    "parts/HV.prt", "Mt_Create_Electrode_Cylinder", "save");

                Assert.Equal(0, run.ExitCode);
                // Along X (the WCS's Z axis; the direction given): round H1's 20 x 45 side, 1 larger, 42 long.
                foreach (string p in new[] { "parts/HX.prt", "parts/HV.prt" })
                    Assert.Matches(@"box -21 -25\.62\d* -8\.12\d* 21 25\.62\d* 43\.12\d*", Item(run.Read(p), "face"));
                // The WCS turned 30 degrees about X: H1's WCS box is 48.97 along its Z axis.
                Assert.Matches(@"EleCylinderCylinderHeight = 50\.97\d*", run.Read("parts/HT.prt"));
            }
        }

        /// <summary>
        /// Rib_Strengthen_Top puts a block on the rib's top (also on a rib with no flat top, and
        /// grown on one side only); Side_Reinforcement one on its side.
        /// </summary>
        [Fact]
        public void RibJobsReinforceTheRib()
        {
            using (var run = new JobRun())
            {
                run.File("parts/RT.prt", Rib("RIBT"));
                run.File("parts/RS.prt", Rib("RIBS"));
                run.File("parts/RU.prt", Rib("RIBU"));
                run.File("parts/RN.prt", "nxpart\nbody RIBN\n  box 0 0 0 4 30 10\n  face RIBN_ROUND\n    type cylindrical\n    box 0 0 0 4 30 10\n");
                run.Answers(string.Join("\n",
                    "[Pick]", "objects = RIBT", "[RibStrengthenTopDialog]", "baAll = 2", "[Pick]", "objects =",
                    "[Pick]", "objects = RIBN", "[RibStrengthenTopDialog]", "[Pick]", "objects =",
                    "[Pick]", "objects = RIBU", "[RibStrengthenTopDialog]", "enum01 = 2", "baLAdd = 3", "baLminus = 1", "[Pick]", "objects =",
                    "[Pick]", "objects = RIBS_SIDE", "[RibStrengthenSideDialog]", "[Pick]", "objects ="));

                run.Run("parts/RT.prt", "Mt_Rib_Strengthen_Top", "parts/RN.prt", "Mt_Rib_Strengthen_Top",
                    "parts/RU.prt", "Mt_Rib_Strengthen_Top", "parts/RS.prt", "Mt_Side_Reinforcement", "save");

                Assert.Equal(0, run.ExitCode);
                // The top block, 2 larger than the rib's top (4 x 30, with 4 more across), 2 high,
                // united with the rib.
                string top = run.Read("parts/RT.prt");
                Assert.Equal(1, Bodies(top));
                Assert.Contains("box -1 -3 0 5 33 12", Item(top, "body"));
                // No flat top: the block is 4 wider than the rib across its shorter side.
                Assert.Contains("box -2 0 0 6 30 12", Item(run.Read("parts/RN.prt"), "body"));
                // One side only: 3 added towards +X ("add"), 1 towards -X ("minus").
                Assert.Contains("box -1 -2 0 7 32 12", Item(run.Read("parts/RU.prt"), "body"));
                // The side block, 6 out from the +X side, united with the rib.
                Assert.Contains("box 0 0 0 10 30 10", Item(run.Read("parts/RS.prt"), "body RIBS"));
            }
        }

        /// <summary>
        /// Importer_To_Part: the user picks three files in the file window (typed in, as Mono's window
        /// takes them); each becomes a part file beside it with the file's bodies. A file whose part
        /// file exists already is left out with a note. A part picked for repair that cannot be
        /// converted stays as it was.
        /// </summary>
        [Fact]
        public void ImporterToPartMakesAPartFileOfEachPickedFile()
        {
            using (var run = new JobRun())
            {
                Parts(run, "N");
                string e5 = run.File("parts/imp/E5.x_t", Part("V"));
                string e6 = run.File("parts/imp/E6.x_t", Part("W"));
                run.File("parts/imp/E6.prt", "nxpart\n");
                string e7 = run.File("parts/imp/E7.prt", Part("Y"));
                // The window is found by its title, the job's own text (another window may show meanwhile).
                string title = new System.Resources.ResourceManager("ValvaNia.ElectrodeTools.ImporterToPartRes", typeof(ValvaNia.AboutBox).Assembly).GetString("SelectFileDialogTitle");
                Task typing = Desktop.ChooseFiles(title, e5, e6, e7);
                run.TimeoutSeconds = 60;

                run.Run("parts/N.prt", "Mt_Importer_To_Part");
                typing.Wait();

                Assert.Equal(0, run.ExitCode);
                string made = run.Read("parts/imp/E5.prt");
                Assert.NotNull(made);
                Assert.NotNull(Item(made, "body V1"));
                Assert.Contains("attribute string Electorde_ID = V-E2", made);
                Assert.Contains(Path.Combine(Path.GetDirectoryName(e6), "E6.prt"), run.Output);
                Assert.DoesNotContain("Converting file: " + e6, run.Output);
                Assert.Equal("nxpart\n", run.Read("parts/imp/E6.prt"));
                Assert.Contains("Converting file: " + e7, run.Output);
                Assert.Equal(Part("Y"), run.Read("parts/imp/E7.prt"));
            }
        }

        /// <summary>
        /// The mistakes the jobs check for: no part open, the wrong module, a pick the filter
        /// refuses, a cancelled point, a zero tolerance, nothing picked, a top face for a side.
        /// Each job stops or goes back and changes nothing.
        /// </summary>
        [Fact]
        public void HarmlessMistakesChangeNothing()
        {
            using (var run = new JobRun())
            {
                Parts(run, "X");
                run.File("parts/XR.prt", Rib("RIBX"));
                run.Answers(string.Join("\n",
                    "[CreateElectrodeBodyDialog]", "selection_Object = X1",
                    "[Pick]", "objects = X1", "[Pick]", "objects =",
                    "[ExportOBJDialog]", "double0 = 0",
                    "[Pick]", "objects =",
                    "[Pick]", "objects = X2",
                    "[Pick]", "objects = RIBX_TOP", "[RibStrengthenSideDialog]", "[Pick]", "objects ="));

                run.Run("Mt_Face_Color", "parts/X.prt", "module=drafting", "Mt_Delete_Body_Attributes", "module=modeling",
                    "Mt_Create_Electrode_Body", "Mt_Point_Split_Body", "Mt_ExportOBJ", "Mt_Set_Wcs",
                    "parts/XR.prt", "Mt_Rib_Strengthen_Top", "Mt_Side_Reinforcement", "save");

                Assert.Equal(0, run.ExitCode);
                Assert.Contains("Open Part", run.Output);
                Assert.Contains("Please switch to modelling mode", run.Output);
                Assert.Contains("弦公差必须大于0", run.Output);
                Assert.Contains("[Point] Point: no answers left, cancelled", run.Output);
                string x = run.Read("parts/X.prt");
                // No block for a body picked while the filter takes faces and edges, no split, the
                // attributes kept, the WCS not moved, no OBJ file.
                Assert.Equal(3, Bodies(x));
                Assert.Contains("IsElectrode", Item(x, "body X1"));
                Assert.DoesNotContain("wcs ", x);
                Assert.Null(run.Read("parts/X.obj"));
                // An electrode is not a rib: the pick takes nothing and the job ends. A top face is
                // not a side: no side block.
                Assert.Contains("(0 taken)", run.Output);
                Assert.Equal(1, Bodies(run.Read("parts/XR.prt")));
                Assert.Contains("box 0 0 0 4 30 10", Item(run.Read("parts/XR.prt"), "body RIBX"));
            }
        }
    }
}
