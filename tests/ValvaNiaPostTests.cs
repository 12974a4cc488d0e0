using System;
using System.IO;
using ValvaNia.PostProcess;
using Xunit;

namespace Tests
{
    /// <summary>
    /// After writing an operation's NC file the post-processor reads its Z range back as the
    /// job does: Fanuc absolute first, then incremental, then the Heidenhain style
    /// (HSMNcCodeCalc). A Heidenhain program is rejected by the first two; in the third, nothing
    /// before BEGIN PGM counts, the stock definition (BLK FORM) is no move, and the Z of every L
    /// move widens the range of the operation's tool. These give the program's Z limits and
    /// tool length on the program bill.
    /// </summary>
    public class ValvaNiaPostTests
    {
        [Fact]
        public void IncrementalOutput_AddsUpTheZStepsOfFeedLines()
        {
            string path = Path.Combine(Path.GetTempPath(), "valva_post_" + Guid.NewGuid().ToString("N") + ".nc");
            File.WriteAllLines(path, new[] { "%", "(INCREMENTAL)", "G91", "G0 Z-10.", "G01 Z-2. F500", "G01 Z-3.", "M30" });
            try
            {
                var calc = new IncreaseCodeCalc(path, true, 1, 0);
                calc.Calc();
                Assert.True(calc.IsFanucG91);
                Assert.Equal(-15, calc.Min_z, 6);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void HeidenhainOutput_IsReadAfterTheFanucStylesRejectIt()
        {
            string path = Path.Combine(Path.GetTempPath(), "valva_post_" + Guid.NewGuid().ToString("N") + ".h");
            File.WriteAllLines(path, new[]
            {
                "L Z-99 FMAX",
                "0 BEGIN PGM P1 MM",
                "1 BLK FORM 0.1 Z X+0 Y+0 Z-40",
                "2 TOOL CALL 7 Z S8000",
                "3 L Z+50 R0 FMAX",
                "4 L X+10 Y+0 Z-2.5 F500",
                "5 L Z+50 FMAX",
                "6 END PGM P1 MM"
            });
            try
            {
                NcCodeCalc calc = new FanucNcCodeCalc(path, true, 7, 0);
                calc.Calc();
                Assert.False(calc.IsFanucG90);
                calc = new IncreaseCodeCalc(path, true, 7, 0);
                calc.Calc();
                Assert.False(calc.IsFanucG91);
                var hsm = new HSMNcCodeCalc(path, true, 7, 0);
                hsm.Calc();

                Assert.True(hsm.IsHSM);
                Assert.Equal(50, hsm.Max_z, 6);
                Assert.Equal(-2.5, hsm.Min_z, 6);
                Assert.Single(hsm.ToolDepths);
                Assert.Equal(7, hsm.ToolDepths[0].ToolNumber);
                Assert.Equal(50, hsm.ToolDepths[0].CutMaxZ, 6);
                Assert.Equal(-2.5, hsm.ToolDepths[0].CutMinZ, 6);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
