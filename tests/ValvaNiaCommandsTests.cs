using System;
using System.IO;
using DormeTia;
using NXOpen;
using ValvaNia.ElectrodeCheckPoint;
using ValvaNia.Entity;
using ValvaNia.ElectrodeInfo;
using ValvaNia.PostProcess;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The post-processor reads the cutting depth of every tool back from the NC program it
    /// wrote (FanucNcCodeCalc): a T word with M6 starts a tool's record, every Z word of the tool
    /// widens its Z range (plus the Z offset), a drilling cycle marks the record, and a file in
    /// another controller's style (INCREMENTAL / BEGIN PGM) is rejected. These ranges become the
    /// operations' Z limits on the program bill.
    /// </summary>
    public class ValvaNiaCommandsTests
    {
        private static string WriteProgram(params string[] lines)
        {
            // A unique name keeps tests that run in parallel from sharing a file.
            string path = Path.Combine(Path.GetTempPath(), "valva_nc_" + Guid.NewGuid().ToString("N") + ".nc");
            File.WriteAllLines(path, lines);
            return path;
        }

        [Fact]
        public void FanucProgram_GivesEachToolItsZRange()
        {
            string path = WriteProgram(
                "%",
                "O0001",
                "(ROUGH D10)",
                "T1 M6",
                "G0 Z50.",
                "G1 Z-2.5 F500",
                "Z-5.",
                "G0 Z50.",
                "T2 M6",
                "G0 Z30.",
                "G1 Z-1.",
                "G81 Z-8. R3.",
                "M30");
            try
            {
                var calc = new FanucNcCodeCalc(path, false, 0, 0);
                calc.Calc();

                Assert.True(calc.IsFanucG90);
                Assert.Equal(2, calc.ToolDepths.Count);
                NcProgramDepthData t1 = calc.ToolDepths[0], t2 = calc.ToolDepths[1];
                Assert.Equal(1, t1.ToolNumber);
                // Rapid G0 moves widen the range too, so the 50 retract height is the maximum, not
                // the deepest cut.
                Assert.Equal(50, t1.CutMaxZ, 6);
                Assert.Equal(-5, t1.CutMinZ, 6);
                Assert.False(t1.HoleWorking);
                Assert.Equal(2, t2.ToolNumber);
                Assert.Equal(30, t2.CutMaxZ, 6);
                // The G81 depth of -8 counts as a Z word and also sets HoleWorking for this tool
                // alone.
                Assert.Equal(-8, t2.CutMinZ, 6);
                Assert.True(t2.HoleWorking);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void FanucProgram_CountsTheZOfArcMovesAsCutting()
        {
            string path = WriteProgram("G0 Z50.", "G01 Z-2. F500", "G02 X10. Z-6. R5.", "X20. Z-3.", "G0 Z50.");
            try
            {
                var calc = new FanucNcCodeCalc(path, true, 1, 0);
                calc.Calc();
                // The modal line "X20. Z-3." still counts after G02, and the arc's Z-6 gives the
                // minimum.
                Assert.Equal(50, calc.Max_z, 6);
                Assert.Equal(-6, calc.Min_z, 6);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void FanucProgram_SingleToolAddsTheZOffset_AndAnotherStyleIsRejected()
        {
            string single = WriteProgram("G0 Z20.", "G1 Z-3.5", "G0 Z20.");
            string heidenhain = WriteProgram("0 BEGIN PGM P1 MM", "L Z-3 F500");
            try
            {
                // With the second argument true no T word is needed: the whole file is one record
                // numbered by the third argument, and the fourth is added to every Z (20 + 10 =
                // 30, -3.5 + 10 = 6.5).
                var calc = new FanucNcCodeCalc(single, true, 7, 10);
                calc.Calc();
                Assert.Single(calc.ToolDepths);
                Assert.Equal(7, calc.ToolDepths[0].ToolNumber);
                Assert.Equal(30, calc.ToolDepths[0].CutMaxZ, 6);
                Assert.Equal(6.5, calc.ToolDepths[0].CutMinZ, 6);

                // A BEGIN PGM file yields no records at all, even when a single tool is asked for.
                var other = new FanucNcCodeCalc(heidenhain, true, 7, 0);
                other.Calc();
                Assert.False(other.IsFanucG90);
                Assert.Empty(other.ToolDepths);
            }
            finally
            {
                File.Delete(single);
                File.Delete(heidenhain);
            }
        }

        /// <summary>
        /// An electrode's measuring points are saved to its check-point file (through
        /// LocalFileManager) and read back: the file holds one bill with every point, and opening
        /// it gives the part the saved stylus and tolerances.
        /// </summary>
        [Fact]
        public void ElectrodeCheckPoints_AreSavedToTheElectrodesFileAndReadBack()
        {
            string dir = Path.Combine(Path.GetTempPath(), "valva_cpt_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                Part part = Session.GetSession().Parts.NewDisplay(Path.Combine(dir, "E100-01.prt"));
                // The random suffix keeps this run from reading a check-point file that an earlier
                // run saved under the same electrode ID.
                string id = "E100-01-" + Guid.NewGuid().ToString("N").Substring(0, 6);
                var saved = new ElectordeCheckPointPart(part)
                {
                    EleAttribute = new ElectrodeAttribute { Electorde_ID = id },
                    MainProbeStylus = "D2-40",
                    UpperTolerance = 0.02,
                    LowerTolerance = -0.01,
                };
                saved.DatumPlanePoints.Add(new ViewCheckPoint { PointId = 909, AbsPoint = new double[] { 1, 2, 3 }, Direction = new double[] { 0, 0, 1 }, ToleranceMax = 0.02, ToleranceMin = -0.01 });
                saved.ElectrodeShapePoints.Add(new ViewCheckPoint { PointId = 1, AbsPoint = new double[] { 4, 5, -6 }, Direction = new double[] { 1, 0, 0 }, ToleranceMax = 0.02, ToleranceMin = -0.01 });
                saved.SaveCheckPointToFile();

                // The file is looked up by electrode ID alone, not by the part's path.
                var packet = LocalFileManager.ReadNxFacePointData(id);
                Assert.NotNull(packet);
                Assert.Single(packet.CheckBills);
                // Datum plane points are listed before shape points, each in the order they were
                // added.
                Assert.Equal(new[] { 909, 1 }, packet.CheckBills[0].CheckPoints.ConvertAll(p => p.PointId).ToArray());
                Assert.Equal(-6, packet.CheckBills[0].CheckPoints[1].Z, 6);

                // Opening finds the file through the ID stored on the part, so it is set before
                // opening.
                PropertyTool_SetElectrodeId(part, id);
                var opened = new ElectordeCheckPointPart(part);
                opened.OpenCheckPointFromFile();
                Assert.Equal("D2-40", opened.MainProbeStylus);
                Assert.Equal(0.02, opened.UpperTolerance, 6);
                Assert.Equal(-0.01, opened.LowerTolerance, 6);
            }
            finally
            {
                // A file that is still held open must not turn a passed test into a failure.
                try { Directory.Delete(dir, true); } catch (IOException) { }
            }
        }

        private static void PropertyTool_SetElectrodeId(Part part, string id)
        {
            ValvaNia.Utils.PropertyTool.SetProperty(new ElectrodeAttribute { Electorde_ID = id }, part);
        }
    }
}
