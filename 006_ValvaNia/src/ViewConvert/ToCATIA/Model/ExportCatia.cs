/*
 * Converts one NX part file to a CATIA V5 file and waits for the result to appear on disk. Callers
 * set InputFile, Destination and the rename options before calling Execute. Execute derives the
 * output name and runs a Catiav5Creator with independent wireframe included and the configured
 * settings file. It then polls for the output file. Exceptions raised in the body are caught, and
 * their messages are added to TaskInformations rather than thrown.
 */
using System;
using System.Collections.Generic;

namespace ValvaNia.ViewConvert.ToCATIA.Model
{
    internal class ExportCatia
    {
        public string DisplayText { get; set; }

        /// <summary>
        /// Takes only the display name from exportData; exportType is kept so Execute can build the
        /// output file name.
        /// </summary>
        public ExportCatia(ValvaNia.Export.DataExportTools.ExportData exportData,
            ValvaNia.Export.DataExportTools.ExportTypeEnum exportType)
        {
            this.DisplayText = exportData.DisplayName;
            this.exportType = exportType;
            this.TaskInformations = new List<string>();
        }

        /// <summary>
        /// index is not used; every call handles the one InputFile.
        /// </summary>
        public void Execute(int index)
        {
            try
            {
                string outFileName = ValvaNia.Export.DataExportTools
                    .PubExportTools.Get3DOutFileName(
                        this.InputFile, this.Destination, this.AfterExportRenamed,
                        this.LookCharacters, this.ReplaceCharacters,
                        this.exportType);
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
                    NXOpen.Catiav5Creator catiav5Creator = NXOpen.Session.GetSession()
                        .DexManager.CreateCatiav5Creator();
                    catiav5Creator.OutputFile = outFileName;
                    catiav5Creator.InputFile = this.InputFile;
                    catiav5Creator.IncludeIndWireFrame = true;
                    catiav5Creator.SettingsFile = ValvaNia.Utils.PubTools
                        .GetCatiaSettingsFilePath();
                    catiav5Creator.FileSaveFlag = false;
                    catiav5Creator.Commit();
                    // The creator is destroyed right after Commit, so the polling below runs
                    // without it. The wait only checks that the file exists, not that it is
                    // complete.
                    catiav5Creator.Destroy();
                    // Blocks until the output file appears, polling once a second; if the export
                    // never writes it, the wait gives up after a bounded number of polls.
                    int waited = 0;
                    while (!System.IO.File.Exists(outFileName))
                    {
                        // waited is tested before each sleep. After 600 one-second sleeps it
                        // reaches 600, and the loop records the missing file and stops, so the
                        // wait lasts about ten minutes at most.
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

        public bool IsSubTask { get; set; }

        public int ItemCount { get; set; }

        public bool AfterExportRenamed { get; set; }

        public string LookCharacters { get; set; }

        public string ReplaceCharacters { get; set; }

        private ValvaNia.Export.DataExportTools.ExportTypeEnum exportType;
    }
}
