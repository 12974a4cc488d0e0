/*
 * Converts one NX part file to IGES and waits for the output file to appear. Callers set
 * InputFile, Destination and the rename options, then call Execute. Execute derives the output
 * name and configures an IgesCreator to include model data, drawings and curve, surface,
 * annotation, structure and solid objects on layers 1 to 256. It commits the creator and polls the
 * disk for the result. Exceptions in the body are caught and kept as messages in TaskInformations.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.ViewConvert.ToCATIA.Model
{
    internal class ExportIges
    {
        public string DisplayText { get; set; }

        public ExportIges(ValvaNia.Export.DataExportTools.ExportData exportData,
            ValvaNia.Export.DataExportTools.ExportTypeEnum exportType)
        {
            this.exportType = exportType;
            this.DisplayText = exportData.DisplayName;
            this.TaskInformations = new List<string>();
        }

        /// <summary>
        /// index is not read; each call exports the one InputFile set on the object.
        /// </summary>
        public void Execute(int index)
        {
            try
            {
                string outFileName = ValvaNia.Export.DataExportTools
                    .PubExportTools.Get3DOutFileName(
                        this.InputFile, this.Destination,
                        this.AfterExportRenamed,
                        this.LookCharacters, this.ReplaceCharacters, this.exportType);
                // Get3DOutFileName has already run by this point, so it receives the input file
                // even when that is null or empty.
                if (string.IsNullOrEmpty(this.InputFile))
                {
                    this.TaskInformations.Add("Input File cannot be empty!");
                }
                else if (string.IsNullOrEmpty(outFileName))
                {
                    this.TaskInformations.Add("Input File cannot be empty!");
                }
                else
                {
                    NXOpen.IgesCreator igesCreator = NXOpen.Session.GetSession()
                        .DexManager.CreateIgesCreator();
                    igesCreator.ExportModelData = true;
                    igesCreator.ExportDrawings = true;
                    igesCreator.MapTabCylToBSurf = true;
                    igesCreator.BcurveTol = 0.0508;
                    igesCreator.IdenticalPointResolution = 0.001;
                    igesCreator.MaxThreeDMdlSpace = 10000.0;
                    igesCreator.ObjectTypes.Curves = true;
                    igesCreator.ObjectTypes.Surfaces = true;
                    igesCreator.ObjectTypes.Annotations = true;
                    igesCreator.ObjectTypes.Structures = true;
                    igesCreator.ObjectTypes.Solids = true;
                    // default(...) of an enum is its zero-valued member, so these two options take
                    // whichever member of each enum is defined as zero.
                    igesCreator.MapRevolvedFacesTo =
                        default(NXOpen.IgesCreator.MapRevolvedFacesOption);
                    igesCreator.MapCrossHatchTo =
                        default(NXOpen.IgesCreator.CrossHatchMapEnum);
                    igesCreator.BcurveTol = 0.0508;
                    igesCreator.InputFile = this.InputFile;
                    igesCreator.OutputFile = outFileName;
                    igesCreator.FileSaveFlag = false;
                    igesCreator.LayerMask = "1-256";
                    igesCreator.DrawingList = "";
                    // string.Concat joins the two pieces into one comma-separated list of nine
                    // view names, the last being User Defined.
                    igesCreator.ViewList = string.Concat(
                        "Top,Front,Right,Back,Bottom,Left,Isometric,Trimetric,",
                        "User Defined");
                    igesCreator.Commit();
                    // Destroy follows Commit directly, so the creator is already released before
                    // the wait below.
                    igesCreator.Destroy();
                    // Polls once a second until the file exists; if the export never writes it,
                    // the wait gives up after a bounded number of polls.
                    int waited = 0;
                    while (!System.IO.File.Exists(outFileName))
                    {
                        // The counter is tested before each one-second sleep. When it reaches 600,
                        // after about ten minutes, a message naming the missing file is added and
                        // the wait stops; Execute still returns normally.
                        if (waited++ >= 600)
                        {
                            this.TaskInformations.Add("Output file was not created: " + outFileName);
                            break;
                        }
                        System.Threading.Thread.Sleep(1000);
                    }
                }
            }
            catch (Exception ex)
            {
                this.TaskInformations.Add(ex.Message);
            }
        }

        public string Destination { get; set; }

        public string InputFile { get; set; }

        public List<string> TaskInformations { get; set; }

        public int ItemCount { get; set; }

        public int CurrentIndex { get; set; }

        public bool AfterExportRenamed { get; set; }

        public string LookCharacters { get; set; }

        public string ReplaceCharacters { get; set; }

        public bool IsSubTask { get; set; }

        private ValvaNia.Export.DataExportTools.ExportTypeEnum exportType;
    }
}
