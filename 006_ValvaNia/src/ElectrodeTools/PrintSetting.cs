/*
 * Prints a part's drawing sheets on up to four printers, one per paper size A1 to A4. Print first
 * checks that a printer and all three line widths are set, then sets the inherited layer display.
 * It sorts each sheet by its area and orientation into a bucket for its size and orientation,
 * using only sizes that have a printer. Each non-empty bucket becomes one print job with that
 * printer, paper size and orientation, and the shared copies, line widths and wireframe mode.
 */
using NXOpen;
using NXOpen.Drawings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.ElectrodeTools
{
    /// <summary>
    /// 打印发布设置窗口
    /// </summary>
    public class PrintSetting: SetLayerList
    {
        /// <summary>
        /// A1打印机
        /// </summary>
        public string A1Printer{ get; set; }
        /// <summary>
        /// A2打印机
        /// </summary>
        public string A2Printer { get; set; }
        /// <summary>
        /// A3打印机
        /// </summary>
        public string A3Printer { get; set; }

        /// <summary>
        /// A4打印机
        /// </summary>
        public string A4Printer { get; set; }
        /// <summary>
        /// A1图纸是否打印
        /// </summary>
        public bool A1IsPrint { get; set; }
        /// <summary>
        /// A2图纸是否打印
        /// </summary>
        public bool A2IsPrint { get; set; }
        /// <summary>
        /// A3图纸是否打印
        /// </summary>
        public bool A3IsPrint { get; set; }
        /// <summary>
        /// A4图纸是否打印
        /// </summary>
        public bool A4IsPrint { get; set; }
        /// <summary>
        /// A1图纸是否横向
        /// </summary>
        public bool A1Landscape { get; set; }
        /// <summary>
        /// A1图纸是否纵向
        /// </summary>
        public bool A1Portrait { get; set; }
        /// <summary>
        /// Same meaning as the A1 orientation flags: a sheet is printed only when the flag for its
        /// orientation is set.
        /// </summary>
        public bool A2Landscape { get; set; }
        public bool A2Portrait { get; set; }
        public bool A3Landscape { get; set; }
        public bool A3Portrait { get; set; }
        public bool A4Landscape { get; set; }
        public bool A4Portrait { get; set; }
        /// <summary>
        /// 出图张图
        /// </summary>
        public int PrintQuantity { get; set; }
        /// <summary>
        /// 出图线框
        /// </summary>
        public string Wireframe { get; set; }
        /// <summary>
        /// 细线宽
        /// </summary>
        public double ThreadZoom { get; set; }
        /// <summary>
        /// 正常线宽
        /// </summary>
        public double NormalZoom { get; set; }
        /// <summary>
        /// 加粗线宽
        /// </summary>
        public double ThickZoom { get; set; }
        /// <summary>
        /// 初始化打印设置类
        /// </summary>
        public PrintSetting() 
        {
            HelperDB.TuCongAccessDB.InitTable();
            PublicWindow.Granite.InitTable();
            // Defaults to one copy unless the caller sets PrintQuantity.
            PrintQuantity = 1;
        }
        /// <summary>
        /// 信息是否完整
        /// </summary>
        private bool InformationIncomplete()
        {
            // Returns true, which stops Print, when all four printers are empty or any of the
            // three line widths is zero.
            if (string.IsNullOrEmpty(A1Printer) && string.IsNullOrEmpty(A2Printer) &&
                            string.IsNullOrEmpty(A3Printer) && string.IsNullOrEmpty(A4Printer)) { return true; }
            else if (NormalZoom == 0 || ThickZoom == 0 || ThreadZoom == 0) { return true; }
            else return false;
        }
        /// <summary>
        /// 打印
        /// </summary>
        public void Print(Part workPart)
        {
            if (InformationIncomplete()) { return; }
            List<DrawingSheet> DrawingSheets = new List<DrawingSheet>();
            foreach (DrawingSheet item in workPart.DrawingSheets)
            {
                DrawingSheets.Add(item);
            }
            // With no sheets it returns before any layer settings change.
            if (DrawingSheets.Count == 0) { return; }
            //设置图层显示
            SetPrtLayer(workPart);
            //筛选大张图纸
            Dictionary<string, List<DrawingSheet>> keyValuePairs = new Dictionary<string, List<DrawingSheet>>();
            // Buckets exist only for sizes with a printer. The branches below pick a size only
            // when its printer is set, so the lookup by key always finds its bucket.
            if (!string.IsNullOrEmpty(A1Printer))
            {
                keyValuePairs.Add("A1-Portrait", new List<DrawingSheet>());
                keyValuePairs.Add("A1-Landscape", new List<DrawingSheet>());
            }
            if (!string.IsNullOrEmpty(A2Printer))
            {
                keyValuePairs.Add("A2-Portrait", new List<DrawingSheet>());
                keyValuePairs.Add("A2-Landscape", new List<DrawingSheet>());
            }
            if (!string.IsNullOrEmpty(A3Printer))
            {
                keyValuePairs.Add("A3-Portrait", new List<DrawingSheet>());
                keyValuePairs.Add("A3-Landscape", new List<DrawingSheet>());
            }
            if (!string.IsNullOrEmpty(A4Printer))
            {
                keyValuePairs.Add("A4-Portrait", new List<DrawingSheet>());
                keyValuePairs.Add("A4-Landscape", new List<DrawingSheet>());
            }
            foreach (DrawingSheet item in DrawingSheets)
            {
                string pName = null;
                // Size is chosen by Length * Height, and a size with no printer falls through to
                // the next test. For example, 600 x 300 = 180000 exceeds 124740 but not 249480, so
                // it goes to A2. If A2Printer is empty, it goes to A3 instead, since 180000 >
                // 62370.
                double sheetXL = item.Length * item.Height;
                if (sheetXL > 249480 && !string.IsNullOrEmpty(A1Printer))
                {
                    // A sheet of the matched size is skipped rather than passed to a smaller size
                    // when its size is switched off or its orientation flag is off.
                    if (!A1IsPrint || (item.Length > item.Height && !A1Landscape) || (item.Length < item.Height && !A1Portrait)) { continue; }
                    pName = "A1";
                }
                else if (sheetXL > 124740 && !string.IsNullOrEmpty(A2Printer))
                {
                    if (!A2IsPrint || (item.Length > item.Height && !A2Landscape) || (item.Length < item.Height && !A2Portrait)) { continue; }
                    pName = "A2";
                }
                else if (sheetXL > 62370 && !string.IsNullOrEmpty(A3Printer))
                {
                    if (!A3IsPrint || (item.Length > item.Height && !A3Landscape) || (item.Length < item.Height && !A3Portrait)) { continue; }
                    pName = "A3";
                }
                else
                {
                    // The last branch takes small sheets and any sheet whose larger size tests
                    // failed for want of a printer. Without an A4 printer such sheets are skipped.
                    if (string.IsNullOrEmpty(A4Printer) || !A4IsPrint || (item.Length > item.Height && !A4Landscape) || (item.Length < item.Height && !A4Portrait)) { continue; }
                    pName = "A4";
                }
                // A square sheet passes both orientation tests above and lands in the Portrait
                // bucket.
                string dictKey = item.Length > item.Height ? pName + "-Landscape" : pName + "-Portrait";
                List<DrawingSheet> drawingSheets = keyValuePairs[dictKey];
                drawingSheets.Add(item);
            }
            // Each non-empty bucket becomes one print job, so sheets of one size and orientation
            // share a single commit.
            foreach (KeyValuePair<string, List<DrawingSheet>> item in keyValuePairs)
            {
                if(item.Value.Count < 1) { continue; }
                PrintBuilder printBuilder1 = workPart.PlotManager.CreatePrintBuilder();
                try
                {
                    printBuilder1.Copies = this.PrintQuantity;
                    printBuilder1.ThinWidth = this.ThreadZoom;
                    printBuilder1.NormalWidth = this.NormalZoom;
                    printBuilder1.ThickWidth = this.ThickZoom;
                    printBuilder1.RasterImages = true;
                    PlotSourceBuilder plotSourceBuilder1 = printBuilder1.SourceBuilder;
                    NXObject[] sheets = item.Value.ToArray();
                    plotSourceBuilder1.SetSheets(sheets);
                    // The first two characters of the key, such as "A3" from "A3-Landscape",
                    // select the printer and paper size.
                    string key = item.Key.Substring(0, 2);
                    switch (key)
                    {
                        case "A1":
                            printBuilder1.PrinterText = A1Printer;
                            printBuilder1.Paper = PrintBuilder.PaperSize.A1;
                            break;
                        case "A2":
                            printBuilder1.PrinterText = A2Printer;
                            printBuilder1.Paper = PrintBuilder.PaperSize.A2;
                            break;
                        case "A3":
                            printBuilder1.PrinterText = A3Printer;
                            printBuilder1.Paper = PrintBuilder.PaperSize.A3;
                            break;
                        case "A4":
                            printBuilder1.PrinterText = A4Printer;
                            printBuilder1.Paper = PrintBuilder.PaperSize.A4;
                            break;
                    }
                    printBuilder1.Orientation = item.Key.Contains("Portrait") ? PrintBuilder.OrientationOption.Portrait : PrintBuilder.OrientationOption.Landscape;
                    // This continue skips Commit, but the finally block still destroys the
                    // builder.
                    if (string.IsNullOrEmpty(printBuilder1.PrinterText)) { continue; }
                    // Only the exact text 黑白线框 selects black-and-white wireframe; any other value,
                    // null included, prints in colour.
                    printBuilder1.Output = this.Wireframe == "黑白线框" ? PrintBuilder.OutputOption.WireframeBlackWhite : PrintBuilder.OutputOption.WireframeColor;
                    printBuilder1.Commit();
                }
                finally
                {
                    if (printBuilder1 != null)
                    {
                        printBuilder1.Destroy();
                    }
                }
            }
        }
    }
}
