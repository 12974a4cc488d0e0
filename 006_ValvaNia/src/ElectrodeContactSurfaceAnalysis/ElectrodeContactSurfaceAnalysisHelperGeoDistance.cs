/*
 * Finds the faces of each electrode body that touch the workpiece, using face-to-face minimum
 * distance with a 0.05 mm tolerance, and records them for colouring. Calc sends each sheet through
 * EleBodyAna. EleBodyAna pairs each electrode body, plus the copies a multi-body electrode preview
 * makes, with each workpiece body. It skips any pair whose bounding boxes lie farther apart than
 * the tolerance; for the others it calls GetContactFacesByDistance and checks interference. Face
 * and body boxes are cached by tag in one dictionary. Private counters gather call counts and
 * milliseconds, which Calc turns into summary lines in WaringInformations before its finally block
 * deletes the temporary blocks.
 */
using ValvaNia.ElectrodeBase;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.Utils;
using static ValvaNia.Utils.PubTools;
using System.Collections.Generic;
using System.Linq;
using System;
using NXOpen;
using NXOpen.Utilities;

namespace ValvaNia.ElectrodeContactSurfaceAnalysis
{
    /// <summary>
    /// 支持距离计算的电极接触面分析辅助类（原生API版本）
    /// 说明：使用具备距离计算能力的原生分析流程判定接触面。
    /// </summary>
    public class ElectrodeContactSurfaceAnalysisHelperGeoDistance : ElectrodeContactSurfaceAnalysisHelperBase
    {
        /// <summary>
        /// 距离阈值（单位：mm），公差，小于等于该值视为接触。
        /// 默认 0.05 mm。
        /// </summary>
        private const double DefaultGapTolerance = 0.05;
        /// <summary>
        /// These diagnostic fields are private and are only ever incremented, and Calc reads them
        /// once for its summary lines. Nothing in this class resets them, so a second Calc on the
        /// same instance adds to the earlier totals.
        /// </summary>
        private int _bboxChecked = 0;       // 体级包围盒预过滤：检查总数
        private int _bboxSkipped = 0;       // 体级预过滤跳过数
        private int _faceChecked = 0;       // 面级包围盒预过滤：检查总数
        private int _faceSkipped = 0;       // 面级预过滤跳过数
        private int _distCalls = 0;         // AskMinimumDist 调用次数
        private long _distMs = 0;           // AskMinimumDist 累计耗时（ms）
        // —— GetContactFacesByDistance 分段诊断 ——
        private int _partFaceTotal = 0;        // 母材面总数
        private int _partFaceKept = 0;         // 母材面包围盒预筛后保留数
        private int _boxBuildCalls = 0;        // 包围盒构建次数（含缓存命中的面/体）
        private long _boxBuildMs = 0;          // 包围盒构建累计耗时（ms）
        private long _prefilterMs = 0;         // 预筛阶段耗时（ms）
        private long _mainLoopMs = 0;          // 主循环 + 登记耗时（ms）
        // —— EleBodyAna 分段诊断 ——
        private int _interfCalls = 0;          // CheckInterference 调用次数
        private long _interfMs = 0;            // CheckInterference 累计耗时（ms）
        private long _fitAnaMs = 0;            // EleFaceFitAna 贴合登记阶段累计耗时（ms）
        private long _loadFitMs = 0;           // LoadAllFittags 阶段累计耗时（ms）
        private long _sameCopyMs = 0;          // SameEleFaceCopyFitFace 阶段耗时（ms）

        // 轴对齐包围盒缓存（AABB cache）
        private struct Aabb
        {
            /// <summary>
            /// Valid is false when the geometry query threw or a minimum exceeds its maximum.
            /// IsBoxClose then treats the box as close, so an unknown box never filters a pair out.
            /// </summary>
            public double MinX, MinY, MinZ;
            public double MaxX, MaxY, MaxZ;
            public bool Valid;
        }
        /// <summary>
        /// Face boxes and body boxes share this cache, keyed by tag. Failed lookups are stored too,
        /// so a face that cannot be queried is not asked again. Nothing in this class clears the
        /// cache, so it persists for the life of the instance.
        /// </summary>
        private readonly Dictionary<Tag, Aabb> _aabbCache = new Dictionary<Tag, Aabb>();
        public ElectrodeContactSurfaceAnalysisHelperGeoDistance(ElectrodeContactSurfaceAnalysisData data) : base(data)
        {

        }

        /// <summary>
        /// Runs the whole analysis: it counts bodies for progress, analyses each sheet, colours the
        /// recorded faces, marks each electrode object with an upload-state attribute and appends
        /// timing messages. Any exception becomes a warning, and the cleanup in finally runs either
        /// way.
        /// </summary>
        public override void Calc()
        {
            System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();
            watch.Start();
            ufs.Ui.SetPrompt(ElectrodeContactSurfaceAnalysisRes.Analyze_Electrode_Contact_Surface);
            try
            {
                // The total is taken before any analysis so the progress display has a
                // denominator. EleBodyAna later adds the count of copied multi-body blocks on top
                // of it.
                foreach (SheetData sheetD in Data.ElectrodeData.Sheets)
                {
                    PubTools.DalleLin.AllBodyCount += sheetD.ElectrodeBodyTags.Count;
                }
                foreach (SheetData sheetD in Data.ElectrodeData.Sheets)
                {
                    EleBodyAna(sheetD);
                }
                System.Diagnostics.Stopwatch coloringSw = System.Diagnostics.Stopwatch.StartNew();
                ufs.Ui.SetStatus(ElectrodeContactSurfaceAnalysisRes.Color_Electrode_Contact_Surface);
                // Colouring happens only after every sheet has been analysed, because the face
                // lists are filled across all sheets by the fitting steps.
                SolidColorTool.SetObjColor(GetColorableElectrodeFaceTags(), Data.ElectrodeFaceColorID, 0);
                if (Data.IsPartFaceSetColor)
                {
                    ufs.Ui.SetStatus(ElectrodeContactSurfaceAnalysisRes.Color_Steel_Workpiece_Contact_Surface);
                    // Part faces are collected only when IsPartFaceSetColor is set, so this list
                    // would otherwise be empty anyway.
                    SolidColorTool.SetObjColor(this.AllPartFaceFittags.ToArray(), Data.PartFaceColorID, 0);
                }
                coloringSw.Stop();
                // 为每个电极对象写入上传状态属性
                System.Diagnostics.Stopwatch attrSw = System.Diagnostics.Stopwatch.StartNew();
                foreach (SheetData sheetD in Data.ElectrodeData.Sheets)
                {
                    foreach (NXObject electrode in sheetD.ElectrodeNxObjects)
                    {
                        // The attribute is written with value 1 on every electrode object of every
                        // sheet, including sheets that EleBodyAna skipped.
                        PropertyTool.SetAttribute(electrode, "PritarixUploadState", 1);
                    }
                }
                attrSw.Stop();
                WaringInformations.Add(string.Format(ElectrodeContactSurfaceAnalysisRes.Geo_fast_analysis));
                // The overall stopwatch is still running here; this reading covers everything up
                // to the message, but not the cleanup in finally.
                WaringInformations.Add(string.Format(ElectrodeContactSurfaceAnalysisRes.electrodes_time, Data.ElectrodeData.Sheets.Count, watch.ElapsedMilliseconds / 1000.0));
                WaringInformations.Add(string.Format("体级预过滤 跳过/检查：{0}/{1}；母材面预筛 保留/总数：{2}/{3}",
                    _bboxSkipped, _bboxChecked, _partFaceKept, _partFaceTotal));
                WaringInformations.Add(string.Format("面级预过滤 跳过/检查：{0}/{1}；解析距离计算 次数/耗时：{2}/{3}秒",
                    _faceSkipped, _faceChecked, _distCalls, _distMs / 1000.0));
                WaringInformations.Add(string.Format("包围盒构造 次数/耗时：{0}/{1}秒；预筛段/主循环段 耗时：{2}秒/{3}秒",
                    _boxBuildCalls, _boxBuildMs / 1000.0, _prefilterMs / 1000.0, _mainLoopMs / 1000.0));
                WaringInformations.Add(string.Format("干涉检查 次数/耗时：{0}/{1}秒；贴合面登记：{2}秒；LoadAllFittags：{3}秒；相同面复制：{4}秒；上色：{5}秒；写上传属性：{6}秒",
                    _interfCalls, _interfMs / 1000.0, _fitAnaMs / 1000.0, _loadFitMs / 1000.0, _sameCopyMs / 1000.0,
                    coloringSw.ElapsedMilliseconds / 1000.0, attrSw.ElapsedMilliseconds / 1000.0));
            }
            catch (Exception ex)
            {
                // The message is followed by the stack trace so the failing call can be located;
                // the per-sheet diagnostics gathered before the failure are not reported.
                WaringInformations.Add("Calc: " + ex.Message + ex.StackTrace);
            }
            finally
            {
                watch.Stop();
                System.Diagnostics.Stopwatch cleanupSw = System.Diagnostics.Stopwatch.StartNew();
                // DelTmpEleBlocks sits in finally, so it runs whether or not analysis threw. Its
                // duration is timed separately and reported as the last message.
                DelTmpEleBlocks();
                cleanupSw.Stop();
                WaringInformations.Add(string.Format("清理临时体：{0}秒", cleanupSw.ElapsedMilliseconds / 1000.0));
            }
        }

        /// <summary>
        /// Analyses one sheet. Sheets with no electrode bodies, or whose type is TurnCut, are
        /// skipped entirely. Every electrode body is tested against every workpiece body, and
        /// contact faces accumulate in elefaceFittags across all bodies of the sheet. After that
        /// come the same-face copy step and the interference warning.
        /// </summary>
        private void EleBodyAna(SheetData sheetD)
        {
            if (sheetD.ElectrodeBodyTags.Count < 1) { return; }
            if (sheetD.Attribute.Object_Type == DormeTia.ObjectTypeEnum.TurnCut) { return; }
            // The work part's WCS is saved because the multi-body preview below sets its own
            // origin and matrix before MoveCopy.
            Point3d originalWcsOrigin = Session.GetSession().Parts.Work.WCS.Origin;
            Matrix3x3 originalWcsMatrix = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            //  克隆独立复制对象
            List<Tag> cureleTags = new List<Tag>();
            bool IsMuitEle = sheetD.Attribute.Object_Type == DormeTia.ObjectTypeEnum.MultiBodiesElectrode;
            try
            {
                if (IsMuitEle)
                {
                    if (sheetD.MultiBodyElectrode != null)
                    {
                        // Only multi-body electrodes that have a MultiBodyElectrode object produce
                        // copies. The blocks copied by MoveCopy are analysed alongside the sheet's
                        // own bodies.
                        sheetD.MultiPreview = new MultiBodyElectrodePreview(sheetD.MultiBodyElectrode);
                        sheetD.MultiPreview.Data.PartASM.WCS.SetOriginAndMatrix(
                            sheetD.MultiPreview.Data.WorkP3,
                            sheetD.MultiPreview.Data.BaseM3);
                        sheetD.MultiPreview.MoveCopy();
                        cureleTags.AddRange(sheetD.MultiPreview.CopyEleBlocks);
                    }
                }
            }
            catch (Exception ex1)
            {
                WaringInformations.Add("EleBodyAna: " + ex1.Message + ex1.StackTrace);
            }
            finally
            {
                // Restoring in finally returns the WCS to the user's setting even when the preview
                // or copy step threw.
                Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(originalWcsOrigin, originalWcsMatrix);
            }
            // Calc counted only ElectrodeBodyTags, so the copied blocks are added here to keep the
            // progress total in line with the bodies actually looped over.
            PubTools.DalleLin.AllBodyCount += cureleTags.Count;
            // The copies come first in the list and the sheet's own bodies follow. Both kinds go
            // through the same analysis.
            cureleTags.AddRange(sheetD.ElectrodeBodyTags);

            Dictionary<string, List<Tag>> elefaceFittags = new Dictionary<string, List<Tag>>();
            bool isInterference = false;
            bool isAnalysisOk = false;
            foreach (var eletag in cureleTags)
            {
                // A fresh list per electrode body collects that body's contact faces.
                // LoadAllFittags receives it once all workpiece bodies have been checked.
                List<Tag> eachelefaceFittags = new List<Tag>();
                // 体级预过滤：预先构建电极体的 AABB，后续循环复用
                Aabb eBodyBox = GetBodyAabb(eletag);
                foreach (var workparttag in Data.ElectrodeData.Workpiece.PartsBodyTags)
                {
                    // 体级包围盒预过滤：远离的电极体—工件对直接跳过接触面计算
                    Aabb pBodyBox = GetBodyAabb(workparttag);
                    // 接触面使用 AABB+缺口（默认 0.05mm）过滤
                    // 一旦体级包围盒判定不接近，直接跳过该电极体—工件对的接触面计算
                    _bboxChecked++;
                    // With a 0.05 mm tolerance, if the boxes are 0.2 mm apart along X the pair is
                    // skipped. When that happens, neither the contact search nor the interference
                    // check runs for that pair.
                    if (!IsBoxClose(eBodyBox, pBodyBox, DefaultGapTolerance))
                    {
                        _bboxSkipped++;
                        continue;
                    }
                    try
                    {
                        // If either tag does not resolve to a Body, the as-cast yields null and
                        // GetContactFacesByDistance returns two empty lists. The Count check below
                        // then skips the face analysis.
                        Dictionary<string, List<Face>> eleworkFaces = GetContactFacesByDistance(NXObjectManager.Get(workparttag) as Body, NXObjectManager.Get(eletag) as Body, DefaultGapTolerance);
                        RemoveExclusionFaces(eleworkFaces[ElectrodeKey]);
                        // A pair with no electrode faces left after exclusions skips the face
                        // analysis but is still checked for interference below, as is a pair that
                        // throws.
                        if (eleworkFaces[ElectrodeKey].Count > 0)
                        {
                            isAnalysisOk = true;
                            System.Diagnostics.Stopwatch fitAnaSw = System.Diagnostics.Stopwatch.StartNew();
                            // When part faces are to be coloured, each touching workpiece face is
                            // recorded before the electrode faces are classified. Otherwise only
                            // the electrode faces go through the tag variant, which also takes the
                            // electrode ID for its warnings.
                            if (Data.IsPartFaceSetColor)
                            {
                                foreach (Face item in eleworkFaces[PartKey])
                                {
                                    AddPartFaceFittingTag(item.Tag);
                                }
                                EleFaceFitAna(eleworkFaces[ElectrodeKey], elefaceFittags, eachelefaceFittags);
                            }
                            else
                            {
                                EleFaceFitAnatag(eleworkFaces[ElectrodeKey], elefaceFittags, eachelefaceFittags, sheetD.Attribute.Electorde_ID);
                            }
                            fitAnaSw.Stop();
                            _fitAnaMs += fitAnaSw.ElapsedMilliseconds;
                        }
                    }
                    catch (Exception ex)
                    {
                        WaringInformations.Add(string.Format(ElectrodeContactSurfaceAnalysisRes.Electrode_may_contain_bad_faces_analysis_aborted, sheetD.Attribute.Electorde_ID, ex.Message + ex.StackTrace));
                    }
                    System.Diagnostics.Stopwatch interfSw = System.Diagnostics.Stopwatch.StartNew();
                    // Interference is checked for every pair that passed the box filter, and one
                    // hit is enough to flag the whole sheet.
                    if (CheckInterference(workparttag, eletag))
                    {
                        isInterference = true;//干涉
                    }
                    interfSw.Stop();
                    _interfCalls++;
                    _interfMs += interfSw.ElapsedMilliseconds;
                }
                System.Diagnostics.Stopwatch loadFitSw = System.Diagnostics.Stopwatch.StartNew();
                // Called once per electrode body, after all workpiece bodies, with the shared
                // dictionary and this body's own face list.
                LoadAllFittags(elefaceFittags, eachelefaceFittags, IsMuitEle);
                loadFitSw.Stop();
                _loadFitMs += loadFitSw.ElapsedMilliseconds;
                DalleLin.IndexBody++;
                DalleLin.ShowAllProgress();
            }
            // The message is added only if it is not already present, so repeated runs do not list
            // the same electrode twice.
            if (!isAnalysisOk)
            {
                string no = string.Format(ElectrodeContactSurfaceAnalysisRes.Electrode_has_no_contact_with_part_analysis_failed, sheetD.Attribute.Electorde_ID);
                if (!WaringInformations.Contains(no)) { WaringInformations.Add(no); }
            }
            // The body list merges ElectrodeBodyTags with any Body found among ElectrodeNxObjects,
            // skipping tags already present. The copied blocks are left out.
            List<Tag> bodyIncludeContactFaceTags = new List<Tag>();
            bodyIncludeContactFaceTags.AddRange(sheetD.ElectrodeBodyTags);
            foreach (NXObject item in sheetD.ElectrodeNxObjects)
            {
                if (item is Body curbody && !bodyIncludeContactFaceTags.Contains(curbody.Tag))
                {
                    bodyIncludeContactFaceTags.Add(curbody.Tag);
                }
            }
            System.Diagnostics.Stopwatch sameCopySw = System.Diagnostics.Stopwatch.StartNew();
            // This runs after all electrode bodies are processed, so the dictionary holds contact
            // faces from the whole sheet.
            SameEleFaceCopyFitFace(elefaceFittags, bodyIncludeContactFaceTags, IsMuitEle);
            sameCopySw.Stop();
            _sameCopyMs += sameCopySw.ElapsedMilliseconds;
            if (isInterference) { WaringInformations.Add(sheetD.Attribute.Electorde_ID + ToolsRes.The_body_interferes); }
        }

        /// <summary>
        /// 通过 AskMinimumDist 距离计算判定两体的接触面
        /// </summary>
        /// <param name="partBody">母材体</param>
        /// <param name="eleBody">电极体</param>
        /// <param name="gapTol">距离阈值，小于等于该值视为接触</param>
        /// <returns>电极面 / 母材面 接触面字典</returns>
        private Dictionary<string, List<Face>> GetContactFacesByDistance(Body partBody, Body eleBody, double gapTol)
        {
            // Both keys are created up front, so callers can index ElectrodeKey and PartKey even
            // when the method returns early.
            var result = new Dictionary<string, List<Face>>
            {
                { ElectrodeKey, new List<Face>() },
                { PartKey, new List<Face>() }
            };
            // Returning empty lists instead of throwing lets EleBodyAna treat a missing body as a
            // pair with no contact.
            if (partBody == null || eleBody == null) { return result; }
            bool isColorPart = Data.IsPartFaceSetColor;  // 着色母材面 / 分析时添加母材面
            // 获取所有面
            Tag[] elefsTags = null;
            ufs.Modl.AskBodyFaces(eleBody.Tag, out elefsTags);
            Tag[] partefsTags = null;
            ufs.Modl.AskBodyFaces(partBody.Tag, out partefsTags);
            // [预筛] 母材面包围盒预筛阶段（批量预制预筛盒，供面级预过滤复用）
            System.Diagnostics.Stopwatch prefilterSw = System.Diagnostics.Stopwatch.StartNew();
            // 预取电极体盒子，接触面使用 AABB+缺口过滤
            Aabb eleBodyBox = GetBodyAabb(eleBody.Tag);
            // 母材面预筛：与电极体盒子不接近的母材面直接丢弃
            List<Tag> partFaceKept = new List<Tag>();
            List<Aabb> partFaceBoxKept = new List<Aabb>();
            // Each part face is kept only if its box lies within the tolerance of the whole
            // electrode body's box. The kept faces and their boxes are stored in two parallel
            // lists, so index j refers to the same face in both.
            foreach (Tag pft in partefsTags)
            {
                _partFaceTotal++;
                Aabb pfBox = GetFaceAabb(pft);
                if (IsBoxClose(eleBodyBox, pfBox, gapTol))
                {
                    partFaceKept.Add(pft);
                    partFaceBoxKept.Add(pfBox);
                    _partFaceKept++;
                }
            }
            prefilterSw.Stop();
            _prefilterMs += prefilterSw.ElapsedMilliseconds;
            // If no part face is near the electrode body, no electrode face can touch, so the
            // distance loop is skipped.
            if (partFaceKept.Count < 1) { return result; }
            // [主循环] 逐电极面计算最小距离，登记接触面（含逐母材面包围盒预过滤）
            System.Diagnostics.Stopwatch mainLoopSw = System.Diagnostics.Stopwatch.StartNew();
            // This flags array runs parallel to partFaceKept. It makes sure each part face is
            // added to PartKey at most once, even if several electrode faces touch it.
            bool[] partFacesRegistered = new bool[partFaceKept.Count];
            foreach (Tag eft in elefsTags)
            {
                // Base and exclusion faces are skipped before any distance call, which saves the
                // most expensive step for faces that would be discarded anyway.
                if (IsBaseFace(eft) || IsExclusionFace(eft)) { continue; }  // 基准面 / 排除面跳过
                Aabb eBox = GetFaceAabb(eft);
                bool inner = false;
                for (int j = 0; j < partFaceKept.Count; j++)
                {
                    // Part faces are used only when part colouring is on. Without it, the first
                    // contact already settles that this electrode face goes in the result, so the
                    // scan stops.
                    if (inner && !isColorPart) { break; }
                    // Once this electrode face is recorded, a part face already registered adds
                    // nothing new. Before the first contact, though, registered part faces must
                    // still be measured, because they may be what this electrode face touches.
                    if (inner && partFacesRegistered[j]) { continue; }
                    _faceChecked++;
                    // 电极面包围盒预过滤：电极面本身的 AABB 若已不靠近此母材面，
                    // 其距离一定大于缺口阈值，可直接跳过此对
                    if (!IsBoxClose(eBox, partFaceBoxKept[j], gapTol))
                    {
                        _faceSkipped++;
                        continue;
                    }
                    double minDist;
                    // A failed distance call returns false and the pair is simply treated as not
                    // touching.
                    if (TryGetFaceMinDist(eft, partFaceKept[j], out minDist))
                    {
                        if (minDist <= gapTol)
                        {  // 阈值以下视为接触
                            // Suppose electrode face E touches kept part faces 0 and 2 and part
                            // colouring is on. At j=0, E is added and part face 0 is flagged. At
                            // j=2, only part face 2 is added, because E is already recorded.
                            if (!inner)
                            {
                                inner = true;
                                Face eleFace = NXObjectManager.Get(eft) as Face;
                                if (eleFace != null) { result[ElectrodeKey].Add(eleFace); }
                            }
                            if (!partFacesRegistered[j])
                            {
                                partFacesRegistered[j] = true;
                                Face pFace = NXObjectManager.Get(partFaceKept[j]) as Face;
                                if (pFace != null) { result[PartKey].Add(pFace); }
                            }
                        }
                    }
                }
            }
            mainLoopSw.Stop();
            _mainLoopMs += mainLoopSw.ElapsedMilliseconds;
            return result;
        }

        /// <summary>
        /// 调用原生API计算两面最小距离
        /// </summary>
        private bool TryGetFaceMinDist(Tag faceA, Tag faceB, out double dist)
        {
            // The distance starts at MaxValue, so a caller that ignores the return value still
            // sees no contact when the call fails.
            dist = double.MaxValue;
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                double[] pointA = new double[3];
                double[] pointB = new double[3];
                // The two zeros mean no starting guess points are given, so the one-element arrays
                // are placeholders. The closest points come back in pointA and pointB, but this
                // method does not use them.
                ufs.Modl.AskMinimumDist(faceA, faceB,
                    0, new double[1], 0, new double[1],
                    out dist, pointA, pointB);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                sw.Stop();
                // The count and time are updated in finally, so they include calls that threw.
                _distCalls++;
                _distMs += sw.ElapsedMilliseconds;
            }
        }

        /// <summary>
        /// 获取面对象的轴对齐包围盒（带缓存）
        /// </summary>
        private Aabb GetFaceAabb(Tag faceTag)
        {
            Aabb cached;
            // A cache hit returns before the stopwatch starts, so the build counters and time
            // cover only boxes actually queried.
            if (_aabbCache.TryGetValue(faceTag, out cached)) { return cached; }
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
            Aabb box = new Aabb();
            try
            {
                int facetype;
                double[] point = new double[3];
                double[] dir = new double[3];
                double[] box6 = new double[6];
                double radiusData, halfAngle;
                int normDir;
                ufs.Modl.AskFaceData(faceTag, out facetype, point, dir, box6,
                    out radiusData, out halfAngle, out normDir);
                // Indices 0 to 2 of box6 are read as the minimum corner and 3 to 5 as the maximum
                // corner.
                box.MinX = box6[0]; box.MinY = box6[1]; box.MinZ = box6[2];
                box.MaxX = box6[3]; box.MaxY = box6[4]; box.MaxZ = box6[5];
                // A box whose six values are all zero is also marked invalid here, which disables
                // filtering for that face instead of treating it as a point at the origin.
                box.Valid = box.MinX <= box.MaxX && box.MinY <= box.MaxY && box.MinZ <= box.MaxZ
                            && !(box6[0] == 0 && box6[1] == 0 && box6[2] == 0 && box6[3] == 0 && box6[4] == 0 && box6[5] == 0);
            }
            catch (Exception) { box.Valid = false; }
            sw.Stop();
            _boxBuildCalls++;
            _boxBuildMs += sw.ElapsedMilliseconds;
            // The result is stored even when Valid is false, so a face that cannot be queried is
            // not asked again.
            _aabbCache[faceTag] = box;
            return box;
        }

        /// <summary>
        /// 获取体对象的轴对齐包围盒（带缓存）
        /// </summary>
        private Aabb GetBodyAabb(Tag bodyTag)
        {
            Aabb cached;
            if (_aabbCache.TryGetValue(bodyTag, out cached)) { return cached; }
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
            Aabb box = new Aabb();
            try
            {
                double[] box6 = new double[6];
                // Unlike the face version, a body box is not rejected for being all zeros; only an
                // inverted box or an exception makes it invalid.
                ufs.Modl.AskBoundingBox(bodyTag, box6);
                box.MinX = box6[0]; box.MinY = box6[1]; box.MinZ = box6[2];
                box.MaxX = box6[3]; box.MaxY = box6[4]; box.MaxZ = box6[5];
                box.Valid = box.MinX <= box.MaxX && box.MinY <= box.MaxY && box.MinZ <= box.MaxZ;
            }
            catch (Exception) { box.Valid = false; }
            sw.Stop();
            _boxBuildCalls++;
            _boxBuildMs += sw.ElapsedMilliseconds;
            _aabbCache[bodyTag] = box;
            return box;
        }

        /// <summary>
        /// 判断两个轴对齐包围盒在各方向上的缺口（间隙）是否均 <= tol。
        /// 若任一方向间隙 > tol 即判定为远离，可安全跳过距离计算。
        /// 返回 true 表示「需要做精确距离计算」。
        /// </summary>
        private static bool IsBoxClose(Aabb a, Aabb b, double tol)
        {
            // Returning true for an invalid box means the pair goes on to the exact distance step;
            // the filter only ever removes pairs it can measure.
            if (!a.Valid || !b.Valid) { return true; }  // 无有效盒时不做预过滤
            // The gap along an axis is zero when the intervals overlap. For example, a spanning 10
            // to 20 and b spanning 20.03 to 30 give max(10-30, 20.03-20) = 0.03, which is within
            // 0.05. Overlapping spans give a negative value, which is clamped to 0.
            double gapX = Math.Max(0.0, Math.Max(a.MinX - b.MaxX, b.MinX - a.MaxX));
            double gapY = Math.Max(0.0, Math.Max(a.MinY - b.MaxY, b.MinY - a.MaxY));
            double gapZ = Math.Max(0.0, Math.Max(a.MinZ - b.MaxZ, b.MinZ - a.MaxZ));
            // All three axes must pass. Boxes touching along X but 0.1 mm apart along Z count as
            // far at a 0.05 tolerance.
            return gapX <= tol && gapY <= tol && gapZ <= tol;
        }

        /// <summary>
        /// 重写贴合面分析方法，专门针对GetContactFacesByDistance的结果进行贴合面分析
        /// 不进行额外的距离计算判断，直接基于GetContactFacesByDistance计算的距离信息进行面分类
        /// </summary>
        /// <param name="elefs">电极体切割面集合</param>
        /// <param name="elefaceFittags">贴合面键值对</param>
        /// <param name="cureleftags">当前电极面集合</param>
        private void EleFaceFitAna(List<Face> elefs, Dictionary<string, List<Tag>> elefaceFittags, List<Tag> cureleftags)
        {
            // Each call resets the face progress to this list's size, so the progress bar tracks
            // only the current electrode–workpiece pair.
            if (elefs == null || elefs.Count < 1) { return; }
            PubTools.DalleLin.AllFaceCount = elefs.Count;
            PubTools.DalleLin.IndexFace = 0;
            foreach (Face elef in elefs)
            {
                PubTools.DalleLin.IndexFace++;
                PubTools.DalleLin.ShowAllProgress();
                if (IsBaseFace(elef.Tag) || IsExclusionFace(elef.Tag)) { continue; }
                // Both lists are checked before adding, so an electrode face touching several
                // workpiece bodies is recorded once in each list.
                if (!AllEleFaceFittags.Contains(elef.Tag)) { AllEleFaceFittags.Add(elef.Tag); }
                if (!cureleftags.Contains(elef.Tag)) { cureleftags.Add(elef.Tag); }
                // The face's Contact attribute selects the group. A missing attribute becomes an
                // empty string and is ignored, and a value with no existing entry in
                // elefaceFittags is also ignored, since no new key is created here.
                string key = PropertyTool.GetAttribute(elef.Tag, "Contact")?.ToString() ?? string.Empty;
                if (!string.IsNullOrEmpty(key) && elefaceFittags.ContainsKey(key))
                {
                    List<Tag> eachFitFace = elefaceFittags[key];
                    if (!eachFitFace.Contains(elef.Tag)) { eachFitFace.Add(elef.Tag); }
                }
            }
        }

        /// <summary>
        /// 重写带 id 参数的贴合面分析方法，用于EleFaceFitAnatag
        /// 不进行额外的距离计算判断，直接基于GetContactFacesByDistance计算的距离信息进行面分类
        /// </summary>
        private void EleFaceFitAnatag(List<Face> elefs, Dictionary<string, List<Tag>> elefaceFittags, List<Tag> cureleftags, string id)
        {
            if (elefs == null || elefs.Count < 1) { return; }
            PubTools.DalleLin.AllFaceCount = elefs.Count;
            PubTools.DalleLin.IndexFace = 0;
            foreach (Face elef in elefs)
            {
                Tag iE = elef.Tag;
                PubTools.DalleLin.IndexFace++;
                PubTools.DalleLin.ShowAllProgress();
                if (IsBaseFace(iE) || IsExclusionFace(iE)) { continue; }
                // Only the list insertions are guarded. If they throw, the face gets a warning
                // naming the electrode ID, is recoloured with index 186, and is left out of the
                // Contact grouping.
                try
                {
                    if (!AllEleFaceFittags.Contains(iE)) { AllEleFaceFittags.Add(iE); }
                    if (!cureleftags.Contains(iE)) { cureleftags.Add(iE); }
                }
                catch (Exception ex)
                {
                    string no = string.Format(ElectrodeContactSurfaceAnalysisRes.Bad_faces_detected_on_red_face_of_electrode, id, "EleFaceFitAnatag " + ex.Message + ex.StackTrace);
                    if (!WaringInformations.Contains(no)) { WaringInformations.Add(no); }
                    SolidColorTool.SetObjColor(iE, 186, 0);
                    continue;
                }
                // Grouping works as in EleFaceFitAna: only existing keys receive faces, and a face
                // appears at most once per group.
                string key = PropertyTool.GetAttribute(iE, "Contact")?.ToString() ?? string.Empty;
                if (!string.IsNullOrEmpty(key) && elefaceFittags.ContainsKey(key))
                {
                    List<Tag> eachFitFace = elefaceFittags[key];
                    if (!eachFitFace.Contains(iE)) { eachFitFace.Add(iE); }
                }
            }
        }

        /// <summary>
        /// 判定是否为基准面（带 BASE 标记或基准属性的面）
        /// </summary>
        /// <param name="faceTag">面Tag</param>
        /// <returns></returns>
        private static bool IsBaseFace(Tag faceTag)
        {
            // A missing attribute gives null, which matches none of the strings, so a face with
            // neither attribute is not a base face.
            string name = PropertyTool.GetAttribute(faceTag, "ATTR_NAME_MARK")?.ToString();
            string isBase = PropertyTool.GetAttribute(faceTag, "ATTR_IS_BASE_GZ")?.ToString();
            // One match is enough: any of the three mark names, or an ATTR_IS_BASE_GZ value of
            // exactly "1", makes the face a base face, and base faces are excluded from contact
            // analysis.
            return name == "BASE_TOP" || name == "BASE_SIDE" || name == "BASE_TOP_BOT" || isBase == "1";
        }
    }
}
