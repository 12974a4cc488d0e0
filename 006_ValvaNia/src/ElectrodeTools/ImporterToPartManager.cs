/*
 * Holds the settings for importing a file into a new part and starts the import: Main checks that
 * a work part exists, then calls LoadFiles and CreatePrtFiles on a new ImporterToPartProcessor, in
 * that order.
 */
using NXOpen;
using NXOpen.UF;
using System;
using System.IO;
using ValvaNia.Base;
using ValvaNia.Utils;
using NXOpen.Features;
using NXOpen.BlockStyler;
using System.IO.Compression;

namespace ValvaNia.ElectrodeTools
{
    public class ImporterSelectionData
    {
        public string SelectedFileName { get; set; }

        public string NewPrtName { get; set; }

        public string TempLogFile { get; set; }

        public string UgiLayerMask { get; set; }

        public string StpName { get; set; }

        public ImporterFileType FileType { get; set; }

        /// <summary>
        /// True only when both names are non-empty and SelectedFileName names an existing file; an
        /// empty name short-circuits before the disk check.
        /// </summary>
        public bool IsValid()
        {
            return !String.IsNullOrEmpty(this.SelectedFileName) &&
                   !String.IsNullOrEmpty(this.NewPrtName) &&
                   File.Exists(this.SelectedFileName);
        }
    }

    public class ImporterToPartManager
    {
        public static void Main()
        {
            ImporterToPartProcessor importerToPartProcessor;
            if (!PubTools.CheckWorkPrtExist())
            {
                return;
            }

            importerToPartProcessor = new ImporterToPartProcessor();
            importerToPartProcessor.LoadFiles();

            importerToPartProcessor.CreatePrtFiles();
        }
    }
}
