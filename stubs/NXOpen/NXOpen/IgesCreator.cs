// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.IO;

namespace NXOpen
{
    /// <summary>
    /// Exports a part to IGES. The stand-in writes a short IGES text naming the input part.
    /// </summary>
    public partial class IgesCreator : Builder
    {
        public enum MapRevolvedFacesOption { BSurfaces, RevolvedSurfaces }

        public enum CrossHatchMapEnum { Entities, Lines }

        /// <summary>Which kinds of objects are exported.</summary>
        public class ObjectTypeOptions
        {
            public bool Curves { get; set; }
            public bool Surfaces { get; set; }
            public bool Annotations { get; set; }
            public bool Structures { get; set; }
            public bool Solids { get; set; }
        }

        public bool ExportModelData { get; set; }

        public bool ExportDrawings { get; set; }

        public bool MapTabCylToBSurf { get; set; }

        public double BcurveTol { get; set; }

        public double IdenticalPointResolution { get; set; }

        public double MaxThreeDMdlSpace { get; set; }

        public ObjectTypeOptions ObjectTypes { get; } = new ObjectTypeOptions();

        public MapRevolvedFacesOption MapRevolvedFacesTo { get; set; }

        public CrossHatchMapEnum MapCrossHatchTo { get; set; }

        public string InputFile { get; set; } = string.Empty;

        public string OutputFile { get; set; } = string.Empty;

        public bool FileSaveFlag { get; set; }

        public string LayerMask { get; set; } = "1-256";

        public string DrawingList { get; set; } = string.Empty;

        public string ViewList { get; set; } = string.Empty;

        public override NXObject Commit()
        {
            File.WriteAllText(OutputFile, "IGES export of " + Path.GetFileName(InputFile) + " (layers " + LayerMask + ")\n");
            return null;
        }
    }
}
