/*
 * Moves tool holder definitions between the in-memory holder library and .xlsx workbooks using the
 * Open XML SDK, with Windows Forms dialogs to pick folders and files and NX message boxes to
 * report results. Export writes one workbook per holder, or a header-only template when given
 * none. Each workbook has a single sheet: row 1 is the header from CreateHeaderRow, and each later
 * row holds one section in columns A to G. Import reads the first sheet of each chosen file, skips
 * its first row, and turns every row with at least seven cells into a section through GetCellValue
 * and ParseCell. Each imported holder is named from its file name by GetUniqueHolderName, which
 * checks against the holderLibrary given to the constructor; the new holders are returned to the
 * caller, not added to the library here.
 */
using System;
using System.Windows.Forms;
using NXOpen;
using NXOpen.Utilities;
using ValvaNia;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ValvaNia.CAM;
using System.Globalization;
using NXOpen.UF;
using GalnoZo.CAM;
using Microsoft.Win32;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;


namespace ValvaNia.CAM
{
    /// <summary>
    /// Apart from the dialogs and files each method opens and closes itself, the only state an
    /// instance keeps is the library reference.
    /// </summary>
    internal class HolderLibraryHelper
    {
        /// <summary>
        /// Read only by GetUniqueHolderName, both for the names already taken and for the name
        /// given to a blank base name.
        /// </summary>
        private HolderLibraryData holderLibrary;

        public HolderLibraryHelper(HolderLibraryData holderLibrary)
        {
            this.holderLibrary = holderLibrary;
        }
        /// <summary>
        /// Cancelling the folder dialog returns before anything is written. Any exception inside
        /// the try, even one partway through the list, goes to an NX error box; workbooks already
        /// written stay on disk and no success message is shown.
        /// </summary>
        public void ExportToXlsx(List<Holder> holders)
        {
            FolderBrowserDialog folderDialog = new FolderBrowserDialog
            {
                Description = HolderLibraryRes.Select_export_directory
            };

            if (folderDialog.ShowDialog() != DialogResult.OK) return;

            string exportDirectory = folderDialog.SelectedPath;

            try
            {
                int exportCount = 0;
                // A null or empty list exports one workbook that holds only the header row, named
                // HolderTemplate, for the user to fill in and read back through ImportFromXlsx.
                if (holders == null || holders.Count == 0)
                {
                    string baseFileName = "HolderTemplate";
                    string fileName = baseFileName + ".xlsx";
                    string filePath = Path.Combine(exportDirectory, fileName);

                    // If HolderTemplate.xlsx exists, counter starts at 1 and climbs to the first
                    // free name. For example, with HolderTemplate.xlsx and HolderTemplate1.xlsx
                    // present, the new file becomes HolderTemplate2.xlsx.
                    if (File.Exists(filePath))
                    {
                        int counter = 1;
                        while (File.Exists(Path.Combine(exportDirectory, $"{baseFileName}{counter}.xlsx")))
                        {
                            counter++;
                        }
                        filePath = Path.Combine(exportDirectory, $"{baseFileName}{counter}.xlsx");
                    }

                    // Create starts an empty package, so the workbook part, its Sheets list, a
                    // worksheet part and the Sheet entry that links them are all built here;
                    // disposing the document at the end of the using block closes the package on
                    // disk.
                    using (SpreadsheetDocument spreadsheetDocument = SpreadsheetDocument.Create(filePath, SpreadsheetDocumentType.Workbook))
                    {
                        WorkbookPart wbp = spreadsheetDocument.AddWorkbookPart();
                        wbp.Workbook = new Workbook();

                        Sheets sheets = wbp.Workbook.AppendChild(new Sheets());

                        WorksheetPart sheetPart = wbp.AddNewPart<WorksheetPart>();
                        sheetPart.Worksheet = new Worksheet(new SheetData());

                        // Id ties the sheet entry to the worksheet part through the relationship
                        // id the workbook part assigned to it, and the tab is named after the base
                        // file name.
                        Sheet sheet = new Sheet()
                        {
                            Id = wbp.GetIdOfPart(sheetPart),
                            SheetId = 1,
                            Name = baseFileName
                        };
                        sheets.Append(sheet);

                        SheetData sheetData = sheetPart.Worksheet.GetFirstChild<SheetData>();

                        Row headerRow = CreateHeaderRow();

                        // 将标题行添加到工作表
                        sheetData.Append(headerRow);

                        wbp.Workbook.Save();
                    }

                    // Counts the one template file; the template message shown below does not use
                    // the count.
                    exportCount = 1;
                }
                else
                {
                    foreach (Holder holder in holders)
                    {
                        // Only a null HolderName is replaced, by Holder_n where n is one more than
                        // the files written so far. For example, the third holder becomes Holder_3
                        // once two files are written. An empty name is kept as it is.
                        string baseFileName = holder.HolderName ?? $"Holder_{exportCount + 1}";
                        string fileName = baseFileName + ".xlsx";
                        string filePath = Path.Combine(exportDirectory, fileName);

                        // Uses the same suffix search as the template, so two holders with the
                        // same name in one export land in Name.xlsx and Name1.xlsx.
                        if (File.Exists(filePath))
                        {
                            int counter = 1;
                            while (File.Exists(Path.Combine(exportDirectory, $"{baseFileName}{counter}.xlsx")))
                            {
                                counter++;
                            }
                            filePath = Path.Combine(exportDirectory, $"{baseFileName}{counter}.xlsx");
                        }
                        using (SpreadsheetDocument spreadsheetDocument = SpreadsheetDocument.Create(filePath, SpreadsheetDocumentType.Workbook))
                        {
                            WorkbookPart wbp = spreadsheetDocument.AddWorkbookPart();
                            wbp.Workbook = new Workbook();

                            Sheets sheets = wbp.Workbook.AppendChild(new Sheets());

                            WorksheetPart sheetPart = wbp.AddNewPart<WorksheetPart>();
                            sheetPart.Worksheet = new Worksheet(new SheetData());

                            Sheet sheet = new Sheet()
                            {
                                Id = wbp.GetIdOfPart(sheetPart),
                                SheetId = 1,
                                Name = baseFileName
                            };
                            sheets.Append(sheet);

                            SheetData sheetData = sheetPart.Worksheet.GetFirstChild<SheetData>();

                            Row headerRow = CreateHeaderRow();

                            // 将标题行添加到工作表
                            sheetData.Append(headerRow);

                            // A holder with a null or empty section list still gets a file with
                            // just the header row; with ?., a null list compares as false.
                            if (holder.HolderSections?.Count > 0)
                            {
                                // Data starts on row 2, below the header. rowIndex keeps each
                                // row's RowIndex and its A to G cell references in step.
                                uint rowIndex = 2;
                                for (int i = 0; i < holder.HolderSections.Count; i++)
                                {
                                    HolderSection section = holder.HolderSections[i];
                                    Row dataRow = new Row() { RowIndex = rowIndex };

                                    // Column B holds the section's 1-based position in the list.
                                    // The numbers are written with the invariant culture, so the
                                    // stored text always uses a dot as the decimal separator (for
                                    // example 12.5), whatever the user's locale. ImportFromXlsx
                                    // reads columns C to G back by position, so this order must
                                    // match its indexes.
                                    dataRow.Append(
                                        new Cell()
                                        {
                                            CellReference = $"A{rowIndex}",
                                            DataType = CellValues.String,
                                            CellValue = new CellValue(holder.HolderName ?? "")
                                        },
                                        new Cell()
                                        {
                                            CellReference = $"B{rowIndex}",
                                            DataType = CellValues.Number,
                                            CellValue = new CellValue((i + 1).ToString())
                                        },
                                        new Cell()
                                        {
                                            CellReference = $"C{rowIndex}",
                                            DataType = CellValues.Number,
                                            CellValue = new CellValue(section.LowerDiameter.ToString(CultureInfo.InvariantCulture))
                                        },
                                        new Cell()
                                        {
                                            CellReference = $"D{rowIndex}",
                                            DataType = CellValues.Number,
                                            CellValue = new CellValue(section.Length.ToString(CultureInfo.InvariantCulture))
                                        },
                                        new Cell()
                                        {
                                            CellReference = $"E{rowIndex}",
                                            DataType = CellValues.Number,
                                            CellValue = new CellValue(section.UpperDiameter.ToString(CultureInfo.InvariantCulture))
                                        },
                                        new Cell()
                                        {
                                            CellReference = $"F{rowIndex}",
                                            DataType = CellValues.Number,
                                            CellValue = new CellValue(section.TaperAngle.ToString(CultureInfo.InvariantCulture))
                                        },
                                        new Cell()
                                        {
                                            CellReference = $"G{rowIndex}",
                                            DataType = CellValues.Number,
                                            CellValue = new CellValue(section.CornerRadius.ToString(CultureInfo.InvariantCulture))
                                        }
                                    );

                                    sheetData.Append(dataRow);
                                    rowIndex++;
                                }
                            }

                            wbp.Workbook.Save();
                        }
                        // Incremented only after the using block has closed the file, so a holder
                        // whose workbook throws adds nothing to the count in the success message.
                        exportCount++;
                    }
                }

                // Repeats the earlier null-or-empty test, so the message matches the branch that
                // ran.
                string message = holders == null || holders.Count == 0
     ? HolderLibraryRes.The_empty_template_is_exported_successfully_you_can_fill_in_the_data_and_re_import_it
     : string.Format(HolderLibraryRes.Export_Files_Success, exportCount, exportDirectory);

                NXOpen.UI.GetUI().NXMessageBox.Show(
                    HolderLibraryRes.Export_Excel,
                    NXOpen.NXMessageBox.DialogType.Information,
                    message);
            }

            catch (Exception ex)
            {
                // ex.ToString() puts the exception type, message and stack trace into the box.
                NXOpen.UI.GetUI().NXMessageBox.Show(HolderLibraryRes.Export_Excel, NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Returns an empty list when the dialog is cancelled. Files are read in the order the
        /// dialog lists them; an exception in any file stops the loop, but holders gathered from
        /// earlier files are still returned.
        /// </summary>
        public List<Holder> ImportFromXlsx()
        {
            List<Holder> importedHolders = new List<Holder>();
            System.Windows.Forms.OpenFileDialog openDialog = new System.Windows.Forms.OpenFileDialog
            {
                Filter = "Excel Files|*.xlsx;*.xls",
                Multiselect = true  // This is key to allowing multiple file selection
            };

            if (openDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    foreach (string filePath in openDialog.FileNames)
                    {
                        string fileName = Path.GetFileNameWithoutExtension(filePath);
                        // The name comes from the file name before the workbook is read, so the
                        // holder-name column in the sheet plays no part in naming.
                        string holderName = GetUniqueHolderName(fileName);

                        Holder newHolder = new Holder
                        {
                            HolderName = holderName,
                            HolderSections = new List<HolderSection>()
                        };

                        // Opened read-only (false), so the source file is not modified.
                        using (SpreadsheetDocument document = SpreadsheetDocument.Open(filePath, false))
                        {
                            WorkbookPart wbp = document.WorkbookPart;
                            if (wbp == null)
                            {
                                // A continue inside the using block still disposes the document
                                // before the next file is opened.
                                continue; // Skip invalid files
                            }

                            // Only the first sheet listed in the workbook is read; any other
                            // sheets are ignored.
                            Sheet sheet = wbp.Workbook.Descendants<Sheet>().FirstOrDefault();
                            if (sheet == null)
                            {
                                continue; // Skip files without worksheets
                            }

                            WorksheetPart wsp = (WorksheetPart)wbp.GetPartById(sheet.Id);
                            SheetData sheetData = wsp.Worksheet.Elements<SheetData>().FirstOrDefault();
                            if (sheetData == null)
                            {
                                continue; // Skip files without sheet data
                            }

                            int stepCount = 0;
                            // Skip(1) drops the first stored row, which is the header in files
                            // written by ExportToXlsx. Rows are taken in stored order, so rows
                            // absent from the XML take no place.
                            foreach (Row row in sheetData.Elements<Row>().Skip(1))
                            {
                                // Cells are taken by their position among the row's stored cells,
                                // not by CellReference, so cells[2] is the third stored cell of
                                // the row.
                                Cell[] cells = row.Elements<Cell>().ToArray();

                                // Debug row number and cell content
                                System.Diagnostics.Debug.WriteLine(string.Format(HolderLibraryRes.Debug_RowNumber, row.RowIndex.Value));
                                // Writes each resolved cell value to the debug output; this does
                                // not change what is imported.
                                for (int i = 0; i < cells.Length; i++)
                                {
                                    System.Diagnostics.Debug.WriteLine($"列{i}的值：{GetCellValue(wbp, cells[i])}");
                                }

                                // Rows with fewer than seven stored cells are skipped without a
                                // message. Columns A and B are not read; StepID counts the
                                // accepted rows instead. For example, if rows 2 and 4 pass and row
                                // 3 is short, they get StepID 1 and 2.
                                if (cells.Length >= 7)
                                {
                                    HolderSection section = new HolderSection
                                    {
                                        StepID = stepCount + 1,
                                        LowerDiameter = ParseCell(GetCellValue(wbp, cells[2])),
                                        Length = ParseCell(GetCellValue(wbp, cells[3])),
                                        UpperDiameter = ParseCell(GetCellValue(wbp, cells[4])),
                                        TaperAngle = ParseCell(GetCellValue(wbp, cells[5])),
                                        CornerRadius = ParseCell(GetCellValue(wbp, cells[6]))
                                    };

                                    newHolder.HolderSections.Add(section);
                                    stepCount++;
                                }
                            }

                            // Each file gets its own message box, so importing several files shows
                            // one box per file, success or warning.
                            if (stepCount > 0)
                            {
                                // Only add if at least one section was successfully imported
                                importedHolders.Add(newHolder);

                                // Show success message for this file
                                UI.GetUI().NXMessageBox.Show(
                                    HolderLibraryRes.Import_Excel,
                                    NXMessageBox.DialogType.Information,
                                    string.Format(HolderLibraryRes.Import_Success, filePath, stepCount));
                            }

                            else
                            {
                                // Only show a warning for file with no valid sections
                                UI.GetUI().NXMessageBox.Show(
                                    HolderLibraryRes.Import_Excel,
                                    NXMessageBox.DialogType.Warning,
                                    string.Format(HolderLibraryRes.Warning, filePath));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // One error box ends the whole batch; files after the failing one are not
                    // read.
                    UI.GetUI().NXMessageBox.Show(
                        HolderLibraryRes.Import_Excel,
                        NXMessageBox.DialogType.Error,
                        ex.ToString());
                }
            }

            return importedHolders;
        }

        /// <summary>
        /// Returns baseName unchanged when no holder in holderLibrary has that name, ignoring case;
        /// otherwise it returns the first numbered form that is free.
        /// </summary>
        public string GetUniqueHolderName(string baseName)
        {
            if (string.IsNullOrWhiteSpace(baseName))
            {
                // A blank base name gets its name from holderLibrary instead of from the suffix
                // loop.
                return holderLibrary.GetHolderName(string.Empty);
            }

            string uniqueName = baseName;
            int suffix = 1;

            // The name match ignores case, so "ABC" and "abc" count as the same holder. Names are
            // numbered from the base name: "H", then "H1", "H2", and so on. Holders imported
            // earlier in this batch are not in holderLibrary yet, so two files whose names differ
            // only by case may get the same name.
            while (holderLibrary.Holders.Any(h => h.HolderName.Equals(uniqueName, StringComparison.OrdinalIgnoreCase)))
            {
                // Each candidate is built from baseName, not from the previous candidate, so the
                // suffix replaces rather than piles up.
                uniqueName = $"{baseName}{suffix}";
                // Logs each candidate tried to the debug output.
                System.Diagnostics.Debug.WriteLine(string.Format(HolderLibraryRes.Duplicate_Name_Trying, uniqueName));
                suffix++;
            }

            return uniqueName;
        }

        /// <summary>
        /// Returns the cell's text. For a SharedString cell the stored value is an index into the
        /// workbook's shared string table, so "3" gives the text of the fourth item. Cells typed
        /// String, like those ExportToXlsx writes, and number cells come back as their stored text.
        /// A null cell or a cell with no value gives an empty string.
        /// </summary>
        private string GetCellValue(WorkbookPart wbPart, Cell cell)
        {
            if (cell == null || cell.CellValue == null)
                return "";

            string value = cell.CellValue.InnerText;

            if (cell.DataType != null && cell.DataType.Value == CellValues.SharedString)
            {
                SharedStringTablePart shareStringPart = wbPart.SharedStringTablePart;
                // If the workbook has no shared string table part, the raw index text is returned
                // unchanged.
                if (shareStringPart != null)
                {
                    // ElementAt walks the table from the start on each call. int.Parse or
                    // ElementAt throws if the index text is not a valid position, and the
                    // exception ends up in ImportFromXlsx's catch.
                    return shareStringPart.SharedStringTable.Elements<SharedStringItem>().ElementAt(int.Parse(value)).InnerText;
                }
            }

            return value;
        }

        /// <summary>
        /// Turns cell text into a double. Both ',' and '.' may act as separators, and the last one
        /// is taken as the decimal point. Blank text, or text that still fails to parse, gives 0,
        /// so a bad cell imports as zero and does not stop the file.
        /// </summary>
        private double ParseCell(string cell)
        {
            if (string.IsNullOrWhiteSpace(cell))
                return 0;

            // 处理常见格式问题
            string cleanCell = cell.Trim();

            // 修复常见错误：结尾逗号
            if (cleanCell.EndsWith(",")) // 检查是否以逗号结尾
                cleanCell = cleanCell.TrimEnd(','); // 移除结尾逗号

            // 修复常见的小数点位置错误
            cleanCell = cleanCell.Replace(',', '.');

            // 找到最后一个点，之前的点视为分组符
            int lastDotIndex = cleanCell.LastIndexOf('.');
            // Worked examples: "1.234,5" becomes "1.234.5", then "1234.5"; "12,5," loses its
            // trailing comma and becomes "12.5"; "1,234" becomes "1.234" and parses as 1.234, not
            // 1234. A string whose only dot is at index 0, such as ".5", needs no change, hence
            // the test for > 0.
            if (lastDotIndex > 0)
            {
                cleanCell = cleanCell.Substring(0, lastDotIndex).Replace(".", "") + cleanCell.Substring(lastDotIndex);
            }

            // 尝试解析
            if (double.TryParse(
                cleanCell,
                NumberStyles.Any,
                CultureInfo.InvariantCulture,
                out double value))
            {
                // Reached when the invariant parse succeeds; NumberStyles.Any also accepts a
                // leading sign, an exponent such as 1e3, and parentheses for negative values.
                return value;
            }

            // 彻底失败：返回0
            System.Diagnostics.Debug.WriteLine(string.Format(
                HolderLibraryRes.Numerical_parsing_failed));
            // The caller gets the same 0 it would get from a real zero entry, so a failed parse
            // cannot be told apart afterwards.
            return 0;
        }

        /// <summary>
        /// Builds row 1 with the seven column titles from HolderLibraryRes, in the A to G order
        /// that the export's data rows use. Each call makes a new Row, so every workbook gets its
        /// own element tree.
        /// </summary>
        private Row CreateHeaderRow()
        {
            Row headerRow = new Row() { RowIndex = 1 };
            headerRow.Append(
                new Cell() { CellReference = "A1", DataType = CellValues.String, CellValue = new CellValue(HolderLibraryRes.Holder_Name) },
                new Cell() { CellReference = "B1", DataType = CellValues.String, CellValue = new CellValue(HolderLibraryRes.Step_Number) },
                new Cell() { CellReference = "C1", DataType = CellValues.String, CellValue = new CellValue(HolderLibraryRes.Lower_Diameter) },
                new Cell() { CellReference = "D1", DataType = CellValues.String, CellValue = new CellValue(HolderLibraryRes.Length) },
                new Cell() { CellReference = "E1", DataType = CellValues.String, CellValue = new CellValue(HolderLibraryRes.Upper_Diameter) },
                new Cell() { CellReference = "F1", DataType = CellValues.String, CellValue = new CellValue(HolderLibraryRes.Taper_Angle) },
                new Cell() { CellReference = "G1", DataType = CellValues.String, CellValue = new CellValue(HolderLibraryRes.Corner_Radius) }
            );
            return headerRow;
        }
    }
}
