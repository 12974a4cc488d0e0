// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.IO;

namespace NXOpen
{
    /// <summary>
    /// Exports a part to STEP. The stand-in writes a STEP text naming the input part, first to a
    /// temporary file that is then renamed onto the output file, as the host's translator does.
    /// </summary>
    public partial class StepCreator : Builder
    {
        public enum ExportAsOption { Ap203, Ap214, Ap242 }

        public string InputFile { get; set; } = string.Empty;

        public string OutputFile { get; set; } = string.Empty;

        public string SettingsFile { get; set; } = string.Empty;

        public ExportAsOption ExportAs { get; set; } = ExportAsOption.Ap214;

        public string LayerMask { get; set; } = "1-256";

        public bool FileSaveFlag { get; set; }

        /// <summary>Which objects are exported (all, or the selected ones).</summary>
        public ObjectSelector ExportSelectionBlock { get; } = new ObjectSelector();

        /// <summary>Which kinds of objects are exported.</summary>
        public partial class ObjectTypeSelection
        {
            public bool Solids { get; set; }
            public bool Surfaces { get; set; }
            public bool Curves { get; set; }
        }

        public ObjectTypeSelection ObjectTypes { get; } = new ObjectTypeSelection();

        public override NXObject Commit()
        {
            string temp = OutputFile + ".tmp";
            File.WriteAllText(temp, "ISO-10303-21;\nHEADER;\nFILE_NAME('" + Path.GetFileName(OutputFile) + "');\nFILE_DESCRIPTION(('" + ExportAs + " " + Path.GetFileName(InputFile) + "'),'2;1');\nENDSEC;\nDATA;\nENDSEC;\nEND-ISO-10303-21;\n");
            if (File.Exists(OutputFile)) File.Delete(OutputFile);
            File.Move(temp, OutputFile);
            return null;
        }
    }
}
