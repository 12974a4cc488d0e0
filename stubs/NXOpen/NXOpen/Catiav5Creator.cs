// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.IO;

namespace NXOpen
{
    /// <summary>
    /// Exports a part to a CATIA V5 file. The stand-in writes a short text naming the input part.
    /// </summary>
    public partial class Catiav5Creator : Builder
    {
        public string InputFile { get; set; } = string.Empty;

        public string OutputFile { get; set; } = string.Empty;

        public bool IncludeIndWireFrame { get; set; }

        public string SettingsFile { get; set; } = string.Empty;

        public bool FileSaveFlag { get; set; }

        public override NXObject Commit()
        {
            File.WriteAllText(OutputFile, "CATIA V5 export of " + Path.GetFileName(InputFile) + "\n");
            return null;
        }
    }
}
