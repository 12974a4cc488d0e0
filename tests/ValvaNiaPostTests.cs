using System;
using System.IO;
using ValvaNia.PostProcess;
using Xunit;

namespace Tests
{
    /// <summary>
    /// When the post-processor's Fanuc reading rejects an NC file, the job reads it again in the
    /// Heidenhain style (HSMNcCodeCalc): nothing before BEGIN PGM counts, each TOOL CALL starts a
    /// tool's record, the Z of every L move widens that tool's range, and the stock definition
    /// (BLK FORM) is no move. These ranges become the programs' Z limits and tool lengths.
    /// </summary>
    public class ValvaNiaPostTests
    {
        [Fact]
        public void HeidenhainProgram_GivesEachToolCallItsZRange()
        {
            string path = Path.Combine(Path.GetTempPath(), "valva_post_" + Guid.NewGuid().ToString("N") + ".h");
            File.WriteAllLines(path, new[]
            {
                "L Z-99 FMAX",
                "0 BEGIN PGM P1 MM",
                "1 BLK FORM 0.1 Z X+0 Y+0 Z-40",
                "2 TOOL CALL 3 Z S8000",
                "3 L Z+50 R0 FMAX",
                "4 L X+10 Y+0 Z-2.5 F500",
                "5 L Z+50 FMAX",
                "6 TOOL CALL 5 Z S6000",
                "7 L Z+20 FMAX",
                "8 L Z-7 F300",
                "9 END PGM P1 MM"
            });
            try
            {
                var calc = new HSMNcCodeCalc(path, false, 0, 0);
                calc.Calc();

                Assert.True(calc.IsHSM);
                Assert.Equal(2, calc.ToolDepths.Count);
                Assert.Equal(3, calc.ToolDepths[0].ToolNumber);
                Assert.Equal(50, calc.ToolDepths[0].CutMaxZ, 6);
                Assert.Equal(-2.5, calc.ToolDepths[0].CutMinZ, 6);
                Assert.Equal(5, calc.ToolDepths[1].ToolNumber);
                Assert.Equal(20, calc.ToolDepths[1].CutMaxZ, 6);
                Assert.Equal(-7, calc.ToolDepths[1].CutMinZ, 6);
                Assert.Equal(50, calc.Max_z, 6);
                Assert.Equal(-7, calc.Min_z, 6);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
