/*
 * Draws a coordinate table on the current NX drawing as a grid of lines plus one note per cell,
 * with a header row followed by one data row for each coordinate in the list. Column text and
 * widths start from a fixed default list, and optional configured column labels override them by
 * matching key. Every cell note is built from the anchor label and restyled from its column's
 * label. The anchor's Y position sets the table's top edge, and its X position, clamped to the
 * page margins, sets the right edge. GetTableBounds repeats the same layout arithmetic without
 * drawing, and row values come from electrode attributes on each coordinate's NX object, falling
 * back to sheet data.
 */
using NXOpen;
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Utils;

namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// One instance lays out one table: construct it with the coordinates and anchor, then call
    /// CreateTable to draw.
    /// </summary>
    public class MultiWorkstationCoordTableHelp
    {
        // ================= 列定义 =================
        private static readonly List<(string Name, double Width, bool IsChinese)> _columns
            = new List<(string, double, bool)>
        {
            ("NO",                                      6,  false),
            Col(ElectrodeDrawingRes.EDM_X,              9),
            Col(ElectrodeDrawingRes.EDM_Y,              9),
            Col(ElectrodeDrawingRes.EDM_Z,              9),
            Col(ElectrodeDrawingRes.Direction,          8),
            Col(ElectrodeDrawingRes.EDM_C_Angle,        7),
            Col(ElectrodeDrawingRes.Angle,              9),
            Col(ElectrodeDrawingRes.EDM_Rough,          8),
            Col(ElectrodeDrawingRes.EDM_Qty,            6),
            Col(ElectrodeDrawingRes.EDM_Semi,           8),
            Col(ElectrodeDrawingRes.EDM_Qty,            6),
            Col(ElectrodeDrawingRes.EDM_Fine,           8),
            Col(ElectrodeDrawingRes.EDM_Qty,            6),
            Col(ElectrodeDrawingRes.OrbitPattern,       9),
            Col(ElectrodeDrawingRes.EDM_Roughness,      7),
            Col(ElectrodeDrawingRes.EDM_Direction,      8),
            Col(ElectrodeDrawingRes.Workstation,        6),
        };

        /// <summary>
        /// The column order here must match MultiWorkstationCoordColumnLabel.Keys and GetRowValues.
        /// ResolveColumns recomputes the CJK flag from the final display text, so the flag set here
        /// is not used downstream.
        /// </summary>
        private static (string Name, double Width, bool IsChinese) Col(string name, double width)
            => (name, width, ContainsCjk(name));

        /// <summary>
        /// Any single character among CJK ideographs (4E00–9FFF), hiragana/katakana (3040–30FF) or
        /// full-width forms (FF00–FFEF) is enough; null or empty text gives false.
        /// </summary>
        private static bool ContainsCjk(string s)
            => !string.IsNullOrEmpty(s) && s.Any(c => (c >= 0x4E00 && c <= 0x9FFF)
                                                   || (c >= 0x3040 && c <= 0x30FF)
                                                   || (c >= 0xFF00 && c <= 0xFFEF));
        // ==============================================================

        private List<ElectrodeCoordinate> _allCoords;
        /// <summary>
        /// Template for every cell note and the placement reference: its X is the preferred left
        /// start and its Y is the table's top line.
        /// </summary>
        private GalnoZo.Config.ViewLable _anchor;
        /// <summary>
        /// Zero or negative falls back to three decimals for the X/Y/Z columns.
        /// </summary>
        private int _decimalPlaces;
        private float _pageWidth;
        /// <summary>
        /// Same order and count as _columns; Width holds the unscaled value.
        /// </summary>
        private List<(string Name, double Width, bool IsChinese, MultiWorkstationCoordColumnLabel Label)> _resolvedColumns;
        /// <summary>
        /// Every width is multiplied by this before drawing, e.g. 9 becomes 11.25.
        /// </summary>
        private const double ColumnWidthScale = 1.25;
        /// <summary>
        /// Height of each row; the header takes the first row.
        /// </summary>
        private const double RowHeight = 6;
        /// <summary>
        /// Minimum distance the table keeps from the page's left and right edges.
        /// </summary>
        private const double Margin = 5;

        /// <summary>
        /// Uses the same column resolution and left-edge logic as CreateTable, so both agree for
        /// the same inputs. bottomY counts the header row: anchor Y 200 with 4 data rows gives 200
        /// − 5×6 = 170.
        /// </summary>
        internal static void GetTableBounds(
            GalnoZo.Config.ViewLable anchor, int dataRowCount, float pageWidth,
            out double leftX, out double rightX, out double bottomY,
            List<MultiWorkstationCoordColumnLabel> configuredColumns = null)
        {
            var colDefs = ResolveColumns(configuredColumns);
            double totalW = colDefs.Sum(column => GetColumnWidth(column));
            leftX   = GetTableLeftX(anchor, pageWidth, totalW, colDefs);
            rightX  = leftX + totalW;
            bottomY = anchor.LabelPositionY - (dataRowCount + 1) * RowHeight;
        }

        /// <summary>
        /// Columns are resolved once here; the coordinate list is read only when CreateTable runs.
        /// </summary>
        public MultiWorkstationCoordTableHelp(List<ElectrodeCoordinate> coords,
            GalnoZo.Config.ViewLable anchor, int decimalPlaces, float pageWidth = 297,
            List<MultiWorkstationCoordColumnLabel> configuredColumns = null)
        {
            _allCoords     = coords;
            _anchor        = anchor;
            _decimalPlaces = decimalPlaces;
            _pageWidth     = pageWidth;
            _resolvedColumns = ResolveColumns(configuredColumns);
        }

        /// <summary>
        /// Draws the grid first, then the header notes, then the data rows. Every call adds new
        /// lines and notes to the work part.
        /// </summary>
        public void CreateTable()
        {
            double totalW = _resolvedColumns.Sum(column => GetColumnWidth(column));
            double left = GetTableLeftX(_anchor, _pageWidth, totalW, _resolvedColumns);
            double top  = _anchor.LabelPositionY;
            // For example, 2 gives "f2" and 0 gives "f3".
            string fmt  = _decimalPlaces > 0 ? $"f{_decimalPlaces}" : "f3";

            // The extra row is the header.
            int rowCount = _allCoords.Count + 1;
            DrawGrid(left, top, totalW, rowCount * RowHeight, _resolvedColumns.Select(column => GetColumnWidth(column)).ToList());

            // 表头
            double hx = left;
            for (int i = 0; i < _resolvedColumns.Count; i++)
            {
                var (name, w, chinese, label) = _resolvedColumns[i];
                double scaledWidth = GetColumnWidth((name, w, chinese, label));
                var cell = CloneCell(name, label);
                cell.LabelPositionX  = hx + scaledWidth / 2;
                // Text hangs 3 below the row's top line, which is halfway down a 6-high row.
                cell.LabelPositionY  = top - 3;
                cell.AlignmentPosition = AlignmentPositionNX.TopCenter;
                // "chinesef" applies only when the column label sets no font name; a configured
                // font applied in CloneCell takes priority.
                if (string.IsNullOrWhiteSpace(label?.FontName) && chinese) cell.FontName = "chinesef";
                DimensionHelper.AddNoteByObject(cell, null);
                hx += scaledWidth;
            }

            // 数据行
            for (int row = 0; row < _allCoords.Count; row++)
            {
                var co  = _allCoords[row];
                var attr = GetCoordinateAttribute(co);
                hx = left;
                // The +1 skips the header row, so row 0 with top 200 places text at 200 − 6 − 3 =
                // 191.
                double ry = top - (row + 1) * RowHeight - 3;
                // Without an NX object there is no multi-body attribute, so the row uses
                // single-electrode counts.
                var multiAttribute = co.ElectrodeNXObject == null ? null : PropertyTool.GetProperty<MultiBodyElectrodeAttribute>(co.ElectrodeNXObject);

                var values = GetRowValues(co, attr, multiAttribute, fmt);
                // values, _resolvedColumns and Keys are all indexed by the same position, so they
                // must keep the same length and order.
                for (int columnIndex = 0; columnIndex < values.Count; columnIndex++)
                {
                    var column = _resolvedColumns[columnIndex];
                    double scaledWidth = GetColumnWidth(column);
                    // The direction column gets a chamfer symbol drawn at the cell centre instead
                    // of a note, and its empty value string is ignored.
                    if (MultiWorkstationCoordColumnLabel.Keys[columnIndex] == "Direction")
                    {
                        var chamfer = new DrawingRectangleChamfer(co.ChamferDirectionEnum, new Point3d(hx + scaledWidth / 2, ry, 0));
                        chamfer.Draw();
                        hx += scaledWidth;
                        continue;
                    }

                    var cell = CloneCell(values[columnIndex], column.Label);
                    cell.LabelPositionX = hx + scaledWidth / 2;
                    cell.LabelPositionY = ry;
                    cell.AlignmentPosition = AlignmentPositionNX.TopCenter;
                    if (string.IsNullOrWhiteSpace(column.Label?.FontName) && column.IsChinese)
                        cell.FontName = "chinesef";
                    // Numeric-looking text with no configured font gets "helios". This branch
                    // excludes CJK columns, so at most one fallback applies.
                    if (string.IsNullOrWhiteSpace(column.Label?.FontName) && !column.IsChinese && IsNumeric(values[columnIndex]))
                        cell.FontName = "helios";
                    DimensionHelper.AddNoteByObject(cell, null);
                    hx += scaledWidth;
                }
            }
        }

        /// <summary>
        /// Only the width is scaled; the other tuple members do not affect the result.
        /// </summary>
        private static double GetColumnWidth((string Name, double Width, bool IsChinese, MultiWorkstationCoordColumnLabel Label) column)
        {
            return column.Width * ColumnWidthScale;
        }

        /// <summary>
        /// For each default column, this finds the first configured label whose Name equals the key
        /// at that index (ordinal, case-sensitive). Blank DisplayText keeps the default text. A
        /// width is taken only if it is positive and finite, so a configured width of 0 for a
        /// 9-wide column keeps 9.
        /// </summary>
        private static List<(string Name, double Width, bool IsChinese, MultiWorkstationCoordColumnLabel Label)> ResolveColumns(List<MultiWorkstationCoordColumnLabel> configuredColumns)
        {
            return _columns.Select((fallback, index) =>
            {
                string key = MultiWorkstationCoordColumnLabel.Keys[index];
                var label = configuredColumns?.FirstOrDefault(item => item != null && string.Equals(item.Name, key, StringComparison.Ordinal));
                string name = string.IsNullOrWhiteSpace(label?.DisplayText) ? fallback.Name : label.DisplayText;
                double width = label != null && label.Width > 0 && !double.IsNaN(label.Width) && !double.IsInfinity(label.Width) ? label.Width : fallback.Width;
                return (name, width, ContainsCjk(name), label);
            }).ToList();
        }

        /// <summary>
        /// Places the unscaled extent at anchor X and shifts it left if it would pass pageWidth −
        /// Margin, but not past the left margin. The scaled table's right edge then lines up with
        /// that extent's right edge. With the default columns (129 unscaled, 161.25 scaled), anchor
        /// X 200 and page width 297: 329 &gt; 292, so the start is 163, the right edge is 292, and
        /// the left edge is 130.75.
        /// </summary>
        private static double GetTableLeftX(GalnoZo.Config.ViewLable anchor, float pageWidth, double scaledWidth, List<(string Name, double Width, bool IsChinese, MultiWorkstationCoordColumnLabel Label)> columns)
        {
            double totalOriginalWidth = columns.Sum(column => column.Width);
            double anchorStart = anchor.LabelPositionX;
            double anchorEnd = anchor.LabelPositionX + totalOriginalWidth;
            if (anchorEnd > pageWidth - Margin)
            {
                anchorStart = pageWidth - Margin - totalOriginalWidth;
                if (anchorStart < Margin) anchorStart = Margin;
            }

            double rightEdge = anchorStart + totalOriginalWidth;
            return Math.Max(Margin, rightEdge - scaledWidth);
        }

        /// <summary>
        /// Prefers the attribute stored on the NX object. An exception or a null result falls back
        /// to the sheet data's attribute, which may itself be null.
        /// </summary>
        private DormeTia.ElectrodeAttribute GetCoordinateAttribute(ElectrodeCoordinate co)
        {
            if (co == null) return null;
            if (co.ElectrodeNXObject != null)
            {
                try
                {
                    var attribute = PropertyTool.GetProperty<DormeTia.ElectrodeAttribute>(co.ElectrodeNXObject);
                    if (attribute != null) return attribute;
                }
                catch (Exception) { }
            }
            return co.ParentSheetData?.Attribute;
        }

        // 列顺序与 _columns 对应
        private List<string> GetRowValues(ElectrodeCoordinate co, DormeTia.ElectrodeAttribute attr, DormeTia.MultiBodyElectrodeAttribute multiAttribute, string fmt)
        {
            // A blank attribute stands in for null so the fields below can be read without null
            // checks.
            if (attr == null) attr = new DormeTia.ElectrodeAttribute();
            string numFmt = "f2";
            // Tooth counts come from the multi-body settings only for MultiBodiesElectrode or
            // Coord objects; otherwise they come straight from the electrode attribute.
            bool isMulti = multiAttribute != null && (multiAttribute.Object_Type == ObjectTypeEnum.MultiBodiesElectrode || multiAttribute.Object_Type == ObjectTypeEnum.Coord);
            var toothCounts = isMulti ? GetToothCounts(multiAttribute) : (attr.Rough_Count, attr.Semi_Finish_Count, attr.Fine_Count);
            // Gaps within 0.0001 of zero show as empty; other gaps always use two decimals
            // regardless of fmt, e.g. 0.05 becomes "0.05".
            string roughGap = Math.Abs(attr.Rough_Gap) > 0.0001 ? attr.Rough_Gap.ToString(numFmt) : "";
            string semiGap = Math.Abs(attr.Semi_Finish_Gap) > 0.0001 ? attr.Semi_Finish_Gap.ToString(numFmt) : "";
            string fineGap = Math.Abs(attr.Fine_Gap) > 0.0001 ? attr.Fine_Gap.ToString(numFmt) : "";

            // Angle column: a negative angle shows empty, 0 stays 0, and a positive a shows 360 −
            // a rounded to three places, so 90 gives "270<$s>". Single electrodes show a count
            // only when the matching gap is non-zero; multi-body counts ignore the gap.
            return new List<string>
            {
                co.ChamferNoteName,                                             // NO
                co.EndCenter.WcsPoint[0].ToString(fmt),                        // X
                co.EndCenter.WcsPoint[1].ToString(fmt),                        // Y
                co.EndCenter.WcsPoint[2].ToString(fmt),                        // Z
                "",                                                            // 方向（图形）
                co.ChamferDirectionName ?? "",                                 // 倒角方向
                co.Angle >= 0 ? $"{Math.Round(co.Angle > 0 ? 360 - co.Angle : 0, 3)}<$s>" : "",  // 角度C
                roughGap,                                                      // 粗火距
                GetSparkGapCount(toothCounts.Item1, attr.Rough_Gap, isMulti == false),                             // 粗接数
                semiGap,                                                   // 中火距
                GetSparkGapCount(toothCounts.Item2, attr.Semi_Finish_Gap, isMulti == false),                           // 中接数
                fineGap,                                                    // 精火距
                GetSparkGapCount(toothCounts.Item3, attr.Fine_Gap, isMulti == false),                             // 精接数
                attr.Shake_Method?.ToString() ?? "",                           // 摇动模式
                attr.Surface_Roughness?.ToString() ?? "",                      // 粗糙度
                co.EDMDirection ?? "",                                         // 放电方向
                GetCoordinateWorkstation(co)                                   // 加工工位
            };
        }

        /// <summary>
        /// Reads the "WorkpiecePosition" attribute, so 2 gives "W2". A missing attribute, a value
        /// of zero or less, or a conversion exception gives an empty string.
        /// </summary>
        private string GetCoordinateWorkstation(ElectrodeCoordinate co)
        {
            var electrode = co?.ElectrodeNXObject;
            if (electrode == null) return "";
            try
            {
                string propertyName = "WorkpiecePosition";
                if (!PropertyTool.CheckPropertyExist(electrode, propertyName)) return "";

                int workstation = Convert.ToInt32(PropertyTool.GetAttribute(electrode, propertyName));
                return workstation > 0 ? "W" + workstation : "";
            }
            catch (Exception) { return ""; }
        }

        /// <summary>
        /// The body total is rows × columns, or 1 when Use_Rotate_180 is set; a total of zero or
        /// less yields no counts. For MultiBodiesElectrode, each stage whose multi flag is on gets
        /// the full total.
        /// </summary>
        private static (int Rough, int Semi, int Fine) GetToothCounts(DormeTia.MultiBodyElectrodeAttribute attribute)
        {
            int total = attribute.Use_Rotate_180 ? 1 : attribute.Matrix_Row * attribute.Matrix_Colunm;
            if (total <= 0) return (0, 0, 0);

            if (attribute.Object_Type == ObjectTypeEnum.MultiBodiesElectrode)
            {
                return (
                    attribute.Use_Rough_Multi ? total : 0,
                    attribute.Use_Semi_Finish_Multi ? total : 0,
                    attribute.Use_Fine_Multi ? total : 0);
            }

            // Any other type with rotate-180 has one rough and one fine body.
            if (attribute.Use_Rotate_180)
                return (1, 0, 1);

            // A single body counts as fine only.
            if (total == 1)
                return (0, 0, 1);

            // Assigned types are used only when the gap type is Assign and the non-empty entries
            // number exactly the total; otherwise the range rules below apply.
            var gapTypes = (attribute.Spark_Gap_Types ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            bool useGapTypes = attribute.Multi_Body_Gap_Type == MultiBodyGapTypeEnum.Assign && gapTypes.Length == total;
            int rough = 0;
            int semi = 0;
            int fine = 0;
            for (int index = 1; index <= total; index++)
            {
                string type;
                if (attribute.Generate_Coord_Type == MultiBodyGenerateCoordEnum.JumpCoordMove)
                {
                    // A pass spans the column count for X jumps, otherwise the row count. Each
                    // pass start, plus positions 1..Rough_Range of index mod pass, is rough, and
                    // the rest are fine. With 3 columns, an X jump and Rough_Range 1, indices 1–6
                    // give R,F,F,R,F,F, so the result is (2,0,4).
                    int firstPassCount = attribute.Jump_Direction == JumpDirectionEnum.X ? attribute.Matrix_Colunm : attribute.Matrix_Row;
                    int pass = index % firstPassCount;
                    bool isPassStart = (index - 1) % firstPassCount == 0;
                    type = isPassStart || (pass > 0 && pass <= attribute.Rough_Range) ? "R" : "F";
                }
                else
                {
                    if (useGapTypes)
                    {
                        type = gapTypes[index - 1];
                    }
                    else
                    {
                        // The ranges act as cumulative upper indexes. With total 5, Rough_Range 2,
                        // semi off and Fine_Range 5, the result is (2,0,3); indexes beyond
                        // Fine_Range are not counted.
                        type = index <= attribute.Rough_Range ? "R" : attribute.Use_Semi_Finish_Multi && index <= attribute.Semi_finish_Range ? "S" : index <= attribute.Fine_Range ? "F" : "";
                    }
                }

                // Only the first letter matters, compared case-sensitively; any other text is
                // counted nowhere.
                if (type.StartsWith("R", StringComparison.Ordinal)) rough++;
                else if (type.StartsWith("S", StringComparison.Ordinal)) semi++;
                else if (type.StartsWith("F", StringComparison.Ordinal)) fine++;
            }

            return (rough, semi, fine);
        }

        /// <summary>
        /// A count of zero or less shows empty. When requireGap is set, a gap within 0.0001 of zero
        /// also hides the count.
        /// </summary>
        private string GetSparkGapCount(int count, double gap, bool requireGap = true)
        {
            return count > 0 && (!requireGap || Math.Abs(gap) > 0.0001) ? count.ToString() : "";
        }

        /// <summary>
        /// Fills a new label from the anchor through ReflectionTool.Clone, then applies the column
        /// label's text styling when one is given. The font name is replaced only if it is
        /// non-blank, which is why CreateTable's fallbacks check the same condition.
        /// </summary>
        private GalnoZo.Config.ViewLable CloneCell(string name, MultiWorkstationCoordColumnLabel style)
        {
            var c = new GalnoZo.Config.ViewLable();
            ReflectionTool.Clone(_anchor, ref c);
            if (style != null)
            {
                c.FontSize = style.FontSize;
                c.GeneralTextAspectRatio = style.GeneralTextAspectRatio;
                c.GeneralTextCharSpaceFactor = style.GeneralTextCharSpaceFactor;
                c.GeneralTextLineSpaceFactor = style.GeneralTextLineSpaceFactor;
                c.LineWidth = style.LineWidth;
                c.TextColorId = style.TextColorId;
                if (!string.IsNullOrWhiteSpace(style.FontName)) c.FontName = style.FontName;
            }
            c.Name = name;
            return c;
        }

        /// <summary>
        /// Empty text is false. Text that parses as a double under the current culture, or any text
        /// starting with "-", counts as numeric.
        /// </summary>
        private bool IsNumeric(string text)
        {
            if (string.IsNullOrEmpty(text)) return false;
            return double.TryParse(text, out _) || text.StartsWith("-");
        }

        /// <summary>
        /// rows is totalH / RowHeight truncated, and rows + 1 horizontal lines are drawn across
        /// totalW. Verticals start at x and follow each column width, so n columns give n + 1
        /// vertical lines, all at z 0 in the work part.
        /// </summary>
        private void DrawGrid(double x, double y, double totalW, double totalH, List<double> colWidths)
        {
            NXOpen.Part workPart = NXOpen.Session.GetSession().Parts.Work;
            
            // 水平线
            int rows = (int)(totalH / RowHeight);
            for (int i = 0; i <= rows; i++)
            {
                double lY = y - i * RowHeight;
                var l = workPart.Curves.CreateLine(new Point3d(x, lY, 0), new Point3d(x + totalW, lY, 0));
                l.LineWidth = NXOpen.DisplayableObject.ObjectWidth.One;
                l.RedisplayObject();
            }
            
            // 垂直线
            double currX = x;
            DrawVLine(currX, y, totalH);
            foreach (var w in colWidths)
            {
                currX += w;
                DrawVLine(currX, y, totalH);
            }
        }

        /// <summary>
        /// Runs downward from y by h, matching the table growing below its top edge.
        /// </summary>
        private void DrawVLine(double x, double y, double h)
        {
            NXOpen.Part workPart = NXOpen.Session.GetSession().Parts.Work;
            var l = workPart.Curves.CreateLine(new Point3d(x, y, 0), new Point3d(x, y - h, 0));
            l.LineWidth = NXOpen.DisplayableObject.ObjectWidth.One;
            l.RedisplayObject();
        }
    }
}
