// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.IO;

namespace NXOpen
{
    /// <summary>Exports drawings to DWG/DXF: the stand-in writes a placeholder output file.</summary>
    public partial class DxfdwgCreator : Builder
    {
        public enum AutoCADRevisionOptions { R12, R14, R2000, R2004, R2007, R2010, R2013, R2018 }

        public enum OutputFileTypeOption { Dxf, Dwg }

        public enum ExportDataOption { Modeling, Drawing }

        public ExportDataOption ExportData { get; set; }

        public partial class ObjectTypeSelection
        {
            public bool Curves { get; set; }

            public bool Annotations { get; set; }

            public bool Structures { get; set; }
        }

        public bool ViewEditMode { get; set; }

        public bool FlattenAssembly { get; set; }

        public AutoCADRevisionOptions AutoCADRevision { get; set; }

        public ObjectTypeSelection ObjectTypes { get; } = new ObjectTypeSelection();

        public bool FileSaveFlag { get; set; }

        public string LayerMask { get; set; }

        public string SettingsFile { get; set; }

        public string DrawingList { get; set; }

        public string InputFile { get; set; }

        public OutputFileTypeOption OutputFileType { get; set; }

        public string OutputFile { get; set; }

        public override NXObject Commit()
        {
            // Writes only a text line. Revision, layers, object types and the other settings are
            // ignored, whereas the host writes real DXF or DWG.
            File.WriteAllText(OutputFile, OutputFileType + " of " + InputFile + " " + DrawingList + "\n");
            return null;
        }
    }
}
