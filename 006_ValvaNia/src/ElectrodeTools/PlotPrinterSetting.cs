/*
 * Publishes every drawing sheet of a part through an NX plot job, either to a printer group or as
 * graphic files, depending on the text in PlotPrinter. 扩展名转换 maps that text to a file extension.
 * PoltPrint builds one file name per sheet from the inherited work path, sets the inherited layer
 * display and commits a single plot builder for all sheets. Each graphic file path is also added
 * to the mold's file list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;

namespace ValvaNia.ElectrodeTools
{
    public class PlotPrinterSetting: SetLayerList
    {
        /// <summary>
        /// 打印机组名
        /// </summary>
        public string PrinterGroupText { get; set; }
        /// <summary>
        /// 发布打印机
        /// </summary>
        public string PlotPrinter { get; set; }
        /// <summary>
        /// 打印张数
        /// </summary>
        public int PlotQuantity { get; set; }
        /// <summary>
        /// 工作名称
        /// </summary>
        public string WorkName { get; set; }
        public PlotPrinterSetting() 
        {
            HelperDB.TuCongAccessDB.InitTable();
            PublicWindow.Granite.InitTable();
            // Defaults to one copy unless the caller sets PlotQuantity.
            PlotQuantity = 1;
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init() {
          
        }

        private bool 信息是否全() {
            // Returns true when PlotPrinter is null, empty or whitespace; PoltPrint then does
            // nothing at all.
            return string.IsNullOrWhiteSpace(PlotPrinter?.Trim());
         }
        /// <summary>
        /// 发布打印
        /// </summary>
        public void PoltPrint(NXOpen.Part workPart,MoldClass m)
        {
            if (信息是否全()) return;

            string workdir = GetPath(workPart.FullPath,m.Mouldid);
            string fileExtension = 扩展名转换(PlotPrinter);
            List<string> graphicFilenames = new List<string>();
            List<string> filenams = new List<string>();

            List<NXOpen.Drawings.DrawingSheet> 图幅s = new List<NXOpen.Drawings.DrawingSheet>();
            foreach (NXOpen.Drawings.DrawingSheet item in workPart.DrawingSheets)
            {
                图幅s.Add(item);
                // Only the sheet name before the first '(' is used. For example, WorkName "Job"
                // and sheet "SH1(1)" give "<workdir>\Job_SH1".
                string FileName = Path.Combine(workdir, WorkName + "_" + item.Name.Split('(')[0]);
                // A .cgm name is collected for every sheet, whatever the chosen format.
                filenams.Add(FileName + ".cgm");
                // Only a recognised format adds graphic file names; these are the paths recorded
                // in the mold.
                if (!string.IsNullOrEmpty(fileExtension))
                {
                    FileName = FileName + fileExtension;
                    graphicFilenames.Add(FileName);
                    m.Files.Add(FileName);
                }
            }
            // With no sheets it returns before any layer settings change.
            if (图幅s.Count == 0) return;

            //设置图层显示
            SetPrtLayer(workPart);

            NXOpen.PlotBuilder plotBuilder1 = workPart.PlotManager.CreatePlotBuilder();

            plotBuilder1.Copies = PlotQuantity;
            plotBuilder1.Tolerance = 0.001;
            plotBuilder1.RasterImages = true;
            plotBuilder1.Units = NXOpen.PlotBuilder.UnitsOption.English;
            plotBuilder1.XDisplay = NXOpen.PlotBuilder.XdisplayOption.Right;
            plotBuilder1.XOffset = 3.8;
            plotBuilder1.CharacterSize = 1.52;
            plotBuilder1.Rotation = NXOpen.PlotBuilder.RotationOption.Degree90;
            plotBuilder1.JobName = this.WorkName;

            NXOpen.PlotSourceBuilder plotSourceBuilder1 = plotBuilder1.SourceBuilder;
            NXOpen.NXObject[] sheets = 图幅s.ToArray();
            plotSourceBuilder1.SetSheets(sheets);
            plotBuilder1.PlotterText = PlotPrinter;

            plotBuilder1.ProfileText = "<System Profile>";
            plotBuilder1.ColorsWidthsBuilder.Colors = NXOpen.PlotColorsWidthsBuilder.Color.AsSetting;
            plotBuilder1.ColorsWidthsBuilder.Widths = NXOpen.PlotColorsWidthsBuilder.Width.AsSetting;
            // An empty extension means PlotPrinter named no known format, so the job goes to the
            // printer group; otherwise the sheets go to the graphic files.
            if (string.IsNullOrEmpty(fileExtension))
            {
                plotBuilder1.PrinterGroupText = this.PrinterGroupText;
            }
            else
            {
                plotBuilder1.SetGraphicFilenames(graphicFilenames.ToArray());
            }
            plotBuilder1.SetFilenames(filenams.ToArray());
            plotBuilder1.Commit();
            plotBuilder1.Destroy();
        }

        private string 扩展名转换(string a)
        {
            // Matching ignores case and surrounding spaces, so " png " gives ".png". Null and
            // unknown names give an empty string.
            string cc = a?.Trim().ToUpper();
            switch (cc)
            {
                case "TIFF":
                    return ".tif";
                case "JPEG":
                    return ".jpg";
                case "EMF":
                    return ".emf";
                case "CGM":
                    return ".cgm";
                case "PNG":
                    return ".png";
                default:
                    return "";
            }
        }
    }
}
