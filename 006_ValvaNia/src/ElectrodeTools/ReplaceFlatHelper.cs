/*
 * Builds and commits the geometry for the replace-flat and hole-avoidance commands on the shared
 * ReplaceFlatData. Preview creates a small hidden helper cylinder at the picked point along Vec3d
 * and takes its end face that opposes that direction as the target face. Replace mode passes the
 * selected faces and that face to BodyTools.ReplaceFace. Avoidance mode extrudes the selected
 * faces into tool bodies and trims them by that face and by a plane through TopPoint. Delete
 * removes the helper cylinder and any tools and clears the preview flag, while OKButton subtracts
 * the tools in avoidance mode, strips the body's parameters and then cleans up.
 */
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace ValvaNia.ElectrodeTools
{
    /// <summary>
    /// 替换平面的Dialog
    /// </summary>
    public class ReplaceFlatHelper
    {
        private ReplaceFlatData _data;
        /// <summary>
        /// Tags of the trimmed tool bodies from AvoidingBottomHole; OKButton consumes them or
        /// Delete deletes them, and the field is null otherwise.
        /// </summary>
        private Tag[] _tool;
        /// <summary>
        /// True while a preview with a found helper face exists; Preview returns at once while it
        /// is set.
        /// </summary>
        private bool _ispreview;
        private static UFSession _ufSession = UFSession.GetUFSession();

        public ReplaceFlatHelper(ReplaceFlatData data)
        {
            this._ispreview = false;
            this._data = data;
        }

        public void OKButton()
        {
            // Without FaceBox the method returns before any change or cleanup.
            if (_data.FaceBox == null)
                return;
            //避让底孔
            if (_data.EnumReplaceType == ReplaceFlatData.ReplaceType.AvoidingBottomHole)
            {
                // done counts tools already subtracted and rises only after SubtractBodies
                // returns, so a tool whose subtraction throws stays in the remaining list that the
                // catch block deletes.
                int done = 0;
                try
                {
                    foreach (var item in _tool)
                    {
                        int resultCount;
                        Tag[] dels;
                        _ufSession.Modl.SubtractBodies(_data.bodytag, item, out resultCount, out dels);
                        done++;
                        // Result bodies other than the target body are deleted, so only the edited
                        // body remains.
                        foreach (var p in dels)
                        {
                            if (p != _data.bodytag)
                            {
                                _ufSession.Obj.DeleteObject(p);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The tools not yet subtracted and the helper cylinder are removed before reporting.
                    _tool = _tool?.Skip(done).ToArray();
                    Delete();
                    UI.GetUI().NXMessageBox.Show(ReplaceFlatRes.error, NXMessageBox.DialogType.Error, ex.ToString());
                    return;
                }
                finally
                {
                    // This also runs after the catch block's return. On success it keeps a later
                    // Delete from touching tools that the subtraction consumed.
                    _tool = null;
                }
            }

            // Removes the feature parameters from the edited body; Delete then removes the helper
            // cylinder and clears the preview state.
            _ufSession.Modl.DeleteBodyParms(new[] { _data.bodytag });
            Delete();
        }

        /// <summary>
        /// 预览
        /// </summary>
        public void Preview()
        {
            try
            {
                if (this._ispreview == true)
                {
                    return;
                }

                // Each call that gets this far makes a new helper cylinder, and objFace keeps its
                // end face for later cleanup.
                this._data.objFace = FindReplaceFace();
                if (this._data.EnumReplaceType == ReplaceFlatData.ReplaceType.ReplaceFlat)
                    RpelaceFace();
                else if (this._data.EnumReplaceType == ReplaceFlatData.ReplaceType.AvoidingBottomHole)
                    AvoidingBottomHole();
                // If RpelaceFace fails, its Delete has already set objFace to null, so the flag
                // stays false and the next Preview tries again.
                this._ispreview = this._data.objFace != null;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ReplaceFlatRes.error, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 替换平面
        /// </summary>
        public void RpelaceFace()
        {
            if (this._data.objFace != null)
            {
                var facelist = new List<Face>();
                // Selected objects are cast with as; filter_cb only admits faces, so the list
                // holds faces.
                foreach (TaggedObject objectSelection in this._data.Faces)
                {
                    facelist.Add(objectSelection as Face);
                }

                if (!BodyTools.ReplaceFace(facelist.ToArray(), this._data.objFace))
                {
                    // On failure the helper cylinder is removed, which also clears objFace.
                    Delete();
                }
            }
        }

        public void AvoidingBottomHole()
        {
            if (this._data.objFace != null)
            {
                var facelist = new List<Face>();
                foreach (TaggedObject objectSelection in this._data.Faces)
                {
                    facelist.Add(objectSelection as Face);
                }

                // The extrusion runs along Vec3d from -150 to the face box's WCS height plus 50,
                // for example 20 + 50 = 70. Each limit is passed both as text and as a number.
                var height = this._data.FaceBox.WcsHeight + 50;
                var body = BodyTools.GetExtrudBodyTag(facelist.ToArray(), this._data.Vec3d, "-150", -150, height.ToString(), height);
                this._tool = body.Select(b => b.Tag).ToArray();

                // Tools are trimmed first by the helper face and then by the plane through
                // TopPoint normal to Vec3d. TopPoint is mapped from WCS to absolute coordinates,
                // as the cylinder point is.
                BodyTools.Trimbody(this._tool, this._data.objFace.Tag);

                var tpot = this._data.TopPoint;
                double[] p = new double[3];
                _ufSession.Csys.MapPoint(UFConstants.UF_CSYS_WORK_COORDS, tpot, UFConstants.UF_CSYS_ROOT_COORDS, p);
                BodyTools.Trimbody(this._tool, new Point3d(p[0], p[1], p[2]), this._data.Vec3d);
            }
        }

        /// <summary>
        /// Deletes through the update manager under a visible "Delete" undo mark, so the removal
        /// can be undone as one step; null input does nothing.
        /// </summary>
        public static void HelpDelete(TaggedObject[] deletes)
        {
            if (deletes == null)
            {
                return;
            }

            Session theSession = Session.GetSession();
            Session.UndoMarkId markId1 = theSession.SetUndoMark(Session.MarkVisibility.Visible, "Delete");
            theSession.UpdateManager.AddObjectsToDeleteList(deletes);
            theSession.UpdateManager.DoUpdate(markId1);
        }

        /// <summary>
        /// 删除预览结果
        /// </summary>
        public void Delete()
        {
            // With no helper face the method returns before reaching _tool, so tools are removed
            // only while objFace is set.
            if (this._data.objFace == null)
            {
                return;
            }

            // objFace belongs to the helper cylinder, so deleting its body removes the cylinder.
            HelpDelete(new[] { this._data.objFace.GetBody() });
            this._data.objFace = null;
            if (_tool != null)
            {
                foreach (var item in _tool)
                {
                    _ufSession.Obj.DeleteObject(item);
                }
            }

            this._ispreview = false;
            this._tool = null;
        }

        /// <summary>
        /// 找到需要替换的平面
        /// </summary>
        /// <returns></returns>
        private Face FindReplaceFace()
        {
            var tag = CreateCylinder();
            if (tag == Tag.Null)
            {
                return null;
            }

            Tag[] faceTags = new Tag[0];
            Face best = null;
            // Because bestDot starts at 0, only planes whose normal has a negative dot product
            // with Vec3d can be chosen; if none does, or the face query throws first, null is
            // returned. Example: Vec3d (0,0,1) with caps of normal (0,0,1) and (0,0,-1) gives dots
            // 1 and -1, so the (0,0,-1) cap is taken.
            double bestDot = 0;
            try
            {
                _ufSession.Modl.AskBodyFaces(tag, out faceTags);
                foreach (var faceTag in faceTags)
                {
                    FaceData faceData = new FaceData(faceTag);
                    if (faceData.FaceType != FaceTypeEnum.BoundedPlane)
                    {
                        continue;
                    }

                    // The bounded plane whose normal points most against Vec3d is taken, which
                    // is the end face of the helper cylinder facing against the direction.
                    var dot = faceData.dir[0] * _data.Vec3d.X + faceData.dir[1] * _data.Vec3d.Y +
                        faceData.dir[2] * _data.Vec3d.Z;
                    if (dot < bestDot)
                    {
                        bestDot = dot;
                        best = NXObjectManager.Get(faceTag) as Face;
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return best;
        }

        /// <summary>
        /// 创建包围需要被替换平面的参考圆柱体
        /// </summary>
        /// <returns>如果创建成功，返回圆柱体的Tag，失败返回Tag.Null</returns>
        private Tag CreateCylinder()
        {
            // No pick point means no cylinder, and in turn no target face.
            if (this._data.Point == null || this._data.Point.Length == 0)
            {
                return Tag.Null;
            }

            try
            {
                Tag tag;
                // Nullsign makes a new standalone body instead of combining it with an existing
                // one.
                var sign = FeatureSigns.Nullsign;
                var workPoint = this._data.Point;
                double[] absolutePoint = new double[3];
                // Point is held in work coordinates and is mapped to absolute coordinates for the
                // UF call.
                _ufSession.Csys.MapPoint(UFConstants.UF_CSYS_WORK_COORDS, workPoint, UFConstants.UF_CSYS_ROOT_COORDS, absolutePoint);
                var height = 3.0;
                var radius = 1.0;
                // The fixed values 1 and 3 are passed as size strings, and the cylinder is
                // oriented along Vec3d from the mapped point.
                _ufSession.Modl.CreateCylinder(sign, Tag.Null, absolutePoint, radius.ToString(), height.ToString(),
                    new[] { this._data.Vec3d.X, this._data.Vec3d.Y, this._data.Vec3d.Z }, out var cylinderFeature);
                _ufSession.Modl.AskFeatBody(cylinderFeature, out tag);
                // The cylinder is hidden and its parameters are removed, so it serves only as
                // reference geometry for its faces.
                _ufSession.Obj.SetBlankStatus(tag, UFConstants.UF_OBJ_BLANKED);
                _ufSession.Modl.DeleteBodyParms(new[] { tag });
                return tag;
            }
            catch (Exception ex)
            {
                // Failures are only printed to the debug output and end in Tag.Null.
                Debug.Print(ex.Message);
            }

            return Tag.Null;
        }
    }
}
