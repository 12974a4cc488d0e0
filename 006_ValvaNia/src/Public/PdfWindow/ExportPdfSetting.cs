/*
 * Prints every drawing sheet of a part to PDF. ExportPdf resolves the folder with GetPath and
 * applies Closelayer to the part through SetPrtLayer. It then commits a fresh PrintPDFBuilder per
 * sheet with fixed scale, colours, widths and a custom size. PdfOptionState chooses between one
 * PDF per sheet, named by PdfNameState, and a single PDF named after the component id that every
 * sheet is appended to. Output paths go into m.Files.
 */
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Drawings;
using System;
using System.Collections.Generic;
using static ValvaNia.Public.PdfWindow.ExportPdfSetting;
using static ValvaNia.Public.PdfWindow.SetLayerList;

namespace ValvaNia.Public.PdfWindow
{
    public class ExportPdfSetting : SetLayerList
    {

        public enum PdfOptionEnum
        {
            SingleFile, MergerFile
        }

        private PdfOptionEnum _pdfOptionState;
        
        public PdfOptionEnum PdfOptionState { get => _pdfOptionState; set => _pdfOptionState = value; }

        /// <summary>
        /// ExportDwgDxfSetting also reads this enum to name its DWG and DXF files.
        /// </summary>
        public enum PdfNameEnum
        {
            Sheet, PartIdandSheet, PartId
        }

        private PdfNameEnum _pdfNameState;

        public PdfNameEnum PdfNameState { get => _pdfNameState; set => _pdfNameState = value; }

        public ExportPdfSetting():base()
        {
        
        }

        public void init()
        {
           
        }

        /// <summary>
        /// With no sheets it returns after GetPath but before SetPrtLayer changes any layer. Layer
        /// states changed by SetPrtLayer are not restored here.
        /// </summary>
        public void ExportPdf(Part workPart,MoldClass m)
        {

            var savePath = GetPath(workPart.FullPath,m.Mouldid);

            List<DrawingSheet> sheets = new List<DrawingSheet>();

            foreach (DrawingSheet drawingsheet in workPart.DrawingSheets)
            {
                sheets.Add(drawingsheet);
            }

            if (sheets.Count == 0)
            {
                return;
            }
            SetPrtLayer(workPart);
            string savePdfName = "";

            foreach (DrawingSheet sheet in sheets)
            {
                string sheetName = sheet.Name.Split('(')[0];
               
                PrintPDFBuilder printPDFBuilder = workPart.PlotManager.CreatePrintPdfbuilder();
                try
                {
                    printPDFBuilder.Scale = 1;
                    printPDFBuilder.Colors = PrintPDFBuilder.Color.Full;
                    printPDFBuilder.Widths = PrintPDFBuilder.Width.CustomThreeWidths;
                    printPDFBuilder.Size = PrintPDFBuilder.SizeOption.Custom;
                    printPDFBuilder.XDimension = 215.9;
                    printPDFBuilder.YDimension = 279.4;
                    printPDFBuilder.RasterImages = true;
                    printPDFBuilder.Watermark = "";
                    // Limits the builder to this sheet, so each Commit prints exactly one sheet.
                    printPDFBuilder.SourceBuilder.SetSheets(new NXObject[] { sheet });

                   

                    if (PdfOptionState == PdfOptionEnum.SingleFile)
                    {
                        // Each sheet writes its own file; with the PartId naming and more than one
                        // sheet a 1-based index is appended, so no sheet overwrites another.
                        printPDFBuilder.Append = false;
                        switch (PdfNameState) {
                            case PdfNameEnum.Sheet:
                                savePdfName = System.IO.Path.Combine(savePath, sheetName + ".pdf");
                                break;
                            case PdfNameEnum.PartId:
                                // Example: component id P100 with three sheets gives P100-1.pdf,
                                // P100-2.pdf and P100-3.pdf; with one sheet it gives P100.pdf.
                                savePdfName = System.IO.Path.Combine(savePath, PropertyTool.GetComponentId(workPart, false) + (sheets.Count != 1 ? string.Format("-{0}", sheets.IndexOf(sheet) + 1) : string.Empty) + ".pdf");
                                break;
                            case PdfNameEnum.PartIdandSheet:
                                // No separator is added: id P100 and sheet SH1 give P100SH1.pdf.
                                savePdfName = System.IO.Path.Combine(savePath, PropertyTool.GetComponentId(workPart, false) + sheetName + ".pdf");
                                break;
                        
                        }
                       
                        m.Files.Add(savePdfName);


                    }
                    else {
                        // Every sheet targets the same file with Append set, so the sheets collect
                        // in one PDF in sheet order.
                        printPDFBuilder.Append = true;
                        savePdfName = System.IO.Path.Combine(savePath, PropertyTool.GetComponentId(workPart, false) + ".pdf");
                    }

                    printPDFBuilder.Filename = savePdfName;
                    printPDFBuilder.Commit();
                }
                finally
                {
                    if (printPDFBuilder != null)
                    {
                        printPDFBuilder.Destroy();
                    }
                }
                // In merge mode the shared path is added once for each sheet.
                if(PdfOptionState == PdfOptionEnum.MergerFile && !string.IsNullOrEmpty(savePdfName))
                 m.Files.Add(savePdfName);
            }
        }
    }
}
