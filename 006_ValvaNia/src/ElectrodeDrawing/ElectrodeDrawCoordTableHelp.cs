/*
 * Draws an electrode coordinate table into the current NX work part: a grid of line curves plus
 * one text note per cell, with the direction column shown as small chamfered-rectangle symbols
 * instead of text. The constructor copies a template label and its position.
 * CreateTableLeaderNotes then makes one header label per column from that template, lets
 * GetNotesData fill each header's Rows with one cell per table row, draws the grid with
 * CreateTableLine, and places the notes with CreateListNode. CreateTableLine must run before
 * CreateListNode, because it writes the column centres that every cell position is taken from. Row
 * height is fixed at 6, while column widths scale with the requested table width.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using GalnoZo.Config;
using GalnoZo.Utils;
using DormeTia;
using ValvaNia.Utils;
using NXOpen;


namespace ValvaNia.ElectrodeDrawing
{
    public class ElectrodeDrawCoordTableHelp
    {
        /// <summary>
        /// Top-left corner of the grid; set by CreateTableLeaderNotes and read when the grid lines
        /// are drawn.
        /// </summary>
        private double LeftTopX;
        private double LeftTopY;
        /// <summary>
        /// Height of the header row and of every data row; text sits half a row, 3 units, below the
        /// top line of its row.
        /// </summary>
        private const double RowHeight = 6.0;
        private const double NotesBlockWidth = 28.0;
        private const double NotesBlockHeight = 21.0;
        /// <summary>
        /// Sum of the unscaled column widths (6 + 10 + 12 + 12 + 12 + 8 + 12 + 12 + 12), so the
        /// scaled columns add up to the requested table width.
        /// </summary>
        private const double DefaultTableWidth = 96.0;

        private List<ElectrodeCoordinate> _ElectrodeCoordinates;

        /// <summary>
        /// Template label: every header and cell is cloned from it, so its font and text settings
        /// carry through the whole table.
        /// </summary>
        private CoordViewLable _TextNote;
        private int _priimaryDimensionDecimalPlaces;
        /// <summary>
        /// Requested table width; zero or a negative value falls back to 96.
        /// </summary>
        private double _coordinateTableWidth;

        public ElectrodeDrawCoordTableHelp(List<ElectrodeCoordinate> electrodeCoordinates, ViewLable viewLable, int priimaryDimensionDecimalPlaces, double coordinateTableWidth = DefaultTableWidth)
        {
            _ElectrodeCoordinates = electrodeCoordinates;
            _TextNote = new CoordViewLable();
            ReflectionTool.Clone(viewLable, ref _TextNote);
            //clone会丢失点与中的点坐标
            _TextNote.TempPositionF = new PointF((float)viewLable.LabelPositionX, (float)viewLable.LabelPositionY);
            _priimaryDimensionDecimalPlaces = priimaryDimensionDecimalPlaces;
            _coordinateTableWidth = coordinateTableWidth > 0.0 ? coordinateTableWidth : DefaultTableWidth;
        }


        /// <summary>
        /// Example: a width of 120 gives a scale of 1.25 and puts LeftTopX 24 to the left of the
        /// template position, so the right edge of the table stays 96 past the template X whatever
        /// the width.
        /// </summary>
        public void CreateTableLeaderNotes()
        {
            double widthScale = _coordinateTableWidth / DefaultTableWidth;

            LeftTopX = _TextNote.TempPositionF.X + DefaultTableWidth - _coordinateTableWidth;
            LeftTopY = _TextNote.TempPositionF.Y;
            // The template gets the grid corner before any header is cloned, so every header
            // starts at that corner; CreateTableLine later moves each header to the centre of its
            // column.
            _TextNote.TempPositionF = new PointF((float)LeftTopX, (float)LeftTopY);

            // Set before the headers are cloned, since GetNotesData adds cells to each header's
            // Rows list.
            _TextNote.Rows = new List<CoordViewLable>();

            _TextNote.AlignmentPosition = AlignmentPositionNX.MidCenter;
            int coordWidth = 12;

            List<CoordViewLable> columLabels = new List<CoordViewLable>();

            CoordViewLable idLabel = _TextNote.Clone("ID", 6.0 * widthScale);
            CoordViewLable typeLabel = _TextNote.Clone("Type", 10.0 * widthScale);

            CoordViewLable xLabel = _TextNote.Clone("X", coordWidth * widthScale);
            CoordViewLable yLabel = _TextNote.Clone("Y", coordWidth * widthScale);
            CoordViewLable zLabel = _TextNote.Clone("Z", coordWidth * widthScale);
            bool directionLabelIsChamfer = true;
            // Only this header is marked as the direction column. Its cells are cloned from it and
            // are drawn as symbols, while CreateListNode still writes the header itself as text.
            CoordViewLable directionLabel = _TextNote.Clone(ElectrodeDrawingRes.Direction, 8.0 * widthScale, directionLabelIsChamfer);

            CoordViewLable topLabel = _TextNote.Clone("TopZ", coordWidth * widthScale);

            CoordViewLable chamferLabel = _TextNote.Clone(ElectrodeDrawingRes.Chamfer, 12.0 * widthScale);
            CoordViewLable angleLabel = _TextNote.Clone(ElectrodeDrawingRes.Angle, 12.0 * widthScale);

            GetNotesData(idLabel, typeLabel, xLabel, yLabel, zLabel,
                directionLabel, topLabel, chamferLabel, angleLabel);

            columLabels.AddRange(new CoordViewLable[] { idLabel, typeLabel, xLabel, yLabel, zLabel,
                directionLabel, topLabel, chamferLabel, angleLabel });

            // Headers with two-character names switch to the chinesef font.
            if (directionLabel.Name.Length == 2)
                directionLabel.FontName = "chinesef";

            if (angleLabel.Name.Length == 2)
                angleLabel.FontName = "chinesef";

            if (chamferLabel.Name.Length == 2)
                chamferLabel.FontName = "chinesef";

            // One grid row per ID cell plus the header row; every column gets the same number of
            // cells, so the ID count stands for all columns.
            CreateTableLine(columLabels.ToArray(), idLabel.Rows.Count + 1);

            CreateListNode(columLabels.ToArray());
        }



        /// <summary>
        /// An entry with a StartCenter adds two rows, a start-point row and an end-point row with
        /// the same ID; an entry without one adds only its end-point row. Example: two entries,
        /// only the first with a start point, give three rows, so the grid has four rows counting
        /// the header. Each cell is a fresh Clone of a per-column working copy, taken right after
        /// the copy's Name is set.
        /// </summary>
        private void GetNotesData(CoordViewLable idLabel, CoordViewLable typeLabel,
            CoordViewLable xLabel, CoordViewLable yLabel, CoordViewLable zLabel,
            CoordViewLable directionLabel, CoordViewLable topLabel, CoordViewLable chamferLabel, CoordViewLable angleLabel)
        {
            int priimaryDimensionDecimalPlaces = _priimaryDimensionDecimalPlaces;
            // Zero or negative decimal places keep three decimals; 2 gives "f2", which prints
            // 12.3456 as 12.35.
            string format = "f3";
            if (priimaryDimensionDecimalPlaces > 0)
                format = string.Format("f{0}", priimaryDimensionDecimalPlaces);

            // Working copies are cloned from the headers, so the cells made from them start with
            // the header's width and direction flag.
            CoordViewLable clonedIdLabel = idLabel.Clone();
            CoordViewLable clonedTypeLabel = typeLabel.Clone();
            CoordViewLable clonedXLabel = xLabel.Clone();
            CoordViewLable clonedYLabel = yLabel.Clone();
            CoordViewLable clonedZLabel = zLabel.Clone();
            CoordViewLable clonedDirectionLabel = directionLabel.Clone();
            CoordViewLable clonedTopLabel = topLabel.Clone();
            CoordViewLable clonedAngleLabel = angleLabel.Clone();
            CoordViewLable clonedChamferLabel = chamferLabel.Clone();

            foreach (var e in this._ElectrodeCoordinates)
            {
                //ID
                if (e.StartCenter != null)
                {
                    clonedIdLabel.Name = e.ChamferNoteName;
                    idLabel.Rows.Add(clonedIdLabel.Clone());

                    //Type
                    clonedTypeLabel.Name = ToolsRes.Start_Point;
                    // Once a two-character type name has set the chinesef font and aspect ratio
                    // 1.0 on the working copy, those settings stay on it for every later type
                    // cell.
                    if (clonedTypeLabel.Name.Length == 2)
                    {
                        clonedTypeLabel.FontName = "chinesef";
                        clonedTypeLabel.GeneralTextAspectRatio = 1.0;
                    }
                    typeLabel.Rows.Add(clonedTypeLabel.Clone());



                    //X/Y/Z
                    clonedXLabel.Name = e.StartCenter.WcsPoint[0].ToString(format);
                    xLabel.Rows.Add(clonedXLabel.Clone());

                    clonedYLabel.Name = e.StartCenter.WcsPoint[1].ToString(format);
                    yLabel.Rows.Add(clonedYLabel.Clone());

                    clonedZLabel.Name = e.StartCenter.WcsPoint[2].ToString(format);
                    zLabel.Rows.Add(clonedZLabel.Clone());

                    //Direction
                    clonedDirectionLabel.ChamferDirection = e.ChamferDirectionEnum;
                    directionLabel.Rows.Add(clonedDirectionLabel.Clone());

                    //Top Z
                    clonedTopLabel.Name = "";
                    // The start row leaves Top Z blank; only an entry without a start point shows
                    // a Top Z value.
                    topLabel.Rows.Add(clonedTopLabel.Clone());

                    // A negative angle leaves the cell blank. A positive angle is shown as 360
                    // minus the angle, so 90 prints as 270; 0 stays 0. The value is rounded to
                    // three places and followed by <$s>.
                    if (e.Angle >= 0.0)
                    {
                        double value = 0.0;
                        if (e.Angle > 0.0)
                        {
                            value = 360.0 - e.Angle;
                        }

                        clonedAngleLabel.Name = $"{Math.Round(value, 3).ToString()}<$s>";
                    }
                    else
                    {
                        clonedAngleLabel.Name = string.Empty;
                    }

                    angleLabel.Rows.Add(clonedAngleLabel.Clone());

                    clonedChamferLabel.Name = e.ChamferDirectionName;
                    if (clonedChamferLabel.Name.Length == 2)
                        clonedChamferLabel.FontName = "chinesef";

                    chamferLabel.Rows.Add(clonedChamferLabel.Clone());

                    // Prepares the type text for the end-point row, which the shared part of the
                    // loop adds next.
                    clonedTypeLabel.Name = ToolsRes.End_Point;
                }
                else
                {
                    // An entry without a start point gets a blank type.
                    clonedTypeLabel.Name = "";
                }

                // From here on, every entry adds its end-point row.
                clonedIdLabel.Name = e.ChamferNoteName;

                idLabel.Rows.Add(clonedIdLabel.Clone());

                if (clonedTypeLabel.Name.Length == 2)
                {
                    clonedTypeLabel.FontName = "chinesef";
                    clonedTypeLabel.GeneralTextAspectRatio = 1.0;
                }
                typeLabel.Rows.Add(clonedTypeLabel.Clone());

                //X/Y/Z
                clonedXLabel.Name = e.EndCenter.WcsPoint[0].ToString(format);
                // EndCenter is read for every entry, with or without a start point.
                xLabel.Rows.Add(clonedXLabel.Clone());

                clonedYLabel.Name = e.EndCenter.WcsPoint[1].ToString(format);
                yLabel.Rows.Add(clonedYLabel.Clone());

                clonedZLabel.Name = e.EndCenter.WcsPoint[2].ToString(format);
                zLabel.Rows.Add(clonedZLabel.Clone());

                //Direction
                clonedDirectionLabel.ChamferDirection = e.ChamferDirectionEnum;
                directionLabel.Rows.Add(clonedDirectionLabel.Clone());

                //Top Z
                if (e.StartCenter == null)
                {
                    // Without a start point, Top Z shows the electrode box's MinZ in the same
                    // decimal format.
                    clonedTopLabel.Name = e.ElectrodeBox.MinZ.ToString(format);
                }
                else
                {
                    clonedTopLabel.Name = "";
                }

                topLabel.Rows.Add(clonedTopLabel.Clone());

                // Same angle rule as the start row.
                if (e.Angle >= 0.0)
                {
                    double value = 0.0;
                    if (e.Angle > 0.0)
                    {
                        value = 360.0 - e.Angle;
                    }

                    clonedAngleLabel.Name = $"{Math.Round(value, 3).ToString()}<$s>";
                }
                else
                {
                    clonedAngleLabel.Name = string.Empty;
                }

                angleLabel.Rows.Add(clonedAngleLabel.Clone());


                clonedChamferLabel.Name = e.ChamferDirectionName;

                if (clonedChamferLabel.Name.Length == 2)
                    clonedChamferLabel.FontName = "chinesef";

                chamferLabel.Rows.Add(clonedChamferLabel.Clone());
            }
        }

        /// <summary>
        /// Draws the vertical lines first: one at the left edge and one after each column, each
        /// running from LeftTopY down RowCount rows, so nine columns give ten lines. It also moves
        /// each header to the centre of its column and half a row below the top; CreateListNode
        /// places the header note there and measures every cell from it.
        /// </summary>
        private void CreateTableLine(CoordViewLable[] columLabels, int RowCount)
        {
            if (columLabels == null || columLabels.Length == 0)
                return;

            Point3d startPoint = new Point3d();
            Point3d endPoint = new Point3d();

            startPoint.X = LeftTopX;
            startPoint.Y = LeftTopY;

            endPoint.X = LeftTopX;
            endPoint.Y = LeftTopY - RowCount * RowHeight;
            //Draw Vertical Line
            CreateLine(startPoint, endPoint);
            double offsetX = 0.0;
            foreach (CoordViewLable columLabel in columLabels)
            {
                startPoint.X += columLabel.ColunmWidth;
                endPoint.X += columLabel.ColunmWidth;

                // The header's X still holds LeftTopX from the template, so adding offsetX and
                // half the width gives the column centre. Example: with LeftTopX 100 and unscaled
                // widths, ID goes to 103 and Type goes to 111 (100 + 6 + 5).
                columLabel.TempPositionF = new PointF((float)(columLabel.TempPositionF.X + offsetX + columLabel.ColunmWidth / 2.0), columLabel.TempPositionF.Y - 3);
                columLabel.LabelPositionX = columLabel.TempPositionF.X;
                columLabel.LabelPositionY = columLabel.TempPositionF.Y;

                CreateLine(startPoint, endPoint);
                offsetX += columLabel.ColunmWidth;
            }

            // The horizontal lines span the summed column widths.
            startPoint.X = LeftTopX;
            endPoint.X = LeftTopX + offsetX;

            //Draw Horizontal Line
            for (int i = 1; i <= RowCount; i++)
            {
                // RowCount lines, from one row below LeftTopY down to the bottom edge.
                startPoint.Y = LeftTopY - i * RowHeight;
                endPoint.Y = LeftTopY - i * RowHeight;
                CreateLine(startPoint, endPoint);
            }
        }

        /// <summary>
        /// Writes each non-empty header as a note, then places its cells one row apart below the
        /// header centre, so cell k sits k × 6 below it.
        /// </summary>
        private void CreateListNode(CoordViewLable[] columLabels)
        {
            if (columLabels == null || columLabels.Length == 0)
                return;

            foreach (CoordViewLable column in columLabels)
            {
                if (!string.IsNullOrEmpty(column.Name))
                    DimensionHelper.AddNoteByObject(column, null);
                int rowIndex = 1;
                foreach (CoordViewLable row in column.Rows)
                {
                    row.TempPositionF = new PointF(column.TempPositionF.X, (float)(column.TempPositionF.Y - rowIndex * RowHeight));
                    row.LabelPositionX = row.TempPositionF.X;
                    row.LabelPositionY = row.TempPositionF.Y;

                    // Angle cells shift 1.5 to the right in the note position only; TempPositionF
                    // keeps the column centre.
                    if (column.Name == ElectrodeDrawingRes.Angle)
                    {
                        row.LabelPositionX += 1.5;
                    }

                    rowIndex++;
                    CreateTextNoteAndChamferSym(row);
                }
            }
        }

        private void CreateRectangle(double x, double y)
        {
            Point3d startPoint = new Point3d();
            Point3d endPoint = new Point3d();

            startPoint.X = x;
            startPoint.Y = y;

            endPoint.X = startPoint.X + NotesBlockWidth;
            endPoint.Y = startPoint.Y;

            CreateLine(startPoint, endPoint);

            startPoint.Y -= 6.0;
            endPoint.Y = startPoint.Y;

            CreateLine(startPoint, endPoint);

            startPoint.Y -= 15.0;
            endPoint.Y = startPoint.Y;

            CreateLine(startPoint, endPoint);

            startPoint.Y += NotesBlockHeight;
            endPoint.X = startPoint.X;
            CreateLine(startPoint, endPoint);

            startPoint.X += 20.0;
            endPoint.X = startPoint.X;
            CreateLine(startPoint, endPoint);

            startPoint.X += 8.0;
            endPoint.X = startPoint.X;
            CreateLine(startPoint, endPoint);

            startPoint.X -= 22.0;
            endPoint.X = startPoint.X;
            endPoint.Y += 15.0;
            CreateLine(startPoint, endPoint);
        }

        /// <summary>
        /// A direction cell becomes a chamfer symbol centred on the cell at the default 4 by 4
        /// size, which fits inside the 6-high row; any other cell becomes a note unless its text is
        /// empty.
        /// </summary>
        private void CreateTextNoteAndChamferSym(CoordViewLable tn)
        {
            if (!tn.IsChamferDirection)
            {
                if (!string.IsNullOrEmpty(tn.Name))
                    DimensionHelper.AddNoteByObject(tn, null);
                return;
            }

            Point3d startPoint = new Point3d(tn.TempPositionF.X, tn.TempPositionF.Y, 0.0);
            DrawingRectangleChamfer twoSidesOneCham = new DrawingRectangleChamfer(tn.ChamferDirection, startPoint);
            twoSidesOneCham.Draw();
        }

        /// <summary>
        /// Grid lines are set to width Five; the symbol lines drawn by DrawingRectangleChamfer keep
        /// the default width.
        /// </summary>
        private void CreateLine(Point3d StartPoint, Point3d EndPoint)
        {
            Part workPart = Session.GetSession().Parts.Work;

            Line line = workPart.Curves.CreateLine(StartPoint, EndPoint);

            line.LineWidth = DisplayableObject.ObjectWidth.Five;
            line.RedisplayObject();
        }


        /// <summary>
        /// One type serves as template, header and cell: headers keep their cells in Rows together
        /// with a column width, and cells reuse the same fields for their text and position.
        /// </summary>
        [Serializable]
        [Obfuscation(Exclude = true)]
        private class CoordViewLable : ViewLable
        {
            public List<CoordViewLable> Rows { get; set; }

            /// <summary>
            /// Width of the column this label heads, already multiplied by the width scale.
            /// </summary>
            public double ColunmWidth { get; set; }

            /// <summary>
            /// True marks a label whose cells are drawn as chamfer symbols rather than text.
            /// </summary>
            public bool IsChamferDirection { get; set; }

            /// <summary>
            /// A cell whose direction is never set draws the LeftBottom shape.
            /// </summary>
            public ChamferDirectionType ChamferDirection { get; set; } = ChamferDirectionType.LeftBottom;

            /// <summary>
            /// Working position in drawing coordinates; LabelPositionX and LabelPositionY are
            /// copied from it before a note is created.
            /// </summary>
            public PointF TempPositionF { get; set; }

            /// <summary>
            /// All three overloads copy through CloneTool.ToClone. The named overloads then
            /// overwrite the name and width, and the last one also sets the direction flag.
            /// </summary>
            public CoordViewLable Clone()
            {
                return CloneTool.ToClone(this);
            }

            public CoordViewLable Clone(string name, double colunmWidth)
            {
                CoordViewLable dst = CloneTool.ToClone(this);
                dst.Name = name;
                dst.ColunmWidth = colunmWidth;
                return dst;
            }

            public CoordViewLable Clone(string name, double colunmWidth, bool isChamferDirection)
            {
                CoordViewLable dst = CloneTool.ToClone(this);
                dst.Name = name;
                dst.ColunmWidth = colunmWidth;
                dst.IsChamferDirection = isChamferDirection;
                return dst;
            }
        }
    }
}
