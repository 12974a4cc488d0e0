namespace DormeTia
{
    /// <summary>
    /// Fixed electrode model names. Because these are const, their values are copied into calling
    /// assemblies when those are compiled, so changing one means rebuilding every caller.
    /// </summary>
    public class NxAttribute
    {
        /// <summary>
        /// PRITARIX型号电极
        /// </summary>
        public const string Pritarix = "Pritarix";

        /// <summary>
        /// PRITARIX多体型号电极
        /// </summary>
        public const string Pritarix_Multi_Body = "Pritarix_Multi_Body";

        /// <summary>
        /// 球头型号
        /// </summary>
        public const string PinSphere = "PinSphere";
    }
}
