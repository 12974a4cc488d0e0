// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.IO;

namespace NXOpen
{
    /// <summary>Exports the work part to JT: the stand-in writes a file naming the part.</summary>
    public partial class JtCreator : Builder
    {
        public enum FileStructure { Monolithic, PerPart, FullShattered, Single }

        public enum PmiOption { None, PartPmi, PartAndAssemblyPmi, IncludeSolidModelGeometryAndPmi }

        public FileStructure JtfileStructure { get; set; } = FileStructure.Monolithic;

        public PmiOption IncludePmi { get; set; } = PmiOption.None;

        public string OutputJtFile { get; set; } = string.Empty;

        public string ConfigFile { get; set; } = string.Empty;

        public string LighweightLabel { get; set; } = string.Empty;

        public bool JtParts { get; set; }

        public bool AutolowLod { get; set; }

        public bool AsmStructure { get; set; }

        public bool PreciseGeom { get; set; }

        public override NXObject Commit()
        {
            Part work = Session.GetSession().Parts.Work;
            File.WriteAllText(OutputJtFile, "JT " + (work != null ? work.Leaf : string.Empty) + " " + JtfileStructure + " " + IncludePmi + "\n");
            return null;
        }
    }
}
