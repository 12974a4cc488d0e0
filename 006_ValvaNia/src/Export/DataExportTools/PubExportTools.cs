/*
 * Shared helpers for the exporters: output-name builders for 3D and 2D files, writers that send
 * drawing sheets to DWG/DXF, PDF or a printer, and a CSV writer that uses reflection. Both name
 * builders follow one scheme. They pick an extension from ExportTypeEnum, place the file in the
 * destination or beside the input file, and optionally replace text in the file name. They then
 * delete any existing file at the result. ToExportDwg and ToExportPdf call Get2DOutFileName first,
 * so the old file is gone before the new one is written. They also take the part path from
 * Parts.Display, so the sheet must belong to the displayed part.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ValvaNia.Export.DataExportTools
{
    public class PubExportTools
    {
        /// <summary>
        /// Writes one drawing sheet to DWG or DXF. Any exportType other than Dxf produces DWG.
        /// </summary>
        public static void ToExportDwg(NXOpen.Drawings.DrawingSheet item, string destination, bool afterExportRenamed, string lookCharacters, string replaceCharacters, ExportTypeEnum exportType)
        {
            string partFile = NXOpen.Session.GetSession().Parts.Display.FullPath;
            string outFileName = PubExportTools.Get2DOutFileName(exportType, item.Name, partFile, destination, afterExportRenamed, lookCharacters, replaceCharacters);
            // The sheet is opened and its drafting views updated before the creator runs, so the
            // export uses the current view contents.
            item.Open();
            NXOpen.Session.GetSession().Parts.Display.DraftingViews.UpdateViews(item.GetDraftingViews());
            NXOpen.DxfdwgCreator dxfdwgCreator = NXOpen.Session.GetSession().DexManager.CreateDxfdwgCreator();
            dxfdwgCreator.ViewEditMode = true;
            dxfdwgCreator.FlattenAssembly = true;
            dxfdwgCreator.AutoCADRevision = NXOpen.DxfdwgCreator.AutoCADRevisionOptions.R2004;
            dxfdwgCreator.ObjectTypes.Curves = true;
            dxfdwgCreator.ObjectTypes.Annotations = true;
            dxfdwgCreator.ObjectTypes.Structures = true;
            dxfdwgCreator.FileSaveFlag = false;
            dxfdwgCreator.ExportData = NXOpen.DxfdwgCreator.ExportDataOption.Drawing;
            switch (exportType)
            {
                case ExportTypeEnum.Dwg:
                    dxfdwgCreator.OutputFileType = NXOpen.DxfdwgCreator.OutputFileTypeOption.Dwg;
                    break;
                case ExportTypeEnum.Dxf:
                    dxfdwgCreator.OutputFileType = NXOpen.DxfdwgCreator.OutputFileTypeOption.Dxf;
                    break;
                default:
                    dxfdwgCreator.OutputFileType = NXOpen.DxfdwgCreator.OutputFileTypeOption.Dwg;
                    break;
            }
            dxfdwgCreator.LayerMask = "1-256";
            dxfdwgCreator.SettingsFile = ValvaNia.Utils.PubTools.GetDwgSettingsFilePath();
            // DrawingList names only this sheet, so each call writes one sheet to its own file.
            dxfdwgCreator.DrawingList = item.Name;
            dxfdwgCreator.OutputFile = outFileName;
            dxfdwgCreator.InputFile = partFile;
            dxfdwgCreator.Commit();
            // Destroy frees the creator. It is not reached if Commit throws, and that exception
            // goes to the caller.
            dxfdwgCreator.Destroy();
        }

        /// <summary>
        /// Example: sheet SHT1 with input D:\w\a.prt and an empty destination gives D:\w\SHT1.dwg;
        /// the part's own name is not used. Print and any other unlisted type also get .dwg. Unlike
        /// Get3DOutFileName, this deletes an existing file at the result without comparing it to
        /// the input path.
        /// </summary>
        public static string Get2DOutFileName(ExportTypeEnum exportType, string itemName, string InputFile, string destination, bool afterExportRenamed, string lookCharacters, string replaceCharacters)
        {
            string extension;
            switch (exportType)
            {
                case ExportTypeEnum.Dwg:
                    extension = ".dwg";
                    break;
                case ExportTypeEnum.Dxf:
                    extension = ".Dxf";
                    break;
                case ExportTypeEnum.PDF:
                    extension = ".pdf";
                    break;
                default:
                    extension = ".dwg";
                    break;
            }
            string outFileName;
            bool noDestination = string.IsNullOrEmpty(destination);
            if (noDestination)
            {
                FileInfo fileInfo = new FileInfo(InputFile);
                outFileName = Path.Combine(fileInfo.DirectoryName, string.Format("{0}{1}", itemName, extension));
            }
            else
            {
                outFileName = Path.Combine(destination, string.Format("{0}{1}", itemName, extension));
            }
            // Renaming acts on the file name only, extension included, and replaces every
            // occurrence. For example, lookCharacters "_A" and replaceCharacters "_B" turn
            // SHT_A1.dwg into SHT_B1.dwg. lookCharacters must be non-empty: null makes Contains
            // throw, and an empty string passes Contains but makes Replace throw.
            if (afterExportRenamed)
            {
                FileInfo fileInfo2 = new FileInfo(outFileName);
                bool nameHasLookCharacters = fileInfo2.Name.Contains(lookCharacters);
                if (nameHasLookCharacters)
                {
                    string renamedName = fileInfo2.Name.Replace(lookCharacters, replaceCharacters);
                    outFileName = Path.Combine(fileInfo2.DirectoryName, renamedName);
                }
            }
            bool outFileExists = File.Exists(outFileName);
            if (outFileExists)
            {
                File.Delete(outFileName);
            }
            return outFileName;
        }

        /// <summary>
        /// Prints one sheet to PDF at scale 1, black on white, using a user-defined paper size.
        /// Append false makes the file hold only this sheet. Returns the path that was passed to
        /// the builder.
        /// </summary>
        public static string ToExportPdf(NXOpen.Drawings.DrawingSheet item, string destination, bool afterExportRenamed, string lookCharacters, string replaceCharacters, ExportTypeEnum exportType)
        {
            string partFile = NXOpen.Session.GetSession().Parts.Display.FullPath;
            string outFileName = PubExportTools.Get2DOutFileName(exportType, item.Name, partFile, destination, afterExportRenamed, lookCharacters, replaceCharacters);
            NXOpen.PrintPDFBuilder printPDFBuilder = NXOpen.Session.GetSession().Parts.Display.PlotManager.CreatePrintPdfbuilder();
            printPDFBuilder.Scale = 1d;
            printPDFBuilder.Colors = NXOpen.PrintPDFBuilder.Color.BlackOnWhite;
            printPDFBuilder.Widths = NXOpen.PrintPDFBuilder.Width.CustomThreeWidths;
            printPDFBuilder.Size = NXOpen.PrintPDFBuilder.SizeOption.User;
            printPDFBuilder.XDimension = 215.9;
            printPDFBuilder.YDimension = 279.4;
            printPDFBuilder.RasterImages = true;
            printPDFBuilder.Watermark = "";
            NXOpen.PlotSourceBuilder sourceBuilder = printPDFBuilder.SourceBuilder;
            NXOpen.NXObject[] sheets = new NXOpen.Drawings.DrawingSheet[] { item };
            sourceBuilder.SetSheets(sheets);
            printPDFBuilder.Append = false;
            printPDFBuilder.Filename = outFileName;
            printPDFBuilder.Commit();
            printPDFBuilder.Destroy();
            return outFileName;
        }

        /// <summary>
        /// Sends all the given sheets to the named printer in a single builder commit. Exceptions
        /// from setup or Commit are shown in the listing window instead of being thrown. An
        /// exception from CreatePrintBuilder happens before the try block and does propagate.
        /// </summary>
        public static void ToExportPrint(NXOpen.Drawings.DrawingSheet[] drawingSheets, string defaultPrinter, NXOpen.PrintBuilder.PaperSize paper, NXOpen.PrintBuilder.OrientationOption orientation)
        {
            NXOpen.PrintBuilder printBuilder = NXOpen.Session.GetSession().Parts.Display.PlotManager.CreatePrintBuilder();
            try
            {
                printBuilder.Copies = 1;
                printBuilder.ThinWidth = 1.5;
                printBuilder.NormalWidth = 2.0;
                printBuilder.ThinWidth = 2.5;
                printBuilder.RasterImages = true;
                NXOpen.PlotSourceBuilder sourceBuilder = printBuilder.SourceBuilder;
                NXOpen.NXObject[] sheets = drawingSheets;
                sourceBuilder.SetSheets(sheets);
                printBuilder.PrinterText = defaultPrinter;
                printBuilder.Paper = paper;
                printBuilder.Orientation = orientation;
                printBuilder.Output = NXOpen.PrintBuilder.OutputOption.WireframeColor;
                printBuilder.Commit();
            }
            catch (Exception ex)
            {
                ValvaNia.Utils.PubTools.ShowListingWindow("ToExportPrint" + ex.Message);
            }
            finally
            {
                // The finally block destroys the builder whether or not Commit succeeded.
                NXOpen.Builder builder = printBuilder;
                if (builder != null)
                {
                    builder.Destroy();
                }
            }
        }

        /// <summary>
        /// Swaps the file's extension for the format's. Example: D:\w\a.prt gives D:\w\a.stp, or
        /// E:\o\a.stp when Destination is E:\o. An empty InputFile returns an empty string and
        /// deletes nothing. Otherwise an existing file at the result path, other than InputFile
        /// itself, is deleted.
        /// </summary>
        public static string Get3DOutFileName(string InputFile, string Destination, bool afterExportRenamed, string lookCharacters, string replaceCharacters, ExportTypeEnum exportType)
        {
            string extension;
            switch (exportType)
            {
                case ExportTypeEnum.Stp:
                    extension = ".stp";
                    break;
                case ExportTypeEnum.Catia:
                    extension = ".catpart";
                    break;
                case ExportTypeEnum.Igs:
                    extension = ".igs";
                    break;
                case ExportTypeEnum.X_T:
                    extension = ".X_T";
                    break;
                default:
                    // Any type other than the four 3D formats keeps .prt. With no Destination,
                    // ChangeExtension then returns InputFile unchanged, and the check below keeps
                    // the source part from being deleted.
                    extension = ".prt";
                    break;
            }
            bool noInputFile = string.IsNullOrEmpty(InputFile);
            string outFileName;
            if (noInputFile)
            {
                outFileName = string.Empty;
            }
            else
            {
                bool noDestination = string.IsNullOrEmpty(Destination);
                if (noDestination)
                {
                    outFileName = Path.ChangeExtension(InputFile, extension);
                }
                else
                {
                    FileInfo fileInfo = new FileInfo(InputFile);
                    outFileName = Path.Combine(Destination, Path.ChangeExtension(fileInfo.Name, extension));
                }
                // Renaming touches only the file name, never the folder. lookCharacters must be
                // non-empty when this flag is set, or Contains or Replace throws.
                if (afterExportRenamed)
                {
                    FileInfo fileInfo2 = new FileInfo(outFileName);
                    bool nameHasLookCharacters = fileInfo2.Name.Contains(lookCharacters);
                    if (nameHasLookCharacters)
                    {
                        string renamedName = fileInfo2.Name.Replace(lookCharacters, replaceCharacters);
                        outFileName = Path.Combine(fileInfo2.DirectoryName, renamedName);
                    }
                }
                // The comparison ignores case but compares the path text as written. The same file
                // written with different separators or as a relative path counts as a different
                // file and is deleted.
                bool deleteExisting = File.Exists(outFileName) && !string.Equals(outFileName, InputFile, StringComparison.OrdinalIgnoreCase);
                if (deleteExisting)
                {
                    File.Delete(outFileName);
                }
            }
            return outFileName;
        }

        /// <summary>
        /// Writes a header row of T's public property names, then one row per object with each
        /// property's ToString(), with null written as empty. Fields are joined with plain commas
        /// and are not quoted. Example: properties A and B with A = 1 and B = null give the header
        /// A,B and the row 1,
        /// </summary>
        public static void ExportToCSV<T>(List<T> objects, string filePath)
        {
            try
            {
                // Passing false overwrites any existing file. Encoding.UTF8 makes the writer emit
                // a byte-order mark at the start.
                using (StreamWriter streamWriter = new StreamWriter(filePath, false, Encoding.UTF8))
                {
                    PropertyInfo[] properties = typeof(T).GetProperties();
                    string header = string.Join(",", properties.Select(p => p.Name));
                    streamWriter.WriteLine(header);
                    foreach (T t in objects)
                    {
                        string[] fields = properties.Select(p =>
                        {
                            object value = p.GetValue(t);
                            return ((value != null) ? value.ToString() : null) ?? "";
                        }).ToArray<string>();
                        string line = string.Join(",", fields);
                        streamWriter.WriteLine(line);
                    }
                }
                // Success and failure are reported only on the console. This method never throws,
                // so callers cannot tell whether the file was written.
                Console.WriteLine("数据已成功导出到 " + filePath);
            }
            catch (Exception ex)
            {
                Console.WriteLine("导出数据时发生错误: " + ex.Message);
            }
        }
    }
}
