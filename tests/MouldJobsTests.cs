using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The mould, part and assembly jobs, run as a user runs them: ./start.sh's host on a
    /// mould part written by hand (a steel body with its faces, two electrode bodies), the user's
    /// answers, then File > Save ("save"); the results are read from the part files written.
    /// </summary>
    public class MouldJobsTests
    {
        private const string Mould = @"nxpart
attribute string MouldId = M100
body STEEL
  layer 1
  box 0 0 0 100 80 40
  attribute string Materials = P20
  face TOP
    type planar
    box 0 0 40 100 80 40
    normal 0 0 1
  face XMIN
    type planar
    box 0 0 0 0 80 40
    normal -1 0 0
  face YMIN
    type planar
    box 0 0 0 100 0 40
    normal 0 -1 0
body E1
  layer 10
  box 20 20 40 40 40 70
  attribute string IsElectrode = YES
body E2
  layer 10
  box 60 40 40 80 60 70
  attribute string IsElectrode = YES
";

        private static string Part(JobRun run) { return run.File("parts/M100.prt", Mould); }

        /// <summary>The lines of a part file's object (from its "body NAME" or "component NAME" line to the next object).</summary>
        private static string Item(string file, string header)
        {
            Match m = Regex.Match(file ?? string.Empty, "^" + Regex.Escape(header) + "\\r?\\n(?:[ \\t].*\\r?\\n?)*", RegexOptions.Multiline);
            return m.Success ? m.Value : null;
        }

        [Fact]
        public void ProjectInitialisationPartPropertyAndNamingWriteTheirAttributes()
        {
            using (var run = new JobRun())
            {
                string part = Part(run);
                run.Answers(@"[ElectrodeProjectInitializeDialog]
stringMoldNumber = M100
stringElectrodeNumberPrefix = E-M100
[ElectrodeProjectInitializeDialog]
stringMoldNumber = M100
stringElectrodeNumberPrefix = M100-E
stringPartMaterial = CU
[PartPropertyDialog]
stringMaterial = 718H
stringQuantity = 2
[Pick]
objects = STEEL,E1,E2
[PartBodyNamingDialog]
tree_control0 = 1
stringPartBodyName = CORE
integerLayer = 20
");
                string output = run.Run(part, "Mt_Init_Electrode_Project", "Mt_Part_Property", "Mt_Part_Naming", "save");
                string saved = run.Read("parts/M100.prt");

                // The prefix that does not start with the mould number is refused once.
                Assert.Contains("The prefix of electrode number must contain mold number", output);
                Assert.Contains("attribute string [Pritarix] Electrode_Number_Prefix = M100-E", saved);
                Assert.Contains("attribute string [Pritarix] Materials = CU", Item(saved, "body E1"));
                Assert.Contains("attribute string [Pritarix] Materials = CU", Item(saved, "body E2"));
                // Part property: the typed material, the size from the steel body's box.
                Assert.Contains("attribute string [Pritarix] Materials = 718H", saved);
                Assert.Contains("attribute string [Pritarix] Catalog = 100.00*80.00*40.00", saved);
                Assert.Contains("attribute string [Pritarix] Quantity = 2", saved);
                // Part naming: the body on layer 1 renamed and moved to layer 20.
                Assert.Contains("  layer 20", Item(saved, "body CORE"));
                Assert.Null(Item(saved, "body STEEL"));
            }
        }

        [Fact]
        public void PartAssemblyMovesEachChosenBodyIntoAComponentPart()
        {
            using (var run = new JobRun())
            {
                string part = Part(run);
                run.Answers(@"[PartAssemblyDialog]
selection0 = E1
stringComName = 01
buttonAdd = 1
selection0 = E2
stringComName = 01
buttonAdd = 1
stringComName = 02
");
                string output = run.Run(part, "Mt_Create_Part_Assembly", "save");
                string saved = run.Read("parts/M100.prt");
                string first = run.Read("parts/01.prt");

                // A second component named 01 is refused; renamed 02, it is added on OK.
                Assert.Contains("A component with this name already exists.", output);
                Assert.Contains("file 01.prt", Item(saved, "component 01"));
                Assert.Contains("file 02.prt", Item(saved, "component 02"));
                Assert.Null(Item(saved, "body E1"));
                Assert.Contains("box 20 20 40 40 40 70", Item(first, "body E1"));
                Assert.Contains("attribute string [Pritarix] Part_ID = 01", first);
                Assert.Contains("attribute string [Pritarix] Object_Type = PartAssemblyComponents", first);
                Assert.Contains("attribute string [Pritarix] MouldId = M100", first);
                Assert.Contains("body E2", run.Read("parts/02.prt"));
            }
        }

        [Fact]
        public void ElectrodeAssemblyIsMadeOnceAndRefusedOnAnElectrodeOrProgramAssembly()
        {
            using (var run = new JobRun())
            {
                string part = Part(run);
                string design = Path.Combine(run.Root, "design");
                run.Answers(@"[CreateElectrodeAssemblyDialog]
stringMoldNumber =
[CreateElectrodeAssemblyDialog]
stringMoldNumber = M100
stringElectrodeAssembly = M100_EA
nativePath = " + design + @"
stringSubFolder = T1
");
                string output = run.Run(part, "Mt_Create_Electrode_Assembly");
                string assembly = run.Read("design/T1/M100/Electrode/M100_EA.prt");

                // An empty mould number is refused, then the assembly part holds the mould as a
                // design component.
                Assert.Contains("Data cannot be empty", output);
                Assert.Contains("attribute string [Pritarix] Object_Type = ElectrodeAssemblyComponents", assembly);
                Assert.Contains("attribute string [Pritarix] Mould_ID = M100", assembly);
                Assert.Contains("attribute string [Pritarix] Object_Type = DesingAssemblyComponents", Item(assembly, "component M100"));

                // Run on an electrode assembly or a program assembly, the job refuses.
                run.File("parts/P100.prt", "nxpart\nattribute string [Pritarix] Object_Type = ProgramAssemblyComponents\n");
                run.Answers("# nothing typed: a dialog shown is closed");
                output = run.Run(Path.Combine(design, "T1/M100/Electrode/M100_EA.prt"), "Mt_Create_Electrode_Assembly", "parts/P100.prt", "Mt_Create_Electrode_Assembly");
                Assert.Equal(2, Regex.Matches(output, "The electrode assembly exists").Count);
                Assert.DoesNotContain("no answers left", output);
            }
        }

        [Fact]
        public void ElectrodeComponentsGoBesideTheMouldAndProgramComponentsToTheProgramFolder()
        {
            using (var run = new JobRun())
            {
                string part = Part(run);
                run.Answers(@"[CreateComponentDialog]
stringMouldNumber = M100
[CreateComponentDialog]
stringMouldNumber = M100
stringPartNumber = 101
stringPartName = CORE
stringPartMaterial = 718H
integerPartQuantity = 2
");
                string output = run.Run(part, "Mt_Electrode_Create_Component", "save");
                run.Answers(@"[CreateComponentDialog]
stringMouldNumber = M100
stringPartNumber = 301
");
                run.Run(part, "Mt_Program_Create_Component", "save");
                string saved = run.Read("parts/M100.prt");
                string electrode = run.Read("parts/M100_101_ASM.prt");

                // A missing part number is refused; the dialog is shown again with what was typed.
                Assert.Contains("Mold numbers and part numbers are not allowed to be empty", output);
                Assert.Contains("attribute string [Pritarix] Object_Name = CORE", electrode);
                Assert.Contains("attribute string [Pritarix] Materials = 718H", electrode);
                Assert.Contains("attribute integer [Pritarix] Number_Of_Parts = 2", electrode);
                Assert.Contains("attribute string [Pritarix] Object_Type = ElectrodeAssemblyComponents", electrode);
                Assert.NotNull(Item(saved, "component M100_101_ASM"));
                Assert.Contains("attribute string [Pritarix] Part_ID = 301", run.Read("Program/M100_301_Pro.prt"));
                Assert.NotNull(Item(saved, "component M100_301_Pro"));
            }
        }

        [Fact]
        public void ComponentManagerMakesAndDeletesElectrodeComponents()
        {
            using (var run = new JobRun())
            {
                string part = Part(run);
                run.Answers(@"[ComponentManagerDialog]
buttonNew = 1
[CreateComponentDialog]
stringMouldNumber = M100
stringPartNumber = 201
stringPartName = CAVITY
");
                run.Run(part, "Mt_Component_Manager", "save");
                Assert.NotNull(Item(run.Read("parts/M100.prt"), "component M100_201_ASM"));
                Assert.Contains("attribute string [Pritarix] Object_Name = CAVITY", run.Read("parts/M100_201_ASM.prt"));

                run.Answers(@"[ComponentManagerDialog]
tree_controlList = M100_201_ASM
buttonDelete = 1
");
                string output = run.Run(part, "Mt_Component_Manager", "save");
                Assert.DoesNotContain("No node", output);
                Assert.Null(Item(run.Read("parts/M100.prt"), "component M100_201_ASM"));
            }
        }

        /// <summary>
        /// The tree lists, under an electrode component, the parts copied into it: CreateComponent
        /// tags them as design components (CreateElectrodeAssemblyDialog.cs tested the part-assembly
        /// type twice and left them out).
        /// </summary>
        [Fact]
        public void ComponentManagerListsTheDesignPartsOfAnElectrodeComponent()
        {
            using (var run = new JobRun())
            {
                run.File("parts/CORE.prt", "nxpart\nbody CORE\n  box 0 0 0 10 10 10\n");
                run.File("parts/M100_101_ASM.prt", @"nxpart
attribute string [Pritarix] Object_Type = ElectrodeAssemblyComponents
component CORE
  file CORE.prt
  attribute string [Pritarix] Object_Type = DesingAssemblyComponents
");
                string part = run.File("parts/M100.prt", "nxpart\ncomponent M100_101_ASM\n  file M100_101_ASM.prt\n");
                run.Answers(@"[ComponentManagerDialog]
tree_controlList = M100_101_ASM/CORE
buttonDelete = 1
");
                string output = run.Run(part, "Mt_Component_Manager", "save");

                Assert.DoesNotContain("No node", output);
                Assert.Null(Item(run.Read("parts/M100_101_ASM.prt"), "component CORE"));
            }
        }

        /// <summary>
        /// The two windows, worked as a user does (xdotool on the Xvfb display, at places in each
        /// window): a value typed in Initialize Mould; a material typed in the part list of an
        /// assembly, then Save Attributes, OK, Upload ERP, Yes, OK, Close.
        /// </summary>
        [Fact]
        public void MouldInitAndPartListWriteWhatIsTypedInTheirWindows()
        {
            using (var run = new JobRun())
            {
                string part = Part(run);
                run.Answers(@"[PartAssemblyDialog]
selection0 = E1
stringComName = 01
");
                run.Run(part, "Mt_Create_Part_Assembly", "save");
                var user = Process.Start(new ProcessStartInfo("bash", "-c \"" +
                    "xdotool search --sync --name '^Initialize Mould$' sleep 1 mousemove --window %1 314 54 click 1 sleep 0.3 click 1 sleep 0.3 type ACME; " +
                    "xdotool search --name '^Initialize Mould$' mousemove --window %1 299 277 click 1; " +
                    "xdotool search --sync --name '^Part List$' sleep 1 mousemove --window %1 490 68 click 1 sleep 0.3 click 1 sleep 0.3 type 718H; " +
                    "xdotool search --name '^Part List$' mousemove --window %1 957 548 click 1 sleep 1 mousemove 640 512 key Return sleep 1; " +
                    "xdotool search --name '^Part List$' mousemove --window %1 857 548 click 1 sleep 1 key Return sleep 1 key Return sleep 1; " +
                    "xdotool search --name '^Part List$' mousemove --window %1 1052 548 click 1\"") { UseShellExecute = false });
                run.TimeoutSeconds = 60;
                run.Run(part, "Mt_Mould_Init", "Mt_Part_List", "save");
                if (!user.WaitForExit(10000)) user.Kill();

                Assert.Contains("attribute string [Pritarix] MouldId = M100", run.Read("parts/M100.prt"));
                Assert.Contains("attribute string [Pritarix] Client = ACME", run.Read("parts/M100.prt"));
                Assert.Contains("attribute string [Pritarix] Materials = 718H", run.Read("parts/01.prt"));
                // Upload ERP, answered Yes: the server keeps the part with the mould number.
                string parts = run.Read("server/data/Mk_MouldRes.json");
                Assert.Contains("\"Material\": \"718H\"", parts);
                Assert.Contains("\"MouldId\": \"M100\"", parts);
            }
        }

        [Fact]
        public void HangingDeskJoinsTheLedgeToTheBodyAndAddsATrimBody()
        {
            using (var run = new JobRun())
            {
                string part = Part(run);
                // OK with an empty distance range is refused; the dialog stays open for the values.
                run.Answers(@"[Pick]
objects = STEEL
[HangingDeskDialog]
doubleDistanceStart = 5
doubleDistanceEnd = 5
[HangingDeskDialog]
enumDirection = 0
doubleDistanceStart = 0
doubleDistanceEnd = 10
doubleOffsetEnd = 8
");
                string output = run.Run(part, "Mt_Hanging_Desk", "save");
                string saved = run.Read("parts/M100.prt");

                Assert.Contains("Hanging Desk: Invalid Distance Range", output);
                // The ledge (X 100..110, Y 1..79, Z 32..40) is united with the steel body; the trim
                // body is the ledge grown by the 0.5 gap, see-through; no preview body is left.
                Assert.Contains("box 0 0 0 110 80 40", Item(saved, "body STEEL"));
                Assert.Equal(4, Regex.Matches(saved, "^body", RegexOptions.Multiline).Count);
                string trim = Item(saved, "body ");
                Assert.Contains("box 100 0.5 32 110.5 79.5 40", trim);
                Assert.Contains("translucency 80", trim);
            }
        }

        [Fact]
        public void HangingDeskTrimBodyGrowsAwayFromTheBodyOnTheNegativeSide()
        {
            using (var run = new JobRun())
            {
                string part = Part(run);
                run.Answers(@"[Pick]
objects = STEEL
[HangingDeskDialog]
enumDirection = 1
doubleDistanceStart = 0
doubleDistanceEnd = 10
doubleOffsetEnd = 8
");
                run.Run(part, "Mt_Hanging_Desk", "save");
                string saved = run.Read("parts/M100.prt");

                // The ledge is X -10..0; the trim body's 0.5 gap lies outward (X -10.5), not in the body.
                Assert.Contains("box -10 0 0 100 80 40", Item(saved, "body STEEL"));
                Assert.Contains("box -10.5 0.5 32 0 79.5 40", Item(saved, "body "));
            }
        }

        [Fact]
        public void PartDrawingMakesASheetWithTheTickedViewsAndRefusesNone()
        {
            using (var run = new JobRun())
            {
                string part = Part(run);
                run.Answers(@"[PartDrawingDialog]
toggleTop = no
toggleFront = no
toggleRight = no
toggleIsometric = no
[PartDrawingDialog]
toggleTop = yes
toggleFront = yes
toggleRight = no
toggleIsometric = no
toggleAss = no
");
                string output = run.Run(part, "Mt_Part_Drawing", "save");
                string saved = run.Read("parts/M100.prt");

                Assert.Contains("Please select a view", output);
                // OK with no view ticked is refused; then one sheet: the top view and the front view
                // projected from it.
                Assert.Single(Regex.Matches(saved, "^sheet ", RegexOptions.Multiline).Cast<Match>());
                string sheet = saved.Substring(saved.IndexOf("\nsheet "));
                Assert.Equal(2, Regex.Matches(sheet, "^  view", RegexOptions.Multiline).Count);
                Assert.Contains("kind base", sheet);
                Assert.Contains("kind projected", sheet);
            }
        }

        /// <summary>The steel body's two holes: inward cylinders (normal reversed), 60 apart in X and 40 in Y.</summary>
        private const string Holes = @"  face HOLE1
    type cylindrical
    box 15 15 0 25 25 40
    radius 5
    reversed
  face HOLE2
    type cylindrical
    box 75 55 0 85 65 40
    radius 5
    reversed
";

        /// <summary>Part_Drawing draws the top view; the hole list picks both holes as ejector pin
        /// holes and the drawing's view as its main view.</summary>
        private const string HoleListAnswers = @"[PartDrawingDialog]
toggleTop = yes
toggleFront = no
toggleRight = no
toggleIsometric = no
toggleAss = no
[Pick]
objects = TOP
[PartDrawSelectHoleDialog]
enumHole = 0
selection0 = HOLE1,HOLE2
[Pick]
objects = Trimetric@1
[PartHoleListDialog]
";

        /// <summary>
        /// The hole list in the drafting module, on the drawing Part_Drawing made: the two hole
        /// faces (inward cylinders) picked as ejector pin holes are marked and coloured, then the
        /// main view is picked and the table placed. Outside drafting the job asks to switch.
        /// </summary>
        [Fact]
        public void HoleListMarksThePickedHolesOnTheDrawingsMainView()
        {
            using (var run = new JobRun())
            {
                string part = run.File("parts/M100.prt", Mould.Replace("body E1", Holes + "body E1"));
                run.Answers(HoleListAnswers + "[Point]\npoint = 300 200 0\n");
                string output = run.Run(part, "Mt_Part_Hole_List", "Mt_Part_Drawing", "module=drafting", "Mt_Part_Hole_List", "save");
                string saved = run.Read("parts/M100.prt");

                Assert.Contains("Please switch to the drafting application", output);
                Assert.Contains("[Pick] Select the main view: Trimetric@1 (1 taken)", output);
                Assert.Contains("[Point] Pick a point for the table: 300 200 0", output);
                foreach (string hole in new[] { "face HOLE1", "face HOLE2" })
                {
                    string face = saved.Substring(saved.IndexOf(hole), 200);
                    Assert.Contains("attribute integer [Pritarix] EjectorPinHole = 0", face);
                    Assert.Contains("color 186", face);
                }
            }
        }

        /// <summary>
        /// A plate too big for the sheet is drawn at a reduced scale: the hole list's notes are as
        /// far apart on the sheet as the holes are at the main view's scale.
        /// </summary>
        [Fact]
        public void HoleListNotesFollowTheScaleOfTheMainView()
        {
            using (var run = new JobRun())
            {
                string plate = Mould.Replace("box 0 0 0 100 80 40", "box 0 0 0 800 600 40").Replace("box 0 0 40 100 80 40", "box 0 0 40 800 600 40");
                string part = run.File("parts/M100.prt", plate.Replace("body E1", Holes + "body E1"));
                run.Answers(HoleListAnswers + "btCreateEID = 1\n");
                run.Run(part, "Mt_Part_Drawing", "module=drafting", "Mt_Part_Hole_List", "save");
                string saved = run.Read("parts/M100.prt");

                double scale = double.Parse(Regex.Match(saved, @"view Trimetric@1\n(?:    .*\n)*?    scale (\S+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
                double[][] notes = Regex.Matches(saved, @"^note .*\n  origin (\S+) (\S+)", RegexOptions.Multiline).Cast<Match>()
                    .Select(m => new[] { double.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), double.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture) }).ToArray();
                Assert.True(scale < 1);
                Assert.Equal(2, notes.Length);
                Assert.Equal(60 * scale, notes[1][0] - notes[0][0], 3);
                Assert.Equal(40 * scale, notes[1][1] - notes[0][1], 3);
            }
        }

        [Fact]
        public void DrawingCoordinatesSavesTheSystemPickedAndNothingWhenThePickIsCancelled()
        {
            using (var run = new JobRun())
            {
                string part = Part(run);
                // New, then the pick of the part is cancelled: no system is made.
                run.Answers(@"[CoordinateManagementDialog]
buttonNew = 1
");
                run.Run(part, "Mt_Drawing_Coordinates", "save");
                Assert.DoesNotContain("csys ", run.Read("parts/M100.prt"));

                run.Answers(@"[CoordinateManagementDialog]
buttonNew = 1
[Pick]
objects = STEEL
[Csys]
origin = 50 40 40
matrix = 0 1 0 -1 0 0
");
                run.Run(part, "Mt_Drawing_Coordinates", "save");
                string csys = Item(run.Read("parts/M100.prt"), Regex.Match(run.Read("parts/M100.prt"), "^csys WCS\\d+", RegexOptions.Multiline).Value);
                Assert.Contains("origin 50 40 40", csys);
                Assert.Contains("matrix 0 1 0 -1 0 0 0 0 1", csys);
                Assert.Contains("Default_Coordinates = true", csys);
            }
        }

        /// <summary>
        /// Symmetry check points on a stepped workpiece (a base whose shoulder is the datum plane, a
        /// block whose -X and -Y sides are the datum sides), with the user's probe styli (the
        /// add-in's stylus part, a blank placeholder here, given in the stand-in's form): the
        /// points are saved to the part's check-point file. Without a workpiece the first dialog
        /// asks for one.
        /// </summary>
        [Fact]
        public void SymmetryCheckPointsAreSavedForTheDatumFacesOfTheWorkpiece()
        {
            using (var run = new JobRun())
            {
                string stylus = "nxpart\n";
                foreach (var pin in new[] { new[] { "Z", "-1 -1 -1 1 1 30" }, new[] { "-X", "-30 -1 -1 1 1 1" }, new[] { "-Y", "-1 -30 -1 1 1 1" } })
                    stylus += "body PIN" + pin[0] + "\n  layer 210\n  box " + pin[1] + "\n  attribute string Check_Head_Name = TP20\n  attribute string Use_Direction = " + pin[0]
                        + "\n  face BALL\n    type spherical\n    point 0 0 0\n    radius 1\n    attribute integer PinSphere = 1\n";
                run.File("application/PartProbeStylus.prt", stylus);
                string part = run.File("parts/S100.prt", @"nxpart
body BASE
  box 0 0 0 120 100 10
  face SHOULDER
    box 0 0 10 120 100 10
    normal 0 0 1
body BLOCK
  box 10 10 10 110 90 40
  face XMIN
    box 10 10 10 10 90 40
    normal -1 0 0
  face YMIN
    box 10 10 10 110 10 40
    normal 0 -1 0
");
                run.Answers(@"[PartSymmetryMannerDialog]
face_select01 = SHOULDER
[PartSymmetryMannerDialog]
buttonAdd = 1
selectionBody = BASE,BLOCK
face_select01 = SHOULDER
face_select0 = XMIN,YMIN
[PartSymmetryCheckPointDialog]
");
                string output = run.Run(part, "Mt_Part_Symmetry_Check_Point");

                Assert.Contains("Please add the workpiece and select the datum plane", output);
                Assert.DoesNotContain("measurement point", output);
                Assert.True(new FileInfo(Path.Combine(run.Root, "parts/PartCheckPoint/S100.cpt")).Length > 0);
            }
        }

        /// <summary>Cancelling the first symmetry dialog gives the part back as it was: the WCS is not left moved.</summary>
        [Fact]
        public void SymmetryCheckPointsCancelledLeaveTheWcsWhereItWas()
        {
            using (var run = new JobRun())
            {
                string part = run.File("parts/S100.prt", "nxpart\nbody BASE\n  box 0 0 0 120 100 10\n");
                run.Answers("");
                run.Run(part, "Mt_Part_Symmetry_Check_Point", "save");
                string saved = run.Read("parts/S100.prt");

                Assert.Contains("body BASE", saved);
                Assert.DoesNotMatch("(?m)^wcs ", saved);
            }
        }

        [Fact]
        public void RelocationBringsThePointChosenOnTheBoxToTheAbsoluteOrigin()
        {
            using (var run = new JobRun())
            {
                string part = run.File("parts/M100.prt", Mould.Replace("body E1", "  face HOLE\n    type cylindrical\n    box 65 45 0 75 55 40\n    point 70 50 0\n    normal 0 0 1\nbody E1"));
                // The top centre (MiddleCenter) of the three bodies' box (0..100, 0..80, 0..70).
                run.Answers(@"[Pick]
objects = STEEL,E1,E2
[PartRelocationDialog]
enumPosition = 0
enumPointPosition = 4
");
                run.Run(part, "Mt_Part_Relocation", "save");
                string saved = run.Read("parts/M100.prt");

                Assert.Contains("box -50 -40 -70 50 40 -30", Item(saved, "body STEEL"));
                Assert.Contains("box -30 -20 -30 -10 0 0", Item(saved, "body E1"));
                Assert.Contains("box 10 0 -30 30 20 0", Item(saved, "body E2"));

                // Then the hole's axis (X, Y) and the picked top face (Z) give the origin.
                run.Answers(@"[Pick]
objects = STEEL,E1,E2
[PartRelocationDialog]
enumPosition = 2
selectionPlane = TOP
enumSelectType = 1
selectionCylinder = HOLE
");
                run.Run(part, "Mt_Part_Relocation", "save");
                saved = run.Read("parts/M100.prt");

                Assert.Contains("box -70 -50 -40 30 30 0", Item(saved, "body STEEL"));
                Assert.Contains("box -50 -30 0 -30 -10 30", Item(saved, "body E1"));
            }
        }

        /// <summary>
        /// Z reversed, then a quarter turn about X: the top (MiddleCenter) of the box still comes
        /// to the origin, the bodies below it.
        /// </summary>
        [Fact]
        public void RelocationWithZReversedAndTurnedKeepsTheBodiesBelowTheTop()
        {
            using (var run = new JobRun())
            {
                string part = run.File("parts/M100.prt", Mould);
                run.Answers(@"[Pick]
objects = STEEL,E1,E2
[PartRelocationDialog]
enumPosition = 0
enumPointPosition = 4
direction0 = 1
enumRotateAxis = 0
buttonRotate = 1
");
                run.Run(part, "Mt_Part_Relocation", "save");
                string saved = run.Read("parts/M100.prt");

                // The new Z is the old -Y: the steel's YMIN side is now its top, at Z 0.
                Assert.Contains("box -50 -5 -80 50 35.0", Item(saved, "body STEEL"));
                Assert.Contains("box 10 -35 -40.0", Item(saved, "body E1"));
            }
        }
    }
}
