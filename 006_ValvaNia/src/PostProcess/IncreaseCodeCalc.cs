/*
 * Finds the lowest Z of an incremental program by summing relative Z moves. Calc creates one
 * record with no tool number and feeds each line to ReadInfo. It keeps the result only if an
 * INCREMENTAL marker was seen. Any T code or BEGIN PGM line clears everything, clears IsFanucG91
 * and stops reading.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
namespace ValvaNia.PostProcess
{
    /// <summary>
    /// 此类计算 增量模式的NC代码
    /// </summary>
    public class IncreaseCodeCalc : NcCodeCalc
    {
        private bool IsIncremental { get; set; } = false;

        public IncreaseCodeCalc(string fileName, bool singleTool, int toolid) : base(fileName, singleTool, toolid)
        {
        }
        public override void Calc()
        {
            if (!File.Exists(FileName))
            {
                return;
            }
            CurDepth = new NcProgramDepthData();
            ToolDepths.Add(CurDepth);
            FileInfo info = new FileInfo(FileName);
            string line;
            StreamReader stream = info.OpenText();
            try
            {
                while ((line = stream.ReadLine()) != null)
                {
                    if (string.IsNullOrEmpty(line))
                    {
                        continue;
                    }
                    if (!IsIncremental && line.ToUpper().Contains("INCREMENTAL"))
                    {
                        IsIncremental = true;
                    }
                    if (Regex.IsMatch(line, FanucRegexs.TCode) || Regex.IsMatch(line, "BEGIN PGM"))
                    {
                        ToolDepths.Clear();
                        IsFanucG91 = false;
                        break;
                    }
                    ReadInfo(line);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                stream.Close();
            }

            // Files that never mention INCREMENTAL yield no records.
            if (!IsIncremental)
            {
                ToolDepths.Clear();
            }

        }

        private void ReadInfo(string first)
        {
            if (Regex.IsMatch(first, @"\(|%|;"))
            {
                return;
            }
            // A rapid restarts the running sum at zero before this line's own Z is added, so 'G00
            // Z5' leaves Temp_z at 5.
            if (Regex.IsMatch(first, FanucRegexs.G00))
            {
                Temp_z = 0;
            }
            if (Regex.IsMatch(first, FanucRegexs.Z))
            {
                double z = 0;
                try
                {
                    z = double.Parse(Regex.Match(first, FanucRegexs.Z).Result(FanucRegexs.Result));

                }
                catch (Exception)
                {
                }

                // Each Z is a step from the last position: after a G00 line, 'Z-2' then 'Z-3'
                // bring Temp_z to -5. The lowest sum reached is kept in CutMinZ and Min_z.
                Temp_z += z;
                CurDepth.CutMinZ = Math.Min(CurDepth.CutMinZ, Temp_z);
                Min_z = Math.Min(CurDepth.CutMinZ, Temp_z);
            }
        }
    }
}
