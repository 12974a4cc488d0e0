/*
 * Draws one page of the program table as a grid of lines with text notes. The grid has a header
 * row of column titles and then one row per ViewRow, each mRowHeight tall, hanging down from the
 * top edge of the given rectangle. Horizontal lines span the rectangle's full width, while
 * vertical lines fall at the running sum of the column widths.
 */
using GalnoZo;
using GalnoZo.Config;
using DormeTia.Config;
using ValvaNia.Utils;
using NXOpen.Drawings;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;

namespace ValvaNia.PostProcess
{
    /// <summary>
    /// 程序表绘制类
    /// </summary>
    public class ProgramBillTableDraw
    {
        /// <summary>
        /// Columns[j] gives both the header title and the width of column j, and lines up with
        /// Cells[j] in every row.
        /// </summary>
        private List<ProgramBillTable.ViewColumn> mColumns;

        /// <summary>
        /// 程序表列配置
        /// </summary>
        private List<ProgramBillTable.ViewColumn> Columns { get => mColumns; set => mColumns = value; }

        /// <summary>
        /// Holds only the rows of the page being drawn.
        /// </summary>
        private List<ProgramBillTable.ViewRow> mRows;

        /// <summary>
        /// 程序表行数据
        /// </summary>
        private List<ProgramBillTable.ViewRow> Rows { get => mRows; set => mRows = value; }
        private ProgramBillTemplateConfig mTemplate;

        /// <summary>
        /// 绘制区域
        /// </summary>
        private Rectangle mRectangle;
        /// <summary>
        /// Row height in drawing units; the header row uses it too.
        /// </summary>
        private double mRowHeight;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="rectangle">绘制区域</param>
        /// <param name="rowHeight">行高</param>
        /// <param name="columns">列配置</param>
        /// <param name="rows">数据行</param>
        /// <param name="template">模板配置</param>
        public ProgramBillTableDraw(Rectangle rectangle, double rowHeight, List<ProgramBillTable.ViewColumn> columns, List<ProgramBillTable.ViewRow> rows, ProgramBillTemplateConfig template)
        {
            this.mRectangle = rectangle;
            this.mRowHeight = rowHeight;
            this.Columns = columns;
            this.Rows = rows;
            this.mTemplate = template;
        }

        /// <summary>
        /// 绘制程序表
        /// </summary>
        public void Draw()
        {
            DrawMemberLine();
        }

        /// <summary>
        /// Y grows upward here: drawing starts at Y + Height, the rectangle's top, and moves down
        /// one row height per row.
        /// </summary>
        private void DrawMemberLine()
        {
            double startX = mRectangle.Left;
            double startY = mRectangle.Y + mRectangle.Height;
            double endX = mRectangle.Right;
            double endY = mRectangle.Y + mRectangle.Height;
            //绘制表头
            double textX = mRectangle.Left + 0.5;
            // The loop makes Rows.Count + 1 passes. Pass 0 draws the header and pass i draws
            // Rows[i - 1]. Each pass first draws the line at that row's top edge.
            for (int i = 0; i < Rows.Count + 1; i++)
            {
                DwgUtils.DrawLine(new double[] { startX, startY, 0 }, new double[] { endX, endY, 0 });

                if (i == 0)
                {
                    for (int j = 0; j < Columns.Count; j++)
                    {
                        ViewLable viewLable = null;
                        var config = Columns[j].Config;
                        ValvaNia.Utils.ReflectionTool.Clone(config, ref viewLable);
                        string fontzh;
                        // The header font is chosen from the UI culture, and any culture not
                        // listed falls back to "kanji".
                        switch (Thread.CurrentThread.CurrentUICulture.Name)
                        {
                            case "zh-CN": fontzh = "chinesef_fs"; break;
                            case "en":
                            case "en-US": fontzh = "helios"; break;
                            default: fontzh = "kanji"; break;
                        }
                        viewLable.FontName = fontzh; viewLable.Name = config.DisplayText;
                        viewLable.LabelPositionX = textX;
                        // Text sits 0.5 right of the column's left line and at the row's vertical
                        // middle.
                        viewLable.LabelPositionY = startY - mRowHeight / 2;
                        ValvaNia.ElectrodeDrawing.DimensionHelper.AddNoteByObject(viewLable, null);
                        textX += Columns[j].ViewColumnWidth;
                    }
                }
                else
                {
                    // Reset because the previous pass moved textX across every column.
                    textX = mRectangle.Left + 0.5;
                    for (int j = 0; j < Columns.Count; j++)
                    {
                        ViewLable viewLable = null;
                        var cell = Rows[i - 1].Cells[j];
                        ValvaNia.Utils.ReflectionTool.Clone(cell, ref viewLable);
                        viewLable.Name = cell.DisplayText;
                        viewLable.LabelPositionX = textX;
                        viewLable.LabelPositionY = startY - mRowHeight / 2;
                        ValvaNia.ElectrodeDrawing.DimensionHelper.AddNoteByObject(viewLable, null);
                        textX += Columns[j].ViewColumnWidth;
                    }
                }

                startY -= mRowHeight;
                endY -= mRowHeight;
            }
            // Closes the bottom edge below the last row.
            DwgUtils.DrawLine(new double[] { startX, startY, 0 }, new double[] { endX, endY, 0 });

            startX = mRectangle.Left;
            startY = mRectangle.Y + mRectangle.Height;
            endX = mRectangle.Left;
            // For example, 2 rows 8 high from a top of 200 end at 176. The horizontal lines fall
            // at 200, 192, 184 and 176.
            endY = mRectangle.Y + mRectangle.Height - (Rows.Count + 1) * mRowHeight;
            DwgUtils.DrawLine(new double[] { startX, startY, 0 }, new double[] { endX, endY, 0 });

            for (int i = 0; i < Columns.Count; i++)
            {
                // Draws one vertical line at each column's right edge after the left border.
                startX += Columns[i].ViewColumnWidth;
                endX += Columns[i].ViewColumnWidth;
                DwgUtils.DrawLine(new double[] { startX, startY, 0 }, new double[] { endX, endY, 0 });
            }
        }

    }
}
