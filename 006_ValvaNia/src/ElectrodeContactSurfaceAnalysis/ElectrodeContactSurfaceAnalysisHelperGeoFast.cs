/*
 * Finds where each electrode body touches the workpiece bodies, colours the contact faces and
 * records warnings and statistics. A bounding-box pre-check avoids the costly face intersection
 * for distant pairs. Calc drives the run: it totals bodies for the progress display, calls
 * EleBodyAna per sheet, then colours the collected electrode and part faces and sets an
 * upload-state attribute on every electrode object. EleBodyAna pairs each electrode body, plus
 * temporary copied blocks for multi-body electrodes, with every workpiece body. It filters each
 * pair through GetBox and IsBoxClose and hands the touching faces to EleFaceFitAna or
 * EleFaceFitAnatag. The box cache and the skip counters live on the instance and are shared by all
 * sheets of one run.
 */
using NXOpen;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace ValvaNia.ElectrodeContactSurfaceAnalysis
{
    /// <summary>
    /// 极速模式：
    ///  - BBox 预筛选：body-pair BBox 远离时直接跳过相交分析。
    /// </summary>
    public class ElectrodeContactSurfaceAnalysisHelperGeoFast : ElectrodeContactSurfaceAnalysisHelperBase
    {
    /// <summary>
    /// _bboxChecked counts every electrode/workpiece body pair tested by IsBoxClose, and
    /// _bboxSkipped counts the pairs rejected there. Both are reported at the end of Calc and are
    /// not reset in this class, so they sum over all sheets.
    /// </summary>
    private int _bboxChecked;
        private int _bboxSkipped;
        // body 级 BBox 缓存：每个 body 的 MinMax 只从 NX 拿一次
        private readonly Dictionary<Tag, Utils.Data.DetailedBox> _boxCache
            = new Dictionary<Tag, Utils.Data.DetailedBox>();

        /// <summary>
        /// Largest gap allowed on each axis between two boxes before a pair is skipped; a gap of
        /// exactly 0.05 still counts as close.
        /// </summary>
        private const double DefaultBoxTolerance = 0.05;

        public ElectrodeContactSurfaceAnalysisHelperGeoFast(ElectrodeContactSurfaceAnalysisData data) : base(data) { }
        public override void Calc()
        {
            Stopwatch wall = new Stopwatch();
            wall.Start();
            ufs.Ui.SetPrompt(ElectrodeContactSurfaceAnalysisRes.Analyze_Electrode_Contact_Surface);
            try
            {
                // Sums the original electrode bodies of all sheets first, so the progress display
                // has a total before any body is processed; EleBodyAna later adds the temporary
                // copied blocks to it.
                foreach (var item in Data.ElectrodeData.Sheets)
                {
                    Utils.PubTools.DalleLin.AllBodyCount += item.ElectrodeBodyTags.Count;
                }
                foreach (var item in Data.ElectrodeData.Sheets)
                {
                    EleBodyAna(item);
                }

                ufs.Ui.SetStatus(ElectrodeContactSurfaceAnalysisRes.Color_Electrode_Contact_Surface);
                // Colours are applied only after every sheet has been analysed, using the faces
                // accumulated in the inherited collections.
                Utils.SolidColorTool.SetObjColor(GetColorableElectrodeFaceTags(), Data.ElectrodeFaceColorID, 0);
                if (Data.IsPartFaceSetColor)
                {
                    ufs.Ui.SetStatus(ElectrodeContactSurfaceAnalysisRes.Color_Steel_Workpiece_Contact_Surface);
                    Utils.SolidColorTool.SetObjColor(AllPartFaceFittags.ToArray(), Data.PartFaceColorID, 0);
                }
                WaringInformations.Add(string.Format(
                    ElectrodeContactSurfaceAnalysisRes.Geo_fast_analysis));
                // Elapsed seconds are read here, so the attribute loop below is not included in
                // the reported time.
                WaringInformations.Add(string.Format(
                    ElectrodeContactSurfaceAnalysisRes.electrodes_time, Data.ElectrodeData.Sheets.Count, wall.ElapsedMilliseconds / 1000d));
                WaringInformations.Add(string.Format(
                    ElectrodeContactSurfaceAnalysisRes.BBox_prefilter_skipped, _bboxSkipped, _bboxChecked));
                foreach (ElectrodeDrawing.SheetData item in Data.ElectrodeData.Sheets)
                {
                    // Reached only if nothing above threw; an exception leaves the attribute unset
                    // on all objects.
                    foreach (var objnx in item.ElectrodeNxObjects)
                    {
                        Utils.PropertyTool.SetAttribute(objnx, "PritarixUploadState", 1);
                    }
                }
            }
            catch (Exception ex)
            {
                // Message and stack trace go into the warning list instead of propagating, so the
                // caller still gets the warnings gathered so far.
                WaringInformations.Add("Calc: " + ex.Message + ex.StackTrace);
            }
            finally
            {
                wall.Stop();
                // DelTmpEleBlocks is called on success and on failure alike.
                DelTmpEleBlocks();
            }
        }

        /// <summary>
        /// Analyses one sheet. It builds the list of electrode bodies and tests each against every
        /// workpiece body. Contact faces go into elefaceFittags and the per-body lists, and
        /// warnings are added for no contact or interference.
        /// </summary>
        private void EleBodyAna(ElectrodeDrawing.SheetData sheetD)
        {
            // Sheets without electrode bodies and oil-cup objects are skipped entirely, adding
            // nothing to progress or warnings.
            if (sheetD.ElectrodeBodyTags.Count < 1
                || sheetD.Attribute.Object_Type == DormeTia.ObjectTypeEnum.OilCup)
            { return; }

            // The current work WCS is saved because the multi-body preview sets the WCS; the
            // finally block puts it back even if MoveCopy throws.
            Point3d wcsOrigin = Session.GetSession().Parts.Work.WCS.Origin;
            Matrix3x3 wcsMatrix = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            List<Tag> eleBlocksTags = new List<Tag>();
            bool isMultiBlocks = sheetD.Attribute.Object_Type == DormeTia.ObjectTypeEnum.MultiBodiesElectrode;
            try
            {
                if (isMultiBlocks && sheetD.MultiBodyElectrode != null)
                {
                    sheetD.MultiPreview = new ElectrodeBase.MultiBodyElectrodePreview(
                        sheetD.MultiBodyElectrode);
                    sheetD.MultiPreview.Data.PartASM.WCS.SetOriginAndMatrix(
                        sheetD.MultiPreview.Data.WorkP3, sheetD.MultiPreview.Data.BaseM3);
                    sheetD.MultiPreview.MoveCopy();
                    // Copied blocks come first in the list and the sheet's own bodies follow, so
                    // both are analysed.
                    eleBlocksTags.AddRange(sheetD.MultiPreview.CopyEleBlocks);
                }
            }
            catch (Exception ex)
            {
                WaringInformations.Add("EleBodyAna: " + ex.Message + ex.StackTrace);
            }
            finally
            {
                Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(wcsOrigin, wcsMatrix);
            }
            Utils.PubTools.DalleLin.AllBodyCount += eleBlocksTags.Count;
            eleBlocksTags.AddRange(sheetD.ElectrodeBodyTags);

            Dictionary<string, List<Tag>> elefaceFittags = new Dictionary<string, List<Tag>>();
            // These flags span all bodies of the sheet: one touching pair is enough to count the
            // sheet as successful, and one interfering pair is enough to report it.
            bool IsInterference = false;
            bool isCalculateSuccess = false;

            foreach (Tag eleBodyTag in eleBlocksTags)
            {
                List<Tag> curEleFaceTags = new List<Tag>();
                var eleBox = GetBox(eleBodyTag);

                foreach (Tag parbodyTag in Data.ElectrodeData.Workpiece.PartsBodyTags)
                {
                    var parBox = GetBox(parbodyTag);
                    _bboxChecked++;
                    // A skipped pair also skips CheckInterference. Example: electrode X range
                    // 0..10 and part X range 10.03..20 give dx = max(0, max(-20, 0.03)) = 0.03,
                    // within tolerance, so the pair is analysed.
                    if (!IsBoxClose(eleBox, parBox, DefaultBoxTolerance)) { _bboxSkipped++; continue; }

                    try
                    {
                        Dictionary<string, List<Face>> simpleinterfacefaces =
                            GetSimpleInterferenceFace(
                                NXObjectManager.Get(parbodyTag) as Body,
                                NXObjectManager.Get(eleBodyTag) as Body);

                        // Excluded faces are removed before the count. A pair touching only on
                        // excluded faces counts as no contact, and skips the face analysis but not
                        // its interference check below.
                        RemoveExclusionFaces(simpleinterfacefaces[ElectrodeKey]);
                        if (simpleinterfacefaces[ElectrodeKey].Count > 0)
                        {
                            isCalculateSuccess = true;

                            // With part colouring on, the part-side faces are also collected. The
                            // two branches otherwise differ only in how a failure on a single face
                            // is handled.
                            if (Data.IsPartFaceSetColor)
                            {
                                foreach (var item in simpleinterfacefaces[PartKey])
                                {
                                    AddPartFaceFittingTag(item.Tag);
                                }
                                EleFaceFitAna(simpleinterfacefaces[ElectrodeKey],
                                                elefaceFittags, curEleFaceTags);
                            }
                            else
                            {
                                EleFaceFitAnatag(simpleinterfacefaces[ElectrodeKey],
                                                    elefaceFittags, curEleFaceTags, sheetD.Attribute.Electorde_ID);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure here abandons only this pair's face step; the loop continues
                        // with the next workpiece body.
                        WaringInformations.Add(string.Format(
                            ElectrodeContactSurfaceAnalysisRes.Electrode_may_contain_bad_faces_analysis_aborted,
                            sheetD.Attribute.Electorde_ID, ex.Message + ex.StackTrace));
                    }
                    // Runs after the face step even when that step threw, so a pair with bad faces
                    // is still checked for interference.
                    if (CheckInterference(parbodyTag, eleBodyTag)) { IsInterference = true; }
                }
                // Called once per electrode body with that body's face list; elefaceFittags is
                // shared and keeps growing across the bodies of the sheet.
                LoadAllFittags(elefaceFittags, curEleFaceTags, isMultiBlocks);
                Utils.PubTools.DalleLin.IndexBody++;
                Utils.PubTools.DalleLin.ShowAllProgress();
            }

            if (!isCalculateSuccess)
            {
                string message = string.Format(ElectrodeContactSurfaceAnalysisRes.Electrode_has_no_contact_with_part_analysis_failed,
                    sheetD.Attribute.Electorde_ID);
                // The Contains check keeps one message per electrode ID even if the same ID fails
                // on several sheets.
                if (!WaringInformations.Contains(message)) { WaringInformations.Add(message); }
            }

            // Combines the sheet's own bodies with any Body among its NX objects, without
            // duplicates; the temporary copied blocks are not included.
            List<Tag> isAllregTags = new List<Tag>();
            isAllregTags.AddRange(sheetD.ElectrodeBodyTags);
            foreach (var item in sheetD.ElectrodeNxObjects)
            {
                Body bd = item as Body;
                if (bd != null && !isAllregTags.Contains(bd.Tag))
                { isAllregTags.Add(bd.Tag); }
            }
            SameEleFaceCopyFitFace(elefaceFittags, isAllregTags, isMultiBlocks);

            if (IsInterference)
            {
                WaringInformations.Add(sheetD.Attribute.Electorde_ID + Utils.ToolsRes.The_body_interferes);
            }
        }

        /// <summary>
        /// Returns the cached box for a body, creating it once per tag for the lifetime of this
        /// helper. Workpiece bodies are looked up for every electrode body, so the cache avoids
        /// rebuilding their boxes.
        /// </summary>
        private Utils.Data.DetailedBox GetBox(Tag bodyTag)
        {
            Utils.Data.DetailedBox box;
            if (!_boxCache.TryGetValue(bodyTag, out box))
            {
                box = new Utils.Data.DetailedBox(bodyTag, Tag.Null);
                _boxCache[bodyTag] = box;
            }
            return box;
        }

        private static bool IsBoxClose(Utils.Data.DetailedBox a, Utils.Data.DetailedBox b, double tol)
        {
            // A missing box counts as close, so the pair falls through to the full intersection
            // instead of being dropped.
            if (a == null || b == null) return true;
            // The gap per axis is the distance between the two intervals, or 0 when they overlap.
            // For a = 0..10 and b = 4..8, both differences are negative, so dx is 0.
            double dx = Math.Max(0, Math.Max(a.WcsMinX - b.WcsMaxX, b.WcsMinX - a.WcsMaxX));
            double dy = Math.Max(0, Math.Max(a.WcsMinY - b.WcsMaxY, b.WcsMinY - a.WcsMaxY));
            double dz = Math.Max(0, Math.Max(a.WcsMinZ - b.WcsMaxZ, b.WcsMinZ - a.WcsMaxZ));
            return dx <= tol && dy <= tol && dz <= tol;
        }

        // ---------- 染色 & 基准面过滤 ----------

        private void EleFaceFitAna(List<Face> elefs, Dictionary<string, List<Tag>> elefaceFittags, List<Tag> cureleftags)
        {
            // Face progress restarts on each call, and IndexFace also counts faces skipped as base
            // or excluded.
            if (elefs == null || elefs.Count < 1) { return; }
            Utils.PubTools.DalleLin.AllFaceCount = elefs.Count;
            Utils.PubTools.DalleLin.IndexFace = 0;
            foreach (Face item in elefs)
            {
                Utils.PubTools.DalleLin.IndexFace += 1;
                Utils.PubTools.DalleLin.ShowAllProgress();
                // Base and excluded faces are added to none of the three collections.
                if (IsBaseFace(item.Tag) || IsExclusionFace(item.Tag)) { continue; }
                if (!AllEleFaceFittags.Contains(item.Tag)) { AllEleFaceFittags.Add(item.Tag); }
                if (!cureleftags.Contains(item.Tag)) { cureleftags.Add(item.Tag); }
                // A face's Contact attribute value selects which list in elefaceFittags it joins.
                // Only keys already present are extended, and this method never adds a key. Faces
                // without the attribute stay only in the two plain lists.
                string faceTag = (Utils.PropertyTool.GetAttribute(item.Tag, "Contact")?.ToString()) ?? string.Empty;
                if (!string.IsNullOrEmpty(faceTag) && elefaceFittags.ContainsKey(faceTag))
                {
                    List<Tag> iemftags = elefaceFittags[faceTag];
                    if (!iemftags.Contains(item.Tag)) { iemftags.Add(item.Tag); }
                }
            }
        }

        /// <summary>
        /// Applies the same filtering and grouping as EleFaceFitAna, except that a failure while
        /// adding a face adds one warning per distinct message, colours that face with colour ID
        /// 186 and skips its Contact lookup.
        /// </summary>
        private void EleFaceFitAnatag(List<Face> elefs, Dictionary<string, List<Tag>> elefaceFittags,
                                      List<Tag> cureleftags, string id)
        {
            if (elefs == null || elefs.Count < 1) { return; }
            Utils.PubTools.DalleLin.AllFaceCount = elefs.Count;
            Utils.PubTools.DalleLin.IndexFace = 0;
            foreach (Face item in elefs)
            {
                var tag = item.Tag;
                Utils.PubTools.DalleLin.IndexFace += 1;
                Utils.PubTools.DalleLin.ShowAllProgress();
                if (IsBaseFace(tag) || IsExclusionFace(tag)) { continue; }
                try
                {
                    if (!AllEleFaceFittags.Contains(tag)) { AllEleFaceFittags.Add(tag); }
                    if (!cureleftags.Contains(tag)) { cureleftags.Add(tag); }
                }
                catch (Exception ex)
                {
                    string msg = string.Format(
                        ElectrodeContactSurfaceAnalysisRes.Bad_faces_detected_on_red_face_of_electrode,
                        id, "EleFaceFitAnatag " + ex.Message + ex.StackTrace);
                    if (!WaringInformations.Contains(msg)) { WaringInformations.Add(msg); }
                    Utils.SolidColorTool.SetObjColor(tag, 186, 0);
                    continue;
                }
                string faceTag = (Utils.PropertyTool.GetAttribute(tag, "Contact")?.ToString()) ?? string.Empty;
                if (!string.IsNullOrEmpty(faceTag) && elefaceFittags.ContainsKey(faceTag))
                {
                    List<Tag> iemftags = elefaceFittags[faceTag];
                    if (!iemftags.Contains(tag)) { iemftags.Add(tag); }
                }
            }
        }

        /// <summary>
        /// True when the face mark is one of the three base marks or ATTR_IS_BASE_GZ equals "1"; a
        /// face with neither attribute yields nulls and returns false.
        /// </summary>
        private static bool IsBaseFace(Tag faceTag)
        {
            string mark = Utils.PropertyTool.GetAttribute(faceTag, "ATTR_NAME_MARK")?.ToString();
            string isBase = Utils.PropertyTool.GetAttribute(faceTag, "ATTR_IS_BASE_GZ")?.ToString();
            return mark == "BASE_TOP" || mark == "BASE_SIDE" || mark == "BASE_TOP_BOT" || isBase == "1";
        }
    }
}
