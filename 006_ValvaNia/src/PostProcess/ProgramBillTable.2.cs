/*
 * Turns a list of program-sheet records into a paginated table on NX drawing sheets, with header
 * labels on each page. The constructor does all the layout work. CalculateColumns keeps the
 * enabled template columns, scales their widths to the first page area, orders them by config ID
 * and builds one text cell per column for every record. CreatePages then splits those rows between
 * the first page area and as many next-page areas as needed. ToDrawing walks the pages, drawing
 * the first on the sheet already current and creating, opening and registering a new sheet from
 * the next-page template for each later page. For every page it hands that page's rows to
 * ProgramBillTableDraw, then places the page's header labels through AddViewLable.
 */
using GalnoZo;
using GalnoZo.Config;
using DormeTia.Config;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.Utils;
using NXOpen.Drawings;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

namespace ValvaNia.PostProcess
{
    /// <summary>
    /// 加工程序表
    /// </summary>
    public class ProgramBillTable
    {
        /// <summary>
        /// 程序表列配置
        /// </summary>
        public List<ViewColumn> Columns { get; set; }
        /// <summary>
        /// 程序表行数据
        /// </summary>
        public List<ViewRow> Rows { get; set; }

        /// <summary>
        /// Source records, read only by CalculateColumns; each record becomes one ViewRow in Rows.
        /// </summary>
        private List<SheetTableRowData> mSheetTableRows;

        /// <summary>
        /// 程序表所在的图纸列表
        /// </summary>
        private List<ViewPage> Pages { get; set; }

        /// <summary>
        /// Supplies the page areas, row height, column list, header labels and next-page sheet
        /// template, and is passed on to every ProgramBillTableDraw.
        /// </summary>
        private ProgramBillTemplateConfig mTemplate;

        /// <summary>
        /// 程序单
        /// </summary>
        public PostBill PostBill { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sheetTableRows"> 程序表数据列表</param>
        /// <param name="template">图形模板配置</param>
        /// <param name="postBill">程序单</param>
        public ProgramBillTable(List<SheetTableRowData> sheetTableRows, ProgramBillTemplateConfig template, PostBill postBill)
        {
            // The lists are created before the two build steps because both of them add to these
            // lists.
            this.Pages = new List<ViewPage>();
            this.Columns = new List<ViewColumn>();
            this.Rows = new List<ViewRow>();

            mTemplate = template;
            mSheetTableRows = sheetTableRows;
            this.PostBill = postBill;
            // Order matters: CreatePages splits this.Rows, which only CalculateColumns fills.
            CalculateColumns();
            CreatePages();
        }

        /// <summary>
        /// 转为工程图
        /// </summary>
        public void ToDrawing()
        {
            ProgramBillTableDraw programBillTableDraw;
            int i = 0;
            foreach (var item in Pages)
            {
                // The first page is drawn on whichever sheet is already current and no sheet is
                // created for it, so its SheetName is never read.
                if (i == 0)
                {
                    programBillTableDraw = new ProgramBillTableDraw(item.Rectangle, mTemplate.ProgramTableRowHeight, this.Columns, item.Rows, mTemplate);
                    programBillTableDraw.Draw();
                }
                else
                {
                    var sheet = PostProcessHelper.CreateDrawingSheet(item.SheetName, mTemplate.NextPageTemplateName, mTemplate.ProjectionAngle);
                    // A page whose sheet cannot be created is skipped together with its labels,
                    // while the remaining pages keep the PageCount that included it.
                    if (sheet == null)
                    {
                        continue;
                    }
                    // Open() comes before Draw() and before the label notes, which receive no
                    // sheet of their own, so the new sheet has to be the current one when they
                    // run.
                    sheet.Open();
                    PropertyTool.SetAttribute(sheet, this.PostBill.BillName, 1);
                    // Each sheet created for the bill is added to PostBill.Sheets.
                    this.PostBill.Sheets.Add(sheet);
                    programBillTableDraw = new ProgramBillTableDraw(item.Rectangle, mTemplate.ProgramTableRowHeight, this.Columns, item.Rows, mTemplate);
                    programBillTableDraw.Draw();
                }
                // Labels are placed after the table, on the same current sheet.
                foreach (var label in item.PageTableHeadLabels)
                {
                    AddViewLable(label, item);
                }
                i++;
            }
        }

        /// <summary>
        ///  加表头
        /// </summary>
        /// <param name="view"></param>
        /// <param name="page"></param>
        private void AddViewLable(ViewLable view, ViewPage page)
        {
            // Text and QRCode labels keep their configured Name and receive the display part.
            // Every other handled type first overwrites Name with a value from the page, config,
            // bill or clock and adds a plain note. Any type not listed adds nothing.
            switch (view.ViewLableType)
            {
                case ViewLableTypeEnum.Text:
                    DimensionHelper.AddNoteByObject(view, this.PostBill.DisplayPart);
                    break;
                case ViewLableTypeEnum.QRCode:
                    ValvaNia.ElectrodeDrawing.DimensionHelper.AddQRCode(view, this.PostBill.DisplayPart);
                    break;
                case ViewLableTypeEnum.Date:
                    view.Name = DateTime.Now.ToShortDateString();
                    DimensionHelper.AddNoteByObject(view, null);
                    break;
                case ViewLableTypeEnum.Page:
                    // The third page of three shows "Page:3/3".
                    view.Name = $"Page:{page.PageIndex}/{page.PageCount}";
                    DimensionHelper.AddNoteByObject(view, null);
                    break;
                case ViewLableTypeEnum.User:
                    view.Name = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
                    DimensionHelper.AddNoteByObject(view, null);
                    break;
                case ViewLableTypeEnum.ProductGeometryUrl:
                    view.Name = this.PostBill.DisplayPart.FullPath;
                    DimensionHelper.AddNoteByObject(view, null);
                    break;
                case ViewLableTypeEnum.WorkPieceRemarkX:
                    view.Name = this.PostBill.WorkpieceRemarkData.RemarkX;
                    DimensionHelper.AddNoteByObject(view, null);
                    break;
                case ViewLableTypeEnum.WorkPieceRemarkY:
                    view.Name = this.PostBill.WorkpieceRemarkData.RemarkY;
                    DimensionHelper.AddNoteByObject(view, null);
                    break;
                case ViewLableTypeEnum.WorkPieceRemarkZ:
                    view.Name = this.PostBill.WorkpieceRemarkData.RemarkZ;
                    DimensionHelper.AddNoteByObject(view, null);
                    break;
                case ViewLableTypeEnum.TotalCutTime:
                    // A total of 12.5 prints as "12.500".
                    view.Name = this.PostBill.TotalCutTime.ToString("f3");
                    DimensionHelper.AddNoteByObject(view, null);
                    break;
            }

        }

        /// <summary>
        /// 构造程序页
        /// </summary>
        private void CreatePages()
        {
            ViewPage page = new ViewPage();
            // One row height is subtracted for the header row. For example, an area 100 high with
            // rows 8 high gives (100 - 8) / 8, truncated to 11 data rows.
            var firstPageRowCount = (int)((mTemplate.FirstPageTableArea.Height - mTemplate.ProgramTableRowHeight) / mTemplate.ProgramTableRowHeight);
            if (firstPageRowCount >= this.Rows.Count)
            {
                page.PageIndex = 1;
                page.PageCount = 1;
                // The single page takes this.Rows itself as its row list, so Rows still holds
                // every row after construction in this case.
                page.Rows = this.Rows;
                page.Rectangle = mTemplate.FirstPageTableArea;
                page.PageTableHeadLabels = PubClass.Clone(mTemplate.FirstPageTableHeadLabels);
                this.Pages.Add(page);
            }
            else
            {
                page = new ViewPage();
                page.Rows.AddRange(this.Rows.GetRange(0, firstPageRowCount));
                page.Rectangle = mTemplate.FirstPageTableArea;
                // Placed rows are removed from this.Rows, so the loop below ends once every row
                // has been put on a page.
                this.Rows.RemoveRange(0, firstPageRowCount);
                page.PageTableHeadLabels = PubClass.Clone(mTemplate.FirstPageTableHeadLabels);
                this.Pages.Add(page);
                var nextPageRowCount = (int)((mTemplate.NextPageTableArea.Height - mTemplate.ProgramTableRowHeight) / mTemplate.ProgramTableRowHeight);
                while (this.Rows.Count > 0)
                {
                    int count;
                    // With 11 rows per next page and 25 rows left, the pages get 11, 11 and 3
                    // rows.
                    if (this.Rows.Count > nextPageRowCount)
                    {
                        count = nextPageRowCount;
                    }
                    else
                    {
                        count = this.Rows.Count;
                    }
                    page = new ViewPage();
                    page.Rows.AddRange(this.Rows.GetRange(0, count));
                    page.Rectangle = mTemplate.NextPageTableArea;
                    this.Rows.RemoveRange(0, count);
                    page.PageTableHeadLabels = PubClass.Clone(mTemplate.NextPageTableHeadLabels);
                    this.Pages.Add(page);
                }

                // Numbering runs only in the multi-page branch; the single page is numbered above.
                // With SheetName "A" and three pages, the names are A_1, A_2 and A_3.
                for (int i = 0; i < this.Pages.Count; i++)
                {
                    this.Pages[i].PageIndex = i + 1;
                    this.Pages[i].PageCount = this.Pages.Count;
                    this.Pages[i].SheetName = $"{PostBill.SheetName}_{i + 1}";
                }
            }
        }

        /// <summary>
        /// 计算列配置
        /// </summary>
        private void CalculateColumns()
        {
            double widthConfig = 0;
            foreach (var item in mTemplate.ProgramBillTableColumns)
            {
                if (!item.Enabled)
                {
                    continue;
                }
                // Only enabled columns count toward the configured total width.
                widthConfig += item.Width;
            }
            // For example, enabled widths of 20, 30 and 50 in an area 200 wide give scale 2 and
            // widths 40, 60 and 100. Next pages reuse these widths. With no enabled column, the
            // division gives infinity, but no column is added, so the value is never used.
            double scale = mTemplate.FirstPageTableArea.Width / widthConfig;
            foreach (var item in mTemplate.ProgramBillTableColumns)
            {
                if (!item.Enabled)
                {
                    continue;
                }
                this.Columns.Add(new ViewColumn(item)
                {
                    ViewColumnWidth = item.Width * scale
                });
            }

            // Display order follows Config.ID, not the template list order. List.Sort is not
            // stable, so columns with equal IDs may appear in either order.
            this.Columns.Sort((x,y)=> {
                if (x == null || y == null) return 0;
                return x.Config.ID.CompareTo(y.Config.ID);
            });

            // Each record yields one row holding one cell per column, in Columns order.
            // ProgramBillTableDraw relies on that order when it reads Cells[j].
            foreach (var item in mSheetTableRows)
            {
                ViewRow viewRow = new ViewRow();
                this.Rows.Add(viewRow);
                foreach (var col in this.Columns)
                {
                    ViewCell cell = null;
                    // The cell starts as null and is built from the column config by
                    // ReflectionTool.Clone. It must come back non-null, because the next line sets
                    // its text.
                    ValvaNia.Utils.ReflectionTool.Clone(col.Config, ref cell);
                    cell.DisplayText = GetValue(item, col.Config.Name);
                    viewRow.Cells.Add(cell);
                }
            }
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="o"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private string GetValue(object o, string name)
        {
            // The typed row is read only when a numeric value is zero.
            SheetTableRowData row = o as SheetTableRowData;
            // Looks up a property of the record by the column's configured Name, which must match
            // exactly in spelling and case.
            PropertyInfo property = o.GetType().GetProperty(name);
            if (property != null)
            {
                var v = property.GetValue(o);
                if (v != null)
                {
                    if (v.GetType() == typeof(double))
                    {
                        // Doubles are rounded to three decimals, so 12.34567 prints as 12.346.
                        v = Math.Round((double)v, 3);
                        // A zero is blanked only when the row's SerialNumber is 0. The same zero
                        // on a row with SerialNumber 5 prints as "0".
                        if ((double)v == 0 && row.SerialNumber == 0)
                        {
                            return string.Empty;
                        }
                    }
                    else if (v.GetType() == typeof(int))
                    {
                        if ((int)v == 0 && row.SerialNumber == 0)
                        {
                            return string.Empty;
                        }
                    }
                    return v.ToString();
                }
            }
            // A missing property or a null value gives an empty cell.
            return string.Empty;
        }

        /// <summary>
        /// 图形行
        /// </summary>
        public class ViewRow
        {
            /// <summary>
            /// 行单元格
            /// </summary>
            public List<ViewCell> Cells { get; set; }

            /// <summary>
            /// Rows start with an empty cell list for CalculateColumns to fill.
            /// </summary>
            public ViewRow()
            {
                this.Cells = new List<ViewCell>();
            }
        }

        /// <summary>
        /// 图形单元格
        /// </summary>
        public class ViewCell : TextStyleBase
        {
            /// <summary>
            /// 显示文本
            /// </summary>
            public string DisplayText { get; set; }
        }

        /// <summary>
        /// 列配置
        /// </summary>
        public class ViewColumn
        {
            /// <summary>
            /// 列配置
            /// </summary>
            public ProgramBillTableColumnConfig Config { get; set; }
            /// <summary>
            /// 列宽度
            /// </summary>
            public double ViewColumnWidth { get; set; }

            /// <summary>
            /// The column keeps its template config, which supplies the name, title and ID. Its
            /// width is set separately after scaling.
            /// </summary>
            public ViewColumn(ProgramBillTableColumnConfig config)
            {
                this.Config = config;
            }
        }

        /// <summary>
        /// 程序图纸页
        /// </summary>
        public class ViewPage
        {
            /// <summary>
            /// 页总数
            /// </summary>
            public int PageCount { get; set; }
            /// <summary>
            /// 当前页下标[1，PageCount]
            /// </summary>
            public int PageIndex { get; set; }
            /// <summary>
            /// 图形行
            /// </summary>
            public List<ViewRow> Rows { get; set; }

            /// <summary>
            /// 绘制区域
            /// </summary>
            public Rectangle Rectangle { get; set; }

            /// <summary>
            /// 页表头
            /// </summary>
            public List<ViewLable> PageTableHeadLabels { get; set; }
            /// <summary>
            /// 图纸名称
            /// </summary>
            public string SheetName { get; set; }

            /// <summary>
            /// Only Rows is created here. CreatePages assigns the area, labels, numbering and sheet
            /// name.
            /// </summary>
            public ViewPage()
            {
                this.Rows = new List<ViewRow>();
            }

        }

    }
}
