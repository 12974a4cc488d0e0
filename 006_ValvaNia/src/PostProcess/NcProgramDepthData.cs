namespace ValvaNia.PostProcess
{
    /// <summary>
    /// Cutting depth of one tool read from an NC program: the tool number and the highest and
    /// lowest Z it reaches. FirstData stays true until the first Z value seeds both limits.
    /// </summary>
    public class NcProgramDepthData
    {
        /// <summary>
        /// Tool number of the T word that started this record (0 when none was read).
        /// </summary>
        public int ToolNumber { get; set; }

        /// <summary>
        /// Highest Z of the tool's cutting moves.
        /// </summary>
        public double CutMaxZ { get; set; }

        /// <summary>
        /// Lowest Z of the tool's cutting moves.
        /// </summary>
        public double CutMinZ { get; set; }

        /// <summary>
        /// True until the first Z value has been taken.
        /// </summary>
        public bool FirstData { get; set; } = true;

        /// <summary>
        /// True when the program holds a drilling cycle for this tool.
        /// </summary>
        public bool HoleWorking { get; set; }
    }
}
