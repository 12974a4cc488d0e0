/*
 * Converts one NX part file to a STEP file through the session's DEX manager. The caller sets the
 * path, destination and renaming properties, then calls Execute. Execute builds the output name
 * from them, checks it, and configures and commits a StepCreator. It destroys the creator in
 * finally whether or not the commit threw, and any exception raised inside the try becomes a
 * message in TaskInformations.
 */
using System;
using System.Collections.Generic;
using NXOpen.UF;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Drawings;
using ValvaNia.Utils;

namespace ValvaNia.Export.DataExportTools
{
    public class ExportStep
    {
        public string Destination { get; set; }

        public string InputFile { get; set; }

        public List<string> TaskInformations { get; set; }

        public string DisplayText { get; set; }

        public int ItemCount { get; set; }

        public bool AfterExportRenamed { get; set; }

        public string LookCharacters { get; set; }

        public string ReplaceCharacters { get; set; }

        public bool IsSubTask { get; set; }

        private ExportTypeEnum exportType;

        /// <summary>
        /// Only the display name is taken from exportData, and the message list starts empty so
        /// Execute can append to it without a null check.
        /// </summary>
        public ExportStep(ExportData exportData, ExportTypeEnum exportType)
        {
            this.exportType = exportType;
            this.DisplayText = exportData.DisplayName;
            this.TaskInformations = new List<string>();
        }

        /// <summary>
        /// index is not read; each call exports the single InputFile set on the object.
        /// </summary>
        public void Execute(int index)
        {
            // Declared outside the try so the finally block can still release the creator when
            // Commit or a setter throws after creation.
            StepCreator stepCreator = null;
            try
            {
                // The name is computed before InputFile is checked, so an empty input still
                // reaches Get3DOutFileName; anything it throws is caught below.
                string outFileName =
                    PubExportTools.Get3DOutFileName(this.InputFile, this.Destination,
                        this.AfterExportRenamed, this.LookCharacters,
                        this.ReplaceCharacters, this.exportType);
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
                    stepCreator = Session.GetSession().DexManager
                        .CreateStepCreator();
                    stepCreator.InputFile = this.InputFile;
                    stepCreator.OutputFile = outFileName;
                    stepCreator.SettingsFile = PubTools.GetStepSettingsFilePath();
                    // Exports as AP214 over layers 1 through 256, with FileSaveFlag turned off.
                    stepCreator.ExportAs = StepCreator.ExportAsOption.Ap214;
                    stepCreator.LayerMask = "1-256";
                    stepCreator.FileSaveFlag = false;
                    stepCreator.Commit();
                }
            }
            catch (Exception ex)
            {
                this.TaskInformations.Add(ex.Message);
            }
            finally
            {
                if (stepCreator != null)
                {
                    stepCreator.Destroy();
                }
            }
        }
    }
}
