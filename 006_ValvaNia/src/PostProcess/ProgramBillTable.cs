/*
 * Lays out and draws a program bill (an NC program list) as a paged table on NX drawing sheets,
 * then places the header labels for each page. The constructor does all the preparation. InitRow
 * scales the enabled template columns to the first page's width and builds one cell per column for
 * each SheetTableRowData. InitPage then splits those rows into pages that fit the first-page and
 * next-page table areas. ToDrawing walks the pages in order. It draws the first page on the
 * current sheet and creates, tags and opens a new drawing sheet for each later page. For every
 * page, it hands the grid to ProgramBillTableDraw and resolves each head label through
 * CreateLabel.
 */
using GalnoZo;
using GalnoZo.Config;
using GalnoZo.Utils;
using DormeTia;
using DormeTia.Config;
using DormeTia.Server;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.Entity;
using ValvaNia.PostProcess;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Drawings;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ValvaNia.PostProcess
{
    public class ProgramBillTable
    {
        #region 变量

        /// <summary>
        /// Source rows, one ViewRow per entry, in the same order.
        /// </summary>
        private List<SheetTableRowData> SheetTableRows;
        /// <summary>
        /// Enabled columns with widths already scaled to the first page's table area, sorted by
        /// config ID.
        /// </summary>
        public List<ViewColumn> Columns { get; set; }
        /// <summary>
        /// Every built row. When InitPage splits into several pages it removes rows from this list,
        /// so it ends up empty; with one page the page shares this list.
        /// </summary>
        public List<ViewRow> Rows { get; set; }
        /// <summary>
        /// Pages in print order; filled by InitPage.
        /// </summary>
        private List<ViewPage> viewPages { get; set; }

        private ProgramBillTemplateConfig Template;

        public PostBill PostBill { get; set; }

        /// <summary>
        /// 实际程序保存路径，仅绘图路径标签使用。
        /// </summary>
        public string ProgramPath { get; set; }

        public ProgramBillTable(List<SheetTableRowData> sheetTableRows, ProgramBillTemplateConfig template, PostBill postBill, string programPath = null)
        {
            viewPages = new List<ViewPage>();
            Columns = new List<ViewColumn>();
            Rows = new List<ViewRow>();
            Template = template;
            SheetTableRows = sheetTableRows;
            PostBill = postBill;
            ProgramPath = programPath;

            // InitRow must run first, because InitPage splits the Rows that it fills.
            InitRow();
            InitPage();
        }

        #endregion

        /// <summary>
        /// Renders pages in order. Page 1 goes on the current sheet without creating one. Each
        /// later page gets a new sheet named by InitPage, with bill identity attributes written to
        /// it, and is added to PostBill.Sheets. If sheet creation returns null, that page is
        /// skipped entirely. Labels are created after the table, so they land on the same sheet.
        /// </summary>
        public void ToDrawing()
        {
            ProgramBillTableDraw programBillTableDraw;
            int index = 0;
            foreach (var viewPage in viewPages)//绘制页数
            {
                if (index == 0)
                {
                    programBillTableDraw = new ProgramBillTableDraw(viewPage.Rectangle, Template.ProgramTableRowHeight, Columns, viewPage.Rows, Template);
                    programBillTableDraw.Draw();
                }
                else
                {
                    DrawingSheet drawingSheet = PostProcessHelper.CreateDrawingSheet(viewPage.SheetName, Template.NextPageTemplateName, Template.ProjectionAngle, Template.SilentDrawingOnPostProcess);
                    if (drawingSheet == null) continue;
                    drawingSheet.Open();

                    PropertyTool.SetAttribute(drawingSheet, "BillName", PostBill.BillName);
                    PropertyTool.SetAttribute(drawingSheet, "ProgramBillResId", PostBill.GetUploadResId());
                    PropertyTool.SetAttribute(drawingSheet, "ProgramBillSheetBaseName", PostBill.SheetName);
                    PropertyTool.SetAttribute(drawingSheet, "ResName", PostBill.ResName);
                    PropertyTool.SetAttribute(drawingSheet, "ResId", PostBill.ParentPostPart.ResId);
                    PostBill.Sheets.Add(drawingSheet);

                    programBillTableDraw = new ProgramBillTableDraw(viewPage.Rectangle, Template.ProgramTableRowHeight, Columns, viewPage.Rows, Template);
                    programBillTableDraw.Draw();
                }

                foreach (var t in viewPage.PageTableHeadLabels)
                {
                    CreateLabel(t, viewPage);
                }

                index++;
            }
        }

        /// <summary>
        /// Fills in one head label's text from the bill and adds it as a note, or as an image for
        /// bar codes and QR codes. The label object is changed in place: its Name becomes the
        /// displayed text.
        /// </summary>
        private void CreateLabel(ViewLable viewLable, ViewPage viewPage)
        {
            switch (viewLable.ViewLableType)
            {
                // Several special names return early after adding their note, so they skip the
                // barcode asterisk wrapping applied further down. If there is no ProgramAttribute
                // and the name is not special, the note is added against DisplayPart with the
                // label name left unchanged.
                case ViewLableTypeEnum.Property:
                    var labelValue = string.Empty;
                    if (viewLable.Name == "Materials" && PostBill.ProgramAttribute != null)
                    {
                        labelValue = ((PartAssemblyComponents)PostBill.ProgramAttribute).Materials ?? "";
                    }
                    else if (viewLable.Name == "PartPath")
                    {
                        labelValue = WrapPathLabel(GetPartPathLabelValue(), Template.PartPathWrapCharacterCount);
                    }
                    else if (viewLable.Name == "NCPath")
                    {
                        labelValue = WrapPathLabel(GetNcPathLabelValue(), Template.NCPathWrapCharacterCount);
                    }
                    else if (viewLable.Name == "Object_Name")
                    {
                        labelValue = PostBill.IsElectorde
                            ? PostBill.GetWorkpieceName()
                            : PostBill.ParentPostPart?.OwnerPart?.JournalIdentifier ?? string.Empty;
                    }
                    else if (viewLable.Name == "ResName")
                    {
                        labelValue = PostBill.ResName ?? "";
                        viewLable.Name = labelValue;
                        DimensionHelper.AddNoteByObject(viewLable, null);
                        break;
                    }
                    else if (viewLable.Name == "Electorde_ID" && PostBill.ProgramAttribute != null)
                    {
                        labelValue = ((ElectrodeAttribute)PostBill.ProgramAttribute).Electorde_ID ?? "";
                        if (string.IsNullOrEmpty(labelValue))
                        {
                            // Falls back in order to the bill name, then the display part name,
                            // then the parent resource ID.
                            labelValue = PostBill.BillName ?? PostBill.DisplayPart?.Name ?? PostBill.ParentPostPart?.ResId ?? "";
                        }
                        viewLable.Name = labelValue;
                        DimensionHelper.AddNoteByObject(viewLable, null);
                        break;
                    }
                    else if (viewLable.Name == "NCRemarks" || viewLable.Name == "NCRemarks")
                    {
                        labelValue = PostBill.NCRemarks ?? "";
                        viewLable.Name = labelValue;
                        DimensionHelper.AddNoteByObject(viewLable, null);
                        break;
                    }
                    else if (viewLable.Name == "SymmerMethod")
                    {
                        labelValue = string.IsNullOrEmpty(PostBill.CenteringMethod) ? PostBill.GetSymmerMethod() ?? "" : PostBill.CenteringMethod;
                        viewLable.Name = labelValue;
                        DimensionHelper.AddNoteByObject(viewLable, null);
                        break;
                    }
                    else if (viewLable.Name == "BillId")
                    {
                        // When no bill ID exists, no note is created at all.
                        labelValue = PostBill.ProgramBills?.FirstOrDefault()?.BillId ?? "";
                        if (string.IsNullOrEmpty(labelValue)) break;
                        viewLable.Name = labelValue;
                        DimensionHelper.AddNoteByObject(viewLable, null);
                        break;
                    }
                    else if (PostBill.ProgramAttribute != null)
                    {
                        // Any other name is read by reflection as a property of ProgramAttribute.
                        // An unknown name leaves the text empty.
                        var info = PostBill.ProgramAttribute.GetType().GetProperty(viewLable.Name);
                        if (info != null) labelValue = info.GetValue(PostBill.ProgramAttribute) + "";
                    }
                    else
                    {
                        DimensionHelper.AddNoteByObject(viewLable, PostBill.DisplayPart);
                        break;
                    }

                    // Barcode fonts need start and stop asterisks, so "E12" becomes "*E12*". The
                    // font-name match ignores case.
                    if (viewLable.FontName?.ToLower() == "barcode" && !string.IsNullOrEmpty(labelValue))
                    {
                        labelValue = "*" + labelValue + "*";
                    }

                    viewLable.Name = labelValue;
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.NumberQRCodde:
                    if (viewLable.Name == "QRCode" && PostBill?.ParentPostPart != null)
                    {
                        // Takes the first bill ID that is not blank and falls back to the bill
                        // name.
                        var firstBillId = PostBill.ProgramBills
                            ?.Select(programBill => programBill?.BillId)
                            .FirstOrDefault(billId => !string.IsNullOrWhiteSpace(billId));
                        var qrValue = firstBillId;
                        if (string.IsNullOrWhiteSpace(qrValue))
                        {
                            qrValue = PostBill.BillName;
                        }
                        // The QR image is written to a randomly named JPEG in the temp folder and
                        // then imported into the sheet.
                        var qrCodePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".jpg");
                        try
                        {
                            using (var image = QRCodeTool.GetQRCode(qrValue))
                            {
                                image.Save(qrCodePath, ImageFormat.Jpeg);
                            }
                            DimensionHelper.SheetImportImage(viewLable, qrCodePath);
                        }
                        catch (Exception ex)
                        {
                            // In silent post-processing the error propagates to the caller instead
                            // of showing a dialog.
                            if (Template.SilentDrawingOnPostProcess) throw;
                            UI.GetUI().NXMessageBox.Show("QRCode Error", NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
                        }

                    }
                    else
                    {
                        DimensionHelper.AddQRCode(viewLable, PostBill.DisplayPart, Template.SilentDrawingOnPostProcess);
                    }
                    break;
                case ViewLableTypeEnum.Date:
                    viewLable.Name = viewLable.FormatDate(DateTime.Now, "yyyy/M/d");
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.PageNumber:
                    // For example "Page:2/3".
                    viewLable.Name = $"Page:{viewPage.PageIndex}/{viewPage.PageCount}";
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.Mapper:
                    viewLable.Name = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.PartPath:
                    viewLable.Name = WrapPathLabel(GetPartPathLabelValue(), Template.PartPathWrapCharacterCount);
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.NCPath:
                    viewLable.Name = WrapPathLabel(GetNcPathLabelValue(), Template.NCPathWrapCharacterCount);
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.WorkpieceSettingX:
                    viewLable.Name = PostBill.WorkpieceRemarkData.RemarkX;
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.WorkpieceSettingY:
                    viewLable.Name = PostBill.WorkpieceRemarkData.RemarkY;
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.WorkpieceSettingZ:
                    // With Z zero at the workpiece top, the text is the display name of the Top
                    // enum member followed by "=0.000". Otherwise it is the stored Z remark.
                    viewLable.Name = PostBill.DrawingZZeroAtWorkpieceTop
                        ? PubClass.GetItemDispName(typeof(ValvaNia.Entity.WorkpieceSettingZTypeEnum).GetField(ValvaNia.Entity.WorkpieceSettingZTypeEnum.Top.ToString())) + "=0.000"
                        : PostBill.WorkpieceRemarkData.RemarkZ;
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.TotalCutTime:
                    // One decimal place, for example 12.34 becomes "12.3".
                    viewLable.Name = PostBill.TotalCutTime.ToString("f1");
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.WorkpieceSize:
                    if (viewLable.Name == "WorkpieceType")
                    {
                        viewLable.Name = "Steel";
                    }
                    else if (PostBill.PartsViewBox != null)
                    {
                        // Invariant culture keeps the dot as the decimal point. For example 120.5,
                        // 80 and 45.25 give "120.5*80*45.25".
                        viewLable.Name = string.Format(CultureInfo.InvariantCulture, "{0:0.###}*{1:0.###}*{2:0.###}", PostBill.PartsViewBox.WcsLength, PostBill.PartsViewBox.WcsWidth, PostBill.PartsViewBox.WcsHeight);
                    }
                    else
                    {
                        viewLable.Name = string.Empty;
                    }
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.WorkpieceType:
                    viewLable.Name = "Steel";
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.PartLayer:
                    if (PostBill.BodyTags != null && PostBill.BodyTags.Count > 0)
                    {
                        // Shows the layer of the first body only.
                        var body = NXObjectManager.Get(PostBill.BodyTags[0]) as Body;
                        if (body != null)
                        {
                            viewLable.Name = body.Layer.ToString();
                        }
                        else
                        {
                            viewLable.Name = "";
                        }
                    }
                    else
                    {
                        viewLable.Name = "";
                    }
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
            }
        }

        /// <summary>
        /// Splits a long path into fixed-width lines. For example, a 25-character path with a count
        /// of 10 becomes three lines of 10, 10 and 5 characters. A count of zero or less, or a path
        /// that already fits, returns the path unchanged.
        /// </summary>
        private static string WrapPathLabel(string path, int characterCount)
        {
            if (string.IsNullOrEmpty(path) || characterCount <= 0 || path.Length <= characterCount)
            {
                return path;
            }

            var segments = new List<string>();
            for (int start = 0; start < path.Length; start += characterCount)
            {
                var length = Math.Min(characterCount, path.Length - start);
                segments.Add(path.Substring(start, length));
            }

            return string.Join(Environment.NewLine, segments);
        }

        private string GetPartPathLabelValue()
        {
            return PostBill.DisplayPart.FullPath;
        }

        /// <summary>
        /// Picks the NC path in this order: an explicit ProgramPath; then, for local
        /// post-processing, ProgramPath or empty; then the configured export folder joined with the
        /// resource ID; otherwise a path derived by PubTools from the owner part's location, the
        /// configured NC folder and the resource ID.
        /// </summary>
        private string GetNcPathLabelValue()
        {
            if (!string.IsNullOrEmpty(ProgramPath)) return ProgramPath;
            if (Template != null && Template.LocalPostProcessing) return ProgramPath ?? string.Empty;
            if (!string.IsNullOrEmpty(Template.NCProgramExportOtherPath))
                return Path.Combine(Template.NCProgramExportOtherPath, PostBill.ParentPostPart.ResId);
            return PubTools.GetFileFullNameByReferenceFile(PostBill.ParentPostPart.OwnerPart.FullPath,
                ConfigData.Config.ElectrodeExportNcProgramFolder, PostBill.ParentPostPart.ResId);
        }

        /// <summary>
        /// 计算一页可容纳的数据行数。
        /// </summary>
        /// <param name="area">当前页原始程序表区域。</param>
        /// <returns>除标题行外可容纳的数据行数。</returns>
        private int GetPageRowCount(Rectangle area)
        {
            // One row height is reserved for the column header. For example, a height of 100 with
            // rows of 8 gives floor((100 − 8) / 8) = 11 data rows.
            double rowHeight = Template.ProgramTableRowHeight;
            if (rowHeight <= 0 || double.IsNaN(rowHeight) || double.IsInfinity(rowHeight))
                throw new InvalidOperationException("程序表行高度必须是大于零的数字。");
            if (area.Height < rowHeight)
                throw new InvalidOperationException("程序表行高度超过表区域高度。");

            return (int)Math.Floor((area.Height - rowHeight) / rowHeight);
        }

        /// <summary>
        /// Splits Rows into pages. For example, 30 rows with a first-page capacity of 11 and a
        /// next-page capacity of 15 give pages of 11, 15 and 4 rows, with PageCount 3 and sheet
        /// names "&lt;SheetName&gt;_1" to "_3". Each page gets its own clone of the head labels,
        /// because CreateLabel overwrites label names.
        /// </summary>
        private void InitPage()
        {
            ViewPage viewPage = new ViewPage();
            int rowCount = GetPageRowCount(Template.FirstPageTableArea);
            //不需要分页，添加所有数据
            if (rowCount >= Rows.Count)
            {
                viewPage.PageIndex = 1;
                viewPage.PageCount = 1;
                viewPage.Rows = Rows;
                viewPage.Rectangle = Template.FirstPageTableArea;
                viewPage.PageTableHeadLabels = PubClass.Clone<List<ViewLable>>(Template.FirstPageTableHeadLabels);
                viewPages.Add(viewPage);
            }
            else
            {
                viewPage = new ViewPage();

                //添加首页表头及行
                viewPage.Rows.AddRange(Rows.GetRange(0, rowCount));
                viewPage.Rectangle = Template.FirstPageTableArea;

                // Consumed rows are removed so the loop below always takes from the front.
                Rows.RemoveRange(0, rowCount);

                viewPage.PageTableHeadLabels = PubClass.Clone<List<ViewLable>>(Template.FirstPageTableHeadLabels);
                viewPages.Add(viewPage);

                //添加以后页 标题和行
                rowCount = GetPageRowCount(Template.NextPageTableArea);
                // Stops an endless loop when next pages cannot hold a single data row.
                if (Rows.Count > 0 && rowCount == 0)
                    throw new InvalidOperationException("程序表行高度过大，次页表区域无法容纳内容行。");

                while (Rows.Count > 0)
                {
                    int count;
                    if (Rows.Count > rowCount)
                    {
                        count = rowCount;
                    }
                    else
                    {
                        count = Rows.Count;
                    }

                    viewPage = new ViewPage();

                    viewPage.Rows.AddRange(Rows.GetRange(0, count));
                    viewPage.Rectangle = Template.NextPageTableArea;

                    Rows.RemoveRange(0, count);

                    viewPage.PageTableHeadLabels = PubClass.Clone<List<ViewLable>>(Template.NextPageTableHeadLabels);
                    viewPages.Add(viewPage);
                }

                // Numbering is done after all pages exist, so every page knows the final total.
                for (int i = 0; i < viewPages.Count; i++)
                {
                    viewPages[i].PageIndex = i + 1;
                    viewPages[i].PageCount = viewPages.Count;
                    viewPages[i].SheetName = string.Format("{0}_{1}", PostBill.SheetName, i + 1);
                }
            }
        }

        /// <summary>
        /// Builds Columns and Rows from the template and the source data.
        /// </summary>
        private void InitRow()
        {
            double totalWidth = 0;

            foreach (var viewColumn in Template.ProgramBillTableColumns)
            {
                if (!viewColumn.Enabled)
                    continue;
                totalWidth += viewColumn.Width;
            }

            // Scales the configured widths to the first page's table width. For example, enabled
            // widths 20, 30 and 50 in an area 200 wide give a factor of 2, so 40, 60 and 100.
            double viewWidthResole = Template.FirstPageTableArea.Width / totalWidth;

            foreach (var viewColumn in Template.ProgramBillTableColumns)
            {
                if (!viewColumn.Enabled)
                    continue;
                Columns.Add(new ViewColumn(viewColumn) { ViewColumnWidth = viewColumn.Width * viewWidthResole });
            }

            // Sorting happens after scaling, so each column keeps its own scaled width. The cell
            // order in every row follows this sorted order.
            Columns.Sort((x, y) =>
            {
                if (x == null || y == null)
                {
                    return 0;
                }

                return x.Config.ID.CompareTo(y.Config.ID);
            });

            foreach (var sheetTableRow in SheetTableRows)
            {
                ViewRow viewRow = new ViewRow();
                Rows.Add(viewRow);
                foreach (var column in Columns)
                {
                    ViewCell cell = null;
                    // Each cell is built from its column config through ReflectionTool.Clone, then
                    // given its own text.
                    ReflectionTool.Clone(column.Config, ref cell);
                    cell.DisplayText = GetValue(sheetTableRow, column.Config.Name);
                    viewRow.Cells.Add(cell);
                }
            }
        }

        /// <summary>
        /// Turns one property of a source row into cell text. Rows with SerialNumber 0 show blanks
        /// for tool flute length, Z min and max, and zero numbers. A cutter compensation diameter
        /// of null or 0 shows blank. An unknown column name gives empty text.
        /// </summary>
        private string GetValue(object row, string columnName)
        {
            var sheetRow = row as SheetTableRowData;
            if (columnName == "ToolFluteLength")
            {
                if (sheetRow != null && sheetRow.SerialNumber == 0) return string.Empty;
                if (Template.LeaveToolFluteLengthBlankOnDrawing) return "0";
            }

            if (sheetRow != null && columnName == "ToolCutcomD"
                && (sheetRow.ToolCutcomD == null || sheetRow.ToolCutcomD == 0)) return string.Empty;
            if (sheetRow != null && sheetRow.SerialNumber == 0
                && (columnName == "ZAxisigMinimum" || columnName == "ZAxisigMaximum"))
            {
                return string.Empty;
            }
            var info = row.GetType().GetProperty(columnName);
            if (info != null)
            {
                var value = info.GetValue(row);
                if (value != null)
                {
                    if (value.GetType() == typeof(double))
                    {
                        var number = (double)value;
                        var cellConfig = Columns.FirstOrDefault(c => c.Config.Name == columnName);
                        // A column FormatString takes priority over all the rounding rules below.
                        if (cellConfig != null && !string.IsNullOrEmpty(cellConfig.Config.FormatString))
                        {
                            return number.ToString(cellConfig.Config.FormatString);
                        }

                        // Feed is truncated to a whole number before rounding, so 1500.9 becomes
                        // 1500.
                        if (columnName == "Feed") number = Math.Truncate(number);
                        // Z minimum always shows three decimals, for example -12.5 becomes
                        // "-12.500".
                        if (columnName == "ZAxisigMinimum") return number.ToString("F3");
                        if (columnName == "CutDepth" || columnName == "ZAxisigMaximum")
                        {
                            value = Math.Round(number, 2);
                        }
                        else
                        {
                            value = Math.Round(number, 3);
                        }

                        if (((double)value) == 0 && sheetRow.SerialNumber == 0)
                        {
                            return string.Empty;
                        }

                        // Plain concatenation uses the current culture's number format.
                        return value + "";
                    }
                    else if (value.GetType() == typeof(int))
                    {
                        if ((int)value == 0 && sheetRow.SerialNumber == 0)
                        {
                            return string.Empty;
                        }
                    }

                    return value + "";
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// One table line: cells in the same order as Columns.
        /// </summary>
        public class ViewRow
        {
            public List<ViewCell> Cells { get; set; }

            public ViewRow()
            {
                Cells = new List<ViewCell>();
            }
        }

        /// <summary>
        /// 显示值由sheetTableRows和TableColumns联合计算
        /// </summary>
        public class ViewCell : TextStyleBase
        {
            public string DisplayText { get; set; }
        }

        /// <summary>
        /// Pairs a column's configuration with its width scaled to the drawing.
        /// </summary>
        public class ViewColumn
        {
            public ProgramBillTableColumnConfig Config { get; set; }

            public double ViewColumnWidth { get; set; }

            public ViewColumn(ProgramBillTableColumnConfig config)
            {
                Config = config;
            }
        }

        /// <summary>
        /// One drawn sheet's share of the table: its rows, its table area, its own copy of the head
        /// labels, and its position in the page sequence.
        /// </summary>
        public class ViewPage
        {
            public int PageCount { get; set; }

            public int PageIndex { get; set; }

            public List<ViewRow> Rows { get; set; }

            public Rectangle Rectangle { get; set; }

            public List<ViewLable> PageTableHeadLabels { get; set; }

            public string SheetName { get; set; }

            public ViewPage()
            {
                Rows = new List<ViewRow>();
            }
        }
    }
}
