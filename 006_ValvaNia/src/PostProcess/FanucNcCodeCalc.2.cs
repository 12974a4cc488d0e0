/*
 * Reads a Fanuc-style NC program line by line and measures its Z heights. FanucRegexs holds the
 * patterns and Calc drives the loop. Each line goes first to ReadInfo, which tracks the
 * program-wide Max_z and Min_z and holds rapid-move Z values back in Temp_z. It then goes to
 * HoleWorkingInfo, which opens a depth record per tool change and widens that record's CutMaxZ and
 * CutMinZ. Both methods share modal state inherited from NcCodeCalc (G0Start, IsNoneM6, CurDepth),
 * so lines must be fed in file order.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
namespace ValvaNia.PostProcess
{
    public class FanucRegexs
    {
        /// <summary>
        /// Matches G0 or G00 only when another digit does not follow, so G01 does not count as a
        /// rapid.
        /// </summary>
        public const string G00 = @"G00\s|G0\s|G00(?!\d)|G0(?!\d)";
        public const string G01 = @"G01\s|G1\s|G01|G1";
        /// <summary>
        /// Captures the number after Z into group pro, including its sign and an optional leading
        /// dot; for example 'G01 Z-12.5 F300' yields -12.5.
        /// </summary>
        public const string Z = @"Z(?<pro>((-?|\+?|-.?|\+.?|.?)\d+)(\.\d+)?)";
        public const string Start = @"\(|%|;";
        public const string TCode = @"(?<pro>T\d+)";
        public const string M6 = "M06|M6|m06|m6";
        /// <summary>
        /// Replacement string used with Match.Result so that only the captured pro group is
        /// returned.
        /// </summary>
        public const string Result = "${pro}";
        public const string Q201 = @"Q201=(?<pro>((-?|\+?|-.?|\+.?|.?)\d+)(\.\d+)?)";
        public const string Q203 = @"Q203=(?<pro>((-?|\+?|-.?|\+.?|.?)\d+)(\.\d+)?)";
    }
    public class FanucNcCodeCalc : NcCodeCalc
    {
        public FanucNcCodeCalc(string fileName, bool singleTool, int toolid) : base(fileName, singleTool, toolid)
        {
        }
        public override void Calc()
        {
            if (!File.Exists(FileName))
            {
                return;
            }
            // In single-tool mode one record is created up front and takes every line, because
            // HoleWorkingInfo opens no new records in this mode; it is tagged with ToolId unless
            // that is 0.
            if (SingleTool)
            {
                CurDepth = new NcProgramDepthData();
                if (ToolId != 0)
                {
                    CurDepth.ToolNumber = ToolId;
                }
                ToolDepths.Add(CurDepth);
            }
            FileInfo info = new FileInfo(FileName);
            string line;
            StreamReader stream = info.OpenText();
            try
            {
                while ((line = stream.ReadLine()) != null)
                {
                    // Blank lines and any line holding // are skipped before either reader sees
                    // them.
                    if(string.IsNullOrEmpty(line) || line.Contains("//"))
                    {
                        continue;
                    }
                    // INCREMENTAL and BEGIN PGM are the markers IncreaseCodeCalc and HSMNcCodeCalc
                    // look for; seeing either one discards all records, clears IsFanucG90 and
                    // stops reading.
                    if (line.ToUpper().Contains("INCREMENTAL") || Regex.IsMatch(line, "BEGIN PGM"))
                    {
                        ToolDepths.Clear();
                        IsFanucG90 = false;
                        break;
                    }
                    ReadInfo(line);
                    HoleWorkingInfo(line);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                stream.Close();
            }
        }
        private void ReadInfo(string first)
        {
            // Lines naming ROEDERS or MACOOR, or containing G71, turn on IsNoneM6 for the rest of
            // the file, so later T codes start a new tool without an M6. This runs before the
            // comment filter, so a header comment naming the machine is enough.
            if (first.ToUpper().Contains("ROEDERS") || first.ToUpper().Contains("MACOOR") || Regex.IsMatch(first, "G71"))
            {
                IsNoneM6 = true;
            }

            // Lines containing (, % or ; are treated as comments or program markers and are left
            // out of the Z tracking.
            if (Regex.IsMatch(first, @"\(|%|;"))
            {
                return;
            }

            if (first.ToUpper().Contains("ROEDERS") || first.ToUpper().Contains("MACOOR")
                || Regex.IsMatch(first, "G71"))
            {
                IsNoneM6 = true;
            }
            // Z words on rapid lines are not counted at once. They wait in Temp_z and are folded
            // into Max_z and Min_z only when a later G0 line arrives, so the last rapid Z in the
            // file is left out unless another G0 line follows.
            if (Regex.IsMatch(first, FanucRegexs.G00))
            {
                G0Start = true;
                if (IsZTempAxis)
                {
                    IsZTempAxis = false;

                    // The first Z value seen seeds both Max_z and Min_z, so their 0.0 start does
                    // not widen the range.
                    if (IsZAxisStart)
                    {
                        Max_z = Temp_z;
                        Min_z = Temp_z;
                        IsZAxisStart = false;
                    }

                    Max_z = Math.Max(Max_z, Temp_z);
                    Min_z = Math.Min(Min_z, Temp_z);
                }
            }
            // Lines with neither G0 nor G1 keep the previous mode, since G0Start changes only here
            // and above.
            if (Regex.IsMatch(first, FanucRegexs.G01))
            {
                G0Start = false;
            }
            if (!G0Start)
            {
                // In feed mode, absolute Z words are folded straight in, and lines carrying G91
                // are left out. A Z that fails to parse counts as 0.
                if (Regex.IsMatch(first, FanucRegexs.Z) && !Regex.IsMatch(first, "G91"))
                {

                    decimal Z = 0;
                    try
                    {
                        Z = decimal.Parse(Regex.Match(first, FanucRegexs.Z).Result(FanucRegexs.Result));

                    }
                    catch (Exception)
                    {
                    }

                    if (IsZAxisStart)
                    {
                        Max_z = (float)Z;
                        Min_z = (float)Z;

                        IsZAxisStart = false;
                    }
                    Max_z = Math.Max(Max_z, (float)Z);
                    Min_z = Math.Min(Min_z, (float)Z);
                }
            }
            else
            {
                if (Regex.IsMatch(first, FanucRegexs.Z))
                {
                    decimal Z = 0;
                    try
                    {
                        Z = decimal.Parse(Regex.Match(first, FanucRegexs.Z).Result(FanucRegexs.Result));

                    }
                    catch (Exception)
                    {
                    }
                    // A later Z-only line that is still in rapid mode replaces the pending value
                    // without folding in the earlier one.
                    Temp_z = (float)Z;
                    IsZTempAxis = true;
                }
            }

        }

        private void HoleWorkingInfo(string first)
        {
            if (Regex.IsMatch(first, @"\(|%|;"))
            {
                return;
            }
            // A T code together with M6, or any T code once IsNoneM6 is on, marks a tool change.
            // In multi-tool mode it opens a new record; for example 'T12 M06' gives ToolNumber 12.
            if (Regex.IsMatch(first, FanucRegexs.TCode) &&
                (Regex.IsMatch(first, FanucRegexs.M6) || IsNoneM6))
            {
                if (!SingleTool)
                {
                    string code = Regex.Match(first, FanucRegexs.TCode).Result(FanucRegexs.Result);

                    CurDepth = new NcProgramDepthData();
                    CurDepth.ToolNumber = int.Parse(code.Replace("T", ""));
                    ToolDepths.Add(CurDepth);
                }
            }

            // Lines before the first tool change have no record and add nothing to the cut range.
            if (CurDepth != null)
            {
                if (Regex.IsMatch(first, "G81") || Regex.IsMatch(first, "G83") || Regex.IsMatch(first, "G810") ||
                    Regex.IsMatch(first, "G811"))
                {
                    CurDepth.HoleWorking = true;
                }
                // Q200 counts as a drilling cycle only once IsNoneM6 has been set.
                if (IsNoneM6 && Regex.IsMatch(first, "Q200"))
                {
                    CurDepth.HoleWorking = true;
                }
                // A cycle line with both Q201 and Q203 contributes their sum, so Q201=-10 Q203=+2
                // gives -8. A parse failure here is not caught locally and ends the reading loop
                // in Calc.
                if (Regex.IsMatch(first, FanucRegexs.Q201) && Regex.IsMatch(first, FanucRegexs.Q203))
                {
                    decimal Q201 = decimal.Parse(Regex.Match(first, FanucRegexs.Q201).Result(FanucRegexs.Result));
                    decimal Q203 = decimal.Parse(Regex.Match(first, FanucRegexs.Q203).Result(FanucRegexs.Result));

                    decimal Z = Q201 + Q203;

                    // FirstData makes the first value seed both limits of the record.
                    if (CurDepth.FirstData)
                    {
                        CurDepth.FirstData = false;
                        CurDepth.CutMaxZ = (double)Z;
                        CurDepth.CutMinZ = (double)Z;
                    }
                    else
                    {
                        CurDepth.CutMaxZ = Math.Max(CurDepth.CutMaxZ, (double)Z);
                        CurDepth.CutMinZ = Math.Min(CurDepth.CutMinZ, (double)Z);
                    }
                }

                // Unlike ReadInfo, every absolute Z word widens the current tool's cut range,
                // whether it is on a rapid or a feed line.
                if (Regex.IsMatch(first, FanucRegexs.Z) && !Regex.IsMatch(first, "G91"))
                {
                    decimal Z = 0;
                    try
                    {
                        Z = decimal.Parse(Regex.Match(first, FanucRegexs.Z).Result(FanucRegexs.Result));

                    }
                    catch (Exception)
                    {
                    }
                    if (CurDepth.FirstData)
                    {
                        CurDepth.FirstData = false;
                        CurDepth.CutMaxZ = (double)Z;
                        CurDepth.CutMinZ = (double)Z;
                    }
                    else
                    {
                        CurDepth.CutMaxZ = Math.Max(CurDepth.CutMaxZ, (double)Z);
                        CurDepth.CutMinZ = Math.Min(CurDepth.CutMinZ, (double)Z);
                    }
                }
            }


        }
    }
}
