/*
 * Moves tool libraries between ToolLibrary objects and .xlsx workbooks through the Open XML SDK,
 * with file dialogs for the path and NX message boxes for results and errors. Export writes one
 * worksheet per library: row 1 holds 38 fixed tool columns followed by one 11-column
 * cutting-parameter block per parameter, and every tool row is padded to the widest tool so all
 * rows match the header's layout. Import reads every sheet back by turning header text into column
 * indexes and finding columns by keyword, so column order and extra or missing columns don't break
 * it. Parameter blocks are found by the exact header 参数类型值, which export writes first in each
 * block. Imported libraries get fresh Guids and names that don't clash with those already in Data,
 * and InputExcel returns them to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Application = NXOpen.UI;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

using GalnoZo.CAM;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 刀库导入导出（Excel）
    /// </summary>
    public class ToolLibraryImportExport
    {
        /// <summary>
        /// Source of existing library names; import reads it only to keep new library names unique.
        /// </summary>
        private readonly ToolLibraryData Data;

        // 刀具类型映射（中文名 → 刀具类型枚举名）
        private static readonly Dictionary<string, string> ToolTypeMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "平底刀", "MILL" },
            { "球刀", "BALL_MILL" },
            { "圆鼻刀", "ROUND_NOSE_MILL" },
            { "倒角刀", "CHAMFER_MILL" },
            { "球面铣刀", "SPHERICAL_MILL" },
            { "T型刀", "T_CUTTER" },
            { "中心钻", "SPOT_DRILL" },
            { "钻头", "STD_DRILL" },
            { "铰刀", "REAMER" }
        };

        // 切削参数类型映射
        private static readonly Dictionary<string, string> ParamTypeMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "开粗", "RoughCut" },
            { "粗加工", "RoughCut" },
            { "中光曲面", "SemiFinishContour" },
            { "轮廓半精加工", "SemiFinishContour" },
            { "半精加工轮廓", "SemiFinishContour" },
            { "中光平面", "SemiFinishPlanar" },
            { "平面半精加工", "SemiFinishPlanar" },
            { "半精加工平面", "SemiFinishPlanar" },
            { "光曲面", "FinishContour" },
            { "精加工轮廓", "FinishContour" },
            { "轮廓精加工", "FinishContour" },
            { "光平面", "FinishPlanar" },
            { "平面精加工", "FinishPlanar" },
            { "光侧面", "FinishPlanar" },
            { "精加工平面", "FinishPlanar" },
            { "自定义", "Null" },
            { "", "Null" },
            { "粗加工默认", "RoughCut" },
            { "轮廓半精加工默认", "SemiFinishContour" },
            { "平面半精加工默认", "SemiFinishPlanar" },
            { "轮廓精加工默认", "FinishContour" },
            { "平面精加工默认", "FinishPlanar" },
            { "中光曲面默认", "SemiFinishContour" },
            { "中光平面默认", "SemiFinishPlanar" },
            { "光曲面默认", "FinishContour" },
            { "光平面默认", "FinishPlanar" },
            { "光侧面默认", "FinishPlanar" },
            // 直接给出类型值
            { "RoughCut", "RoughCut" },
            { "SemiFinishContour", "SemiFinishContour" },
            { "SemiFinishPlanar", "SemiFinishPlanar" },
            { "FinishContour", "FinishContour" },
            { "FinishPlanar", "FinishPlanar" },
            { "Null", "Null" }
        };

        // 步距映射
        private static readonly Dictionary<string, string> StepoverTypeMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "恒定", "Constant" },
            { "Constant", "Constant" },
            { "恒常", "Constant" },
            { "刀具直径", "ToolFlat" },
            { "Tool Flat", "ToolFlat" },
            { "刃物の直径", "ToolFlat" },
            { "ToolFlat", "ToolFlat" }
        };

        // 进给单位映射
        private static readonly Dictionary<string, string> FeedUnitTypeMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "快速", "Rapid" },
            { "Rapid", "Rapid" },
            { "早送り", "Rapid" },
            { "无", "None" },
            { "None", "None" },
            { "無", "None" },
            { "mmpm", "Mmpm" },
            { "mmpr", "Mmpr" },
            { "%切削", "PercentCut" },
            { "PercentCut", "PercentCut" }
        };

        /// <summary>
        /// Whitelist of cutting-parameter type names, compared ignoring case; a 参数类型值 cell or a
        /// 参数类型 name outside it ends up as "Null".
        /// </summary>
        private static readonly string[] CuttingTypeValues = new string[] {
            "Null", "RoughCut", "SemiFinishContour", "SemiFinishPlanar", "FinishContour", "FinishPlanar"
        };

        public ToolLibraryImportExport(ToolLibraryData data)
        {
            // GetNonDuplicateLibraryName reads Data on every imported sheet, so a null is refused
            // here.
            Data = data ?? throw new ArgumentNullException(nameof(data));
        }

        #region Excel列辅助
        /// <summary>
        /// Converts a zero-based column index to Excel letters in bijective base 26: 0 → A, 25 → Z,
        /// 26 → AA, and 38 → AM, the first parameter column.
        /// </summary>
        private string GetColumnName(int index)
        {
            // Shifts to one-based, because the letter system has no zero digit.
            int dividend = index + 1;
            string columnName = string.Empty;
            while (dividend > 0)
            {
                // (dividend - 1) % 26 gives 0..25 for A..Z. For index 26, dividend 27 yields A and
                // then (27 - 0) / 26 = 1, which yields another A, giving AA.
                int modulo = (dividend - 1) % 26;
                columnName = Convert.ToChar(65 + modulo) + columnName;
                dividend = (dividend - modulo) / 26;
            }
            return columnName;
        }

        /// <summary>
        /// Places each cell at the zero-based column index given by the letters of its
        /// CellReference; omitted cells are left as null. A cell without a reference takes the
        /// next position.
        /// </summary>
        internal static Cell[] GetRowCells(Row row)
        {
            var list = new List<Cell>();
            foreach (var cell in row.Elements<Cell>())
            {
                // Default slot when the cell has no usable reference: right after the last filled
                // position.
                int index = list.Count;
                string reference = cell.CellReference?.Value;
                if (!string.IsNullOrEmpty(reference))
                {
                    int colNum = 0;
                    // Only the leading letters count: "AB12" gives 1*26 + 2 = 28, which is index
                    // 27, and the first digit stops the loop.
                    foreach (char ch in reference)
                    {
                        if (!char.IsLetter(ch)) break;
                        colNum = colNum * 26 + (char.ToUpperInvariant(ch) - 'A' + 1);
                    }
                    // A reference that starts with a digit leaves colNum at 0 and keeps the
                    // default slot.
                    if (colNum > 0) index = colNum - 1;
                }
                while (list.Count < index) list.Add(null);
                // A cell whose column is already filled replaces the earlier one; otherwise the
                // cell extends the list.
                if (index < list.Count) list[index] = cell; else list.Add(cell);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Keys are column indexes taken from the column letters in CellReference, and data rows
        /// are indexed the same way, so a row that omits empty cells keeps later columns in place.
        /// The export writes every cell, padding included.
        /// </summary>
        private Dictionary<int, string> ReadHeaderMap(WorkbookPart workbookPart, Row headerRow)
        {
            // Keys run 0..cells.Length-1 with no gaps, so GetValueInRange can index the map
            // directly and bound its loop by Count.
            var map = new Dictionary<int, string>();
            var cells = GetRowCells(headerRow);
            
            for (int i = 0; i < cells.Length; i++)
            {
                string val = GetCellValue(workbookPart, cells[i]);
                // Null or missing header cells become "", so the later Equals and IndexOf calls
                // never see null.
                string key = val?.Trim() ?? "";
                map[i] = key;
            }
            return map;
        }

        // 根据包含关键字匹配找 index
        private int? FindColumnIndex(Dictionary<int, string> headerMap, params string[] keywords)
        {
            // 1. 精确匹配优先
            foreach (var kvp in headerMap)
            {
                // The exact pass runs over every header before any substring test, so a keyword
                // such as 直径 takes the column titled exactly 直径 even if a header such as 刀柄直径
                // comes earlier.
                foreach (var keyword in keywords)
                {
                    if (kvp.Value.Equals(keyword, StringComparison.OrdinalIgnoreCase))
                    {
                        return kvp.Key;
                    }
                }
            }
            // 2. 包含匹配
            foreach (var kvp in headerMap)
            {
                // Substring pass: the first header, in the map's enumeration order, that contains
                // any keyword wins. This can be a column inside a parameter block, because the
                // whole header row is searched.
                foreach (var keyword in keywords)
                {
                    if (kvp.Value.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        return kvp.Key;
                    }
                }
            }
            // With no match the caller gets "", and the field is left at its default or zero.
            return null;
        }

        /// <summary>根据关键词（出现在表头的任意位置）获取对应列的值</summary>
        private string GetValueByHeader(WorkbookPart workbookPart, Cell[] cells, Dictionary<int, string> headerMap, params string[] keywords)
        {
            // Searches the whole header row, fixed and parameter columns alike;
            // ParseCuttingParameters uses the ranged lookups for per-block values instead.
            int? idx = FindColumnIndex(headerMap, keywords);
            // A row shorter than the header, because it omits trailing cells, yields "" for the
            // missing columns.
            if (idx.HasValue && idx.Value < cells.Length)
            {
                return GetCellValue(workbookPart, cells[idx.Value]) ?? "";
            }
            return "";
        }

        /// <summary>仅在指定列范围内（左闭右开）查找关键词，避免跨组参数列名冲突</summary>
        private string GetValueInRange(WorkbookPart workbookPart, Cell[] cells, Dictionary<int, string> headerMap, int start, int end, params string[] keywords)
        {
            // Scans left to right and returns the first header that contains a keyword. 进刀
            // therefore finds the 进刀 column rather than 进刀单位 only because export writes 进刀 earlier
            // in the block. The Count bound stops the scan at the last header column.
            for (int i = start; i < end && i < headerMap.Count; i++)
            {
                string header = headerMap[i];
                foreach (var keyword in keywords)
                {
                    if (header.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // Past the row's last cell no column can supply a value, so a match there
                        // leads to "".
                        if (i < cells.Length) return GetCellValue(workbookPart, cells[i]) ?? "";
                    }
                }
            }
            return "";
        }

        /// <summary>在指定列范围内查找精确匹配的关键词（忽略大小写），用于区分"参数类型"和"参数类型值"等相似列名</summary>
        private string GetValueInRangeExact(WorkbookPart workbookPart, Cell[] cells, Dictionary<int, string> headerMap, int start, int end, params string[] keywords)
        {
            // Needed for 参数类型: a substring test would also match 参数类型值, which comes first in each
            // block.
            for (int i = start; i < end && i < headerMap.Count; i++)
            {
                string header = headerMap[i];
                foreach (var keyword in keywords)
                {
                    if (header.Equals(keyword, StringComparison.OrdinalIgnoreCase))
                    {
                        if (i < cells.Length) return GetCellValue(workbookPart, cells[i]) ?? "";
                    }
                }
            }
            return "";
        }

        private string GetEnumDisplayName(Type enumType, object enumValue)
        {
            if (enumValue == null) return "";
            try
            {
                // Looks up the enum field by the member's name and asks PubClass.GetItemDispName
                // for its label. An empty label, a missing field or any exception falls back to
                // the member name.
                string valueStr = enumValue.ToString();
                var field = enumType.GetField(valueStr);
                if (field != null)
                {
                    string dispName = GalnoZo.PubClass.GetItemDispName(field);
                    if (!string.IsNullOrEmpty(dispName)) return dispName;
                }
            }
            catch { }
            return enumValue.ToString();
        }

        private void AppendCell(Row row, int colIndex, uint rowIndex, string value)
        {
            // Writes a text cell with an explicit reference such as C5. Numbers are also stored as
            // text, and GetCellValue returns that text unchanged on import.
            row.Append(new Cell
            {
                CellReference = $"{GetColumnName(colIndex)}{rowIndex}",
                DataType = CellValues.String,
                CellValue = new CellValue(value ?? "")
            });
        }
        #endregion

        #region 导出
        /// <summary>导出单个刀库</summary>
        public void ExportExcel(ToolLibrary library)
        {
            // A null library becomes a null sequence, which the overload below turns into an empty
            // list and a header-only sheet.
            ExportExcel(library == null ? null : new[] { library });
        }

        /// <summary>多 Sheet 导出，每个 Sheet 名为其刀库名</summary>
        public void ExportExcel(IEnumerable<ToolLibrary> libraries)
        {
            try
            {
                // Null entries are dropped before counting, so they affect neither the suggested
                // file name nor the sheets.
                var libList = libraries?.Where(l => l != null).ToList() ?? new List<ToolLibrary>();
                // The library's own name is suggested only when there is exactly one library;
                // ToolTemplate replaces it when that name is null.
                string baseName = libList.Count == 1 ? libList[0].Name : "ToolLibraries";
                string fileBaseName = baseName ?? "ToolTemplate";
                SaveFileDialog dialog = new SaveFileDialog()
                {
                    Filter = ToolLibraryRes.Excel_Filter,
                    Title = ToolLibraryRes.Export_Excel_Title,
                    FileName = fileBaseName + ".xlsx",
                };
                using (dialog)
                {
                    var retDialog = dialog.ShowDialog();
                    // Cancel returns without writing anything or showing a message.
                    if (retDialog != DialogResult.OK) return;

                    using (var doc = SpreadsheetDocument.Create(dialog.FileName, SpreadsheetDocumentType.Workbook))
                    {
                        var workbookPart = doc.AddWorkbookPart();
                        workbookPart.Workbook = new Workbook();
                        var sheets = workbookPart.Workbook.AppendChild(new Sheets());

                        // Passed by ref so each AddSheetWithTools call takes the next sheet id: 1,
                        // 2, 3 and so on.
                        uint sheetId = 1;
                        if (libList.Count == 0)
                        {
                            // 没有任何刀库，至少输出一个空的表头工作表
                            AddSheetWithTools(workbookPart, sheets, ref sheetId, ToolLibraryRes.Tool_Library, null);
                        }
                        else
                        {
                            foreach (var lib in libList)
                            {
                                // The sanitized sheet name is what import later uses as the
                                // library name.
                                AddSheetWithTools(workbookPart, sheets, ref sheetId, SanitizeSheetName(lib.Name), lib.Tools);
                            }
                        }
                        workbookPart.Workbook.Save();
                    }
                    // The success text is shown when at least one library has a tool; otherwise
                    // the empty-template text asks the user to fill in the sheet and re-import it.
                    string msg = libList.Any(l => l.Tools?.Count > 0) ? ToolLibraryRes.Export_Excel_Success : ToolLibraryRes.The_empty_template_is_exported_successfully_you_can_fill_in_the_data_and_re_import_it;
                    Application.GetUI().NXMessageBox.Show(ToolLibraryRes.Export_Excel, NXOpen.NXMessageBox.DialogType.Information, msg);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including from the dialog or file I/O, is shown with the full
                // exception text and is not rethrown.
                Application.GetUI().NXMessageBox.Show(ToolLibraryRes.Export_Excel, NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        private void AddSheetWithTools(WorkbookPart workbookPart, Sheets sheets, ref uint sheetId, string sheetName, IList<Tool> tools)
        {
            // Each library gets its own worksheet part, linked from the Sheets list by its
            // relationship id.
            var wsPart = workbookPart.AddNewPart<WorksheetPart>();
            wsPart.Worksheet = new Worksheet(new SheetData());
            var sheetData = wsPart.Worksheet.GetFirstChild<SheetData>();

            sheets.Append(new Sheet { Id = workbookPart.GetIdOfPart(wsPart), SheetId = sheetId++, Name = sheetName });

            // The widest tool decides how many parameter blocks the header gets; tools with 0, 2
            // and 3 parameters give 3 blocks.
            int maxParams = 0;
            if (tools != null && tools.Count > 0)
                maxParams = tools.Max(t => t.CuttingParameters?.Count ?? 0);

            Row headerRow = new Row { RowIndex = 1 };
            int col = 0;

            // 38 fixed columns, indexes 0..37. Their order must match the AppendCell calls below,
            // because data cells are placed by position. Import finds these columns by header text
            // instead.
            string[] baseHeaders = new string[] {
                ToolLibraryRes.Tool_Name, ToolLibraryRes.Tool_Type, ToolLibraryRes.Tool_Number, ToolLibraryRes.Adjust_Register,
                ToolLibraryRes.Cutcom_Register, ToolLibraryRes.Diameter, ToolLibraryRes.Length,
                ToolLibraryRes.Flute_Length, ToolLibraryRes.Flutes, ToolLibraryRes.Y_Center,
                ToolLibraryRes.Lower_Radius, ToolLibraryRes.Up_Radius, ToolLibraryRes.Tip_Angle, ToolLibraryRes.Taper_Angle,
                ToolLibraryRes.Pitch, ToolLibraryRes.Chamfer_Length, ToolLibraryRes.Chamfer_Angle, ToolLibraryRes.Neck_Diameter,
                ToolLibraryRes.Barrel_Radius, ToolLibraryRes.Point_Angle, ToolLibraryRes.Point_Length,
                ToolLibraryRes.Corner_Radius, ToolLibraryRes.Taper_Diameter_Distance,
                ToolLibraryRes.Tip_Diameter, ToolLibraryRes.Min_Hole_Diameter, ToolLibraryRes.Insert_Size,
                ToolLibraryRes.Bell_Angle, ToolLibraryRes.Bell_Diameter,
                ToolLibraryRes.Tip_Length, ToolLibraryRes.Front_Insert_Length, ToolLibraryRes.Back_Insert_Length, ToolLibraryRes.Lead_Angle,
                "定义刀柄", "刀柄直径", "刀柄长度", "锥柄长度",
                "夹持器名称", "偏置"
            };

            foreach (var h in baseHeaders)
            {
                headerRow.Append(new Cell { CellReference = $"{GetColumnName(col)}1", DataType = CellValues.String, CellValue = new CellValue(h ?? "") });
                col++;
            }

            // Block i covers columns 38 + 11*i onward, with 参数类型值 first, because
            // ParseCuttingParameters starts a block only at that exact header. The first block
            // spans AM..AW.
            for (int i = 0; i < maxParams; i++)
            {
                string[] paramHeaders = new string[] { "参数类型值", "参数类型", "转速", "进给", "切深", "步距类型", "步距值", "进刀", "进刀单位", "移刀", "移刀单位" };
                foreach (var h in paramHeaders)
                {
                    headerRow.Append(new Cell { CellReference = $"{GetColumnName(col)}1", DataType = CellValues.String, CellValue = new CellValue(h) });
                    col++;
                }
            }
            sheetData.Append(headerRow);

            if (tools != null)
            {
                for (int rowIndex = 0; rowIndex < tools.Count; rowIndex++)
                {
                    var tool = tools[rowIndex];
                    // Data starts at row 2, under the header.
                    uint excelRowNum = (uint)(rowIndex + 2);
                    Row row = new Row { RowIndex = excelRowNum };
                    // The column counter restarts for each row so every value lands under its
                    // header index.
                    col = 0;

                    AppendCell(row, col++, excelRowNum, tool.ToolName ?? "");
                    // The enum member name is written; on import the ToolTypeMap lookup misses and
                    // Enum.TryParse reads the name back.
                    AppendCell(row, col++, excelRowNum, tool.ToolType.ToString());
                    AppendCell(row, col++, excelRowNum, tool.ToolNumber.ToString());
                    AppendCell(row, col++, excelRowNum, tool.AdjustRegister.ToString());
                    AppendCell(row, col++, excelRowNum, tool.CutcomRegister.ToString());
                    // Numbers are written with ToString() and read back with TryParse, both under
                    // the current culture.
                    AppendCell(row, col++, excelRowNum, tool.Diameter.ToString());
                    AppendCell(row, col++, excelRowNum, tool.Length.ToString());
                    AppendCell(row, col++, excelRowNum, tool.FluteLength.ToString());
                    AppendCell(row, col++, excelRowNum, tool.Flutes.ToString());
                    AppendCell(row, col++, excelRowNum, tool.Ycenter.ToString());
                    AppendCell(row, col++, excelRowNum, tool.LowerRadius.ToString());
                    AppendCell(row, col++, excelRowNum, tool.UpRadius.ToString());
                    AppendCell(row, col++, excelRowNum, tool.TipAngle.ToString());
                    AppendCell(row, col++, excelRowNum, tool.TaperAngle.ToString());
                    AppendCell(row, col++, excelRowNum, tool.Pitch.ToString());
                    AppendCell(row, col++, excelRowNum, tool.ChamferLength.ToString());
                    AppendCell(row, col++, excelRowNum, tool.ChamferAngle.ToString());
                    AppendCell(row, col++, excelRowNum, tool.NeckDiameter.ToString());
                    AppendCell(row, col++, excelRowNum, tool.BarrelRadius.ToString());
                    AppendCell(row, col++, excelRowNum, tool.PointAngle.ToString());
                    AppendCell(row, col++, excelRowNum, tool.PointLength.ToString());
                    AppendCell(row, col++, excelRowNum, tool.CornerRadius.ToString());
                    AppendCell(row, col++, excelRowNum, tool.TaperDiameterDistance.ToString());
                    AppendCell(row, col++, excelRowNum, tool.TipDiameter.ToString());
                    AppendCell(row, col++, excelRowNum, tool.MinHoleDiameter.ToString());
                    AppendCell(row, col++, excelRowNum, tool.InsertSize.ToString());
                    AppendCell(row, col++, excelRowNum, tool.BellAngle.ToString());
                    AppendCell(row, col++, excelRowNum, tool.BellDiameter.ToString());
                    AppendCell(row, col++, excelRowNum, tool.TipLength.ToString());
                    AppendCell(row, col++, excelRowNum, tool.FrontInsertLength.ToString());
                    AppendCell(row, col++, excelRowNum, tool.BackInsertLength.ToString());
                    AppendCell(row, col++, excelRowNum, tool.LeadAngle.ToString());
                    // Stored as 1 or 0; import treats any nonzero integer, True or 是 as set.
                    AppendCell(row, col++, excelRowNum, tool.DefineShank ? "1" : "0");
                    AppendCell(row, col++, excelRowNum, tool.ShankDiameter.ToString());
                    AppendCell(row, col++, excelRowNum, tool.ShankLength.ToString());
                    AppendCell(row, col++, excelRowNum, tool.ShankTaperLength.ToString());
                    AppendCell(row, col++, excelRowNum, tool.HolderName ?? "");
                    AppendCell(row, col++, excelRowNum, tool.Offset.ToString());

                    int paramCount = tool.CuttingParameters?.Count ?? 0;
                    if (paramCount > 0)
                    {
                        foreach (var p in tool.CuttingParameters)
                        {
                            AppendCell(row, col++, excelRowNum, p.TypeValue ?? "");
                            AppendCell(row, col++, excelRowNum, p.Name ?? "");
                            AppendCell(row, col++, excelRowNum, p.Speed.ToString());
                            AppendCell(row, col++, excelRowNum, p.Feed.ToString());
                            AppendCell(row, col++, excelRowNum, p.Depth.ToString());
                            // Stepover and feed units are written as display names. Import maps
                            // them back through StepoverTypeMap and FeedUnitTypeMap or by enum
                            // parsing, and falls back otherwise.
                            AppendCell(row, col++, excelRowNum, GetEnumDisplayName(typeof(StepoverTypeEnum), p.StepoverType));
                            AppendCell(row, col++, excelRowNum, p.MaximumValue.ToString());
                            AppendCell(row, col++, excelRowNum, p.EngageFeed.ToString());
                            AppendCell(row, col++, excelRowNum, GetEnumDisplayName(typeof(FeedUnitTypeEnum), p.EngageUnitType));
                            AppendCell(row, col++, excelRowNum, p.TransferFeed.ToString());
                            AppendCell(row, col++, excelRowNum, GetEnumDisplayName(typeof(FeedUnitTypeEnum), p.TransferUnitType));
                        }
                    }
                    // Pads the row with empty blocks so it has as many cells as the header; with
                    // maxParams 3 and one parameter, 22 empty cells are added. Import skips a
                    // block whose type value and name are both empty.
                    int missingParams = maxParams - paramCount;
                    for (int m = 0; m < missingParams; m++)
                    {
                        AppendCell(row, col++, excelRowNum, ""); // 参数类型值
                        AppendCell(row, col++, excelRowNum, ""); // 参数类型
                        AppendCell(row, col++, excelRowNum, ""); // 转速
                        AppendCell(row, col++, excelRowNum, ""); // 进给
                        AppendCell(row, col++, excelRowNum, ""); // 切深
                        AppendCell(row, col++, excelRowNum, ""); // 步距类型
                        AppendCell(row, col++, excelRowNum, ""); // 步距值
                        AppendCell(row, col++, excelRowNum, ""); // 进刀
                        AppendCell(row, col++, excelRowNum, ""); // 进刀单位
                        AppendCell(row, col++, excelRowNum, ""); // 移刀
                        AppendCell(row, col++, excelRowNum, ""); // 移刀单位
                    }
                    sheetData.Append(row);
                }
            }
        }
        #endregion

        #region 导入
        /// <summary>
        /// Reads a chosen workbook into new libraries, one per sheet that has at least one named
        /// tool, and returns them; Data is only read for names. On cancel the list is empty.
        /// </summary>
        public List<ToolLibrary> InputExcel()
        {
            var result = new List<ToolLibrary>();

            try
            {
                OpenFileDialog dialog = new OpenFileDialog()
                {
                    Filter = ToolLibraryRes.Excel_Filter,
                    Title = ToolLibraryRes.Select_Excel_File
                };
                using (dialog)
                {
                    if (dialog.ShowDialog() != DialogResult.OK) return result;

                    // Opened read-only.
                    using (var doc = SpreadsheetDocument.Open(dialog.FileName, false))
                    {
                        var workbookPart = doc.WorkbookPart;
                        if (workbookPart == null) return result;

                        // Sheets are visited in workbook order, and each is parsed against its own
                        // header row.
                        foreach (var sheet in workbookPart.Workbook.Descendants<Sheet>())
                        {
                            WorksheetPart worksheetPart = (WorksheetPart)workbookPart.GetPartById(sheet.Id);
                            SheetData sheetData = worksheetPart.Worksheet.Elements<SheetData>().FirstOrDefault();
                            if (sheetData == null) continue;

                            var rows = sheetData.Elements<Row>().ToList();
                            // A sheet with only a header row, or no rows, produces no library.
                            if (rows.Count < 2) continue; // 需要至少有表头+1行数据

                            // The first Row element is taken as the header whatever its RowIndex,
                            // and every later row is a tool candidate.
                            var headerRow = rows[0];
                            var headerMap = ReadHeaderMap(workbookPart, headerRow);
                            string libName = sheet.Name;
                            // If a library named Main already exists, a sheet named Main becomes
                            // library "Main - Copy".
                            string nLibraryName = GetNonDuplicateLibraryName(libName);
                            var lib = new ToolLibrary { Name = nLibraryName, Guid = Guid.NewGuid().ToString(), Tools = new List<Tool>() };

                            for (int i = 1; i < rows.Count; i++)
                            {
                                var row = rows[i];
                                var cells = GetRowCells(row);
                                // Rows with no cell elements are skipped outright.
                                if (cells.Length == 0) continue;

                                var tool = ParseToolFromRow(workbookPart, cells, headerMap);
                                if (tool == null) continue; // 跳过没有刀具名称的行

                                // 解析参数
                                tool.CuttingParameters = ParseCuttingParameters(workbookPart, cells, headerMap);
                                // CuttingParameterType and CuttingParameterName come from the
                                // first parameter whose TypeValue isn't Null, or else from the
                                // first parameter; with no parameters both keep their defaults.
                                if (tool.CuttingParameters != null && tool.CuttingParameters.Count > 0)
                                {
                                    // 优先取第一个有效参数类型（非 Null），否则取第一个
                                    var firstValid = tool.CuttingParameters
                                        .FirstOrDefault(p => !string.Equals(p.TypeValue, "Null", StringComparison.OrdinalIgnoreCase));
                                    var firstParam = firstValid ?? tool.CuttingParameters[0];
                                    // Enum.TryParse without ignoreCase is case-sensitive. On
                                    // failure CuttingParameterType keeps its default while the
                                    // name is still copied.
                                    if (Enum.TryParse(firstParam.TypeValue, out CuttingParameterTypeEnum paramEnum))
                                        tool.CuttingParameterType = paramEnum;
                                    tool.CuttingParameterName = firstParam.Name ?? "";
                                }

                                lib.Tools.Add(tool);
                            }

                            // Sheets whose rows all lacked a tool name are dropped.
                            if (lib.Tools.Count > 0)
                                result.Add(lib);
                        }
                    }
                }

                // Reports the library count and the total tool count once the document is closed.
                Application.GetUI().NXMessageBox.Show(ToolLibraryRes.Import_Excel, NXOpen.NXMessageBox.DialogType.Information, string.Format(ToolLibraryRes.Import_Tool_Libraries, result.Count, result.Sum(r => r.Tools.Count)));
            }
            catch (Exception ex)
            {
                // Errors are shown, not thrown; libraries from sheets fully read before the
                // failure are still returned.
                Application.GetUI().NXMessageBox.Show(ToolLibraryRes.Import_Excel, NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }

            return result;
        }

        private Tool ParseToolFromRow(WorkbookPart workbookPart, Cell[] cells, Dictionary<int, string> headerMap)
        {
            // Each imported tool gets a fresh Guid; the sheet carries none.
            var tool = new Tool { Guid = Guid.NewGuid().ToString() };

            tool.ToolName = GetValueByHeader(workbookPart, cells, headerMap, new[] { "刀具名称", "Tool Name" });
            // The name column decides whether the row is a tool at all. A blank or whitespace name
            // returns null, and the caller skips the row.
            if (string.IsNullOrWhiteSpace(tool.ToolName)) return null;

            string typeStr = GetValueByHeader(workbookPart, cells, headerMap, new[] { "刀具类别", "刀具类型", "Tool Type" });
            // Chinese type names go through ToolTypeMap first, so 球刀 becomes BALL_MILL. Anything
            // else, such as an exported enum name, is parsed directly, and an unknown or empty
            // type leaves ToolType at its default.
            if (ToolTypeMap.TryGetValue(typeStr, out string mapped)) typeStr = mapped;
            if (Enum.TryParse(typeStr, out ToolTypeEnum tEnum)) tool.ToolType = tEnum;

            // Every numeric field follows the same pattern: if the column is missing or the text
            // doesn't parse, TryParse outputs 0, so the field becomes 0 and the row still imports.
            int.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "刀具编号", "刀号", "Tool Number" }), out int toolNumber); tool.ToolNumber = toolNumber;
            int.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "寄存补偿器", "Adjust Register" }), out int adjustRegister); tool.AdjustRegister = adjustRegister;
            int.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "刀具继承补偿器", "Cutcom Register" }), out int cutcomRegister); tool.CutcomRegister = cutcomRegister;

            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "直径", "Diameter" }), out double diameter); tool.Diameter = diameter;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "长度", "Length" }), out double length); tool.Length = length;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "刃长", "Flute Length" }), out double fluteLength); tool.FluteLength = fluteLength;
            // Flutes, Y center and tip angle are parsed as int, so text such as 2.5 gives 0.
            int.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "刀刃", "刃数", "Flutes" }), out int flutes); tool.Flutes = flutes;
            int.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "Y中心", "Y Center" }), out int ycenter); tool.Ycenter = ycenter;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "下半径", "Lower Radius" }), out double lowerRadius); tool.LowerRadius = lowerRadius;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "上半径", "Up Radius" }), out double upRadius); tool.UpRadius = upRadius;
            int.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "尖角", "Tip Angle" }), out int tipAngle); tool.TipAngle = tipAngle;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "锥角", "Taper Angle" }), out double taperAngle); tool.TaperAngle = taperAngle;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "螺距", "Pitch" }), out double pitch); tool.Pitch = pitch;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "倒斜角长度", "Chamfer Length" }), out double chamferLength); tool.ChamferLength = chamferLength;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "倒斜角角度", "Chamfer Angle" }), out double chamferAngle); tool.ChamferAngle = chamferAngle;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "颈部直径", "Neck Diameter" }), out double neckDiameter); tool.NeckDiameter = neckDiameter;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "桶状半径", "Barrel Radius" }), out double barrelRadius); tool.BarrelRadius = barrelRadius;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "刀尖角度", "Point Angle" }), out double pointAngle); tool.PointAngle = pointAngle;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "刀尖长度", "Point Length" }), out double pointLength); tool.PointLength = pointLength;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "拐角半径", "Corner Radius" }), out double cornerRadius); tool.CornerRadius = cornerRadius;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "锥度直径距离", "Taper Diameter Distance" }), out double taperDiameterDistance); tool.TaperDiameterDistance = taperDiameterDistance;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "刀尖直径", "Tip Diameter" }), out double tipDiameter); tool.TipDiameter = tipDiameter;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "最小孔", "Min Hole Diameter" }), out double minHoleDiameter); tool.MinHoleDiameter = minHoleDiameter;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "刀片尺寸", "Insert Size" }), out double insertSize); tool.InsertSize = insertSize;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "刀铃角度", "Bell Angle" }), out double bellAngle); tool.BellAngle = bellAngle;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "刀铃直径", "Bell Diameter" }), out double bellDiameter); tool.BellDiameter = bellDiameter;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "(TL)", "Tip Length" }), out double tipLength); tool.TipLength = tipLength;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "前刀片长度", "Front Insert Length" }), out double frontInsertLength); tool.FrontInsertLength = frontInsertLength;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "后刀片长度", "Back Insert Length" }), out double backInsertLength); tool.BackInsertLength = backInsertLength;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "前倾角", "Lead Angle" }), out double leadAngle); tool.LeadAngle = leadAngle;
            // Insert angle, relief and pilot values are read when a sheet has such columns;
            // otherwise they become 0.
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "刀片角", "Insert Angle" }), out double insertAngle); tool.InsertAngle = insertAngle;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "退刀槽长度", "Relief Length" }), out double reliefLength); tool.ReliefLength = reliefLength;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "退刀槽宽度", "Relief Width" }), out double reliefWidth); tool.ReliefWidth = reliefWidth;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "前导直径", "Pilot Diameter" }), out double pilotDiameter); tool.PilotDiameter = pilotDiameter;

            string defShankStr = GetValueByHeader(workbookPart, cells, headerMap, new[] { "定义刀柄", "Define Shank" });
            int defShank = 0;
            int.TryParse(defShankStr, out defShank);
            // True for any nonzero integer, or for True or 是 compared ignoring case; blank or
            // other text gives false.
            tool.DefineShank = defShank != 0 || defShankStr.Equals("True", StringComparison.OrdinalIgnoreCase) || defShankStr.Equals("true", StringComparison.OrdinalIgnoreCase) || defShankStr.Equals("是", StringComparison.OrdinalIgnoreCase);

            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "刀柄直径", "Shank Diameter" }), out double shankDiameter); tool.ShankDiameter = shankDiameter;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "刀柄长度", "Shank Length" }), out double shankLength); tool.ShankLength = shankLength;
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "锥柄长度", "Shank Taper Length" }), out double shankTaperLength); tool.ShankTaperLength = shankTaperLength;

            tool.HolderName = GetValueByHeader(workbookPart, cells, headerMap, new[] { "夹持器名称", "Holder Name" });
            // When the first lookup is empty, the broader keywords 夹持器 and Holder are tried.
            if (string.IsNullOrEmpty(tool.HolderName)) tool.HolderName = GetValueByHeader(workbookPart, cells, headerMap, new[] { "夹持器", "Holder" });
            double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "偏置", "Offset" }), out double offset); tool.Offset = offset;

            // 兼容 Z偏置 / Z Offset 列
            if (tool.Offset == 0.0)
            {
                // A Z偏置 or Z Offset column is consulted only when Offset came out as 0. If that
                // text doesn't parse either, Offset stays 0.
                if (double.TryParse(GetValueByHeader(workbookPart, cells, headerMap, new[] { "Z偏置", "Z Offset" }), out double z)) tool.Offset = z;
            }

            return tool;
        }

        private List<ToolCuttingParameter> ParseCuttingParameters(WorkbookPart workbookPart, Cell[] cells, Dictionary<int, string> headerMap)
        {
            var paramsList = new List<ToolCuttingParameter>();
            
            // 查找所有参数块的起始列（"参数类型值"列）
            var headerIndices = new List<int>();
            // Block starts are the columns whose header is exactly 参数类型值; an exported sheet with
            // two blocks gives starts 38 and 49.
            foreach (var kvp in headerMap)
            {
                string header = kvp.Value;
                // 只有表头恰为"参数类型值"时才作为块起始
                if (header.Equals("参数类型值", StringComparison.OrdinalIgnoreCase))
                {
                    headerIndices.Add(kvp.Key);
                }
            }
            // Sorted so each block can end where the next one starts.
            headerIndices.Sort();

            for (int k = 0; k < headerIndices.Count; k++)
            {
                int start = headerIndices[k];
                // The last block runs to the end of the row's cells. With starts 38 and 49, the
                // first block covers columns [38, 49).
                int end = (k + 1 < headerIndices.Count) ? headerIndices[k + 1] : cells.Length;

                // 在当前参数块的列范围内查找，避免跨组"参数类型值"等列名冲突
                // 注意：必须精确匹配"参数类型值"，不能匹配到"参数类型"
                string typeValue = GetValueInRangeExact(workbookPart, cells, headerMap, start, end, "参数类型值")?.Trim() ?? "";
                string name = GetValueInRangeExact(workbookPart, cells, headerMap, start, end, "参数类型")?.Trim() ?? "";

                // Blocks with neither a type value nor a name, such as export padding, produce no
                // parameter.
                if (string.IsNullOrWhiteSpace(name) && string.IsNullOrWhiteSpace(typeValue)) continue;

                string speedStr = GetValueInRange(workbookPart, cells, headerMap, start, end, new[] { "转速" });
                string feedStr = GetValueInRange(workbookPart, cells, headerMap, start, end, new[] { "进给" });
                // Depth accepts a 下刀量 header as well as 切深.
                string depthStr = GetValueInRange(workbookPart, cells, headerMap, start, end, new[] { "下刀量", "切深" });
                string stepTypeStr = GetValueInRange(workbookPart, cells, headerMap, start, end, new[] { "步距类型" });
                string stepValStr = GetValueInRange(workbookPart, cells, headerMap, start, end, new[] { "步距值" });
                // 兼容列名：步距(恒定) / 步距(刀具%)
                if (string.IsNullOrWhiteSpace(stepValStr))
                {
                    // Without a 步距值 column, the split step columns are tried, the constant one
                    // first. Both full-width and ASCII parentheses are matched.
                    var constantStep = GetValueInRange(workbookPart, cells, headerMap, start, end, new[] { "步距（恒定）", "步距(恒定" });
                    var toolPercentStep = GetValueInRange(workbookPart, cells, headerMap, start, end, new[] { "步距（刀具%", "步距(刀具%" });
                    if (!string.IsNullOrWhiteSpace(constantStep)) stepValStr = constantStep;
                    else if (!string.IsNullOrWhiteSpace(toolPercentStep)) stepValStr = toolPercentStep;
                }

                // Speed and feed are parsed as int, so decimal text yields 0; depth and step value
                // are doubles.
                int.TryParse(speedStr, out int speed);
                int.TryParse(feedStr, out int feed);
                double.TryParse(depthStr, out double depth);
                double.TryParse(stepValStr, out double stepValue);

                string engageStr = GetValueInRange(workbookPart, cells, headerMap, start, end, new[] { "进刀" });
                string engageUnitStr = GetValueInRange(workbookPart, cells, headerMap, start, end, new[] { "进刀单位" });
                string transferStr = GetValueInRange(workbookPart, cells, headerMap, start, end, new[] { "移刀" });
                string transferUnitStr = GetValueInRange(workbookPart, cells, headerMap, start, end, new[] { "移刀单位" });

                double.TryParse(engageStr, out double engageFeed);
                double.TryParse(transferStr, out double transferFeed);

                // Units stay Mmpm when the unit cell is empty or not recognised.
                FeedUnitTypeEnum engageU = FeedUnitTypeEnum.Mmpm;
                FeedUnitTypeEnum transferU = FeedUnitTypeEnum.Mmpm;

                // 类型值处理：
                // - typeValue（参数类型值列）非空时优先使用该值
                // - 否则若 name（参数类型列）非空，通过 ParamTypeMap 映射或直接匹配枚举
                if (!string.IsNullOrWhiteSpace(typeValue))
                {
                    // 优先使用类型值（如 "RoughCut"、"SemiFinishContour"）
                    // 验证合法性：若不在合法列表中，则视为自定义类型 Null，避免写入非法枚举脏数据
                    if (!Array.Exists(CuttingTypeValues, v => v.Equals(typeValue, StringComparison.OrdinalIgnoreCase)))
                        typeValue = "Null";
                }
                else if (!string.IsNullOrWhiteSpace(name))
                {
                    // typeValue 为空，从 name 推断类型
                    if (!ParamTypeMap.TryGetValue(name, out typeValue))
                    {
                        // ParamTypeMap 未命中，尝试直接枚举名匹配
                        if (Array.Exists(CuttingTypeValues, v => v.Equals(name, StringComparison.OrdinalIgnoreCase)))
                            typeValue = name;
                        else
                            typeValue = "Null"; // 自定义或未知
                    }
                }

                // 名称处理
                if (string.IsNullOrWhiteSpace(name))
                {
                    // By this point typeValue is either a whitelisted name or Null. For example,
                    // 开粗 in 参数类型 with an empty 参数类型值 gives RoughCut, and an unknown name gives
                    // Null while the name itself is kept. With no name, the type value also
                    // becomes the name, so a block holding only RoughCut gets the name RoughCut.
                    name = typeValue;
                }
                // Stepover is resolved in this order: StepoverTypeMap on the trimmed text; then 1,
                // or text containing 恒定, gives Constant; then 2, or text containing 刀具 such as
                // 刀具%, gives ToolFlat; otherwise it is inferred from the value.
                StepoverTypeEnum stepT = StepoverTypeEnum.Constant;

                // 步距类型兜底推断：不同导出工具的格式差异
                // 恒定: "1" / "Constant" / "恒定"
                // 刀具%: "2" / "ToolFlat" / "刀具直径"
                string stepStrTrim = stepTypeStr?.Trim() ?? "";
                if (StepoverTypeMap.TryGetValue(stepStrTrim, out string stepmapped))
                {
                    // A map hit keeps stepValue as read; no percentage scaling is applied in this
                    // branch.
                    Enum.TryParse(stepmapped, out stepT);
                }
                else if (stepTypeStr == "1" || stepTypeStr.Contains("恒定"))
                {
                    stepT = StepoverTypeEnum.Constant;
                }
                else if (stepTypeStr == "2" || stepTypeStr.Contains("刀具"))
                {
                    stepT = StepoverTypeEnum.ToolFlat; // 刀具直径
                    // ToolFlat 模式：步距值应为小数（如 0.1=10%），若用户填的是整数百分比(50)则转换
                    if (stepValue > 1.0) stepValue = stepValue / 100.0;
                }
                else
                {
                    // 完全没有类型列：根据步距值特征推断
                    // 如果步距值 > 1 且为简单整数（如 50），判定为"刀具%"模式
                    if (stepValue > 1.0 && Math.Abs(stepValue - Math.Round(stepValue)) < 0.001)
                    {
                        // Examples: 50 with no type becomes ToolFlat 0.5; 2.5 is not whole, so it
                        // stays Constant 2.5; 1 is not above 1, so it stays Constant 1.
                        stepT = StepoverTypeEnum.ToolFlat; // 刀具直径
                        stepValue = stepValue / 100.0; // 转换为小数格式
                    }
                    else
                    {
                        stepT = StepoverTypeEnum.Constant;
                    }
                }

                // The trimmed text goes through FeedUnitTypeMap first, so 快速 becomes Rapid and %切削
                // becomes PercentCut. A direct enum parse of the cell text follows, and if both
                // fail Mmpm stays.
                if (FeedUnitTypeMap.TryGetValue(engageUnitStr?.Trim() ?? "", out string eU)) Enum.TryParse(eU, out engageU);
                else if (Enum.TryParse(engageUnitStr, out FeedUnitTypeEnum ev2)) engageU = ev2;

                if (FeedUnitTypeMap.TryGetValue(transferUnitStr?.Trim() ?? "", out string tU)) Enum.TryParse(tU, out transferU);
                else if (Enum.TryParse(transferUnitStr, out FeedUnitTypeEnum tv2)) transferU = tv2;

                // Every field is set even when its column was missing, using the zero or default
                // values resolved above.
                paramsList.Add(new ToolCuttingParameter
                {
                    TypeValue = typeValue,
                    Name = name,
                    Speed = speed,
                    Feed = feed,
                    Depth = depth,
                    StepoverType = stepT,
                    MaximumValue = stepValue,
                    EngageFeed = engageFeed,
                    EngageUnitType = engageU,
                    TransferFeed = transferFeed,
                    TransferUnitType = transferU
                });
            }

            return paramsList;
        }
        #endregion

        #region 工具方法
        private string GetNonDuplicateLibraryName(string baseName)
        {
            // A blank sheet name becomes ToolLibrary before the checks.
            if (string.IsNullOrWhiteSpace(baseName)) baseName = "ToolLibrary";
            // Names are compared ignoring case. With Main and "Main - Copy" both taken, the result
            // is "Main - Copy (2)", then (3) and so on.
            if (!Data.ToolLibraries.Any(lib => lib.Name.Equals(baseName, StringComparison.OrdinalIgnoreCase)))
                return baseName;

            // 第一步：尝试 "- Copy"
            string copyName = baseName + " - Copy";
            if (!Data.ToolLibraries.Any(lib => lib.Name.Equals(copyName, StringComparison.OrdinalIgnoreCase)))
                return copyName;

            // 第二步：尝试 "- Copy (2)", "- Copy (3)", ...
            int suffix = 2;
            string numberedName;
            do
            {
                numberedName = $"{baseName} - Copy ({suffix})";
                suffix++;
            } while (Data.ToolLibraries.Any(lib => lib.Name.Equals(numberedName, StringComparison.OrdinalIgnoreCase)));

            return numberedName;
        }

        internal static string SanitizeSheetName(string name)
        {
            // Removes the characters Excel forbids in sheet names and cuts the name to Excel's
            // 31-character limit. Blank input, or a name made only of removed characters, becomes
            // Sheet1.
            if (string.IsNullOrWhiteSpace(name)) return "Sheet1";
            char[] invalid = { '\\', '/', '?', '*', '[', ']', ':' };
            string sanitized = new string(name.Where(c => !invalid.Contains(c)).ToArray());
            if (sanitized.Length > 31) sanitized = sanitized.Substring(0, 31);
            return string.IsNullOrWhiteSpace(sanitized) ? "Sheet1" : sanitized;
        }

        private string GetCellValue(WorkbookPart workbookPart, Cell cell)
        {
            // Null cells, such as gaps from GetRowCells, and cells without a CellValue read as "".
            // An inline-string cell keeps its text in another element, so it also reads as "".
            if (cell == null || cell.CellValue == null) return "";
            string val = cell.CellValue.InnerText;
            // For shared strings the cell holds an index into the shared string table; 3 selects
            // the fourth item, whose InnerText is returned.
            if (cell.DataType != null && cell.DataType.Value == CellValues.SharedString)
            {
                var sst = workbookPart.SharedStringTablePart;
                if (sst != null) return sst.SharedStringTable.Elements<SharedStringItem>().ElementAt(int.Parse(val)).InnerText;
            }
            // Numbers, booleans and the export's String cells return their raw text, and the
            // callers parse it.
            return val;
        }
        #endregion
    }
}
