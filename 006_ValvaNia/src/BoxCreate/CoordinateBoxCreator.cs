/*
 * Draws a temporary wireframe around the combined extent of the picked bodies or faces, then lets
 * the user pick a coordinate system and returns it as CoordinatesData. CreatCoordinateBox3D must
 * run first, because it records every line it creates in the shared tags list. GetPartCoordinates
 * removes those lines through DeleteTags once the pick ends, whether the pick succeeded or was
 * cancelled. Box corners are given as WCS extents and converted to absolute points before each
 * line is created.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using NXOpen;
using NXOpen.Utilities;
using NXOpen.UF;

using ValvaNia.ElectrodeInputOut;

namespace ValvaNia.BoxCreate
{
    /// <summary>
    /// Electrode coordinate box creation
    /// </summary>
    class CoordinateBoxCreator
    {
        UFSession theUFSession = null;
        /// <summary>
        /// Every line created by CreatCoordinateBox3D is recorded here so GetPartCoordinates can
        /// delete it afterwards; the list is cleared only after deletion, so calling the box creation twice
        /// without a pick keeps both sets.
        /// </summary>
        List<Tag> tags = null;

        /// <summary>
        /// Initializes the session and the list of box lines
        /// </summary>
        public CoordinateBoxCreator()
        {
            // This field session is the one DeleteTags uses to delete lines; GetPartCoordinates
            // gets its own local session for the pick.
            theUFSession = UFSession.GetUFSession();
            tags = new List<Tag>();
        }

        /// <summary>
        /// Start here
        /// </summary>
        /// <returns></returns>
        public bool CreatCoordinateBox3D()
        {
            // Passing null makes the overload below fall back to an interactive selection of
            // bodies or faces.
            return CreatCoordinateBox3D(null);
        }

        /// <summary>
        /// Start here
        /// </summary>
        /// <param name="selectTags"></param>
        /// <returns></returns>
        public bool CreatCoordinateBox3D(Tag[] selectTags)
        {
            List<Utils.Data.DetailedBox> DetailedBoxs = new List<Utils.Data.DetailedBox>();
            Utils.Data.DetailedBox detailedBox;
            Tag[] objs = null;
            // Tags passed in by the caller take priority, and a null array and an empty array both
            // lead to the interactive prompt.
            if (selectTags != null && selectTags.Length > 0)
            {
                objs = selectTags;
            }
            else
            {
                // Selection is limited to bodies and faces, and both prompt strings use the same
                // resource text.
                Utils.SelectObjtctTools.SelectNxObjectClass select = new Utils.SelectObjtctTools.SelectNxObjectClass(null, new List<Utils.SelectObjtctTools.SelectTypeEnum>() { Utils.SelectObjtctTools.SelectTypeEnum.Body, Utils.SelectObjtctTools.SelectTypeEnum.Face });
                objs = select.SelectNxObjects(Utils.ToolsRes.Please_select_the_face, Utils.ToolsRes.Please_select_the_face, false);
            }
            // If nothing was selected, whether cancelled or empty, the method returns false before
            // drawing any line, so tags is left as it was.
            if (objs == null || objs.Length == 0)
            {
                return false;
            }
            Tag selectTag;
            for (int i = 0; i < objs.Length; i++)
            {
                selectTag = objs[i];
                // Each object gets its own box with Tag.Null as the second argument, and the boxes
                // are combined in one step afterwards.
                detailedBox = new Utils.Data.DetailedBox(selectTag, Tag.Null);
                DetailedBoxs.Add(detailedBox);
            }
            if (DetailedBoxs.Count < 1)
            {
                return false;
            }
            // Every corner below is taken from this one merged box, so a single frame encloses all
            // the selected objects.
            Utils.Data.DetailedBox UnionBox = Utils.CalcTools.MergerDetailedBox(DetailedBoxs.ToArray());
            // One line struct is reused for every segment, and CreateLine reads it by ref. Each
            // new tag goes into tags so DeleteTags can remove it later.
            UFCurve.Line line;
            // The first four segments trace the rectangle at WcsMaxZ, from corner (max X, max Y)
            // to (min X, max Y) to (min X, min Y) to (max X, min Y) and back. GetAbsPoint turns
            // each WCS corner into absolute coordinates, so the frame follows the WCS orientation.
            line.start_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMaxX, UnionBox.WcsMaxY, UnionBox.WcsMaxZ });
            line.end_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMinX, UnionBox.WcsMaxY, UnionBox.WcsMaxZ });
            Tag tag;
            theUFSession.Curve.CreateLine(ref line, out tag);
            tags.Add(tag);

            line.start_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMinX, UnionBox.WcsMaxY, UnionBox.WcsMaxZ });
            line.end_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMinX, UnionBox.WcsMinY, UnionBox.WcsMaxZ });
            theUFSession.Curve.CreateLine(ref line, out tag);
            tags.Add(tag);

            line.start_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMinX, UnionBox.WcsMinY, UnionBox.WcsMaxZ });
            line.end_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMaxX, UnionBox.WcsMinY, UnionBox.WcsMaxZ });
            theUFSession.Curve.CreateLine(ref line, out tag);
            tags.Add(tag);

            line.start_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMaxX, UnionBox.WcsMinY, UnionBox.WcsMaxZ });
            line.end_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMaxX, UnionBox.WcsMaxY, UnionBox.WcsMaxZ });
            theUFSession.Curve.CreateLine(ref line, out tag);
            tags.Add(tag);

            // This segment is a diagonal across the top rectangle, from the (max X, max Y) corner
            // to the (min X, min Y) corner.
            line.start_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMaxX, UnionBox.WcsMaxY, UnionBox.WcsMaxZ });
            line.end_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMinX, UnionBox.WcsMinY, UnionBox.WcsMaxZ });
            theUFSession.Curve.CreateLine(ref line, out tag);
            tags.Add(tag);

            // The same rectangle and diagonal are repeated at WcsMinZ to form the bottom face.
            line.start_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMaxX, UnionBox.WcsMaxY, UnionBox.WcsMinZ });
            line.end_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMinX, UnionBox.WcsMaxY, UnionBox.WcsMinZ });
            theUFSession.Curve.CreateLine(ref line, out tag);
            tags.Add(tag);

            line.start_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMinX, UnionBox.WcsMaxY, UnionBox.WcsMinZ });
            line.end_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMinX, UnionBox.WcsMinY, UnionBox.WcsMinZ });
            theUFSession.Curve.CreateLine(ref line, out tag);
            tags.Add(tag);

            line.start_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMinX, UnionBox.WcsMinY, UnionBox.WcsMinZ });
            line.end_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMaxX, UnionBox.WcsMinY, UnionBox.WcsMinZ });
            theUFSession.Curve.CreateLine(ref line, out tag);
            tags.Add(tag);

            line.start_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMaxX, UnionBox.WcsMinY, UnionBox.WcsMinZ });
            line.end_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMaxX, UnionBox.WcsMaxY, UnionBox.WcsMinZ });
            theUFSession.Curve.CreateLine(ref line, out tag);
            tags.Add(tag);

            line.start_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMaxX, UnionBox.WcsMaxY, UnionBox.WcsMinZ });
            line.end_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMinX, UnionBox.WcsMinY, UnionBox.WcsMinZ });
            theUFSession.Curve.CreateLine(ref line, out tag);
            tags.Add(tag);

            // Four vertical edges join the matching top and bottom corners, which completes the
            // twelve edges of the box.
            line.start_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMaxX, UnionBox.WcsMaxY, UnionBox.WcsMaxZ });
            line.end_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMaxX, UnionBox.WcsMaxY, UnionBox.WcsMinZ });
            theUFSession.Curve.CreateLine(ref line, out tag);
            tags.Add(tag);

            line.start_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMinX, UnionBox.WcsMaxY, UnionBox.WcsMaxZ });
            line.end_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMinX, UnionBox.WcsMaxY, UnionBox.WcsMinZ });
            theUFSession.Curve.CreateLine(ref line, out tag);
            tags.Add(tag);

            line.start_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMinX, UnionBox.WcsMinY, UnionBox.WcsMaxZ });
            line.end_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMinX, UnionBox.WcsMinY, UnionBox.WcsMinZ });
            theUFSession.Curve.CreateLine(ref line, out tag);
            tags.Add(tag);

            line.start_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMaxX, UnionBox.WcsMinY, UnionBox.WcsMaxZ });
            line.end_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMaxX, UnionBox.WcsMinY, UnionBox.WcsMinZ });
            theUFSession.Curve.CreateLine(ref line, out tag);
            tags.Add(tag);

            // The last four segments are diagonals on the side faces, in this order: X max, Y min,
            // X min and Y max.
            line.start_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMaxX, UnionBox.WcsMinY, UnionBox.WcsMaxZ });
            line.end_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMaxX, UnionBox.WcsMaxY, UnionBox.WcsMinZ });
            theUFSession.Curve.CreateLine(ref line, out tag);
            tags.Add(tag);

            line.start_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMaxX, UnionBox.WcsMinY, UnionBox.WcsMaxZ });
            line.end_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMinX, UnionBox.WcsMinY, UnionBox.WcsMinZ });
            theUFSession.Curve.CreateLine(ref line, out tag);
            tags.Add(tag);

            line.start_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMinX, UnionBox.WcsMinY, UnionBox.WcsMinZ });
            line.end_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMinX, UnionBox.WcsMaxY, UnionBox.WcsMaxZ });
            theUFSession.Curve.CreateLine(ref line, out tag);
            tags.Add(tag);
            line.start_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMinX, UnionBox.WcsMaxY, UnionBox.WcsMaxZ });
            line.end_point = Utils.CalcTools.GetAbsPoint(new double[] { UnionBox.WcsMaxX, UnionBox.WcsMaxY, UnionBox.WcsMinZ });
            theUFSession.Curve.CreateLine(ref line, out tag);
            tags.Add(tag);

            // A true result means eighteen new lines were added to tags: twelve edges, two top and
            // bottom diagonals and four side diagonals. They stay in the part until
            // GetPartCoordinates runs.
            return true;
        }

        /// <summary>
        /// Prironor get the mold coordinate system
        /// </summary>
        /// <returns></returns>
        public CoordinatesData GetPartCoordinates()
        {
            // A local session is used for the pick, while the box lines are still removed through
            // the field session inside DeleteTags.
            UFSession theUFSession = UFSession.GetUFSession();
            double[] csys_matrix = new double[9];
            double[] origin = new double[3];
            int irc = 4;
            // PickCsys fills the nine matrix values and the origin in place, and the box lines
            // stay visible while the user makes the pick.
            int response = theUFSession.Ui.PickCsys(ElectrodeDrawing.ElectrodeDrawingRes.Mt_Please_select_part_coordinates, ref irc, csys_matrix, origin);
            // Only an OK response produces a result, and any other response returns null. The box
            // lines are deleted on both paths.
            if (response == NXOpen.UF.UFConstants.UF_UI_OK)
            {
                // The data object is built from the arrays that PickCsys has just filled, before
                // the lines are deleted.
                CoordinatesData coordinateData = new CoordinatesData(csys_matrix, origin);
                DeleteTags();
                return coordinateData;
            }
            DeleteTags();
            return null;
        }

        /// <summary>
        /// Prironor delete box line
        /// </summary>
        private void DeleteTags()
        {
            // Each recorded tag is deleted and then the list is emptied, so calling this again
            // with no new box deletes nothing.
            foreach (var item in tags)
            {
                theUFSession.Obj.DeleteObject(item);
            }
            tags.Clear();
        }
    }
}
