/*
 * Builds hole tables for ejector, insert and counterbored pin holes from selected faces, numbers
 * the holes, lays out leader notes around a drawing view, and writes the results into a tabular
 * note on the sheet. CalcHoleList is the entry point. It moves the work part's WCS to the ordinate
 * origin, fills the one list of Data chosen by SelectPinHoleState, sorts and numbers that list and
 * rebuilds Data.LeaderNotes, then restores the WCS. CreateLeaderNotes and DeleteLeaderNotes draw
 * or remove those notes and find them again through an attribute named after the hole type.
 * DrawTable asks for a point and fills a SheetTable from the same Data. State is shared through
 * the Data object and the bottomFace and sheetTable fields.
 */
using ValvaNia.ElectrodeDrawing;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Annotations;
using NXOpen.Drawings;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace ValvaNia.MouldDesign
{
    internal sealed class PartPinHoleListCalcHelper
    {
        /// <summary>
        /// Distance in drawing units from a note's arrow point to its anchor, applied sideways in X
        /// and up or down in Y.
        /// </summary>
        private const double NoteLeaderGap = 8.0;
        /// <summary>
        /// Decimal places used when rounding an arrow Y into the row key that orders notes before
        /// collision checks.
        /// </summary>
        private const int NoteGroupRoundDigits = 1;
        /// <summary>
        /// Width of one character as a fraction of the text height when estimating a note's box; an
        /// id such as E01 at height 3 gives 3 × 3 × 0.8 = 7.2.
        /// </summary>
        private const double NoteHalfWidthFactor = 0.8;
        /// <summary>
        /// Vertical clearance kept between a moved note's box and the largest Bottom of the boxes
        /// already placed.
        /// </summary>
        private const double NoteMinGap = 2.0;
        /// <summary>
        /// Text height used when no positive size can be read from the ordinate dimension's
        /// lettering preferences.
        /// </summary>
        private const double NoteDefaultTextSize = 3.0;
        /// <summary>
        /// Created anew by each DrawTable call, and used by AddContent and AddContentData only
        /// after that.
        /// </summary>
        private SheetTable sheetTable;
        /// <summary>
        /// Set by CalcHoleList from Data.ButtomFace; GetOffsetDistance measures hole ends against
        /// its Z and returns 0 while it is null.
        /// </summary>
        private FaceData bottomFace;

        /// <summary>
        /// UF session used for tabular note column queries and for deleting notes.
        /// </summary>
        private readonly UFSession ufs = UFSession.GetUFSession();

        public PartPinHoleListCalcHelper(PartHoleListData data)
        {
            Data = data;
        }

        /// <summary>
        /// Every hole list, leader note and table setting read or written here lives on this
        /// object, so results of CalcHoleList stay available to CreateLeaderNotes and DrawTable.
        /// </summary>
        public PartHoleListData Data { get; }

        #region 排序及生成

        /// <summary>
        /// 生成孔列表
        /// </summary>
        public void CalcHoleList()
        {
            // The current WCS origin and orientation are saved so the finally block can put them
            // back even when a calculation throws.
            Part part = Session.GetSession().Parts.Work;
            Point3d originPoint = part.WCS.Origin;
            Matrix3x3 originMatrix = part.WCS.CoordinateSystem.Orientation.Element;

            try
            {
                // The WCS is moved to the ordinate origin and the base view's orientation before
                // any FaceData is built, so all face data below is read while this WCS is active.
                part.WCS.SetOriginAndMatrix(Data.OrdDimAbsP3, Data.BaseV.Matrix);
                bottomFace = new FaceData(Data.ButtomFace);
                // Each state fills and sorts only its own hole list, and Data.LeaderNotes is
                // rebuilt from that list; any other enum value changes nothing.
                switch (Data.SelectPinHoleState)
                {
                    case PinHoleTypeEnum.EjectorPinHole:
                        this.CalculateEjectorPinHoleList();
                        this.SortEjectorPinHole();
                        break;
                    case PinHoleTypeEnum.InsertPinHole:
                        this.CalculateInsertPinHoleList();
                        this.SortInsertPinHole();
                        break;
                    case PinHoleTypeEnum.EmptyEjPinHole:
                        this.CalculateCbPinHoleList();
                        this.SortCbPinHole();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors are shown in an NX message box with message and stack trace and are not
                // rethrown, so the caller returns normally.
                UI.GetUI().NXMessageBox.Show(PartDrawingRes.Error, NXMessageBox.DialogType.Error, PartDrawingRes.Calculate_Hole_List + ex.Message + ex.StackTrace);
            }
            finally
            {
                part.WCS.SetOriginAndMatrix(originPoint, originMatrix);
            }
        }

        /// <summary>
        /// 生成顶针销孔表
        /// </summary>
        private void CalculateEjectorPinHoleList()
        {
            // Cleared first, so each call rebuilds the rows from the current face selections.
            Data.EjPinHoleS.Clear();

            foreach (TaggedObject tagob in Data.PinholeFaces)
            {
                FaceData faceData = new FaceData(tagob.Tag);
                // One row per pin hole face. Diameter is twice the face radius rounded to 2
                // places, length is the absolute span between Box entries 5 and 2 as text with one
                // decimal, and X and Y are the face's WCS point rounded to 2 places. Id is a
                // placeholder until the sort step numbers the rows.
                EjectorPinHole ejectorPinHole = new EjectorPinHole
                {
                    Id = "0",
                    Diameter = Math.Round(faceData.Radius * 2, 2),
                    HoleLength = Math.Abs((faceData.Box[5] - faceData.Box[2])).ToString("0.0"),
                    X = Math.Round(faceData.WcsPoint[0], 2),
                    Y = Math.Round(faceData.WcsPoint[1], 2),
                    EmptyLength = string.Empty
                };
                Data.EjPinHoleS.Add(ejectorPinHole);
            }

            // Empty hole faces are matched to rows only by exact equality of rounded X and Y; for
            // example 12.3449 and 12.3401 both round to 12.34 and match. Every matching row is
            // updated, and a face that matches no row is ignored.
            foreach (TaggedObject tagob in Data.EmptyHoleFaces)
            {
                FaceData faceData = new FaceData(tagob.Tag);
                double x = Math.Round(faceData.WcsPoint[0], 2);
                double y = Math.Round(faceData.WcsPoint[1], 2);
                foreach (EjectorPinHole item in Data.EjPinHoleS)
                {
                    if (item.X != x || item.Y != y)
                    {
                        continue;
                    }
                    var height = Math.Abs(faceData.Box[5] - faceData.Box[2]);
                    // The hole span plus the gap to the bottom face, with one decimal after the
                    // <#D> code; a span of 10 and an offset of 5.2 give "<#D>15.2".
                    item.EmptyLength = $"<#D>{height + this.GetOffsetDistance(faceData, height):0.0}";
                }
            }
        }

        /// <summary>
        /// 生成镶针销孔表
        /// </summary>
        private void CalculateInsertPinHoleList()
        {
            // Works like the ejector case, but each row also carries counterbore fields that start
            // empty.
            Data.InsPinHoleS.Clear();

            foreach (TaggedObject tagob in Data.PinholeFaces)
            {
                FaceData faceData = new FaceData(tagob.Tag);
                InsertPinHole insertPinHole = new InsertPinHole
                {
                    Id = "0",
                    Diameter = Math.Round(faceData.Radius * 2, 2),
                    HoleLength = Math.Abs((faceData.Box[5] - faceData.Box[2])).ToString("0.0"),
                    X = Math.Round(faceData.WcsPoint[0], 2),
                    Y = Math.Round(faceData.WcsPoint[1], 2),
                    EmptyLength = string.Empty,
                    CbDiameter = string.Empty,
                    CbHoleLnegth = string.Empty
                };
                Data.InsPinHoleS.Add(insertPinHole);
            }

            // Empty hole faces fill EmptyLength in the same way as in the ejector case.
            foreach (TaggedObject tagob in Data.EmptyHoleFaces)
            {
                FaceData faceData = new FaceData(tagob.Tag);
                double x = Math.Round(faceData.WcsPoint[0], 2);
                double y = Math.Round(faceData.WcsPoint[1], 2);
                foreach (InsertPinHole item in Data.InsPinHoleS)
                {
                    if (item.X != x || item.Y != y)
                    {
                        continue;
                    }
                    var height = Math.Abs((faceData.Box[5] - faceData.Box[2]));
                    item.EmptyLength = $"<#D>{height + this.GetOffsetDistance(faceData, height):0.0}";
                }
            }

            // Counterbore faces are matched by rounded X and Y like the empty holes. The diameter
            // gets the <o> code and one decimal, while the depth is written with two decimals.
            foreach (TaggedObject tagob in Data.CbEjPinHoleFaces)
            {
                FaceData faceData = new FaceData(tagob.Tag);
                double x = Math.Round(faceData.WcsPoint[0], 2);
                double y = Math.Round(faceData.WcsPoint[1], 2);
                foreach (InsertPinHole item in Data.InsPinHoleS)
                {
                    if (item.X != x || item.Y != y)
                    {
                        continue;
                    }
                    double height = Math.Abs((faceData.Box[5] - faceData.Box[2]));
                    item.CbDiameter = $"<o>{faceData.Radius * 2:0.0}";
                    item.CbHoleLnegth = $"<#D>{height + this.GetOffsetDistance(faceData, height):0.00}";
                }
            }
        }

        /// <summary>
        /// 生成顶针销孔表
        /// </summary>
        private void CalculateCbPinHoleList()
        {
            // Rows here come from the empty hole faces, not the pin hole faces, and EmptyLength is
            // the plain span with one decimal, without the <#D> code or the bottom-face offset.
            Data.CbEjPinHoleS.Clear();

            foreach (TaggedObject tagob in Data.EmptyHoleFaces)
            {
                FaceData faceData = new FaceData(tagob.Tag);
                CbEjectorPinHole cbEjectorPinHole = new CbEjectorPinHole
                {
                    Id = "0",
                    Diameter = Math.Round(faceData.Radius * 2, 2),
                    EmptyLength = Math.Abs((faceData.Box[5] - faceData.Box[2])).ToString("0.0"),
                    X = Math.Round(faceData.WcsPoint[0], 2),
                    Y = Math.Round(faceData.WcsPoint[1], 2),
                    CbDiameter = string.Empty,
                    CbHoleLnegth = string.Empty
                };
                Data.CbEjPinHoleS.Add(cbEjectorPinHole);
            }

            // Counterbore faces fill CbDiameter and CbHoleLnegth on every row with equal rounded X
            // and Y.
            foreach (TaggedObject tagob in Data.CbEjPinHoleFaces)
            {
                FaceData faceData = new FaceData(tagob.Tag);
                double x = Math.Round(faceData.WcsPoint[0], 2);
                double y = Math.Round(faceData.WcsPoint[1], 2);
                foreach (CbEjectorPinHole item in Data.CbEjPinHoleS)
                {
                    if (item.X != x || item.Y != y)
                    {
                        continue;
                    }

                    double height = Math.Abs((faceData.Box[5] - faceData.Box[2]));
                    item.CbDiameter = $"<o>{faceData.Radius * 2:0.0}";
                    item.CbHoleLnegth = $"<#D>{height + this.GetOffsetDistance(faceData, height):0.00}";
                }
            }
        }

        /// <summary>
        /// 计算孔的面到光杆底面的距离
        /// </summary>
        /// <param name="faceData"></param>
        /// <param name="length">孔长</param>
        /// <returns></returns>
        private double GetOffsetDistance(FaceData faceData, double length)
        {
            // Without a bottom face the offset is 0, so printed lengths are the bare span.
            if (bottomFace == null)
            {
                return 0;
            }

            // The face point is taken as the hole's mid-height. Half the length is added when the
            // bottom face lies above it in WCS Z and subtracted otherwise, which gives the hole
            // end nearer the bottom face. With face Z 0, length 10 and bottom Z 20 the result is
            // |0 + 5 - 20| = 15, and the caller prints 10 + 15 = 25.
            return bottomFace.WcsPoint[2] > faceData.WcsPoint[2] ? Math.Abs((faceData.WcsPoint[2] + length / 2) - bottomFace.WcsPoint[2]) : Math.Abs((faceData.WcsPoint[2] - length / 2) - bottomFace.WcsPoint[2]);
        }

        /// <summary>
        /// 排序顶针销孔
        /// </summary>
        public void SortEjectorPinHole()
        {
            // List order comes from PinHoleDataComparer with the IsYComp flag. ReNumber assigns
            // ids in that order, then BuildLeaderNotes assigns ids again in its own ordering, so
            // the ids left on the holes are those from BuildLeaderNotes.
            Data.EjPinHoleS.Sort(new PinHoleDataComparer(Data.IsYComp));
            ReNumber(Data.EjPinHoleS, "E");
            ReplaceLeaderNotes(BuildLeaderNotes(Data.EjPinHoleS, "E"));
        }

        /// <summary>
        /// 排序镶针销孔
        /// </summary>
        public void SortInsertPinHole()
        {
            // Insert pins use the P prefix; as with ejector pins, the ids that remain are the ones
            // set by BuildLeaderNotes.
            Data.InsPinHoleS.Sort(new PinHoleDataComparer(Data.IsYComp));
            ReNumber(Data.InsPinHoleS, "P");
            ReplaceLeaderNotes(BuildLeaderNotes(Data.InsPinHoleS, "P"));
        }

        /// <summary>
        /// 排序顶针销孔
        /// </summary>
        public void SortCbPinHole()
        {
            // Counterbored ejector holes share the E prefix with ejector pins.
            Data.CbEjPinHoleS.Sort(new PinHoleDataComparer(Data.IsYComp));
            ReNumber(Data.CbEjPinHoleS, "E");
            ReplaceLeaderNotes(BuildLeaderNotes(Data.CbEjPinHoleS, "E"));
        }

        /// <summary>
        /// Ids are the prefix plus a 1-based index padded to two digits: E01, E02 and so on up to
        /// E99, then E100 with three digits.
        /// </summary>
        private static void ReNumber<T>(List<T> holes, string prefix) where T : PinHoleBase
        {
            int index = 1;
            foreach (T hole in holes)
            {
                hole.Id = string.Format(CultureInfo.InvariantCulture, "{0}{1:00}", prefix, index);
                index++;
            }
        }

        /// <summary>
        /// Produces one leader note per hole. With IsYComp set, holes are ordered by Y descending
        /// and then X ascending; otherwise by X ascending and then Y descending. Each hole's Id is
        /// overwritten with the prefix and its position in that order, and a layout is made for it.
        /// Collisions are resolved over all layouts before any note is built. An empty list gives
        /// an empty result, which then clears Data.LeaderNotes.
        /// </summary>
        private List<LeaderNoteObject> BuildLeaderNotes<T>(List<T> holes, string prefix) where T : PinHoleBase
        {
            List<LeaderNoteObject> notes = new List<LeaderNoteObject>();
            if (holes.Count == 0)
            {
                return notes;
            }

            List<T> orderedHoles = Data.IsYComp ? holes.OrderByDescending(hole => hole.Y).ThenBy(hole => hole.X).ToList() : holes.OrderBy(hole => hole.X).ThenByDescending(hole => hole.Y).ToList();
            // Read once, so every note in the batch uses the same height.
            double textHeight = GetNoteTextSize();
            List<NoteLayout> layouts = new List<NoteLayout>();
            int noteIndex = 1;

            foreach (T hole in orderedHoles)
            {
                string id = string.Format(CultureInfo.InvariantCulture, "{0}{1:00}", prefix, noteIndex);
                noteIndex++;
                hole.Id = id;
                layouts.Add(this.CreateNoteLayout(hole, id, textHeight));
            }

            // Runs only after every layout exists, because each note is placed against the ones
            // placed before it.
            ResolveNoteCollisions(layouts);

            foreach (NoteLayout layout in layouts)
            {
                // TextPoint is the box centre found during collision resolution, while ArrowsPoint
                // stays on the hole.
                notes.Add(new LeaderNoteObject
                {
                    View = Data.BaseV,
                    Id = layout.Id,
                    LabelText = layout.Id,
                    FontSize = layout.TextHeight,
                    ArrowsPoint = layout.ArrowsPoint,
                    LocationType = layout.LocationType,
                    TextPoint = new Point3d(layout.Text.X, layout.Text.Y, 0)
                });
            }

            return notes;
        }

        private void ReplaceLeaderNotes(List<LeaderNoteObject> notes)
        {
            // Old notes are dropped even when the new list is empty.
            Data.LeaderNotes.Clear();
            Data.LeaderNotes.AddRange(notes);
        }

        private Point3d GetNoteOrigin()
        {
            // Without a view or box the origin is (0,0,0), so arrow points are just the scaled
            // hole coordinates.
            if (Data.BaseV == null || Data.Box == null)
            {
                return new Point3d(0, 0, 0);
            }

            double centerX = (Data.Box.WcsMaxX + Data.Box.WcsMinX) / 2;
            double centerY = (Data.Box.WcsMaxY + Data.Box.WcsMinY) / 2;
            // Centre of the Box's WCS extents, scaled and added to the view's absolute origin. A
            // box from -50 to 150 in X, at scale 0.5 with view origin X 200, gives 200 + 50 × 0.5
            // = 225.
            return new Point3d(Data.BaseV.AbsoluteOrigin.X + centerX * Data.Scale, Data.BaseV.AbsoluteOrigin.Y + centerY * Data.Scale, 0);
        }

        private NoteLayout CreateNoteLayout(PinHoleBase hole, string id, double textHeight)
        {
            Point3d origin = GetNoteOrigin();
            // The hole's X and Y are scaled into drawing units and added to the origin to give the
            // arrow tip.
            Point3d arrowPoint = new Point3d(
                origin.X + (hole.X * Data.Scale),
                origin.Y + (hole.Y * Data.Scale),
                0);
            // A hole with X below 0 gets its note on the left, otherwise on the right. Y above 0
            // puts the note above the arrow, and Y of 0 or below puts it below.
            bool isLeft = hole.X < 0;
            bool isTop = hole.Y > 0;
            double anchorX = arrowPoint.X + (isLeft ? -NoteLeaderGap : NoteLeaderGap);
            double centerY = arrowPoint.Y + (isTop ? NoteLeaderGap : -NoteLeaderGap);
            double textWidth = id.Length * textHeight * NoteHalfWidthFactor;

            return new NoteLayout
            {
                Id = id,
                ArrowsPoint = arrowPoint,
                AnchorX = anchorX,
                CenterY = centerY,
                GroupKey = Math.Round(arrowPoint.Y, NoteGroupRoundDigits),
                IsTop = isTop,
                TextWidth = textWidth,
                TextHeight = textHeight,
                LocationType = isLeft ? LeaderNoteBase.LeaderSide.Left : LeaderNoteBase.LeaderSide.Right
            };
        }

        /// <summary>
        /// Places notes one at a time, from the highest arrow row downward and left to right within
        /// a row. A note whose box overlaps any placed box is moved so that its box starts
        /// NoteMinGap beyond the largest Bottom (Y plus height) placed so far. It then lies past
        /// every placed box, so it is not checked again. With text height 3 and a largest Bottom of
        /// 20, anchorRow is 20 + 2 + 1.5 = 23.5, and the new box spans 22 to 25 whether the note is
        /// above or below its arrow.
        /// </summary>
        private static void ResolveNoteCollisions(List<NoteLayout> layouts)
        {
            List<NoteLayout> groupedLayouts = layouts.OrderByDescending(item => item.GroupKey).ThenBy(item => item.AnchorX).ToList();
            List<RectangleF> occupiedRows = new List<RectangleF>();

            foreach (NoteLayout layout in groupedLayouts)
            {
                RectangleF box = CreateNoteBox(layout);
                bool conflict = occupiedRows.Any(item => item.IntersectsWith(box));
                if (conflict)
                {
                    double anchorRow = occupiedRows.Max(item => item.Bottom) + (NoteMinGap + layout.TextHeight / 2);
                    // CenterY is chosen so that CreateNoteBox puts the box between anchorRow - h/2
                    // and anchorRow + h/2 in both cases.
                    layout.CenterY = layout.IsTop ? anchorRow - layout.TextHeight / 2 : anchorRow + layout.TextHeight / 2;
                    box = CreateNoteBox(layout);
                }

                occupiedRows.Add(box);
                // The text point is the centre of the final box, which sits half a text height
                // beyond CenterY on the side away from the arrow.
                layout.Text = new Point3d(box.Left + box.Width / 2, box.Top + box.Height / 2, 0);
            }
        }

        private static RectangleF CreateNoteBox(NoteLayout note)
        {
            // For a note above its arrow the box runs from CenterY upward by one text height; for
            // a note below, from CenterY downward. Horizontally the box is centred on AnchorX.
            // Bottom of the RectangleF is therefore its larger Y.
            double rowY = note.IsTop ? note.CenterY + note.TextHeight / 2 : note.CenterY - note.TextHeight / 2;
            return new RectangleF((float)(note.AnchorX - note.TextWidth / 2), (float)(rowY - note.TextHeight / 2), (float)note.TextWidth, (float)note.TextHeight);
        }

        /// <summary>
        /// Reads GeneralTextSize from the ordinate dimension's lettering preferences through
        /// reflection and uses it when it is a positive double. A null dimension, a missing or
        /// non-double property, a value of 0 or less, or any exception all fall back to
        /// NoteDefaultTextSize.
        /// </summary>
        private double GetNoteTextSize()
        {
            try
            {
                if (Data.OrdinateDim != null)
                {
                    object lettering = ((NXOpen.Annotations.Annotation)Data.OrdinateDim).GetLetteringPreferences();
                    if (lettering != null)
                    {
                        PropertyInfo property = lettering.GetType().GetProperty("GeneralTextSize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
                        if (property != null && property.PropertyType == typeof(double))
                        {
                            double value = (double)property.GetValue(lettering, null);
                            if (value > 0)
                            {
                                return value;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return NoteDefaultTextSize;
        }

        #endregion 排序及生成

        #region 创建引注

        /// <summary>
        /// Draws each note in Data.LeaderNotes and sets an attribute on the drawn object, named
        /// after SelectPinHoleState. DeleteLeaderNotes looks notes up by that same name, so both
        /// calls must run under the same state. Notes the helper fails to draw are skipped.
        /// </summary>
        public void CreateLeaderNotes()
        {
            string displayName = Data.SelectPinHoleState.ToString();
            foreach (var note in Data.LeaderNotes)
            {
                var drawnNote = DimensionHelper.DrawLeaderNote(note);
                if (drawnNote == null)
                {
                    continue;
                }
                PropertyTool.SetAttribute(drawnNote, displayName, 0);
            }
        }

        /// <summary>
        /// Collects the work part's labels that are annotations attached to the base view and carry
        /// the attribute for the current hole type. It asks the user to confirm, showing their
        /// count, and deletes them only on Yes. Nothing happens without a base view, when no note
        /// matches, or when the user declines.
        /// </summary>
        public void DeleteLeaderNotes()
        {
            if (Data.BaseV == null)
            {
                return;
            }

            Part workPart = Session.GetSession().Parts.Work;
            string viewMark = Data.SelectPinHoleState.ToString();
            List<NXObject> deleteNotes = new List<NXObject>();
            // ToArray takes a snapshot, and deletion waits until the scan is done.
            foreach (NXObject annotation in workPart.Labels.ToArray())
            {
                if (!(annotation is NXOpen.Annotations.Annotation leaderNote))
                {
                    continue;
                }

                var associativeOrigin = leaderNote.GetAssociativeOrigin(out _);
                // Notes with no associative view, or attached to another view, are left alone.
                if (associativeOrigin.View == null || associativeOrigin.View.Tag != Data.BaseV.Tag)
                {
                    continue;
                }

                if (!PropertyTool.CheckPropertyExist(leaderNote.Tag, viewMark))
                {
                    continue;
                }

                deleteNotes.Add(leaderNote);
            }

            if (deleteNotes.Count == 0)
            {
                return;
            }

            // The confirmation text is built from the hole title and the number of notes found.
            string message = string.Format(CultureInfo.CurrentCulture, PartDrawingRes.Delete_Hole_Notes_Confirm, Data.HoleTitle, deleteNotes.Count);
            if (MessageBox.Show(message, PartDrawingRes.Hole_List, MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }

            foreach (var note in deleteNotes)
            {
                this.ufs.Obj.DeleteObject(note.Tag);
            }
        }

        /// <summary>
        /// Mutable placement for one note. CreateNoteLayout fills the starting position;
        /// ResolveNoteCollisions may change CenterY and sets Text.
        /// </summary>
        private sealed class NoteLayout
        {
            public string Id { get; set; }
            public Point3d ArrowsPoint { get; set; }
            public double AnchorX { get; set; }
            public double CenterY { get; set; }
            public double GroupKey { get; set; }
            public double ColumnKey => Math.Round(AnchorX, NoteGroupRoundDigits);
            public bool IsTop { get; set; }
            public double TextWidth { get; set; }
            public double TextHeight { get; set; }
            public Point3d Text { get; set; }
            public LeaderNoteBase.LeaderSide LocationType { get; set; }
        }

        #endregion 创建引注

        #region 创建表格到图纸

        /// <summary>
        /// 创建备注表格
        /// </summary>
        public void DrawTable()
        {
            // A new SheetTable for each call. Default cell preferences are set before AddContent
            // creates the table.
            sheetTable = new SheetTable();

            //单元格设置
            sheetTable.SetCellPrefs(3.0f, false);

            this.AddContent(Data);
        }

        /// <summary>
        /// 添加内容（默认表格单线）
        /// </summary>
        /// <param name="data"></param>
        private void AddContent(PartHoleListData data)
        {
            // When the pick returns nothing or fewer than three coordinates, the table is placed
            // at (250, 200, 0).
            double[] point = SelectPointTools.SpecifyScreenPositionPoint(PartDrawingRes.Pick_A_Point);
            if (point == null || point.Length < 3)
            {
                point = new double[] { 250, 200, 0 };
            }

            Tag tableTag = this.sheetTable.CreateTable(point);

            //添加行列
            this.ufs.Tabnot.AskNmColumns(tableTag, out var nColumns);
            // The column count is brought to the number of ColumnNames. New columns are inserted
            // at index 0, and surplus ones are removed one at a time from index 1, so the first
            // column is never the one removed.
            int reqColumns = data.ColumnNames.Count;
            if (nColumns < reqColumns)
            {
                for (int i = 0; i < reqColumns - nColumns; i++)
                {
                    this.sheetTable.AddColumn(tableTag);
                }
            }
            else if (nColumns > reqColumns)
            {
                for (int i = 0; i < nColumns - reqColumns; i++)
                {
                    this.sheetTable.RemoveColumn(tableTag, 1);
                }
            }
            // Row 0 is merged across all columns to hold the title.
            this.sheetTable.MergeCells(tableTag, 0, 0, 0, reqColumns - 1);
            //设置标签各列宽度
            for (int i = 0; i < reqColumns; i++)
            {
                this.ufs.Tabnot.AskNthColumn(tableTag, i, out Tag column);
                // Column 0 is 10 wide, columns 2 and 3 are 20, and every other column is 18.
                switch (i)
                {
                    case 0:
                        this.ufs.Tabnot.SetColumnWidth(column, 10);
                        break;
                    case 2:
                    case 3:
                        this.ufs.Tabnot.SetColumnWidth(column, 20);
                        break;
                    default:
                        this.ufs.Tabnot.SetColumnWidth(column, 18);
                        break;
                }
            }

            AddContentData(tableTag, data);
        }

        /// <summary>
        /// 添加孔列表数据
        /// </summary>
        /// <param name="tableTag"></param>
        /// <param name="data"></param>
        private void AddContentData(Tag tableTag, PartHoleListData data)
        {
            // Only the title cell gets text height 5 and centred text; other cells keep the
            // defaults from SetCellPrefs.
            var cell = this.sheetTable.GetCell(tableTag, 0, 0);
            this.ufs.Tabnot.AskCellPrefs(cell, out var cellPrefs);
            cellPrefs.text_height = 5;
            cellPrefs.horiz_just = UFTabnot.Just.Center;
            this.ufs.Tabnot.SetCellPrefs(cell, ref cellPrefs);

            //标题
            this.sheetTable.SetCellText(tableTag, 0, 0, data.HoleTitle);
            //列名
            int i = 0;
            foreach (var columnName in data.ColumnNames)
            {
                // Column names go into row 1, in the enumeration order of ColumnNames, using each
                // entry's Key.
                this.sheetTable.SetCellText(tableTag, 1, i, columnName.Key);
                i++;
            }

            //各数据
            int rowNumber = 2;
            // Data rows start at row 2. Each case sizes the table to its list count plus the two
            // header rows and writes a fixed layout: six columns for ejector pins, eight for
            // insert pins and seven for counterbored holes. The layout assumes ColumnNames has
            // that many entries.
            switch (data.SelectPinHoleState)
            {
                case PinHoleTypeEnum.EjectorPinHole:
                    this.sheetTable.SetRow(tableTag, data.EjPinHoleS.Count + 2);
                    foreach (var item in data.EjPinHoleS)
                    {
                        this.sheetTable.SetCellText(tableTag, rowNumber, 0, item.Id);
                        // Diameter gets the <o> code, and X and Y are printed with two decimals.
                        this.sheetTable.SetCellText(tableTag, rowNumber, 1, $"<o>{item.Diameter:0.00}");
                        this.sheetTable.SetCellText(tableTag, rowNumber, 2, $"{item.X:0.00}");
                        this.sheetTable.SetCellText(tableTag, rowNumber, 3, $"{item.Y:0.00}");
                        this.sheetTable.SetCellText(tableTag, rowNumber, 4, item.HoleLength);
                        this.sheetTable.SetCellText(tableTag, rowNumber, 5, item.EmptyLength);
                        rowNumber++;
                    }
                    break;
                case PinHoleTypeEnum.InsertPinHole:
                    this.sheetTable.SetRow(tableTag, data.InsPinHoleS.Count + 2);
                    foreach (var item in data.InsPinHoleS)
                    {
                        this.sheetTable.SetCellText(tableTag, rowNumber, 0, item.Id);
                        this.sheetTable.SetCellText(tableTag, rowNumber, 1, $"<o>{item.Diameter:0.00}");
                        this.sheetTable.SetCellText(tableTag, rowNumber, 2, $"{item.X:0.00}");
                        this.sheetTable.SetCellText(tableTag, rowNumber, 3, $"{item.Y:0.00}");
                        this.sheetTable.SetCellText(tableTag, rowNumber, 4, item.HoleLength);
                        this.sheetTable.SetCellText(tableTag, rowNumber, 5, item.EmptyLength);
                        this.sheetTable.SetCellText(tableTag, rowNumber, 6, item.CbDiameter);
                        this.sheetTable.SetCellText(tableTag, rowNumber, 7, item.CbHoleLnegth);
                        rowNumber++;
                    }
                    break;
                case PinHoleTypeEnum.EmptyEjPinHole:
                    this.sheetTable.SetRow(tableTag, data.CbEjPinHoleS.Count + 2);
                    foreach (var item in data.CbEjPinHoleS)
                    {
                        this.sheetTable.SetCellText(tableTag, rowNumber, 0, item.Id);
                        this.sheetTable.SetCellText(tableTag, rowNumber, 1, $"<o>{item.Diameter:0.00}");
                        this.sheetTable.SetCellText(tableTag, rowNumber, 2, $"{item.X:0.00}");
                        this.sheetTable.SetCellText(tableTag, rowNumber, 3, $"{item.Y:0.00}");
                        this.sheetTable.SetCellText(tableTag, rowNumber, 4, item.EmptyLength);
                        this.sheetTable.SetCellText(tableTag, rowNumber, 5, item.CbDiameter);
                        this.sheetTable.SetCellText(tableTag, rowNumber, 6, item.CbHoleLnegth);

                        rowNumber++;
                    }
                    break;
            }
        }

        #endregion 创建表格到图纸
    }
}
