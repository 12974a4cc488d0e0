/*
 * Scans an NC program file line by line and records Z heights, filling the inherited Max_z/Min_z
 * and a ToolDepths list of NcProgramDepthData records that hold each tool's number, cut Z range
 * and hole-work flag. FanucNcCodeCalc reads absolute G-code and gives up, clearing its records, on
 * incremental or BEGIN PGM programs. IncreaseCodeCalc keeps one record only for incremental
 * programs without tool codes. HSMNcCodeCalc reads programs from BEGIN PGM on, with TOOL CALL and
 * L moves. Each Calc feeds lines in file order to per-line helpers, so shared flags such as
 * G0Start, IsNoneM6 and CurDepth depend on earlier lines.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace ValvaNia.PostProcess
{
    /// <summary>
    /// fanuc 代码
    /// </summary>
    public class FanucNcCodeCalc : NcCodeCalc
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="singleTool"></param>
        /// <param name="toolid"></param>
        /// <param name="z_Offset"></param>
        public FanucNcCodeCalc(string fileName, bool singleTool, int toolid, double z_Offset) : base(fileName, singleTool, toolid, z_Offset)
        {
        }
        /// <summary>
        /// 计算
        /// </summary>

        public override void Calc()
        {
            // A missing file leaves ToolDepths empty and Max_z/Min_z at the constructor's
            // -Z_Offset.
            if (!File.Exists(FileName))
            {
                return;
            }
            // In single-tool mode the one record is created before reading, because CalcToolZMin
            // never opens records then; a ToolId of 0 leaves ToolNumber at the record's default.
            if (SingleTool)
            {
                CurDepth = new NcProgramDepthData();
                if (ToolId != 0)
                {
                    CurDepth.ToolNumber = ToolId;
                }
                ToolDepths.Add(CurDepth);
            }
            FileInfo fileInfo = new FileInfo(FileName);
            StreamReader sr = fileInfo.OpenText();
            {
                //读取
                try
                {
                    string line;
                    // Any exception from the helpers, such as an unparsable tool number or Q201
                    // value, leaves the loop silently and keeps the records gathered up to that
                    // line; the finally block still closes the reader.
                    while ((line = sr.ReadLine()) != null)
                    {
                        // Blank lines and any line containing // never reach the helpers.
                        if (string.IsNullOrEmpty(line) || line.Contains("//"))
                        {
                            continue;
                        }
                        // INCREMENTAL in any letter case, or BEGIN PGM, drops every record
                        // gathered so far and sets IsFanucG90 false to mark the result as not
                        // applying, while Max_z/Min_z keep whatever they reached.
                        if (line.ToUpper().Contains("INCREMENTAL") || Regex.IsMatch(line, "BEGIN PGM"))
                        {
                            this.ToolDepths.Clear();
                            IsFanucG90 = false;
                            break;
                        }
                        // CalcZAxis runs first because it may set IsNoneM6, which CalcToolZMin
                        // reads on the same line to accept a T code without M6.
                        CalcZAxis(line);
                        CalcToolZMin(line);

                    }
                }//end while
                catch (Exception)
                {
                }
                finally
                {
                     
                    sr.Close();
                }
            }//end read

        }

        /// <summary>
        /// Z轴最大最小值计算
        /// </summary>
        /// <param name="Line"></param>
        private void CalcZAxis(string Line)
        {
            // Lines mentioning ROEDERS or MACOOR, or containing G71, switch IsNoneM6 on for the
            // rest of the file; this runs before the Start test, so parenthesised comment lines
            // still count.
            if (Line.ToUpper().Contains("ROEDERS") || Line.ToUpper().Contains("MACOOR") || Regex.IsMatch(Line, "G71"))
            {
                IsNoneM6 = true;
            }
            // Start matches a (, % or ; anywhere in the line, so such lines give no Z value.
            if (Regex.IsMatch(Line, FanucRegexs.Start))
            {
                return;
            }
            if (Line.ToUpper().Contains("ROEDERS") || Line.ToUpper().Contains("MACOOR") || Regex.IsMatch(Line, "G71"))
            {
                IsNoneM6 = true;
            }
            // A rapid line first commits the Z parked by an earlier rapid move, and this line's
            // own Z is then parked again below; the first committed or read value replaces the
            // -Z_Offset seed through IsZAxisStart.
            if (Regex.IsMatch(Line, FanucRegexs.G00))
            {
                G0Start = true;
                if (IsZTempAxis)
                {
                    IsZTempAxis = false;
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
            // G01 ends rapid mode, but a Z parked in Temp_z stays pending until the next G00 line.
            if (Regex.IsMatch(Line, FanucRegexs.G01))
            {
                G0Start = false;
            }
            // Example with Z_Offset 0: G00 Z50. parks 50, G01 Z-5. seeds Max and Min at -5, and
            // the next G00 commits 50 so Max becomes 50; a rapid Z that no later G00 follows, or
            // that another rapid Z overwrites, never reaches Max/Min.
            if (G0Start == false)
            {

                // Feed-mode Z words count at once unless the line carries G91; the pro group of
                // Z-12.5 yields -12.5.
                if (Regex.IsMatch(Line, FanucRegexs.Z) && Regex.IsMatch(Line, "G91") == false)
                {
                    decimal line_z = 0;
                    // An unparsable Z skips the rest of the line.
                    try
                    {
                        line_z = decimal.Parse(Regex.Match(Line, FanucRegexs.Z).Result(FanucRegexs.Result));
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    // Z_Offset shifts each value before comparing, e.g. Z-5 with offset 2 gives
                    // -3.
                    line_z += (decimal)Z_Offset;
                    if (IsZAxisStart)
                    {
                        Max_z = (float)line_z;
                        Min_z = (float)line_z;
                        IsZAxisStart = false;
                    }

                    Max_z = Math.Max(Max_z, (float)line_z);
                    Min_z = Math.Min(Min_z, (float)line_z);

                }

            }
            else
            {
                // In rapid mode the G91 test is not applied; the value only becomes a pending
                // candidate.
                if (Regex.IsMatch(Line, FanucRegexs.Z))
                {
                    decimal line_z = 0;
                    try
                    {
                        line_z = decimal.Parse(Regex.Match(Line, FanucRegexs.Z).Result(FanucRegexs.Result));
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    line_z += (decimal)Z_Offset;
                    Temp_z = (float)line_z;// 这样能解决两个坐标，G0 一定要在 G1 之前

                    IsZTempAxis = true;
                }

            }


        }

        /// <summary>
        /// 刀号对刀序号以及刀具Z最小值
        /// </summary>
        /// <param name="Line"></param>
        private void CalcToolZMin(string Line)
        {
            // Lines hit by Start are skipped here too, so a T code inside a comment opens no
            // record.
            if (Regex.IsMatch(Line, FanucRegexs.Start))
            {
                return;
            }
            // A record opens on a T code together with M6, or on any T code once IsNoneM6 is set,
            // and only in multi-tool mode; T12 M06 gives ToolNumber 12.
            if (Regex.IsMatch(Line, FanucRegexs.TCode) && (Regex.IsMatch(Line, FanucRegexs.M6) || IsNoneM6) && this.SingleTool == false)
            {
                string tool_id = Regex.Match(Line, FanucRegexs.TCode).Result(FanucRegexs.Result);
                
                CurDepth = new NcProgramDepthData();
                CurDepth.ToolNumber = int.Parse(tool_id.Replace("T", ""));
                ToolDepths.Add(CurDepth);
            }
            // Before the first tool record exists, hole flags and Z values are dropped.
            if(CurDepth == null)
            {
                return;
            }
            // Drilling cycle codes mark the current tool as hole work.
            if (Regex.IsMatch(Line, "G81") || Regex.IsMatch(Line, "G83") ||
                Regex.IsMatch(Line, "G810") || Regex.IsMatch(Line, "G811"))
            {
                //包含打孔时必须走 performscan ,使用实际数据
                CurDepth.HoleWorking = true;
            }

            // Q200 counts as hole work only when IsNoneM6 is set.
            if (this.IsNoneM6 && Regex.IsMatch(Line, "Q200"))
            {
                CurDepth.HoleWorking = true;
            }

            // When Q201 and Q203 are both on the line their sum widens the cut range without
            // Z_Offset, e.g. Q201=-10 Q203=+2 gives -8; a parse failure here is not caught locally
            // and ends the read in Calc.
            if (Regex.IsMatch(Line, FanucRegexs.Q201) && Regex.IsMatch(Line, FanucRegexs.Q203))
            {
                decimal Q201 = decimal.Parse(Regex.Match(Line, FanucRegexs.Q201).Result(FanucRegexs.Result));
                decimal Q203 = decimal.Parse(Regex.Match(Line, FanucRegexs.Q203).Result(FanucRegexs.Result));
                decimal deepth = Q201 + Q203;
                if (CurDepth.FirstData)
                {
                    CurDepth.FirstData = false;
                    CurDepth.CutMaxZ = (double)deepth;
                    CurDepth.CutMinZ = (double)deepth;
                }
                else
                {
                    CurDepth.CutMaxZ = Math.Max(CurDepth.CutMaxZ, (double)deepth);
                    CurDepth.CutMinZ = Math.Min(CurDepth.CutMinZ, (double)deepth);
                }
            }

            // Unlike CalcZAxis, every absolute Z counts whatever the G0/G1 mode, so rapid heights
            // also widen the tool's range; FirstData decides whether the value seeds or widens it.
            if (Regex.IsMatch(Line, FanucRegexs.Z) && Regex.IsMatch(Line, "G91") == false)
            {
                decimal line_z = 0;
                try
                {
                    line_z = decimal.Parse(Regex.Match(Line, FanucRegexs.Z).Result(FanucRegexs.Result));
                }
                catch (Exception)
                {
                    return;
                }
                line_z += (decimal)Z_Offset;
                if (CurDepth.FirstData)
                {
                    CurDepth.FirstData = false;
                    CurDepth.CutMaxZ = (double)line_z;
                    CurDepth.CutMinZ = (double)line_z;
                }
                else
                {
                    CurDepth.CutMaxZ = Math.Max(CurDepth.CutMaxZ, (double)line_z);
                    CurDepth.CutMinZ = Math.Min(CurDepth.CutMinZ, (double)line_z);
                }
            }



        }
    }
    /// <summary>
    /// 增值计数计算
    /// </summary>
    public class IncreaseCodeCalc : NcCodeCalc
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="singleTool"></param>
        /// <param name="toolid"></param>
        /// <param name="z_Offset"></param>
        public IncreaseCodeCalc(string fileName, bool singleTool, int toolid, double z_Offset) : base(fileName, singleTool, toolid, z_Offset)
        { }
        /// <summary>
        /// Set once any line contains INCREMENTAL in any case; Calc keeps its record only when this
        /// ends true.
        /// </summary>
        bool IsINCREMENTAL { get; set; } = false;

        /// <summary>
        /// 计算
        /// </summary>
        public override void Calc()
        {
            if (!File.Exists(FileName))
            {
                return;
            }
            // Once the file exists, one unnumbered record is opened whatever SingleTool and ToolId
            // say, and unlike the Fanuc reader, // lines are not skipped.
            CurDepth = new NcProgramDepthData();
            ToolDepths.Add(CurDepth);
            FileInfo fileInfo = new FileInfo(FileName);
            StreamReader sr = fileInfo.OpenText();
            {
                //读取
                try
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (string.IsNullOrEmpty(line))
                        {
                            continue;
                        }
                        // This test runs before the tool-code test, so a line carrying both still
                        // sets the flag before the loop stops.
                        if (IsINCREMENTAL == false && line.ToUpper().Contains("INCREMENTAL"))
                        {
                            this.IsINCREMENTAL = true;
                        }
                        // A T code or BEGIN PGM line clears the record, sets IsFanucG91 false and
                        // stops reading.
                        if (Regex.IsMatch(line, FanucRegexs.TCode) || Regex.IsMatch(line, HSMRegexs.BEGIN))
                        {
                            //第一把刀已经读取结束
                            this.ToolDepths.Clear();
                            IsFanucG91 = false;
                            break;
                        }
                        CalcToolZMin(line);

                    }
                }//end while
                catch (Exception)
                {
                }
                finally
                {
                    sr.Close();
                }

                // Without INCREMENTAL in the lines read, the record is discarded as well, so one
                // record survives only for an incremental file with no T code or BEGIN PGM line.
                if(this.IsINCREMENTAL == false)
                {
                    this.ToolDepths.Clear();
                }

            }//end read

        }

        /// <summary>
        /// 刀号对刀序号以及刀具Z最小值
        /// </summary>
        /// <param name="Line"></param>
        private void CalcToolZMin(string Line)
        {
            if (Regex.IsMatch(Line, FanucRegexs.Start))
            {
                return;
            }
            // Each rapid line resets the running height to -Z_Offset, the same base the
            // constructor gives Max_z/Min_z, and Z words are then summed as relative steps; before
            // the first G00 the sum starts from 0.
            if (Regex.IsMatch(Line, FanucRegexs.G00))
            {
                Temp_z = -Z_Offset;
            }
            // Example with Z_Offset 10: G00 gives -10, then Z-2 gives -12 and Z-3 gives -15, which
            // CutMinZ and Min_z take unless already lower; G00 Z5 on one line gives -5. An
            // unparsable Z adds 0 but the minimum is still updated, and Max_z is never touched
            // here.
            if (Regex.IsMatch(Line, FanucRegexs.Z))
            {
                double line_z = 0;
                try
                {
                    line_z = double.Parse(Regex.Match(Line, FanucRegexs.Z).Result(FanucRegexs.Result));
                }
                catch (Exception)
                {
                }
                Temp_z += line_z;
                CurDepth.CutMinZ = Math.Min(CurDepth.CutMinZ, Temp_z);
                Min_z = Math.Min(CurDepth.CutMinZ, Temp_z);
            }
        }
    }

    /// <summary>
    /// hsm 代码计算
    /// </summary>
    public class HSMNcCodeCalc : NcCodeCalc
    {
        /// <summary>
        /// ishsm
        /// </summary>
        public bool IsHSM { get; set; } = false;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="singleTool"></param>
        /// <param name="toolid"></param>
        /// <param name="z_Offset"></param>
        public HSMNcCodeCalc(string fileName, bool singleTool, int toolid, double z_Offset) : base(fileName, singleTool, toolid, z_Offset)
        {
        }

        /// <summary>
        /// 计算
        /// </summary>
        public override void Calc()
        {
            if (!File.Exists(FileName))
            {
                return;
            }
            // As in the Fanuc reader, single-tool mode opens its one record before reading.
            if (SingleTool)
            {
                CurDepth = new NcProgramDepthData();
                if (ToolId != 0)
                {
                    CurDepth.ToolNumber = ToolId;
                }
                ToolDepths.Add(CurDepth);
            }
            FileInfo fileInfo = new FileInfo(FileName);
            StreamReader sr = fileInfo.OpenText();
            {
                //读取
                try
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (string.IsNullOrEmpty(line))
                        {
                            continue;
                        }
                        // Lines before the first BEGIN PGM are ignored; from that line on, itself
                        // included, every non-empty line is processed.
                        if (Regex.IsMatch(line, HSMRegexs.BEGIN))
                        {
                            this.IsHSM = true;
                        }
                        if (!IsHSM)
                        {
                            continue;
                        }
                        // Both helpers skip lines matching Start, in the same Start pattern as the
                        // Fanuc reader.
                        CalcZAxis(line);

                        CalcToolZMin(line);

                    }
                }//end while
                catch (Exception)
                {
                }
                finally
                {
                    sr.Close();
                }
            }//end read
        }

        /// <summary>
        /// Z轴最大最小值计算
        /// </summary>
        /// <param name="Line"></param>
        private void CalcZAxis(string Line)
        {
            if (Regex.IsMatch(Line, HSMRegexs.Start))
            {
                return;
            }
            var mtCollection = Regex.Matches(Line, HSMRegexs.Z);
            foreach (var item in mtCollection)
            {
                System.Diagnostics.Debug.Print("");
                if (Regex.IsMatch(item.ToString(), HSMRegexs.Z))
                {
                    System.Diagnostics.Debug.Print("");
                }
            }
            // Only a Z preceded on the line by L and at least one non-Z character counts, e.g. L
            // X+10 Z-5 F1000 yields -5; lines with BLK FORM or CYCL DEF are left out.
            if (Regex.IsMatch(Line, HSMRegexs.Z) && Regex.IsMatch(Line, HSMRegexs.OtherReg) == false)
            {
                decimal line_z = 0;
                try
                {
                    // A leading + is removed before parsing, so Z+20 reads as 20.
                    line_z = decimal.Parse(Regex.Match(Line, HSMRegexs.Z).Result(HSMRegexs.Result).Replace("+", ""));
                }
                catch (Exception)
                {
                    return;
                }
                line_z += (decimal)Z_Offset;


                // No first-value seeding happens here, so the range always includes the
                // constructor's -Z_Offset: with offset 0 and only positive Z values, Min_z stays
                // 0.
                Max_z = Math.Max(Max_z, (float)line_z);
                Min_z = Math.Min(Min_z, (float)line_z);
            }

        }
        /// <summary>
        /// 刀号对刀序号以及刀具Z最小值
        /// </summary>
        /// <param name="Line"></param>
        private void CalcToolZMin(string Line)
        {
            if (Regex.IsMatch(Line, HSMRegexs.Start))
            {
                return;
            }
            // In multi-tool mode TOOL CALL 5 opens a record with ToolNumber 5; single-tool mode
            // keeps the record made in Calc.
            if (Regex.IsMatch(Line, HSMRegexs.TOOL_CALL) && this.SingleTool == false)
            {
                string tool_id = Regex.Match(Line, HSMRegexs.TOOL_CALL).Result(HSMRegexs.Result);

                CurDepth = new NcProgramDepthData();
                CurDepth.ToolNumber = int.Parse(tool_id.Replace("T", ""));
                ToolDepths.Add(CurDepth);
            }

            // Lines before the first TOOL CALL have no record to update in multi-tool mode.
            if(CurDepth == null)
            {
                return;
            }
            // Any BLK FORM or CYCL DEF line, or one with Q200, marks the current tool as hole
            // work.
            if (Regex.IsMatch(Line, HSMRegexs.OtherReg) || Regex.IsMatch(Line, "Q200"))
            {
                //包含打孔时必须走 performscan ,使用实际数据
                CurDepth.HoleWorking = true;
            }

            // Q201 plus Q203 widens the range as in the Fanuc reader, here in double and without
            // Z_Offset; a failed parse ends the read in Calc.
            if (Regex.IsMatch(Line, FanucRegexs.Q201) && Regex.IsMatch(Line, FanucRegexs.Q203))
            {
                double Q201 = double.Parse(Regex.Match(Line, FanucRegexs.Q201).Result(FanucRegexs.Result));
                double Q203 = double.Parse(Regex.Match(Line, FanucRegexs.Q203).Result(FanucRegexs.Result));
                double deepth = Q201 + Q203;
                if (CurDepth.FirstData)
                {
                    CurDepth.FirstData = false;
                    CurDepth.CutMaxZ = deepth;
                    CurDepth.CutMinZ = deepth;
                }
                else
                {
                    CurDepth.CutMaxZ = Math.Max(CurDepth.CutMaxZ, deepth);
                    CurDepth.CutMinZ = Math.Min(CurDepth.CutMinZ, deepth);
                }
            }

            // Same L-move Z rule as CalcZAxis, but recorded per tool with Z_Offset added and
            // seeded from the first value through FirstData.
            if (Regex.IsMatch(Line, HSMRegexs.Z) && Regex.IsMatch(Line, HSMRegexs.OtherReg) == false)
            {
                double line_z = 0;
                try
                {
                    line_z = double.Parse(Regex.Match(Line, HSMRegexs.Z).Result(HSMRegexs.Result).Replace("+", ""));
                }
                catch (Exception)
                {
                    return;
                }
                line_z += Z_Offset;
                if (CurDepth.FirstData)
                {
                    CurDepth.FirstData = false;
                    CurDepth.CutMaxZ = line_z;
                    CurDepth.CutMinZ = line_z;
                }
                else
                {
                    CurDepth.CutMaxZ = Math.Max(CurDepth.CutMaxZ, line_z);
                    CurDepth.CutMinZ = Math.Min(CurDepth.CutMinZ, line_z);
                }
            }
        }
    }
}
