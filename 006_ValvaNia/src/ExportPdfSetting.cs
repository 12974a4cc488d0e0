/*
 * Prints each drawing sheet of a part to PDF through the NX print builder, either one file per
 * sheet or all sheets appended into one file, and records the output paths in the mold object's
 * Files list. The folder comes from GetPath with the part's full path and the mold id.
 * PdfOptionState chooses between separate and merged output, and PdfNameState chooses how separate
 * files are named. Both properties must be set before ExportPdf is called.
 */
using GalnoZo;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Drawings;
using System.IO;
using System.Collections.Generic;

    /// <summary>
    /// Neither the constructor nor init assigns the two enum properties, so they start at their
    /// first members: SingleFile and Sheet.
    /// </summary>
    public class ExportPdfSetting : SetLayerList
{
    public enum PdfOptionEnum
    {
        SingleFile,
        MergerFile,
    }
    public enum PdfNameEnum
    {
        Sheet,
        PartIdandSheet,
        PartId,
    }

    public PdfOptionEnum PdfOptionState { get; set; }
    public PdfNameEnum PdfNameState { get; set; }

    public ExportPdfSetting()
    {

    }
    public void init()
    {
    }
    public void ExportPdf(Part workPart, MoldClass m)
    {
        string path = GetPath(workPart.FullPath, m.Mouldid);
        List<DrawingSheet> sheets = new List<DrawingSheet>();
        // The sheets are copied into a list so that the count and each sheet's position are
        // available when building file names.
        foreach (DrawingSheet sheet in workPart.DrawingSheets)
        {
            sheets.Add(sheet);
        }

        // A part with no drawing sheets returns here, before SetPrtLayer runs and before anything
        // is added to m.Files.
        if (sheets.Count == 0) { return; }
        SetPrtLayer(workPart);
        string name = "";

        foreach (DrawingSheet sheet in sheets)
        {

            // Only the text before the first '(' is kept; for example "SHT1(2)" becomes "SHT1",
            // and a name without '(' is used whole.
            string sheetname = sheet.Name.Split('(')[0];
            // A new builder is created for each sheet and always gets the same fixed scale,
            // colour, width and page dimensions. Only the file name and the Append flag depend on
            // the mode.
            PrintPDFBuilder printPDFBuilder = workPart.PlotManager.CreatePrintPdfbuilder();
            try
            {
                printPDFBuilder.Scale = 1.0;
                printPDFBuilder.Colors = PrintPDFBuilder.Color.BlackOnWhite;
                printPDFBuilder.Widths = PrintPDFBuilder.Width.CustomThreeWidths;
                printPDFBuilder.Size = PrintPDFBuilder.SizeOption.Dimensions;
                printPDFBuilder.XDimension = 215.9;
                printPDFBuilder.YDimension = 279.4;
                printPDFBuilder.RasterImages = true;

                printPDFBuilder.Watermark = "";
                printPDFBuilder.SourceBuilder.SetSheets(new NXObject[] { sheet });

                if (PdfOptionState == PdfOptionEnum.SingleFile)
                {
                    printPDFBuilder.Append = false;
                    switch (PdfNameState)
                    {
                        case PdfNameEnum.Sheet:
                            name = Path.Combine(path, sheetname + ".pdf");
                            break;
                        case PdfNameEnum.PartId:
                            // A numeric suffix is added only when the part has several sheets.
                            // With three sheets the second becomes "<id>-2.pdf", and a single
                            // sheet gives "<id>.pdf".
                            name = Path.Combine(path, PropertyTool.GetComponentId(workPart,false) + (sheets.Count > 1 ? $"-{sheets.IndexOf(sheet) + 1}" : string.Empty) + ".pdf");
                            break;
                        case PdfNameEnum.PartIdandSheet:
                            name = Path.Combine(path, PropertyTool.GetComponentId(workPart, false) + sheetname + ".pdf");
                            break;
                        default:
                            break;
                    }
                    m.Files.Add(name);
                }
                else
                {
                    // In merge mode every sheet targets the same component-id file, and Append
                    // makes each commit add to it.
                    printPDFBuilder.Append = true;
                    name = Path.Combine(path, PropertyTool.GetComponentId(workPart, false) + ".pdf");
                }
                printPDFBuilder.Filename = name;

                printPDFBuilder.Commit();
            }
            finally
            {
                // Destroy runs in finally, so each builder is released even when Commit throws.
                if (printPDFBuilder != null) printPDFBuilder.Destroy();
            }
            // In merge mode the path is recorded only after the commit succeeds, and only if a
            // name was produced.
            if (PdfOptionState == PdfOptionEnum.MergerFile && !string.IsNullOrEmpty(name))
            {
                m.Files.Add(name);
            }
        }
    }
}
