/*
 * Writes an electrode material bill to a new single-sheet .xlsx file using the Open XML SDK. The
 * constructor, and each export again, sorts the template's columns and keeps private clones of
 * them. ExportToExcel then fills the sheet top to bottom: optional label rows, a header row, one
 * row per electrode, and an optional totals row. Each step returns the next free row number for
 * the following step. While data rows are written, every raw cell value is collected on its cloned
 * column, and CalculateTotal later reduces those values. All text goes through a shared-string
 * table, and the numeric StyleIndex values must match the order of formats built in
 * CreateBasicStylesheet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Ex = DocumentFormat.OpenXml.Spreadsheet;
using GalnoZo.Config.Report;
using DormeTia.Server;
using ValvaNia.Utils;
using TableColumn = GalnoZo.Config.Report.TableColumn;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// 电极材料单导出为Excel
    /// </summary>
    public class ElectrodeMaterialExcelExporter
    {
        /// <summary>
        /// 报表模板
        /// </summary>
        public ElectrodeReportTemplate Template { get; set; }
        
        /// <summary>
        /// 电极材料单数据
        /// </summary>
        public ElectrodeMaterialBill Data { get; set; }
        
        /// <summary>
        /// 表格列
        /// </summary>
        private List<TableColumn> TableColumns { get; set; }
        
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="template">报表模板</param>
        /// <param name="data">电极材料单数据</param>
        public ElectrodeMaterialExcelExporter(ElectrodeReportTemplate template, ElectrodeMaterialBill data)
        {
            // Template must be non-null, because InitializeTableColumns reads
            // Template.TableColumns straight away.
            Template = template;
            Data = data;
            // This builds the sorted column clones, so TableColumns is usable even before the
            // first export.
            InitializeTableColumns();
        }
        
        /// <summary>
        /// 初始化表格列
        /// </summary>
        private void InitializeTableColumns()
        {
            // 对表格列进行排序
            TableColumnComparable t = new TableColumnComparable();
            // Sort reorders the template's own list in place, so the caller's template also ends
            // up in this column order.
            Template.TableColumns.Sort(t);

            // A fresh list drops any Values gathered by an earlier export, so totals never carry
            // over between exports.
            TableColumns = new List<TableColumn>();

            // 复制表格列，用于计算汇总
            foreach (var column in Template.TableColumns)
            {
                // Each column is cloned so the Values added during ExportTableData go onto the
                // copy and leave the template's column objects untouched.
                TableColumn c = column.Clone() as TableColumn;
                TableColumns.Add(c);
            }
        }
        
        /// <summary>
        /// 导出到Excel
        /// </summary>
        /// <param name="filePath">导出文件路径</param>
        /// <param name="includeReportLabels">是否包含报表标签</param>
        /// <returns>是否成功</returns>
        public bool ExportToExcel(string filePath, bool includeReportLabels = true)
        {
            // Any exception from file creation, reflection or element building is caught below,
            // shown to the user, and turned into a false return. The using block has already
            // disposed the document by then.
            try
            {
                // 重新初始化表格列，确保使用最新数据
                InitializeTableColumns();

                // 创建Excel文档
                using (SpreadsheetDocument document = SpreadsheetDocument.Create(filePath, SpreadsheetDocumentType.Workbook))
                {
                    // 添加工作簿部分
                    WorkbookPart workbookPart = document.AddWorkbookPart();
                    workbookPart.Workbook = new DocumentFormat.OpenXml.Spreadsheet.Workbook();

                    // 添加工作表部分
                    WorksheetPart worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                    worksheetPart.Worksheet = new DocumentFormat.OpenXml.Spreadsheet.Worksheet();
                    
                    // 添加样式部分
                    WorkbookStylesPart stylesPart = workbookPart.AddNewPart<WorkbookStylesPart>();
                    // 创建样式表
                    stylesPart.Stylesheet = CreateBasicStylesheet();
                    
                    // 添加共享字符串部分
                    SharedStringTablePart sharedStringPart = workbookPart.AddNewPart<SharedStringTablePart>();
                    // The table starts empty. Every text cell below stores an index into it, as
                    // returned by InsertSharedStringItem.
                    sharedStringPart.SharedStringTable = new SharedStringTable();
                    
                    // 创建工作表数据
                    SheetData sheetData = new SheetData();
                    // SheetData is attached first so that SetColumnWidths can later insert the
                    // Columns element in front of it.
                    worksheetPart.Worksheet.AppendChild(sheetData);
                    
                    // 添加报表标签
                    uint currentRow = 1;
                    // When labels are skipped or absent, currentRow stays 1 and the header becomes
                    // the first row.
                    if (includeReportLabels && Template.ReportLabels != null && Template.ReportLabels.Any())
                    {
                        // The returned row is one past the last label row plus a blank spacer row,
                        // so the header never overlaps a label.
                        currentRow = ExportReportLabels(sheetData, sharedStringPart, currentRow);
                    }
                    
                    // 添加表头
                    currentRow = ExportTableHeader(sheetData, sharedStringPart, currentRow);
                    
                    // 添加表格数据
                    currentRow = ExportTableData(sheetData, sharedStringPart, currentRow);
                    
                    // 添加总计行
                    ExportTotalRow(sheetData, sharedStringPart, currentRow);
                    
                    // 设置列宽
                    SetColumnWidths(worksheetPart);
                    
                    // 创建工作表
                    Ex.Sheets sheets = workbookPart.Workbook.AppendChild(new Ex.Sheets());
                    // Id is the relationship id of the worksheet part, which ties this sheet entry
                    // to the content built above. SheetId 1 marks the only sheet.
                    Ex.Sheet sheet = new Ex.Sheet() 
                    { 
                        Id = workbookPart.GetIdOfPart(worksheetPart), 
                        SheetId = 1, 
                        Name = ToolsRes.Electrode_Material_Inventory_Statement 
                    };
                    sheets.Append(sheet);
                    
                    // 保存工作簿
                    workbookPart.Workbook.Save();
                }
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, is shown to the user.
                MessageBox.Show(ex.ToString());
                return false;
            }
            
            // The success message is reached only after the using block has closed the document
            // without an exception.
            MessageBox.Show(ToolsRes.Export_Successful);
            return true;
        }
        
        /// <summary>
        /// 导出报表标签
        /// </summary>
        private uint ExportReportLabels(SheetData sheetData, SharedStringTablePart sharedStringPart, uint startRow)
        {
            // currentRow is the next free row for labels that give no explicit row. The increment
            // below leaves startRow empty.
            uint currentRow = startRow;
            
            // 添加一个空行
            currentRow++;
            
            // 分组处理报表标签
            var visibleLabels = Template.ReportLabels?.Where(l => l.LabelType != LabelTypeEnum.QRCode).ToList();
            
            // This first pass takes every label except QR-code labels. Those are handled in the
            // second pass, where they are filled with a data property instead of placeholder text.
            if (visibleLabels != null && visibleLabels.Any())
            {
                // 按行号分组
                var labelsGroupedByRow = visibleLabels
                    .Select(l => new { Label = l, Config = ParseExcelLabelConfig(l.ExcelConfigString) })
                    .Where(x => x.Config.IsVisible)
                    .GroupBy(x => x.Config.Row)
                    .OrderBy(g => g.Key);
                
                // 处理每一行
                foreach (var rowGroup in labelsGroupedByRow)
                {
                    // A parsed row of 0, from an explicit zero or a missing or unparsable field,
                    // means "place at the flowing row". For example, with startRow 1, currentRow
                    // is 2, so the key-0 group lands on row 2 and currentRow becomes 3. A group
                    // keyed 5 then lands on row 5, and currentRow becomes max(3, 6) = 6.
                    uint row = rowGroup.Key > 0 ? rowGroup.Key : currentRow;
                    
                    // 创建或获取行
                    var excelRow = GetOrCreateRow(sheetData, row);
                    
                    // 按列索引排序并插入单元格
                    foreach (var item in rowGroup.OrderBy(x => x.Config.ColumnIndex))
                    {
                        // Title and Text labels give their display text, and Field labels give a
                        // formatted property of Data (see GetExcelCellValue).
                        string letter = GetExcelCellValue(item.Label);
                        
                        // 创建单元格
                        Cell cell = new Cell()
                        {
                            CellReference = item.Config.CellReference,
                            DataType = CellValues.SharedString,
                            CellValue = new CellValue(InsertSharedStringItem(sharedStringPart, letter).ToString()),
                            StyleIndex = GetCellStyleIndex(item.Label)
                        };
                        
                        // 添加单元格到行
                        excelRow.Append(cell);
                    }
                    
                    // 更新当前行号
                    currentRow = Math.Max(currentRow, row + 1);
                }
            }
            
            // 处理二维码标签
            var unvisitableLabels = Template.ReportLabels?.Where(l => l.LabelType == LabelTypeEnum.QRCode).ToList();
            
            // QR-code labels are written in a second pass after the others, so their flowing rows
            // come after every other label row.
            if (unvisitableLabels != null && unvisitableLabels.Any())
            {
                // Each QR label's cell text is the value of the Data property named by label.Name,
                // formatted with label.FormatString.
                foreach (var label in unvisitableLabels)
                {
                    var config = ParseExcelLabelConfig(label.ExcelConfigString);
                    
                    // Labels whose parsed config is not visible produce no cell and do not advance
                    // currentRow.
                    if (!config.IsVisible)
                        continue;
                    
                    // This uses the same rule as the first pass: row 0 means the current flowing
                    // row.
                    uint row = config.Row > 0 ? config.Row : currentRow;
                    
                    // GetOrCreateRow reuses a row that an earlier label already placed there, or
                    // inserts a new one at its sorted position.
                    var excelRow = GetOrCreateRow(sheetData, row);

               
                        // 单元格
                        string letter = GetExcelCellValue(Data, label.Name, label.FormatString);
                        
                        // 创建单元格
                        Cell cell = new Cell()
                        {
                            CellReference = config.CellReference,
                            DataType = CellValues.SharedString,
                            CellValue = new CellValue(InsertSharedStringItem(sharedStringPart, letter).ToString()),
                            StyleIndex = GetCellStyleIndex(label)
                        };
                        
                        // 添加单元格到行
                        excelRow.Append(cell);
                    
                    // 更新当前行号
                    currentRow = Math.Max(currentRow, row + 1);
                }
            }
            
            // 添加一个空行
            return currentRow + 1;
        }
        
        /// <summary>
        /// 导出表头
        /// </summary>
        private uint ExportTableHeader(SheetData sheetData, SharedStringTablePart sharedStringPart, uint startRow)
        {
            // 创建表头行
            Row headerRow = new Row() { RowIndex = startRow };
            
            // 添加表头单元格
            for (int i = 0; i < TableColumns.Count; i++)
            {
                // The letters are 1-based: i = 0 gives "A", and i = 26 gives "AA".
                string columnLetter = GetExcelColumnLetter(i + 1);
                string cellReference = $"{columnLetter}{startRow}";
                
                
                
                // StyleIndex 3 is the fourth CellFormat in CreateBasicStylesheet: bold font with a
                // thin border.
                Cell cell = new Cell()
                {
                    CellReference = cellReference,
                    DataType = CellValues.SharedString,
                    CellValue = new CellValue(InsertSharedStringItem(sharedStringPart, TableColumns[i].DisplayText).ToString()),
                    StyleIndex = 3
                };
                
                // Cells are appended in column order, which keeps their references ascending
                // within the row.
                headerRow.Append(cell);
            }
            
            // 添加表头行到工作表
            sheetData.Append(headerRow);
            
            // 返回下一行的行号
            return startRow + 1;
        }
        
        /// <summary>
        /// 导出表格数据
        /// </summary>
        private uint ExportTableData(SheetData sheetData, SharedStringTablePart sharedStringPart, uint startRow)
        {
            // Each electrode takes exactly one row, starting directly under the header.
            // Data.Electrodes must be non-null.
            uint currentRow = startRow;
            
            // 添加数据行
            foreach (var electrode in Data.Electrodes)
            {
                // Row indices are set explicitly and increase by one per electrode, in the order
                // of Data.Electrodes.
                Row dataRow = new Row() { RowIndex = currentRow };
                
                // 添加数据单元格
                for (int i = 0; i < TableColumns.Count; i++)
                {
                    // The column letter comes from the column's position in the sorted clone list,
                    // so data cells line up with the header cells.
                    string columnLetter = GetExcelColumnLetter(i + 1);
                    string cellReference = $"{columnLetter}{currentRow}";
                    
                    // 获取单元格值
                    object cellValue = GetTableCellValue(TableColumns[i], electrode);
                    
                    // 创建单元格
                    Cell cell = CreateCell(cellReference, cellValue,TableColumns[i]);
                    // This overrides any style from CreateCell. Index 4 is the bordered format
                    // with the normal font.
                    cell.StyleIndex = 4;
                    // 如果是字符串，添加到共享字符串表
                    if (cell.DataType == CellValues.SharedString)
                    {
                        // CreateCell leaves CellValue empty for shared-string cells (null,
                        // strings, and any type it does not map). The text is formatted here and
                        // stored as a shared-string index, and a null value becomes the empty
                        // string.
                        string cellText = FormatCellValue(cellValue, TableColumns[i].FormatString);
                        cell.CellValue = new CellValue(InsertSharedStringItem(sharedStringPart, cellText).ToString());
                    }
                    
                    // After this cell, the raw unformatted value is added to the column's Values,
                    // which is the input CalculateTotal later reduces.
                    dataRow.Append(cell);
                    
                    // 更新汇总计算所需的值
                    TableColumns[i].Values.Add(cellValue);
                }
                
                // Rows are appended at the end, which keeps them after any label rows already in
                // SheetData.
                sheetData.Append(dataRow);
                currentRow++;
            }

            

            // The returned row is the first one after the data. The totals row goes there with no
            // blank row in between.
            return currentRow;
        }
        
        /// <summary>
        /// 导出总计行
        /// </summary>
        private void ExportTotalRow(SheetData sheetData, SharedStringTablePart sharedStringPart, uint startRow)
        {
            // 检查是否需要添加总计行
            var columnsWithTotal = TableColumns.Where(c => c.TotalType != TotalTypeEnum.None).ToList();
            // When every column has TotalType None, no totals row is written at all.
            if (!columnsWithTotal.Any())
                return;
            
            // 创建总计行
            Row totalRow = new Row() { RowIndex = startRow };
            
            // 添加总计单元格
            for (int i = 0; i < TableColumns.Count; i++)
            {
                // The cell reference uses the same column letters as the header and data rows, so
                // totals sit under their own columns.
                string columnLetter = GetExcelColumnLetter(i + 1);
                string cellReference = $"{columnLetter}{startRow}";
                
                // Only columns that request a total get a computed cell. Other columns, apart from
                // the first, are left without a cell.
                if (TableColumns[i].TotalType != TotalTypeEnum.None)
                {
                    // 计算总计值
                    object totalValue = CalculateTotal(TableColumns[i]);
                    // This formatted text is only used when the total turns out to be a
                    // shared-string cell.
                    string totalText = FormatCellValue(totalValue, TableColumns[i].FormatString);
                    
                    // Count totals are ints and become plain numbers. Sum and Average totals are
                    // doubles and are stored with two decimals, so a sum of 12.5 is written as
                    // "12.50".
                    Cell cell = CreateCell(cellReference, totalValue, TableColumns[i]);
                    // The bold bordered header style is reused so the totals row stands out like
                    // the header.
                    cell.StyleIndex = 3;
                    
                    if (cell.DataType == CellValues.SharedString)
                    {
                        cell.CellValue = new CellValue(InsertSharedStringItem(sharedStringPart, totalText).ToString());
                    }
                    
                    totalRow.Append(cell);
                }
                else if (i == 0) // 第一列显示"汇总"
                {
                    // The first column gets the fixed label only when it does not carry a total of
                    // its own.
                    Cell cell = new Cell()
                    {
                        CellReference = cellReference,
                        DataType = CellValues.SharedString,
                        CellValue = new CellValue(InsertSharedStringItem(sharedStringPart, "汇总").ToString()),
                        StyleIndex = 3
                    };
                    
                    totalRow.Append(cell);
                }
            }
            
            // 只有当有总计行的单元格时才添加总计行
            if (totalRow.HasChildren)
            {
                // The row has at least one cell here, because at least one column has a total
                // type.
                sheetData.Append(totalRow);
            }
        }
        
        /// <summary>
        /// 设置列宽
        /// </summary>
        private void SetColumnWidths(WorksheetPart worksheetPart)
        {
            // This holds one width entry per table column.
            Columns columns = new Columns();
            
            // Widths follow the same column order as the header and data cells.
            for (int i = 0; i < TableColumns.Count; i++)
            {
                // Min and Max are equal, so each entry covers exactly one column, numbered from 1.
                Column column = new Column()
                {
                    Min = (uint)(i + 1),
                    Max = (uint)(i + 1),
                    Width = TableColumns[i].Width / 10.0, // 转换为Excel宽度单位
                    CustomWidth = true
                };
                
                columns.Append(column);
            }
            
            // The worksheet schema requires the cols element to come before sheetData, so it is
            // inserted in front of it rather than appended.
            worksheetPart.Worksheet.InsertBefore(columns, 
                worksheetPart.Worksheet.GetFirstChild<SheetData>());
        }
        
                
        /// <summary>
        /// 创建单元格并设置适当的数据类型
        /// </summary>
        private Cell CreateCell(string cellReference, object value, TableColumn column)
        {
            // Callers set StyleIndex, and for shared-string cells the CellValue, after this
            // returns.
            Cell cell = new Cell() { CellReference = cellReference };
            
            // A null value gives a shared-string cell with no value. The data path then fills it
            // with the index of an empty string.
            if (value == null)
            {
                cell.DataType = CellValues.SharedString;
                return cell;
            }
            
            // Type checks are exact matches, so other numeric types such as byte or uint fall
            // through to the shared-string branch.
            Type valueType = value.GetType();
            
            // 根据值类型设置适当的DataType
            if (valueType == typeof(int) || valueType == typeof(long) || valueType == typeof(short))
            {
                // Integer values are written with the default ToString, which produces plain
                // digits.
                cell.DataType = CellValues.Number;
                cell.CellValue = new CellValue(value.ToString());
            }
            else if (valueType == typeof(float) || valueType == typeof(double) || valueType == typeof(decimal))
            {
                cell.DataType = CellValues.Number;
                // At most one of the three checks matches. Each writes two decimals with the
                // invariant culture, so the decimal separator is always a period.
                if(value is double)
                {
                    // Floating-point values are stored as text rounded to two decimals, for
                    // example 3.14159 becomes "3.14". This formatting uses the invariant culture.
                    cell.CellValue = new CellValue(((double)value).ToString("F2", System.Globalization.CultureInfo.InvariantCulture));
                }
                if (value is float)
                {
                    cell.CellValue = new CellValue(((float)value).ToString("F2", System.Globalization.CultureInfo.InvariantCulture));
                }
                if (value is decimal)
                {
                    cell.CellValue = new CellValue(((decimal)value).ToString("F2", System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            else if (valueType == typeof(DateTime))
            {
                // Dates are written as ISO text such as yyyy-MM-dd, with the Date cell type.
                cell.DataType = CellValues.Date;
                cell.CellValue = new CellValue(((DateTime)value).ToString("yyyy-MM-dd"));
            }
            else if (valueType == typeof(bool))
            {
                cell.DataType = CellValues.Boolean;
                // Boolean text is lowercased, so True becomes "true".
                cell.CellValue = new CellValue(value.ToString().ToLower());
            }
            else
            {
                // Strings and all unmapped types are left without a value, and the caller fills
                // them through the shared-string table.
                cell.DataType = CellValues.SharedString;
            }
            
            return cell;
        }
        
        #region 辅助方法
        
        /// <summary>
        /// 创建基本样式表
        /// </summary>
        private Ex.Stylesheet CreateBasicStylesheet()
        {
            // The order of the elements appended below fixes the index numbers that cell formats
            // and StyleIndex values refer to.
            Ex.Stylesheet stylesheet = new Ex.Stylesheet();
            
            // 字体
            Ex.Fonts fonts = new Ex.Fonts();
            // 默认字体
            fonts.Append(new Font());
            // 粗体
            fonts.Append(new Font(new Bold()));
            // 粗体+大小14
            fonts.Append(new Font(new Bold(), new FontSize() { Val = 14 }));
            // Each Count is set to the number of elements appended to its collection.
            fonts.Count = 3;
            
            // 填充
            Ex.Fills fills = new Ex.Fills();
            // 默认，没有填充
            fills.Append(new Fill(new PatternFill() { PatternType = PatternValues.None }));
            // 灰色背景
            fills.Append(new Fill(new PatternFill() { PatternType = PatternValues.Gray125 }));
            // The first two fills are the reserved defaults (None, then Gray125). No cell format
            // below refers to fill 1.
            fills.Count = 2;
            
            // 边框
            Ex.Borders borders = new Ex.Borders();
            // 默认，没有边框
            borders.Append(new Border());
            //边框
            Border border = new Border(
                new LeftBorder(new DocumentFormat.OpenXml.Spreadsheet.Color() { Auto = true }) { Style = BorderStyleValues.Thin },
                new RightBorder(new DocumentFormat.OpenXml.Spreadsheet.Color() { Auto = true }) { Style = BorderStyleValues.Thin },
                new TopBorder(new DocumentFormat.OpenXml.Spreadsheet.Color() { Auto = true }) { Style = BorderStyleValues.Thin },
                new BottomBorder(new DocumentFormat.OpenXml.Spreadsheet.Color() { Auto = true }) { Style = BorderStyleValues.Thin }
            );
            // Border 1 is a thin, automatic-colour line on all four sides, and it is used by
            // formats 3 and 4.
            borders.Append(border);
            // Count matches the two borders appended.
            borders.Count = 2;
            
            // 单元格格式
            Ex.CellFormats cellFormats = new Ex.CellFormats();
            // 默认，普通格式
            cellFormats.Append(new CellFormat());
            // 粗体
            cellFormats.Append(new CellFormat() { FontId = 1, ApplyFont = true });
            // 粗体+大小14
            cellFormats.Append(new CellFormat() { FontId = 2, ApplyFont = true });
            // 表头样式：粗体+边框
            cellFormats.Append(new CellFormat() { FontId = 1, BorderId = 1, ApplyFont = true, ApplyBorder = true });
            // 边框
            cellFormats.Append(new CellFormat() { BorderId = 1, ApplyBorder = true });

            // Format indices: 0 is plain, 1 is bold, 2 is bold size 14, 3 is bold with a border,
            // and 4 is bordered. The hard-coded StyleIndex values elsewhere depend on this order.
            cellFormats.Count = 5;
            
            // Only fonts, fills, borders and cell formats are set on the stylesheet.
            stylesheet.Fonts = fonts;
            stylesheet.Fills = fills;
            stylesheet.Borders = borders;
            stylesheet.CellFormats = cellFormats;
            
            return stylesheet;
        }
        
        /// <summary>
        /// 根据报表标签类型获取单元格样式索引
        /// </summary>
        private uint GetCellStyleIndex(ReportLabel label)
        {
            // Only Title labels get the large bold style 2. Every other label type uses the
            // default format 0.
            switch (label.LabelType)
            {
                case LabelTypeEnum.Title:
                    return 2; // 大字体粗体样式
                case LabelTypeEnum.Text:
                    return 0; // 普通样式
                case LabelTypeEnum.Field:
                    return 0; // 普通样式
                case LabelTypeEnum.QRCode:
                    return 0; // 默认样式
                case LabelTypeEnum.PageNumber:
                    return 0; // 默认样式
                default:
                    return 0; // 默认样式
            }
        }
        
        /// <summary>
        /// 解析Excel标签配置
        /// </summary>
        private ExcelLabelConfig ParseExcelLabelConfig(string configString)
        {
            // An empty or null string returns this object with its defaults unchanged.
            ExcelLabelConfig config = new ExcelLabelConfig();
            
            if (string.IsNullOrEmpty(configString))
            {
                return config;
            }
            
            try
            {
                // The layout is "letter,colIndex,row,visible,colSpan". For example, "B,2,3,true,1"
                // gives ColumnLetter B, ColumnIndex 2, Row 3, IsVisible true and ColSpan 1.
                // Missing or unparsable fields keep their defaults.
                string[] parts = configString.Split(',');
                
                if (parts.Length >= 1 && !string.IsNullOrEmpty(parts[0]))
                    config.ColumnLetter = parts[0].Trim();
                
                // ColumnIndex is the sort key for labels sharing a row.
                if (parts.Length >= 2 && int.TryParse(parts[1].Trim(), out int colIndex))
                    config.ColumnIndex = colIndex;
                
                // Row is unsigned, so a value such as "-1" fails to parse and Row keeps its
                // default.
                if (parts.Length >= 3 && uint.TryParse(parts[2].Trim(), out uint row))
                    config.Row = row;
                
                // bool.TryParse accepts only "true" or "false", in any casing, so values such as
                // "1" leave IsVisible at its default.
                if (parts.Length >= 4 && bool.TryParse(parts[3].Trim(), out bool visible))
                    config.IsVisible = visible;
                
                if (parts.Length >= 5 && int.TryParse(parts[4].Trim(), out int colSpan))
                    config.ColSpan = colSpan;
            }
            catch (Exception)
            {
            }
            
            return config;
        }
        
        /// <summary>
        /// 获取Excel标签的单元格值
        /// </summary>
        private string GetExcelCellValue(ReportLabel label)
        {
            // Label types not listed below yield an empty string.
            string value = string.Empty;
            
            switch (label.LabelType)
            {
                case LabelTypeEnum.Title:
                    value = label.DisplayText;
                    break;
                case LabelTypeEnum.Text:
                    value = label.DisplayText;
                    break;
                case LabelTypeEnum.Field:
                    // Field labels read the public property of Data named by the label's Name,
                    // then apply the label's format.
                    value = GetExcelCellValue(Data, label.Name, label.FormatString);
                    break;
                case LabelTypeEnum.QRCode:
                    value = "[QR Code]"; // 在Excel中无法直接显示二维码，使用占位符
                    break;
                case LabelTypeEnum.PageNumber:
                    // A fixed page number is written, since the export produces one sheet.
                    value = "1/1";
                    break;
            }
            
            return value;
        }
        
        /// <summary>
        /// 获取Excel单元格值
        /// </summary>
        private string GetExcelCellValue(object data, string propertyName, string formatString)
        {
            // A missing property or a null data object gives null, which formats as an empty
            // string.
            object value = GetPropertyValue(data, propertyName);
            return FormatCellValue(value, formatString);
        }
        
        /// <summary>
        /// 获取表格单元格值
        /// </summary>
        private object GetTableCellValue(TableColumn column, object data)
        {
            // A non-empty Expression takes precedence over looking up a property by the column
            // Name.
            if (!string.IsNullOrEmpty(column.Expression))
            {
                return EvaluateExpression(column.Expression, data);
            }
            else
            {
                return GetPropertyValue(data, column.Name);
            }
        }
        
        /// <summary>
        /// 格式化单元格值
        /// </summary>
        private string FormatCellValue(object value, string formatString)
        {
            // Null always formats as an empty string, so a cell can never hold null text.
            if (value == null)
                return string.Empty;
            
            // Without a format string, the value's own ToString is used.
            if (string.IsNullOrEmpty(formatString))
                return value.ToString();
            
            try
            {
                // Exact type checks apply the format string under the current culture. For
                // example, the double 3.14159 with "0.0" gives "3.1". An invalid format string
                // throws, and the catch falls back to ToString.
                if (value.GetType() == typeof(DateTime))
                    return ((DateTime)value).ToString(formatString);
                
                if (value.GetType() == typeof(int))
                    return ((int)value).ToString(formatString);
                
                if (value.GetType() == typeof(long))
                    return ((long)value).ToString(formatString);
                
                if (value.GetType() == typeof(short))
                    return ((short)value).ToString(formatString);
                
                if (value.GetType() == typeof(double))
                    return ((double)value).ToString(formatString);
                
                if (value.GetType() == typeof(float))
                    return ((float)value).ToString(formatString);
                
                if (value.GetType() == typeof(decimal))
                    return ((decimal)value).ToString(formatString);
            }
            catch (Exception)
            {
                // 格式化失败时回退到默认格式
            }
            
            return value.ToString();
        }
        
        /// <summary>
        /// 计算表达式
        /// </summary>
        private object EvaluateExpression(string expression, object data)
        {
            // The result stays null only if an exception escapes both steps below.
            object result = null;
            
            // 替换表达式中的变量
            string pattern = @"\{([^}]+)\}";
            // This matches {Name} placeholders: everything between braces, without nested braces.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(pattern);
            // For example, the expression "{Length}*{Width}" yields the two variable names Length
            // and Width.
            System.Text.RegularExpressions.MatchCollection matches = regex.Matches(expression);
            
            string evalExpression = expression;
            foreach (System.Text.RegularExpressions.Match match in matches)
            {
                // Group 1 is the name inside the braces, which is looked up as a public property
                // of the row object.
                string varName = match.Groups[1].Value;
                object varValue = GetPropertyValue(data, varName);
                
                // A null property value leaves its placeholder in place, so the later Compute call
                // fails and the text is returned.
                if (varValue != null)
                {
                    // Replace substitutes every occurrence of that placeholder. With Length 10 and
                    // Width 2.5, the expression becomes "10*2.5".
                    evalExpression = evalExpression.Replace(match.Groups[0].Value, varValue.ToString());
                }
            }
            
            // 使用简单表达式计算
            try
            {
                System.Data.DataTable dt = new System.Data.DataTable();
                // DataTable.Compute evaluates the arithmetic, so "10*2.5" gives 25. The result
                // type decides how CreateCell stores the cell.
                result = dt.Compute(evalExpression, "");
            }
            catch (Exception)
            {
                // 计算失败时返回替换变量后的表达式
                result = evalExpression;
            }
            
            // The result is either the computed object or the substituted text, which is written
            // as a shared string.
            return result;
        }
        
        /// <summary>
        /// 计算总计
        /// </summary>
        private object CalculateTotal(TableColumn column)
        {
            // Every path sets result, so a null return is not reached by this code.
            object result = null;
            
            try
            {
                switch (column.TotalType)
                {
                    case TotalTypeEnum.Count:
                        // Count counts every collected value, nulls included, so it equals the
                        // number of electrode rows.
                        result = column.Values.Count;
                        break;
                        
                    case TotalTypeEnum.Sum:
                        // 计算数值列的总和
                        double sum = 0;
                        foreach (var val in column.Values)
                        {
                            // Each value is parsed from its ToString text under the current
                            // culture, and null or non-numeric values are skipped. For example,
                            // the values 2, "x" and 3.5 give a sum of 5.5.
                            if (double.TryParse(val?.ToString(), out double numVal))
                            {
                                sum += numVal;
                            }
                        }
                        // The sum is a double, so CreateCell writes it with two decimals.
                        result = sum;
                        break;
                        
                    case TotalTypeEnum.Average:
                        // 计算数值列的平均值
                        double avgSum = 0;
                        // Only values that parsed are counted, so non-numeric entries do not lower
                        // the average.
                        int count = 0;
                        foreach (var val in column.Values)
                        {
                            if (double.TryParse(val?.ToString(), out double numVal))
                            {
                                avgSum += numVal;
                                count++;
                            }
                        }
                        // For example, the parsed values 2 and 3.5 give 2.75. With no numeric
                        // values the average is 0 rather than a division by zero.
                        result = count > 0 ? avgSum / count : 0;
                        break;
                        
                    default:
                        // Other total types produce 0.
                        result = 0;
                        break;
                }
            }
            catch (Exception)
            {
                // Any failure during the reduction yields 0 instead of stopping the export.
                result = 0;
            }
            
            return result;
        }
        
        /// <summary>
        /// 获取属性值
        /// </summary>
        private static object GetPropertyValue(object data, string propertyName)
        {
            // A null object or an empty name gives null, which callers format as an empty string.
            if (data == null || string.IsNullOrEmpty(propertyName))
                return null;
            
            Type objType = data.GetType();
            // GetProperty finds a public instance property by exact, case-sensitive name. A
            // missing name gives null below.
            System.Reflection.PropertyInfo prop = objType.GetProperty(propertyName);
            
            if (prop == null)
                return null;
            
            return prop.GetValue(data);
        }
        
        /// <summary>
        /// 获取或创建Excel行
        /// </summary>
        private Row GetOrCreateRow(SheetData sheetData, uint rowIndex)
        {
            // This is a linear search for an existing row with the same index, so several labels
            // on one row share a single Row element.
            Row row = sheetData.Elements<Row>().FirstOrDefault(r => (uint)r.RowIndex == rowIndex);
            
            if (row != null)
                return row;
            
            // 创建新行
            row = new Row() { RowIndex = rowIndex };
            
            // 找到插入位置
            Row insertBeforeRow = null;
            // The rows are assumed to be in ascending order. The loop stops at the first row whose
            // index is not below rowIndex, leaving the last smaller row as the anchor.
            foreach (var r in sheetData.Elements<Row>())
            {
                if ((uint)r.RowIndex < rowIndex)
                {
                    insertBeforeRow = r;
                }
                else
                {
                    break;
                }
            }
            
            if (insertBeforeRow != null)
            {
                // Inserting after the last smaller row keeps SheetData sorted by row index.
                sheetData.InsertAfter(row, insertBeforeRow);
            }
            else
            {
                // With no smaller row, the new row goes first.
                sheetData.InsertAt(row, 0);
            }
            
            return row;
        }
        
        /// <summary>
        /// 获取Excel列字母
        /// </summary>
        private string GetExcelColumnLetter(int columnIndex)
        {
            // This is bijective base-26 conversion. For 28: the index drops to 27, 27 % 26 = 1
            // gives 'B', and 27 / 26 = 1. Then 1 drops to 0, which gives 'A', so the result is
            // "AB".
            string columnLetter = "";
            while (columnIndex > 0)
            {
                // The decrement makes 1 map to 'A' and 26 map to 'Z', since there is no zero
                // digit.
                columnIndex--;
                columnLetter = ((char)('A' + (columnIndex % 26))).ToString() + columnLetter;
                columnIndex /= 26;
            }
            return columnLetter;
        }
        
        /// <summary>
        /// 插入共享字符串项
        /// </summary>
        private int InsertSharedStringItem(SharedStringTablePart shareStringPart, string text)
        {
            // 确保文本不为null
            if (string.IsNullOrEmpty(text))
            {
                // A null input is stored as an empty string, so empty cells share one table entry.
                text = "";
            }
            
            // 查找现有的字符串
            SharedStringTable sharedStringTable = shareStringPart.SharedStringTable;
            int index = 0;
            
            // This scan is linear per call. The returned index is the item's position in the
            // table, and only items whose direct Text child matches are found.
            foreach (SharedStringItem item in sharedStringTable.Elements<SharedStringItem>())
            {
                if (item.Text != null && item.Text.Text == text)
                {
                    return index;
                }
                index++;
            }
            
            // 添加新的字符串
            SharedStringItem newItem = new SharedStringItem(new Text(text));
            sharedStringTable.Append(newItem);
            
            // When no match is found, index equals the old item count, which is the position of
            // the newly appended item.
            return index;
        }
        
        #endregion
    }
}
