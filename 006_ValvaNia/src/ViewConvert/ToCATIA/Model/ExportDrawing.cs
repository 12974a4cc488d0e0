/*
 * Exports or prints the sheets of the part displayed in the NX session, one sheet per Execute
 * call. The constructor snapshots the display part's drawing sheets into a list and sets ItemCount
 * from it, so a caller can step index from 0 to ItemCount - 1. Sheets added or removed after
 * construction are not seen. Each call dispatches on the export type to the DWG, DXF, PDF or print
 * helpers and sets DisplayText to the sheet's name. Exceptions from a sheet become
 * TaskInformations messages instead of leaving Execute.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.ViewConvert.ToCATIA.Model
{
    internal class ExportDrawing
    {
        public string DisplayText { get; set; }

        /// <summary>
        /// Reads the session's display part at construction time, so the part displayed then is the
        /// one exported. Unlike the 3D exporters, this class takes no input file or ExportData.
        /// </summary>
        public ExportDrawing(ValvaNia.Export.DataExportTools.ExportTypeEnum exportType)
        {
            this.TaskInformations = new List<string>();
            this.exportType = exportType;
            this.LoadDrawingSheets();
        }

        /// <summary>
        /// Rebuilds the list from scratch, casting each collection item to DrawingSheet; ItemCount
        /// always equals the number of sheets loaded here.
        /// </summary>
        private void LoadDrawingSheets()
        {
            this.drawingSheets = new List<NXOpen.Drawings.DrawingSheet>();
            foreach (object obj in NXOpen.Session.GetSession().Parts.Display.DrawingSheets)
            {
                NXOpen.Drawings.DrawingSheet item = (NXOpen.Drawings.DrawingSheet)obj;
                this.drawingSheets.Add(item);
            }
            this.ItemCount = this.drawingSheets.Count;
        }

        private void ExportSheet(int index)
        {
            // An index at or past the sheet count is ignored without adding any message.
            if (index < this.drawingSheets.Count)
            {
                NXOpen.Drawings.DrawingSheet drawingSheet = this.drawingSheets[index];
                this.DisplayText = drawingSheet.Name;
                try
                {
                    this.DisplayText = drawingSheet.Name;
                    // Dwg and Dxf both go through ToExportDwg with the export type passed along. A
                    // type not listed in the switch falls through it and does nothing.
                    switch (this.exportType)
                    {
                        case ValvaNia.Export.DataExportTools.ExportTypeEnum.Dwg:
                            ValvaNia.Export.DataExportTools.PubExportTools.ToExportDwg(
                                drawingSheet, this.Destination, this.AfterExportRenamed,
                                this.LookCharacters, this.ReplaceCharacters,
                                this.exportType);
                            break;
                        case ValvaNia.Export.DataExportTools.ExportTypeEnum.Dxf:
                            ValvaNia.Export.DataExportTools.PubExportTools.ToExportDwg(
                                drawingSheet, this.Destination, this.AfterExportRenamed,
                                this.LookCharacters, this.ReplaceCharacters,
                                this.exportType);
                            break;
                        case ValvaNia.Export.DataExportTools.ExportTypeEnum.PDF:
                            ValvaNia.Export.DataExportTools.PubExportTools.ToExportPdf(
                                drawingSheet, this.Destination, this.AfterExportRenamed,
                                this.LookCharacters, this.ReplaceCharacters,
                                this.exportType);
                            break;
                        // Printing takes orientation, paper and printer from the default electrode
                        // drawing config, starting from A4 portrait and an empty printer name.
                        case ValvaNia.Export.DataExportTools.ExportTypeEnum.Print:
                            {
                                string printerName = string.Empty;
                                NXOpen.PrintBuilder.PaperSize paperSize =
                                    NXOpen.PrintBuilder.PaperSize.A4;
                                NXOpen.PrintBuilder.OrientationOption side =
                                    NXOpen.PrintBuilder.OrientationOption.Portrait;
                                GalnoZo.Config.ElectrodeDrawingConfig
                                    defaultElectrodeDrawingConfig =
                                        GalnoZo.Config.ConfigData
                                            .Config.
                                            DefaultElectrodeDrawingConfig;
                                // Portrait maps to Portrait and any other value to Landscape.
                                if (defaultElectrodeDrawingConfig.Orientation ==
                                    GalnoZo.Config.PaperOrientationEnum.Portrait)
                                {
                                    side = NXOpen.PrintBuilder.OrientationOption.Portrait;
                                }
                                else
                                {
                                    side = NXOpen.PrintBuilder.OrientationOption.Landscape;
                                }
                                // Only the exact strings "A4" and "A3" change the paper; any other
                                // value, such as "Letter", keeps the A4 default set above.
                                if (defaultElectrodeDrawingConfig.Paper == "A4")
                                {
                                    paperSize = NXOpen.PrintBuilder.PaperSize.A4;
                                }
                                else if (defaultElectrodeDrawingConfig.Paper == "A3")
                                {
                                    paperSize = NXOpen.PrintBuilder.PaperSize.A3;
                                }
                                if (defaultElectrodeDrawingConfig.DefaultPrinter != null)
                                {
                                    printerName = defaultElectrodeDrawingConfig.DefaultPrinter;
                                }
                                // A null or empty configured printer falls back to the system
                                // default printer from PrinterSettings. If that is empty too, the
                                // sheet is skipped and no message goes into TaskInformations.
                                if (string.IsNullOrEmpty(printerName))
                                {
                                    printerName = new System.Drawing.Printing.PrinterSettings()
                                        .PrinterName;
                                }
                                if (!string.IsNullOrEmpty(printerName))
                                {
                                    // The sheet is wrapped in a one-element array, so each Execute
                                    // passes exactly one sheet to the print helper.
                                    ValvaNia.Export.DataExportTools.PubExportTools
                                        .ToExportPrint(
                                            new NXOpen.Drawings.DrawingSheet[]
                                            {
                                                drawingSheet
                                            },
                                            printerName, paperSize, side);
                                }
                                break;
                            }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are recorded per sheet, so Execute returns normally and the caller
                    // can go on to the next index.
                    this.TaskInformations.Add(ex.Message);
                }
            }
        }

        public string Destination { get; set; }

        public bool IsSubTask { get; set; }

        public List<string> TaskInformations { get; set; }

        public int ItemCount { get; set; }

        /// <summary>
        /// Delegates to ExportSheet, where index selects one of the sheets loaded at construction.
        /// </summary>
        public void Execute(int index)
        {
            this.ExportSheet(index);
        }

        public bool AfterExportRenamed { get; set; }

        public string LookCharacters { get; set; }

        public string ReplaceCharacters { get; set; }

        private ValvaNia.Export.DataExportTools.ExportTypeEnum exportType;

        private List<NXOpen.Drawings.DrawingSheet> drawingSheets;
    }
}
