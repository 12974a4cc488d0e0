/*
 * Reads a conversational-format program made of BEGIN PGM, L blocks, TOOL CALL and CYCL DEF, and
 * gathers Z ranges much as the Fanuc reader does. Calc ignores every line until one contains BEGIN
 * PGM. After that, each line goes to ReadInfo for the program-wide Max_z and Min_z, and then to
 * HoleWorkingInfo for per-tool records in ToolDepths.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
namespace ValvaNia.PostProcess
{
    public class HSMRegexs  
    {
        public const string BEGIN = "BEGIN PGM";
        public const string Start = @"\(|%|;";
        public const string EndCall = "TCH\\s+PROBE";
        public const string Result = @"${pro}";
        /// <summary>
        /// Takes the Z value from a straight-line L block, for example 'L X+10 Z-5 FMAX' yields -5;
        /// at least one non-Z character must sit between L and Z.
        /// </summary>
        public const string Z = @"L[^Z]{1,}Z(?<pro>((-?|\+?|-.?|\+.?|.?)\d+)(\.\d+)?)";
        /// <summary>
        /// Captures only the digits of the tool number, for example 'TOOL CALL 7 Z S3000' yields 7.
        /// </summary>
        public const string TOOL_CALL = @"TOOL\s+CALL\s+(?<pro>\d+)";

        public const string CYCL = "CYCL";
    }
    public class HSMNcCodeCalc : NcCodeCalc
    {
       
        public bool IsHSM { get; set; } = false;
       
        private bool isEnd = false;


        public HSMNcCodeCalc(string fileName, bool singleTool, int toolid) : base(fileName, singleTool, toolid)
        {
        }
        public override void Calc()
        {
            if (!File.Exists(FileName))
            {
                return;
            }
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
                    if (string.IsNullOrEmpty(line))
                    {
                        continue;
                    }
                 
                    // Once BEGIN PGM is seen, IsHSM stays true for the rest of the file, and the
                    // BEGIN line itself is processed too.
                    if (Regex.IsMatch(line,HSMRegexs.BEGIN))
                    {
                        IsHSM = true;
                    }
                    if (IsHSM)
                    {

                        ReadInfo(line);
                        HoleWorkingInfo(line);
                    }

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

            if (Regex.IsMatch(first,HSMRegexs.Start))
            {
                return;
            }

            if (Regex.IsMatch(first, HSMRegexs.Z))
            {

                decimal Z = 0;
                try
                {


                    // A leading + is stripped before parsing; a value that still fails to parse
                    // counts as 0.
                    Z = decimal.Parse(Regex.Match(first, HSMRegexs.Z).Result(HSMRegexs.Result).Replace("+",""));

                }
                catch (Exception)
                {
                }

                // No first-value seeding is done here, so Max_z and Min_z grow from their 0.0
                // start and the range always includes zero.
                Max_z = Math.Max(Max_z, (float)Z);
                Min_z = Math.Min(Min_z, (float)Z);
            }
        }

        private void HoleWorkingInfo(string first)
        {
            if (Regex.IsMatch(first, HSMRegexs.Start))
            {
                return;
            }
            // Each TOOL CALL starts a new record in multi-tool mode; in single-tool mode every
            // line goes to the record Calc created.
            if (Regex.IsMatch(first, HSMRegexs.TOOL_CALL))
            {
                if (!SingleTool)
                {
                    string code = Regex.Match(first, HSMRegexs.TOOL_CALL).Result(HSMRegexs.Result);

                    CurDepth = new NcProgramDepthData();
                    CurDepth.ToolNumber = int.Parse(code.Replace("T", ""));
                    ToolDepths.Add(CurDepth);
                }
            }
            if (CurDepth != null)
            {
                // Any CYCL DEF line or Q200 parameter marks the current tool as drilling.
                if (Regex.IsMatch(first, "CYCL DEF") || Regex.IsMatch(first,"Q200"))
                {
                    CurDepth.HoleWorking = true;
                }
                // Reuses the Fanuc Q201/Q203 patterns: the sum of the two widens the tool's cut
                // range, for example Q201=-20 Q203=+0 gives -20.
                if (Regex.IsMatch(first, FanucRegexs.Q201) && Regex.IsMatch(first, FanucRegexs.Q203))
                {
                    double Q201 = double.Parse(Regex.Match(first, FanucRegexs.Q201).Result(FanucRegexs.Result));
                    double Q203 = double.Parse(Regex.Match(first, FanucRegexs.Q203).Result(FanucRegexs.Result));
                    double Z = Q201 + Q203;

                    if (CurDepth.FirstData)
                    {
                        CurDepth.FirstData = false;
                        CurDepth.CutMaxZ = Z;
                        CurDepth.CutMinZ = Z;
                    }
                    else
                    {
                        CurDepth.CutMaxZ = Math.Max(CurDepth.CutMaxZ, Z);
                        CurDepth.CutMinZ = Math.Min(CurDepth.CutMinZ, Z);
                    }
                }

                // Every L-block Z widens the current tool's range, and FirstData makes the first
                // value seed both limits.
                if (Regex.IsMatch(first, HSMRegexs.Z))
                {

                    double Z = 0;
                    try
                    {


                        Z = double.Parse(Regex.Match(first, HSMRegexs.Z).Result(HSMRegexs.Result).Replace("+",""));

                    }
                    catch (Exception)
                    {
                    }
                    if (CurDepth.FirstData)
                    {
                        CurDepth.FirstData = false;
                        CurDepth.CutMaxZ = Z;
                        CurDepth.CutMinZ = Z;
                    }
                    else
                    {
                        CurDepth.CutMaxZ = Math.Max(CurDepth.CutMaxZ, Z);
                        CurDepth.CutMinZ = Math.Min(CurDepth.CutMinZ, Z);
                    }
                }
            }


        }
    }
}
