/*
 * Moves holder definitions between the holder library and .xlsx workbooks through the Open XML
 * SDK. Export asks for a folder and then writes either a header-only template or one workbook per
 * selected holder. Each workbook has one sheet: the header from headerRow, then one row per
 * section in columns A to G. Import lets the user pick several files and names each new holder
 * after its file, made unique against HolderData.Holders. It skips the first row and turns each
 * row that reaches seven columns into a section, using GetCellValue and SafeParseDouble. Errors
 * are reported in NX message boxes, and imported holders are returned to the caller rather than
 * added to HolderData here.
 */
using GalnoZo.CAM;
using NXOpen;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NXOpen.UF;
using System.Globalization;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Spreadsheet = DocumentFormat.OpenXml.Spreadsheet;

namespace ValvaNia.CAM
{
    internal class HolderLibraryImportExport
    {
        /// <summary>
        /// The library whose Holders list and GetHolderName are consulted when naming imported
        /// holders; this class only reads it.
        /// </summary>
        HolderLibraryData HolderData;
        public HolderLibraryImportExport(HolderLibraryData holderData)
        {
            HolderData = holderData;
        }
        /// <summary>
        /// A null or empty list produces one header-only template, and otherwise each holder gets
        /// its own workbook. Files written before an exception stay on disk, because the catch only
        /// reports the error.
        /// </summary>
        public void ExportExcel(List<Holder> SelectHolders)
        {
            using (var folderDialog = new FolderBrowserDialog
            {
                Description = HolderLibraryRes.Select_export_directory,
            })
            {
                // Cancelling the folder dialog returns before any file is created or any message
                // is shown.
                if (folderDialog.ShowDialog() != DialogResult.OK) return;
                string exportDir = folderDialog.SelectedPath;

                try
                {
                    // Counts the workbooks actually written; it feeds the success message and the
                    // fallback names of unnamed holders.
                    int exportCount = 0;

                    //如果是空模板，导出一个空 Excel 模板
                    if (SelectHolders == null || SelectHolders.Count == 0)
                    {
                        string baseName = "HolderTemplate";
                        string fileName = $"{baseName}.xlsx";
                        string filePath = Path.Combine(exportDir, fileName);

                        // 文件重名处理
                        if (File.Exists(filePath))
                        {
                            // Finds the first free numbered name. If HolderTemplate.xlsx and
                            // HolderTemplate1.xlsx both exist, the loop stops at 2 and
                            // HolderTemplate2.xlsx is written.
                            int counter = 1;
                            while (File.Exists(Path.Combine(exportDir, $"{baseName}{counter}.xlsx")))
                                counter++;
                            filePath = Path.Combine(exportDir, $"{baseName}{counter}.xlsx");
                        }

                        // The using block disposes the document, which closes the package on disk
                        // once the parts below are in place.
                        using (var document = SpreadsheetDocument.Create(filePath, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
                        {
                            var workbookPart = document.AddWorkbookPart();
                            // Builds the minimum structure a workbook needs: a Workbook with a
                            // Sheets list and one WorksheetPart holding an empty SheetData.
                            workbookPart.Workbook = new DocumentFormat.OpenXml.Spreadsheet.Workbook();
                            var sheets = workbookPart.Workbook.AppendChild(new DocumentFormat.OpenXml.Spreadsheet.Sheets());

                            var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                            worksheetPart.Worksheet = new DocumentFormat.OpenXml.Spreadsheet.Worksheet(new DocumentFormat.OpenXml.Spreadsheet.SheetData());

                            // The sheet entry points at the worksheet part through its
                            // relationship id, so it must be created after AddNewPart and
                            // GetIdOfPart.
                            var sheet = new DocumentFormat.OpenXml.Spreadsheet.Sheet()
                            {
                                Id = workbookPart.GetIdOfPart(worksheetPart),
                                SheetId = 1,
                                Name = baseName
                            };
                            sheets.Append(sheet);

                            // 获取SheetData并添加标题行
                            var sheetData = worksheetPart.Worksheet.GetFirstChild<DocumentFormat.OpenXml.Spreadsheet.SheetData>();

                            // 添加标题行
                            var header = headerRow();
                            // The template holds only row 1, so a re-import of it unchanged finds
                            // no data rows and gives the warning path.
                            sheetData.Append(header);

                            // Saves the workbook part before the document is disposed.
                            workbookPart.Workbook.Save();
                        }
                        // One file is written on this path; the message below does not use this
                        // count but chooses the template text instead.
                        exportCount = 1;
                    }
                    else
                    {
                        // 有内容时，每个 Holder 单独导出一个文件
                        foreach (var holder in SelectHolders)
                        {
                            // exportCount counts the files written so far, so an unnamed third
                            // holder becomes "Holder_3". The same name is also used for the
                            // collision suffixes, and a cleaned, shortened form of it for the sheet.
                            string baseName = holder.HolderName ?? $"Holder_{exportCount + 1}";
                            // Replaces every character Windows rejects in file names, so
                            // "BT40/100" becomes "BT40_100" before it is used for both the file
                            // name and the sheet name.
                            foreach (char c in Path.GetInvalidFileNameChars())
                                baseName = baseName.Replace(c, '_');
                            string sheetName = ToolLibraryImportExport.SanitizeSheetName(baseName);
                            string fileName = $"{baseName}.xlsx";
                            // Holders with the same cleaned name do not overwrite each other,
                            // because the collision check below runs again for every holder.
                            string filePath = Path.Combine(exportDir, fileName);

                            // 文件重名处理
                            if (File.Exists(filePath))
                            {
                                int counter = 1;
                                while (File.Exists(Path.Combine(exportDir, $"{baseName}{counter}.xlsx")))
                                    counter++;
                                filePath = Path.Combine(exportDir, $"{baseName}{counter}.xlsx");
                            }

                            using (var document = SpreadsheetDocument.Create(filePath,DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
                            {
                                var workbookPart = document.AddWorkbookPart();
                                workbookPart.Workbook = new Workbook();
                                var sheets = workbookPart.Workbook.AppendChild(new Sheets());

                                var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                                worksheetPart.Worksheet = new Spreadsheet.Worksheet(new SheetData());

                                var sheet = new Spreadsheet.Sheet()
                                {
                                    Id = workbookPart.GetIdOfPart(worksheetPart),
                                    SheetId = 1,
                                    Name = sheetName
                                };
                                sheets.Append(sheet);

                                // 获取SheetData并添加标题行
                                var sheetData = worksheetPart.Worksheet.GetFirstChild<DocumentFormat.OpenXml.Spreadsheet.SheetData>();

                                // 添加标题行
                                var header = headerRow();
                                sheetData.Append(header);

                                // 添加数据行
                                if (holder.HolderSections?.Count > 0)
                                {
                                    // RowIndex and every CellReference are set explicitly, and the
                                    // counter has to move in step with the appended rows so that
                                    // row n holds cells An to Gn.
                                    uint rowIndex = 2; // 从第二行开始（跳过标题行）
                                    for (int i = 0; i < holder.HolderSections.Count; i++)
                                    {
                                        var section = holder.HolderSections[i];
                                        var row = new DocumentFormat.OpenXml.Spreadsheet.Row() { RowIndex = rowIndex };

                                        // Column A repeats the holder name on every row. Column B
                                        // is the 1-based position i+1 rather than section.StepID.
                                        // Columns C to G are written with the invariant culture,
                                        // so 12.5 stays "12.5" even under a comma-decimal locale.
                                        // Import reads only columns C to G back.
                                        row.Append(
                                            new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                            {
                                                CellReference = $"A{rowIndex}",
                                                DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                                                CellValue = new CellValue(holder.HolderName ?? "")
                                            },

                                            new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                            {
                                                CellReference = $"B{rowIndex}",
                                                DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                                CellValue = new CellValue((i + 1).ToString())
                                            },
                                            new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                            {
                                                CellReference = $"C{rowIndex}",
                                                DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                                CellValue = new CellValue(section.LowerDiameter.ToString(CultureInfo.InvariantCulture))
                                            },
                                            new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                            {
                                                CellReference = $"D{rowIndex}",
                                                DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                                CellValue = new CellValue(section.Length.ToString(CultureInfo.InvariantCulture))
                                            },
                                            new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                            {
                                                CellReference = $"E{rowIndex}",
                                                DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                                CellValue = new CellValue(section.UpperDiameter.ToString(CultureInfo.InvariantCulture))
                                            },
                                            new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                            {
                                                CellReference = $"F{rowIndex}",
                                                DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                                CellValue = new CellValue(section.TaperAngle.ToString(CultureInfo.InvariantCulture))
                                            },
                                            new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                            {
                                                CellReference = $"G{rowIndex}",
                                                DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                                CellValue = new CellValue(section.CornerRadius.ToString(CultureInfo.InvariantCulture))
                                            }
                                        );
                                        // Rows are appended in list order, which keeps RowIndex
                                        // ascending as the spreadsheet format expects.
                                        sheetData.Append(row);
                                        rowIndex++;
                                    }
                                }

                                // Each holder's workbook is saved and closed before the next one
                                // is started.
                                workbookPart.Workbook.Save();
                            }
                            // Increments only after the file is complete, so an exception mid-file
                            // leaves it out of the count.
                            exportCount++;
                        }
                    }



                    // Repeats the empty-list test from above to choose between the template
                    // message and the count-and-folder message.
                    string message = (SelectHolders == null || SelectHolders.Count == 0)?
                        HolderLibraryRes.The_empty_template_is_exported_successfully_you_can_fill_in_the_data_and_re_import_it
                        : string.Format(HolderLibraryRes.Export_Files_Success, exportCount, exportDir);
                    UI.GetUI().NXMessageBox.Show(HolderLibraryRes.Export_Excel,
                        NXMessageBox.DialogType.Information, message);

                }
                catch (Exception ex)
                {
                    // The full exception text, stack included, is shown. The loop stops at the
                    // failing holder, and later holders are not written.
                    UI.GetUI().NXMessageBox.Show(HolderLibraryRes.Export_Excel, NXMessageBox.DialogType.Error, ex.ToString());
                }
            }
        }
        /// <summary>
        /// Returns the holders built from the selected files. The list is empty if the dialog is
        /// cancelled or no file gave any sections. Nothing is added to HolderData here.
        /// </summary>
        public List<Holder> InputExcel()
        {
            List<Holder> importedHolders = new List<Holder>();
            var openFileDialog = new OpenFileDialog
            {
                Filter = "Excel Files|*.xlsx;*.xls"
            };
            // Several files can be chosen, and each becomes at most one holder.
            openFileDialog.Multiselect = true;
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // A single try covers every file, so an exception in one file stops the remaining
                // files. Holders already built are still returned, because the return follows the
                // catch.
                try
                {
                    // 逐个读取用户选择的Excel文件
                    foreach (var excelFileName in openFileDialog.FileNames)
                    {
                        string fileName = System.IO.Path.GetFileNameWithoutExtension(excelFileName);
                        // The name comes from the file name without extension, not from column A.
                        // For example, "BT40.xlsx" becomes "BT40", or "BT401" if "BT40" is already
                        // taken.
                        string holderName = GetUniqueHolderNameFromFile(fileName);

                        // The holder is created up front but only kept if at least one row yields
                        // a section.
                        Holder newHolder = new Holder { HolderName = holderName, HolderSections = new List<HolderSection>() };
                        // The second argument opens the file read-only, so the import never
                        // modifies the source workbook.
                        using (var document = SpreadsheetDocument.Open(excelFileName, false)) // 打开Excel文件
                        {
                            var workbookPart = document.WorkbookPart;

                            if (workbookPart != null)
                            {
                                // Only the first sheet in workbook order is read, and any other
                                // sheets are ignored.
                                var sheet = workbookPart.Workbook.Descendants<Spreadsheet.Sheet>().FirstOrDefault();

                                if (sheet != null)
                                {
                                    // Resolves the sheet's relationship id to its worksheet part,
                                    // which holds the actual row data.
                                    var worksheetPart = (WorksheetPart)workbookPart.GetPartById(sheet.Id);
                                    var sheetData = worksheetPart.Worksheet.Elements<SheetData>().FirstOrDefault();

                                    if (sheetData != null)
                                    {
                                        // Counts accepted rows and also numbers them. Imported
                                        // StepIDs are therefore 1, 2, 3 in row order, whatever
                                        // column B contained.
                                        int stepId = 0;
                                        // 确保跳过表头，只读取数据行
                                        var rows = sheetData.Elements<Spreadsheet.Row>().Skip(1); // 跳过表头
                                        foreach (var row in rows)
                                        {
                                            // Cells are placed by their column letter, so an
                                            // omitted empty cell leaves a null and later columns
                                            // keep their place. A row that reaches fewer than
                                            // seven columns is skipped.
                                            var cells = ToolLibraryImportExport.GetRowCells(row);
                                            // Traces each row and every cell value to the debug
                                            // output only; nothing here changes the imported data.
                                            Debug.WriteLine(string.Format(HolderLibraryRes.Debug_RowNumber, row.RowIndex.Value));
                                            for (int cellIndex = 0; cellIndex < cells.Length; cellIndex++)
                                            {
                                                Debug.WriteLine($"列{cellIndex}的值：{GetCellValue(workbookPart, cells[cellIndex])}");
                                            }

                                            // 确保至少有7个单元格（Holder Name, Step ID, lower diameter, Length, Upper diameter, Taper Angle, Corner Radius）
                                            if (cells.Length >= 7)
                                            {
                                                // 创建HolderSection并添加到Holder对象中
                                                HolderSection section = new HolderSection
                                                {
                                                    StepID = stepId+1,
                                                    LowerDiameter = SafeParseDouble(GetCellValue(workbookPart, cells[2])),
                                                    Length = SafeParseDouble(GetCellValue(workbookPart, cells[3])),
                                                    UpperDiameter = SafeParseDouble(GetCellValue(workbookPart, cells[4])),
                                                    TaperAngle = SafeParseDouble(GetCellValue(workbookPart, cells[5])),
                                                    CornerRadius = SafeParseDouble(GetCellValue(workbookPart, cells[6]))
                                                    
                                                };
                                                // Columns A and B are read only for the debug trace.
                                                // A blank or unparseable cell in C to G becomes 0
                                                // through SafeParseDouble rather than rejecting the
                                                // row.
                                                newHolder.HolderSections.Add(section);
                                                stepId++;
                                            }

                                        }
                                        // A file whose rows all reach fewer than seven columns
                                        // gives a warning and no holder. Each successful file gets
                                        // its own message with its section count.
                                        if (stepId > 0)
                                        {
                                            importedHolders.Add(newHolder);
                                            UI.GetUI().NXMessageBox.Show(HolderLibraryRes.Import_Excel, NXMessageBox.DialogType.Information, string.Format(HolderLibraryRes.Import_Success, excelFileName, stepId));
                                        }
                                        else
                                        {
                                            UI.GetUI().NXMessageBox.Show(HolderLibraryRes.Import_Excel, NXMessageBox.DialogType.Warning, string.Format(HolderLibraryRes.Warning, excelFileName));
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Reports the exception text once for the whole batch; the caller still
                    // receives whatever holders were collected before it.
                    UI.GetUI().NXMessageBox.Show(HolderLibraryRes.Import_Excel, NXMessageBox.DialogType.Error, ex.ToString());
                }
            }
            // Returns a fresh list on every call, including when nothing was imported.
            return importedHolders;
        }
        /// <summary>
        /// A blank name is handed to HolderData.GetHolderName. Otherwise names are compared
        /// case-insensitively. With "BT40" and "bt401" in the library, input "bt40" tries "bt40"
        /// and then "bt401" before returning "bt402".
        /// </summary>
        public string GetUniqueHolderNameFromFile(string excelFileName)
        {
            if (string.IsNullOrWhiteSpace(excelFileName))
            {
                return HolderData.GetHolderName(string.Empty);
            }

            string baseName = excelFileName;
            int counter = 1;
            string candidateName = baseName;

            // 如果存在同名，则尝试 baseName1、baseName2...
            while (HolderData.Holders.Any(h => h.HolderName.Equals(candidateName, StringComparison.OrdinalIgnoreCase)))
            {
                // The suffix is always added to the original base, so candidates run base1, base2
                // rather than base11.
                candidateName = $"{baseName}{counter}";
                Debug.WriteLine(string.Format(HolderLibraryRes.Duplicate_Name_Trying, candidateName));
                counter++;
            }

            return candidateName;
        }
        /// <summary>
        /// A null cell, as left by a column gap, or a cell without a value reads as an empty
        /// string, which SafeParseDouble turns into 0.
        /// </summary>
        private string GetCellValue(WorkbookPart workbookPart, Spreadsheet.Cell cell)
        {
            if (cell == null || cell.CellValue == null) return "";

            string value = cell.CellValue.InnerText;

            // For shared-string cells the stored value is an index into the shared string table.
            // Index "3" returns the fourth item's text, with all of its text runs joined.
            if (cell.DataType != null && cell.DataType.Value == Spreadsheet.CellValues.SharedString)
            {
                var sharedStringTablePart = workbookPart.SharedStringTablePart;
                // Without a shared string table the raw index text is returned unchanged.
                if (sharedStringTablePart != null)
                {
                    return sharedStringTablePart.SharedStringTable.Elements<SharedStringItem>().ElementAt(int.Parse(value)).InnerText;
                }
            }
            return value;
        }
        /// <summary>
        /// Normalises number text typed under different locales and returns 0 for blank or
        /// unreadable input. Traced: "6," gives 6, "1,5" gives 1.5, and "1.000,5" becomes "1.000.5"
        /// and then 1000.5. A lone comma is always taken as the decimal mark, so "1,000" gives 1.
        /// </summary>
        private double SafeParseDouble(string value)
        {
            if (string.IsNullOrWhiteSpace(value)) return 0;

            // 1. 全面标准化字符串处理
            string cleaned = value.Trim();

            // 处理多余的尾部逗号（如 "6,"）
            if (cleaned.EndsWith(","))
                cleaned = cleaned.TrimEnd(',');

            // After this line only dots remain as separators, so the step below can treat the last
            // dot as the decimal point.
            cleaned = cleaned.Replace(',', '.'); // 逗号→点

            // 2. 修复类似 "1.000.5" 这样的连续点问题
            int lastDotIndex = cleaned.LastIndexOf('.');
            // With no dot the index is -1, and with a leading dot as in ".5" it is 0. In both
            // cases nothing is removed. Otherwise every dot before the last one is deleted.
            if (lastDotIndex > 0)
            {
                cleaned = cleaned.Substring(0, lastDotIndex)
                               .Replace(".", "")
                         + cleaned.Substring(lastDotIndex);
            }

            // 3. 强制用不变文化解析
            if (double.TryParse(cleaned,
                NumberStyles.Any,
                CultureInfo.InvariantCulture,
                out double result))
            {
                // NumberStyles.Any also accepts signs, exponents such as "1e3" and surrounding
                // whitespace, all under invariant rules.
                return result;
            }

            // 4. 失败时输出日志
            Debug.WriteLine(string.Format(HolderLibraryRes.Numerical_parsing_failed));
            // A failed parse returns the same 0 as a blank cell, so callers cannot tell an empty
            // value from an unreadable one.
            return 0;
        }
        /// <summary>
        /// Builds row 1 with the seven resource captions as plain string cells A1 to G1; both
        /// export paths share it. The captions follow the UI language, and import does not read
        /// them back, since it simply skips the first row.
        /// </summary>
        private DocumentFormat.OpenXml.Spreadsheet.Row headerRow()
        {
            // 添加标题行
            var headerRow = new DocumentFormat.OpenXml.Spreadsheet.Row() { RowIndex = 1 };
            // Each CellReference must carry row 1 to match the row's RowIndex of 1.
            headerRow.Append(
                new DocumentFormat.OpenXml.Spreadsheet.Cell()
                {
                    CellReference = "A1",
                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                    CellValue = new CellValue(HolderLibraryRes.Holder_Name)
                },
                new DocumentFormat.OpenXml.Spreadsheet.Cell()
                {
                    CellReference = "B1",
                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                    CellValue = new CellValue(HolderLibraryRes.Step_Number)
                },
                new DocumentFormat.OpenXml.Spreadsheet.Cell()
                {
                    CellReference = "C1",
                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                    CellValue = new CellValue(HolderLibraryRes.Lower_Diameter)
                },
                new DocumentFormat.OpenXml.Spreadsheet.Cell()
                {
                    CellReference = "D1",
                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                    CellValue = new CellValue(HolderLibraryRes.Length)
                },
                new DocumentFormat.OpenXml.Spreadsheet.Cell()
                {
                    CellReference = "E1",
                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                    CellValue = new CellValue(HolderLibraryRes.Upper_Diameter)
                },
                new DocumentFormat.OpenXml.Spreadsheet.Cell()
                {
                    CellReference = "F1",
                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                    CellValue = new CellValue(HolderLibraryRes.Taper_Angle)
                },
                new DocumentFormat.OpenXml.Spreadsheet.Cell()
                {
                    CellReference = "G1",
                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                    CellValue = new CellValue(HolderLibraryRes.Corner_Radius)
                }
            ); return headerRow;
        }
    }
}
