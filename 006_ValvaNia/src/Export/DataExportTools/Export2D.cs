/*
 * Exports the drawing sheets of the part on display one at a time, to DWG, DXF, PDF or a printer,
 * as chosen by the export type given at construction. The constructor takes a snapshot of the
 * sheets and sets ItemCount from it, so a caller can loop Execute over indexes 0 to ItemCount-1.
 * Each Execute call exports one sheet and shows its name in DisplayText. Any exception is turned
 * into a message in TaskInformations instead of being thrown.
 */
using GalnoZo.Config;

using System;
using System.Collections.Generic;
using System.Drawing.Printing;

namespace ValvaNia.Export.DataExportTools
{
    class Export2D
    {
        /// <summary>
        /// Fixed at construction; it picks the branch in ToExport for every sheet this object
        /// exports.
        /// </summary>
        private ExportTypeEnum ExportType;
        /// <summary>
        /// 导出目标目录
        /// </summary>
        public string Destination { get; set; }
        /// <summary>
        /// 至少有一个文件需要导出
        /// </summary>
        public bool IsSubTask { get; set; }
        /// <summary>
        /// 子任务
        /// </summary>
        public List<string> TaskInformations { get; set; }
        public string DisplayText { get; set; }
        /// <summary>
        /// 子任务数量
        /// </summary>
        public int ItemCount { get; set; }
        /// <summary>
        /// 参数
        /// </summary>
        public bool AfterExportRenamed { get; set; }
        /// <summary>
        /// 查找
        /// </summary>
        public string LookCharacters { get; set; }
        /// <summary>
        /// 替换
        /// </summary>
        public string ReplaceCharacters { get; set; }
        /// <summary>
        /// Filled once by initSheets. The order of this list defines which sheet each Execute index
        /// refers to.
        /// </summary>
        private List<NXOpen.Drawings.DrawingSheet> Sheets;

        public Export2D(ExportTypeEnum exportType)
        {
            TaskInformations = new List<string>();
            ExportType = exportType;
            // Runs inside the constructor, so the sheets are those of the display part when the
            // object is built; sheets added afterwards are not seen.
            initSheets();
        }

        /// <summary>
        /// 统计有多少图纸需要导出
        /// </summary>
        private void initSheets()
        {
            Sheets = new List<NXOpen.Drawings.DrawingSheet>();
            // Reads Parts.Display, not the work part.
            var currentWork = NXOpen.Session.GetSession().Parts.Display;
            foreach (var item in currentWork.DrawingSheets)
            {
                NXOpen.Drawings.DrawingSheet dataSheet = (NXOpen.Drawings.DrawingSheet)item;
                Sheets.Add(dataSheet);
            }
            // A later assignment to ItemCount does not change Sheets, so ToExport still bounds
            // indexes by Sheets.Count.
            ItemCount = Sheets.Count;
        }
        /// <summary>
        /// 导出指定序号的图纸
        /// </summary>
        /// <param name="ItemIndex"></param>
        private void ToExport(int ItemIndex)
        {

            // An index at or past the end is ignored and adds nothing to TaskInformations. A
            // negative index passes this test and throws from the list indexer, which sits outside
            // the try.
            if (ItemIndex < Sheets.Count)
            {
                var dataSheet = Sheets[ItemIndex];
                DisplayText = dataSheet.Name;
                try
                {
                    DisplayText = dataSheet.Name;
                    switch (ExportType)
                    {
                        // Dwg and Dxf both go to ToExportDwg; ExportType is passed along, so the
                        // call receives the chosen format.
                        case ExportTypeEnum.Dwg:
                            PubExportTools.ToExportDwg(dataSheet, Destination, AfterExportRenamed, LookCharacters, ReplaceCharacters, ExportType);
                            break;
                        case ExportTypeEnum.Dxf:
                            PubExportTools.ToExportDwg(dataSheet, Destination, AfterExportRenamed, LookCharacters, ReplaceCharacters, ExportType);
                            break;
                        case ExportTypeEnum.PDF:
                            PubExportTools.ToExportPdf(dataSheet, Destination, AfterExportRenamed, LookCharacters, ReplaceCharacters, ExportType);
                            break;
                        case ExportTypeEnum.Print:
                            // Print settings come from the default electrode drawing config, with
                            // A4 and portrait as the starting values.
                            string printerName = string.Empty;
                            NXOpen.PrintBuilder.PaperSize printersize = NXOpen.PrintBuilder.PaperSize.SizeA4;
                            NXOpen.PrintBuilder.OrientationOption orientationOption = NXOpen.PrintBuilder.OrientationOption.Portrait;
                            ElectrodeDrawingConfig elcsysConfig = ConfigData.Config.DefaultElectrodeDrawingConfig;
                            if (elcsysConfig.Orientation == PaperOrientationEnum.Portrait)
                            {
                                orientationOption = NXOpen.PrintBuilder.OrientationOption.Portrait;
                            }
                            else
                            {
                                orientationOption = NXOpen.PrintBuilder.OrientationOption.Landscape;
                            }

                            // Only the exact strings A4 and A3 match; any other paper value,
                            // including lower case, leaves A4.
                            if (elcsysConfig.Paper == "A4")
                            {
                                printersize = NXOpen.PrintBuilder.PaperSize.SizeA4;
                            }
                            else if (elcsysConfig.Paper == "A3")
                            {
                                printersize = NXOpen.PrintBuilder.PaperSize.SizeA3;
                            }
                            if (elcsysConfig.DefaultPrinter != null)
                            {
                                printerName = elcsysConfig.DefaultPrinter;

                            }
                            // An empty or null configured printer falls back to the system default
                            // printer. If that is also empty, the sheet is skipped without a
                            // message.
                            if (string.IsNullOrEmpty(printerName))
                            {
                                PrinterSettings ps = new PrinterSettings();
                                printerName = ps.PrinterName;
                            }
                            if (!string.IsNullOrEmpty(printerName))
                            {
                                PubExportTools.ToExportPrint(new NXOpen.Drawings.DrawingSheet[] { dataSheet }, printerName, printersize, orientationOption);
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Failures are recorded rather than rethrown, so one bad sheet does not stop a
                    // loop over the remaining indexes.
                    TaskInformations.Add(ex.Message + ex.StackTrace);
                }
            }
        }
        /// <summary>
        /// 执行导出任务
        /// </summary>
        /// <param name="index"></param>
        public void Execute(int index)
        {
            // index is a 0-based position in Sheets.
            ToExport(index);
        }
    }
}
