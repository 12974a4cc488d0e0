/*
 * Draws one page of the program table as lines and notes. The rectangle's Y + Height is treated as
 * the top edge, and the drawing moves down one RowHeight per row. The first band holds the column
 * headings, with the font chosen from the UI culture. Each following band copies its style and
 * text from the matching row's cells. The last step draws the outer horizontal line, the left edge
 * and a vertical line at each cumulative column width.
 */
using GalnoZo;
using GalnoZo.Config;
using GalnoZo.Utils;
using DormeTia.Config;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Threading;

namespace ValvaNia.PostProcess
{
    public class ProgramBillTableDraw
    {
        private List<ProgramBillTable.ViewColumn> Columns { get; set; }
        private List<ProgramBillTable.ViewRow> Rows { get; set; }

        private ProgramBillTemplateConfig Template;
        private Rectangle Rectangle;

        private double RowHeight;

        public ProgramBillTableDraw(Rectangle rectangle, double rowHeight, List<ProgramBillTable.ViewColumn> columns, List<ProgramBillTable.ViewRow> rows, ProgramBillTemplateConfig template)
        {
            Rectangle = rectangle;
            RowHeight = rowHeight;
            Columns = columns;
            Rows = rows;
            Template = template;
        }

        public void Draw()
        {
            DrawLine();
        }

        /// <summary>
        /// The loop draws Rows.Count + 1 top lines plus one closing line. For 3 data rows that is 5
        /// horizontal lines around a header and three data bands.
        /// </summary>
        private void DrawLine()
        {
            double x = Rectangle.Left;
            double y = Rectangle.Y + Rectangle.Height;
            double x1 = Rectangle.Right;
            double y1 = Rectangle.Y + Rectangle.Height;
            // Text starts 0.5 to the right of each cell's left edge and is centred vertically in
            // the row.
            double startX = Rectangle.Left + 0.5;

            //横线
            for (int i = 0; i < Rows.Count + 1; i++)
            {
                DwgUtils.DrawLine(new double[] { x, y, 0 }, new double[] { x1, y1, 0 });

                if (i == 0)
                {
                    for (int j = 0; j < Columns.Count; j++)
                    {
                        ViewLable viewLable = null;
                        ProgramBillTableColumnConfig columnConfig = Columns[j].Config;
                        ReflectionTool.Clone(columnConfig, ref viewLable);

                        //ViewLable设置多语言字体
                        string fontName = "chinesef_fs";
                        // zh-CN maps to chinesef_fs, en and en-US to helios, and every other
                        // culture, including ja, to kanji.
                        switch (Thread.CurrentThread.CurrentUICulture.Name)
                        {
                            case "zh-CN":
                                fontName = "chinesef_fs";
                                break;
                            case "en":
                            case "en-US":
                                fontName = "helios";
                                break;
                            case "ja":
                                fontName = "kanji";
                                break;
                            default:
                                fontName = "kanji";
                                break;
                        }
                        viewLable.FontName = fontName;

                        viewLable.Name = GetLocalizedColumnDisplayText(columnConfig);
                        viewLable.LabelPositionX = startX;
                        viewLable.LabelPositionY = y - RowHeight / 2;
                        DimensionHelper.AddNoteByObject(viewLable, null);
                        startX += Columns[j].ViewColumnWidth;
                    }
                }
                else
                {
                    // Reset needed because the header pass has already advanced startX across
                    // every column.
                    startX = Rectangle.Left + 0.5;
                    for (int j = 0; j < Columns.Count; j++)
                    {
                        ViewLable viewLable = null;
                        var cell = Rows[i - 1].Cells[j];
                        ReflectionTool.Clone(cell, ref viewLable);
                        viewLable.Name = cell.DisplayText;
                        viewLable.LabelPositionX = startX;
                        viewLable.LabelPositionY = y - RowHeight / 2;
                        DimensionHelper.AddNoteByObject(viewLable, null);
                        startX += Columns[j].ViewColumnWidth;
                    }
                }
                y -= RowHeight;
                y1 -= RowHeight;
            }

            DwgUtils.DrawLine(new double[] { x, y, 0 }, new double[] { x1, y1, 0 });

            //第一条竖线
            x = Rectangle.Left;
            y = Rectangle.Y + Rectangle.Height;
            x1 = Rectangle.Left;
            // Vertical lines end at the bottom of the last data row: the top minus (rows + 1) row
            // heights.
            y1 = Rectangle.Y + Rectangle.Height - (Rows.Count + 1) * RowHeight;

            DwgUtils.DrawLine(new double[] { x, y, 0 }, new double[] { x1, y1, 0 });

            // Each column adds one line at its right edge, so n columns produce n + 1 vertical
            // lines including the left edge.
            for (int j = 0; j < Columns.Count; j++)
            {
                x += Columns[j].ViewColumnWidth;
                x1 += Columns[j].ViewColumnWidth;

                DwgUtils.DrawLine(new double[] { x, y, 0 }, new double[] { x1, y1, 0 });
            }
        }

        /// <summary>
        /// 获取列的多语言化显示文本
        /// </summary>
        /// <param name="colConfig">列配置</param>
        /// <returns>本地化后的显示文本</returns>
        private string GetLocalizedColumnDisplayText(ProgramBillTableColumnConfig colConfig)
        {
            if (colConfig == null)
                return string.Empty;

            // 优先使用 DisplayText（如果自定义了显示文本）
            if (!string.IsNullOrEmpty(colConfig.DisplayText))
                return colConfig.DisplayText;

            // 尝试从 SheetTableRowData 属性获取多语言显示名
            if (!string.IsNullOrEmpty(colConfig.Name))
            {
                try
                {
                    var propInfo = typeof(SheetTableRowData).GetProperty(colConfig.Name);
                    if (propInfo != null)
                    {
                        var displayName = PubClass.GetItemDispName(propInfo);
                        if (!string.IsNullOrEmpty(displayName) && displayName != propInfo.Name)
                        {
                            return displayName;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Lookup failures are only written to debug output, and the column name is
                    // used instead.
                    Debug.WriteLine($"[GetLocalizedColumnDisplayText] 获取多语言文本失败 [{colConfig.Name}]: {ex.Message}{ex.StackTrace}");
                }

                // 回退：返回列名本身
                return colConfig.Name;
            }

            return string.Empty;
        }
    }
}
