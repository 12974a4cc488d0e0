/*
 * Data holder pairing an NX CAM tool with its cutter, shank, holder and maximum diameters and a
 * signature.
 */
namespace ValvaNia.CAM
{
    internal sealed class EngravingToolAssemblyEnvelope
    {
        public NXOpen.CAM.Tool Tool { get; set; }
        public double CutterDiameter { get; set; }
        public double ShankDiameter { get; set; }
        public double HolderDiameter { get; set; }
        public double MaximumDiameter { get; set; }
        public string Signature { get; set; }
    }
}
