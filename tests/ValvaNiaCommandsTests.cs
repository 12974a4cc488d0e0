using System;
using System.IO;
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
                Assert.Equal(50, t1.CutMaxZ, 6);
                Assert.Equal(-5, t1.CutMinZ, 6);
                Assert.False(t1.HoleWorking);
                Assert.Equal(2, t2.ToolNumber);
                Assert.Equal(30, t2.CutMaxZ, 6);
                Assert.Equal(-8, t2.CutMinZ, 6);
                Assert.True(t2.HoleWorking);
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
                var calc = new FanucNcCodeCalc(single, true, 7, 10);
                calc.Calc();
                Assert.Single(calc.ToolDepths);
                Assert.Equal(7, calc.ToolDepths[0].ToolNumber);
                Assert.Equal(30, calc.ToolDepths[0].CutMaxZ, 6);
                Assert.Equal(6.5, calc.ToolDepths[0].CutMinZ, 6);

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
    }
}
