/*
 * Lays out and draws, in the NX work part, a coordinate table for electrode positions: one row per
 * end point plus an extra start row for items that have a start point. Its columns are ID, type,
 * X, Y, Z, a chamfer-direction symbol, top Z, chamfer and angle. The constructor copies the
 * caller's label into a private CoordViewLable whose TempPositionF marks the table's top-left
 * corner. CreateTableLeaderNotes then makes one header label per column, fills each header's Rows
 * with per-row cell labels, draws the grid lines (which also fixes each header's centre position)
 * and finally places the header and cell notes. TX and TY hold the table origin that the
 * grid-drawing steps share.
 */
using PelvaLio;
using GalnoZo.Config;
using GalnoZo.Utils;
using DormeTia;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Blocks;
using NXOpen.Features;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// Holds the table state for one drawing pass; CreateTableLeaderNotes is the only public method
    /// and works from the data given to the constructor.
    /// </summary>
    public class ElectrodeDrawCoordTableHelp
    {
        /// <summary>
        /// 程序逻辑：逐个画坐标表，需要记录多个x坐标值方便下一列的操作。
        /// </summary>
        double TX = 0;

        /// <summary>
        /// 逐个画坐标表，需要记录多个Y坐标值方便下一列的操作。
        /// </summary>
        double TY = 0;

        /// <summary>
        /// Source items; each one yields one or two table rows in ElectrodeCoordActionData.
        /// </summary>
        List<ElectrodeCoordinate> ElectrodeCoordinates;
        /// <summary>
        /// Private working copy of the caller's label and the template every column header is
        /// cloned from.
        /// </summary>
        CoordViewLable ViewLable;
        /// <summary>
        /// Decimal places for coordinate cells; a value of zero or below falls back to three.
        /// </summary>
        int PriimaryDimensionDecimalPlaces = 0;

        /// <summary>
        /// 坐标表构造
        /// </summary>
        /// <param name="electrodeCoordinates">电极层位坐标信息</param>
        /// <param name="viewLable">需要标注在图纸上的主标签对象</param>
        /// <param name="priimaryDimensionDecimalPlaces">标注显示几位小数</param>
        public ElectrodeDrawCoordTableHelp(List<ElectrodeCoordinate> electrodeCoordinates, ViewLable viewLable, int priimaryDimensionDecimalPlaces)
        {

            ElectrodeCoordinates = electrodeCoordinates;


            // Later layout changes go to this separate CoordViewLable object, which
            // ReflectionTool.Clone fills from the caller's label.
            ViewLable = new CoordViewLable();
            ReflectionTool.Clone(viewLable, ref ViewLable);

            //设置标签的标注位置
            ViewLable.TempPositionF = new PointF((float)viewLable.LabelPositionX, (float)viewLable.LabelPositionY);
            PriimaryDimensionDecimalPlaces = priimaryDimensionDecimalPlaces;
        }


        /// <summary>
        /// Width of the coordinate-style columns. With ID at 6, Type at 10, Direction at 8 and six
        /// columns of 12, the table is 96 wide.
        /// </summary>
        const int CoordUnitWidth = 12;
        /// <summary>
        /// Height of every row, header included; header text sits half a row (3) below the top
        /// line.
        /// </summary>
        const double TableRowHeight = 6;

        public void CreateTableLeaderNotes()
        {
            // The table's top-left corner comes from the label position given to the constructor,
            // and DrawGridLine measures every line from here.
            TX = ViewLable.TempPositionF.X;
            TY = ViewLable.TempPositionF.Y;
            // Rows and AlignmentPosition are set on the template before the column labels are
            // cloned from it. ElectrodeCoordActionData adds cells to each column's Rows, so the
            // list must exist first.
            ViewLable.Rows = new List<CoordViewLable>();
            ViewLable.AlignmentPosition = AlignmentPositionNX.MIDDLE_CENTER;

            List<CoordViewLable> viewLables = new List<CoordViewLable>();

            CoordViewLable coordViewLableID = ViewLable.Clone("ID", 6);
            CoordViewLable coordViewLableType = ViewLable.Clone("Type", 10);
            CoordViewLable coordViewLableX = ViewLable.Clone("X", CoordUnitWidth);
            CoordViewLable coordViewLableY = ViewLable.Clone("Y", CoordUnitWidth);
            CoordViewLable coordViewLableZ = ViewLable.Clone("Z", CoordUnitWidth);
            // Only this column is flagged as a chamfer-direction column, so DrawTableObject draws
            // its cells as rectangle symbols instead of text; its header is still written as a
            // note.
            CoordViewLable coordViewLableDirection = ViewLable.Clone(ElectrodeDrawingRes.Direction, 8, true);
            CoordViewLable coordViewLableTopZ = ViewLable.Clone("TopZ", CoordUnitWidth);
            CoordViewLable coordViewLableChamfer = ViewLable.Clone(ElectrodeDrawingRes.Chamfer, 12);
            CoordViewLable coordViewLableAngle = ViewLable.Clone(ElectrodeDrawingRes.Angle, 12);

            ElectrodeCoordActionData(coordViewLableID, coordViewLableType, coordViewLableX, coordViewLableY, coordViewLableZ, coordViewLableDirection, coordViewLableTopZ, coordViewLableChamfer, coordViewLableAngle);

            viewLables.AddRange(new CoordViewLable[] { coordViewLableID, coordViewLableType, coordViewLableX, coordViewLableY, coordViewLableZ, coordViewLableDirection, coordViewLableTopZ, coordViewLableChamfer, coordViewLableAngle });

            // Two-character header names switch to the chinesef font; ElectrodeCoordActionData
            // applies the same test to cell text.
            if (coordViewLableDirection.Name.Length == 2)
                coordViewLableDirection.FontName = "chinesef";
            if (coordViewLableAngle.Name.Length == 2)
                coordViewLableAngle.FontName = "chinesef";
            if(coordViewLableChamfer.Name.Length == 2)
                coordViewLableChamfer.FontName = "chinesef";
            // The row count is the ID column's cell count plus the header row; every column
            // receives one cell per row, so any column would give the same count. DrawGridLine
            // must run before DrawGridContent because it sets each header's centre position, and
            // the cells are then placed below it.
            DrawGridLine(viewLables.ToArray(), coordViewLableID.Rows.Count + 1);
            DrawGridContent(viewLables.ToArray());
        }

        /// <summary>
        /// 插入表格数据
        /// </summary>
        /// <param name="viewLableID"></param>
        /// <param name="viewLableType"></param>
        /// <param name="viewLableX"></param>
        /// <param name="viewLableY"></param>
        /// <param name="viewLableZ"></param>
        /// <param name="viewLableTopZ"></param>
        /// <param name="viewLableChamfer"></param>
        /// <param name="viewLableAngle"></param>
        private void ElectrodeCoordActionData(CoordViewLable viewLableID, CoordViewLable viewLableType, CoordViewLable viewLableX,
            CoordViewLable viewLableY, CoordViewLable viewLableZ, CoordViewLable viewLableDirection, CoordViewLable viewLableTopZ, CoordViewLable viewLableChamfer, CoordViewLable viewLableAngle)
        {

            // Example: 2 decimal places gives the format f2, so 12.3456 prints as 12.35, while 0
            // keeps f3 and prints 12.346.
            int loopControlX = PriimaryDimensionDecimalPlaces;
            string dimensionDecimalPlacesTxt = "f3";
            if (loopControlX > 0)
                dimensionDecimalPlacesTxt = string.Format("f{0}", loopControlX);

            // Per-column row templates: each cell is made by setting the template and adding a
            // clone of it, so every row gets its own object. Settings such as FontName, once
            // changed on a template, stay for all later rows.
            CoordViewLable viewLableTempID = viewLableID.Clone();
            CoordViewLable viewLableTempType = viewLableType.Clone();
            CoordViewLable viewLableTempX = viewLableX.Clone();
            CoordViewLable viewLableTempY = viewLableY.Clone();
            CoordViewLable viewLableTempZ = viewLableZ.Clone();
            CoordViewLable viewLableTempDirection = viewLableDirection.Clone();
            CoordViewLable viewLableTempTopZ = viewLableTopZ.Clone();
            CoordViewLable viewLableTempAngle = viewLableAngle.Clone();
            CoordViewLable viewLableTempChamfer = viewLableChamfer.Clone();

            foreach (ElectrodeCoordinate item in ElectrodeCoordinates)
            {
                //填充开始行坐标
                if (item.StartCenter != null)
                {
                    // An item with a start point gets an extra start row first, with a blank TopZ
                    // cell and the same ID, Direction, Angle and Chamfer as its end row.
                    viewLableTempID.Name = item.ChamferNoteName;
                    viewLableID.Rows.Add(viewLableTempID.Clone());

                    viewLableTempType.Name = ToolsRes.Start_Point;
                    if (viewLableTempType.Name.Length == 2)
                    {
                        viewLableTempType.FontName = "chinesef";
                        viewLableTempType.GeneralTextAspectRatio = 1;
                    }

                    viewLableType.Rows.Add(viewLableTempType.Clone());

                    viewLableTempX.Name = item.StartCenter.WcsPoint[0].ToString(dimensionDecimalPlacesTxt);
                    viewLableX.Rows.Add(viewLableTempX.Clone());

                    viewLableTempY.Name = item.StartCenter.WcsPoint[1].ToString(dimensionDecimalPlacesTxt);
                    viewLableY.Rows.Add(viewLableTempY.Clone());

                    viewLableTempZ.Name = item.StartCenter.WcsPoint[2].ToString(dimensionDecimalPlacesTxt);
                    viewLableZ.Rows.Add(viewLableTempZ.Clone());

                    viewLableTempDirection.ChamferDirection = item.ChamferDirectionEnum;
                    viewLableDirection.Rows.Add(viewLableTempDirection.Clone());

                    viewLableTempTopZ.Name = "";
                    viewLableTopZ.Rows.Add(viewLableTempTopZ.Clone());

                    // An angle of zero or more is shown as 360 minus the angle, with 0 kept as 0
                    // and the <$s> tag appended; for example, 90 prints 270<$s>. A negative angle
                    // leaves the cell empty.
                    if (item.Angle >= 0)
                    {
                        double ang = 0;
                        if (item.Angle > 0)
                        {
                            ang = 360 - item.Angle;
                        }
                        viewLableTempAngle.Name = string.Format("{0}<$s>", Math.Round(ang, 3).ToString());
                    }
                    else
                    {
                        viewLableTempAngle.Name = string.Empty;
                    }
                    viewLableAngle.Rows.Add(viewLableTempAngle.Clone());


                    viewLableTempChamfer.Name = item.ChamferDirectionName;
                    if (viewLableTempChamfer.Name.Length == 2)
                        viewLableTempChamfer.FontName = "chinesef";
                    viewLableChamfer.Rows.Add(viewLableTempChamfer.Clone());

                    // Primes the Type template so the following end row is labelled as the end
                    // point; an item without a start gets a blank Type instead.
                    viewLableTempType.Name = ToolsRes.End_Point;

                }
                else
                {
                    viewLableTempType.Name = "";
                }

                //填充结束行坐标
                viewLableTempID.Name = item.ChamferNoteName;
                // The end row is written for every item, from EndCenter.
                viewLableID.Rows.Add(viewLableTempID.Clone());

                if (viewLableTempType.Name.Length == 2)
                {
                    viewLableTempType.FontName = "chinesef";
                    viewLableTempType.GeneralTextAspectRatio = 1;
                }

                viewLableType.Rows.Add(viewLableTempType.Clone());

                viewLableTempX.Name = item.EndCenter.WcsPoint[0].ToString(dimensionDecimalPlacesTxt);
                viewLableX.Rows.Add(viewLableTempX.Clone());

                viewLableTempY.Name = item.EndCenter.WcsPoint[1].ToString(dimensionDecimalPlacesTxt);
                viewLableY.Rows.Add(viewLableTempY.Clone());

                viewLableTempZ.Name = item.EndCenter.WcsPoint[2].ToString(dimensionDecimalPlacesTxt);
                viewLableZ.Rows.Add(viewLableTempZ.Clone());

                viewLableTempDirection.ChamferDirection = item.ChamferDirectionEnum;
                viewLableDirection.Rows.Add(viewLableTempDirection.Clone());



                // TopZ is filled only for items without a start point, as the negated WcsMaxZ of
                // the parent sheet's electrode view box; a WcsMaxZ of 15.2 with f3 prints -15.200.
                if (item.StartCenter == null)
                {
                    viewLableTempTopZ.Name = (-item.ParentSheetData.ElectrodeViewBox.WcsMaxZ).ToString(dimensionDecimalPlacesTxt);
                }
                else
                {
                    viewLableTempTopZ.Name = "";
                }

                viewLableTopZ.Rows.Add(viewLableTempTopZ.Clone());

                if (item.Angle >= 0)
                {
                    double ang = 0;
                    if (item.Angle > 0)
                    {
                        ang = 360 - item.Angle;
                    }
                    viewLableTempAngle.Name = string.Format("{0}<$s>", Math.Round(ang, 3).ToString());
                }
                else
                {
                    viewLableTempAngle.Name = string.Empty;
                }
                viewLableAngle.Rows.Add(viewLableTempAngle.Clone());


                viewLableTempChamfer.Name = item.ChamferDirectionName;
                if (viewLableTempChamfer.Name.Length == 2)
                    viewLableTempChamfer.FontName = "chinesef";
                viewLableChamfer.Rows.Add(viewLableTempChamfer.Clone());
            }
        }

        /// <summary>
        /// 绘制表格线
        /// </summary>
        private void DrawGridLine(CoordViewLable[] lables, int totalRow)
        {
            // Draws the left border first, spanning totalRow rows below TY.
            if (lables == null || lables.Length == 0)
                return;

            Point3d st;
            st = new Point3d();
            Point3d et;
            et = new Point3d();

            st.X = TX; st.Y = TY;
            et.X = TX; et.Y = TY - totalRow * TableRowHeight;

            DrawGridLine(st, et);

            double tempWidth = 0;
            // Each column adds its right border and shifts its header from its current
            // TempPositionF by the widths so far plus half its own width, and half a row down.
            // From the origin, ID centres 3 to the right and Type 11.
            foreach (var lable in lables)
            {
                st.X += lable.ColunmWidth;
                et.X += lable.ColunmWidth;

                lable.TempPositionF = new PointF((float)(lable.TempPositionF.X + tempWidth + lable.ColunmWidth / 2),
                    (float)(lable.TempPositionF.Y - 3));

                lable.LabelPositionX = (double)lable.TempPositionF.X;
                lable.LabelPositionY = (double)lable.TempPositionF.Y;
                DrawGridLine(st, et);
                tempWidth += lable.ColunmWidth;
            }

            // Draws one horizontal line below each row, all spanning the full summed width; for 3
            // rows they sit at TY−6, TY−12 and TY−18.
            st.X = TX; et.X = TX + tempWidth;
            for (int i = 1; i <= totalRow; i++)
            {
                st.Y = TY - i * TableRowHeight; et.Y = TY - i * TableRowHeight;
                DrawGridLine(st, et);
            }
        }

        /// <summary>
        /// 绘制表格内容
        /// </summary>
        private void DrawGridContent(CoordViewLable[] lables)
        {
            if (lables == null || lables.Length == 0)
                return;

            // Headers keep the positions set by DrawGridLine. Each cell takes its column's X and
            // sits one row height lower per row, so with the header at TY−3 the first cell is at
            // TY−9, the middle of the second row.
            foreach (CoordViewLable lable in lables)
            {
                //绘制表头信息
                if (!string.IsNullOrEmpty(lable.Name))
                    DimensionHelper.AddNoteByObject(lable, null);

                int rowCell = 1;
                //绘制内容
                foreach (CoordViewLable subLable in lable.Rows)
                {
                    subLable.TempPositionF = new PointF(lable.TempPositionF.X, (float)(lable.TempPositionF.Y - rowCell * TableRowHeight));
                    subLable.LabelPositionX = (double)subLable.TempPositionF.X;
                    subLable.LabelPositionY = (double)subLable.TempPositionF.Y;

                    //角度x位置右偏一点更容易阅读
                    if (lable.Name == ElectrodeDrawingRes.Angle)
                    {
                        // Only LabelPositionX moves, and TempPositionF keeps the column centre.
                        subLable.LabelPositionX += 1.5;
                    }

                    rowCell++;
                    DrawTableObject(subLable);
                }
            }
        }

        /// <summary>
        /// Draws a fixed frame 28 wide and 21 high at (x, y): horizontal lines at y, y−6 and y−21,
        /// full-height verticals at x, x+20 and x+28, and a short vertical at x+6 that spans only
        /// the top row.
        /// </summary>
        private void DrawDefaultCoorTable(double x, double y)
        {
            Point3d st;
            st = new Point3d();
            Point3d et;
            et = new Point3d();

            st.X = x; st.Y = y;

            et.X = st.X + 28; et.Y = st.Y;
            DrawGridLine(st, et);

            st.Y -= TableRowHeight;
            et.Y = st.Y;
            DrawGridLine(st, et);

            st.Y -= 2 * TableRowHeight + 3;
            et.Y = st.Y;
            DrawGridLine(st, et);

            st.Y += 3 * TableRowHeight + 3;
            et.X = st.X;
            DrawGridLine(st, et);

            st.X += 20;
            et.X = st.X;
            DrawGridLine(st, et);

            st.X += 8;
            et.X = st.X;
            DrawGridLine(st, et);

            st.X -= 22;
            et.X = st.X;
            et.Y += 2 * TableRowHeight + 3;
            DrawGridLine(st, et);
        }


        /// <summary>
        /// 绘制表格中的单元元素
        /// </summary>
        /// <param name="lable"></param>
        private void DrawTableObject(CoordViewLable lable)
        {
            // Text cells become notes only when non-empty, so blank Type, TopZ or Angle cells draw
            // nothing.
            if (!lable.IsChamferDirection)
            {
                //绘制文本
                if (!string.IsNullOrEmpty(lable.Name))
                    DimensionHelper.AddNoteByObject(lable, null);
            }
            else
            {
                //绘制倒角方向
                Point3d pointPosition = new Point3d(lable.TempPositionF.X, lable.TempPositionF.Y, 0);
                // The direction cell draws the default 4 by 4 symbol centred on the cell, which
                // fits inside the 8 wide by 6 high cell.
                DrawingRectangleChamfer chamfer = new DrawingRectangleChamfer(lable.ChamferDirection, pointPosition);
                chamfer.Draw();
            }
        }

        /// <summary>
        /// 绘制直线
        /// </summary>
        private void DrawGridLine(Point3d start, Point3d end)
        {
            Part wp = Session.GetSession().Parts.Work;
            Line autoLine = wp.Curves.CreateLine(start, end);
            // Table lines are given width One before being redisplayed.
            autoLine.LineWidth = DisplayableObject.ObjectWidth.One;
            autoLine.RedisplayObject();
        }

        /// <summary>
        /// Header or cell label used for layout. A header keeps its cells in Rows and its width in
        /// ColunmWidth, and TempPositionF holds the float position that is later copied to
        /// LabelPositionX and LabelPositionY.
        /// </summary>
        [Serializable]
        class CoordViewLable : ViewLable
        {
            public List<CoordViewLable> Rows { get; set; }
            public double ColunmWidth { get; set; }
            public bool IsChamferDirection { get; set; }
            public ChamferDirectionType ChamferDirection { get; set; }

            public System.Drawing.PointF TempPositionF { get; set; }

            /// <summary>
            /// Every overload returns the result of ToClone; the named overloads then set the
            /// header's name, its width and, optionally, the chamfer-direction flag.
            /// </summary>
            public CoordViewLable Clone()
            {
                return this.ToClone();
            }

            public CoordViewLable Clone(string name, double colunmWidth)
            {
                var newLable = this.ToClone();
                newLable.Name = name;
                newLable.ColunmWidth = colunmWidth;
                return newLable;
            }

            public CoordViewLable Clone(string name, double colunmWidth, bool isChamferDirection)
            {
                var newLable = this.ToClone();
                newLable.Name = name;
                newLable.ColunmWidth = colunmWidth;
                newLable.IsChamferDirection = isChamferDirection;
                return newLable;
            }
        }
    }
}
