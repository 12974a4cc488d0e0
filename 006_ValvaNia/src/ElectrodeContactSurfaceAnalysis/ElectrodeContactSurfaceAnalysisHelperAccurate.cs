/*
 * Implements the accurate contact-surface analysis. For every sheet it pairs each electrode body
 * with each steel body, takes the faces where the two interfere, drops excluded faces, and matches
 * the remaining electrode faces to steel faces by distance and geometry. Matched electrode faces
 * collect in AllEleFaceFittags and matched steel faces go to AddPartFaceFittingTag; these results
 * build up over all sheets, and a face already recorded is not matched again. Multi-body
 * electrodes are analyzed together with moved copies of their blocks. Once all sheets are
 * processed, the collected faces are colored, and failures, missing contact and interference are
 * added to WaringInformations for display.
 */
using DormeTia;
using ValvaNia.ElectrodeBase;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace ValvaNia.ElectrodeContactSurfaceAnalysis
{
    /// <summary>
    /// 电极(曲面)贴合分析辅助类-精确法
    /// </summary>
    public class ElectrodeContactSurfaceAnalysisHelperAccurate : ElectrodeContactSurfaceAnalysisHelperBase
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="data"></param>
        public ElectrodeContactSurfaceAnalysisHelperAccurate(ElectrodeContactSurfaceAnalysisData data) : base(data)
        {
        }

        /// <summary>
        /// 计算
        /// </summary>
        public override void Calc()
        {
            //计算耗时
            Stopwatch sw = new Stopwatch();
            // The timer spans the whole calculation, and its elapsed seconds go into the summary
            // message.
            sw.Start();
            ufs.Ui.SetPrompt(ElectrodeContactSurfaceAnalysisRes.Analyze_Electrode_Contact_Surface);
            try
            {
                //初始化
                foreach (var sheet in Data.ElectrodeData.Sheets)
                {
                    // The progress total is summed over all sheets before any analysis starts, so
                    // the progress display has its total from the first body.
                    PubTools.DalleLin.AllBodyCount += sheet.ElectrodeBodyTags.Count;
                }
                // Sheets are analyzed one after another into the shared face collections.
                foreach (var sheet in Data.ElectrodeData.Sheets)
                {
                    //分析电极体
                    EleBodyAna(sheet);
                }

                // Electrode faces are colored once, after every sheet is analyzed, using the tags
                // that GetColorableElectrodeFaceTags supplies.
                ufs.Ui.SetStatus(ElectrodeContactSurfaceAnalysisRes.Color_Electrode_Contact_Surface);
                //为电极曲面设置颜色
                SolidColorTool.SetObjColor(GetColorableElectrodeFaceTags(), Data.ElectrodeFaceColorID, 0);

                // Steel faces are colored only when the user enabled it in the dialog.
                if (Data.IsPartFaceSetColor)
                {
                    ufs.Ui.SetStatus(ElectrodeContactSurfaceAnalysisRes.Color_Steel_Workpiece_Contact_Surface);

                    //为工件曲面设置颜色
                    SolidColorTool.SetObjColor(this.AllPartFaceFittags.ToArray(), Data.PartFaceColorID, 0);
                }

                WaringInformations.Add(ElectrodeContactSurfaceAnalysisRes.Detailed_Analysis);
                WaringInformations.Add(string.Format(ElectrodeContactSurfaceAnalysisRes.Time_elapsed_for_calculating_contact_surfaces_of_electrodes,
                    Data.ElectrodeData.Sheets.Count, sw.ElapsedMilliseconds / 1000));
            }
            catch (Exception ex)
            {
                // An exception here stops the remaining sheets and the coloring, but it becomes a
                // message instead of propagating to Main.
                WaringInformations.Add("Calc" + ex.Message + ex.StackTrace);
            }
            finally
            {
                // DelTmpEleBlocks runs on every path, including after an exception.
                sw.Stop();
                //删除临时体
                DelTmpEleBlocks();
            }
        }

        /// <summary>
        /// 电极体分析
        /// </summary>
        private void EleBodyAna(SheetData sheetD)
        {
            // Sheets without electrode bodies, and blank electrodes, are skipped entirely and add
            // nothing to the results or messages.
            if (sheetD.ElectrodeBodyTags.Count < 1 ||
                sheetD.Attribute.Object_Type == ObjectTypeEnum.BlankElectrode)
            {
                return;
            }

            //entity: 创建干涉体时，可能会改变当前的显示部件
            var oldWCSOrigin = Session.GetSession().Parts.Work.WCS.Origin;
            var oldWCSmat = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            List<Tag> allEleTags = new List<Tag>();

            //多电极分析
            bool isMultiElectrode = sheetD.Attribute.Object_Type == ObjectTypeEnum.MultiBodiesElectrode;
            try
            {
                if (isMultiElectrode)
                {
                    //需要时创建干涉体
                    if (isMultiElectrode &&
                        sheetD.MultiBodyElectrode != null)
                    {
                        sheetD.MultiPreview = new MultiBodyElectrodePreview(sheetD.MultiBodyElectrode);
                        //设置工作坐标系
                        sheetD.MultiPreview.Data.PartASM.WCS.SetOriginAndMatrix(sheetD.MultiPreview.Data.WorkP3, sheetD.MultiPreview.Data.BaseM3);
                        // MoveCopy produces copied blocks, and these are analyzed alongside the
                        // sheet's own bodies.
                        sheetD.MultiPreview.MoveCopy();
                        allEleTags.AddRange(sheetD.MultiPreview.CopyEleBlocks);
                    }
                }
            }
            catch (Exception ex)
            {

                WaringInformations.Add("EleBodyAna:" + ex.Message + ex.StackTrace);
            }
            finally
            {
                // The saved WCS is restored on every path, because the preview step sets it to the
                // electrode's own origin and matrix.
                Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(oldWCSOrigin, oldWCSmat);
            }

            // The sheet's own bodies come after any copies; if the preview step fails, only the
            // copies are left out.
            allEleTags.AddRange(sheetD.ElectrodeBodyTags);
            PubTools.DalleLin.AllBodyCount += allEleTags.Count;

            //存储找到的贴合面
            Dictionary<string, List<Tag>> elefaceFittags = new Dictionary<string, List<Tag>>();
            // isCheck records whether any pair interfered and isContain whether any pair kept
            // contact faces after exclusion; both span all bodies of the sheet.
            bool isCheck = false;
            bool isContain = false;

            foreach (var eleTag in allEleTags)
            {
                //保存当前电极贴合面
                var current_elefaceFittags = new List<Tag>();
                //当前电极干涉体
                foreach (var stTag in Data.ElectrodeData.Workpiece.PartsBodyTags)
                {
                    // One interference query per electrode and steel body pair yields both face
                    // lists; only the electrode list is filtered for exclusion faces.
                    var interference = GetSimpleInterferenceFace(
                     NXObjectManager.Get(stTag) as Body,
                     NXObjectManager.Get(eleTag) as Body);

                    RemoveExclusionFaces(interference[ElectrodeKey]);

                    try
                    {
                        // A pair with no contact face left skips the face analysis but is still
                        // checked for interference below.
                        if (interference[ElectrodeKey].Count > 0)
                        {
                            isContain = true;
                            EleFaceFitAna(interference[ElectrodeKey],
                                           interference[PartKey],
                                           elefaceFittags,
                                           current_elefaceFittags,
                                           sheetD.Attribute.Electorde_ID);
                        }
                    }
                    catch (Exception ex)
                    {
                        //添加电极面贴合分析失败
                        WaringInformations.Add(string.Format(ElectrodeContactSurfaceAnalysisRes.Electrode_may_contain_bad_faces_analysis_aborted, sheetD.Attribute.Electorde_ID, ex.Message + ex.StackTrace));
                    }

                    //检测干涉
                    if (CheckInterference(stTag, eleTag))
                    {
                        // Interference is checked for every pair, even when face matching failed
                        // or found no contact.
                        isCheck = true;
                    }
                }
                // Once every steel body has been compared, this body's newly matched faces are
                // passed to LoadAllFittags along with the grouped dictionary.
                LoadAllFittags(elefaceFittags, current_elefaceFittags, isMultiElectrode);
                PubTools.DalleLin.IndexBody++;
                PubTools.DalleLin.ShowAllProgress();
            }

            // Because of the Contains check, the message appears once even if the same electrode
            // id turns up on several sheets.
            if (!isContain)
            {
                var msg = string.Format(ElectrodeContactSurfaceAnalysisRes.Electrode_has_no_contact_with_part_analysis_failed, sheetD.Attribute.Electorde_ID);
                if (!WaringInformations.Contains(msg))
                {
                    WaringInformations.Add(msg);
                }
            }

            //当电极类为：电极组合件时需要处理
            List<Tag> equalFaceCopy = new List<Tag>();
            // Face groups are then applied to the sheet's bodies plus every Body among its NX
            // objects, each tag taken once.
            equalFaceCopy.AddRange(sheetD.ElectrodeBodyTags);
            foreach (var nx in sheetD.ElectrodeNxObjects)
            {
                if (nx is Body bodyNx)
                {
                    if (equalFaceCopy.Contains(bodyNx.Tag) == false)
                    {
                        equalFaceCopy.Add(bodyNx.Tag);
                    }
                }
            }
            //若电极曲面存在贴合面的特征，则转成贴合面参数
            SameEleFaceCopyFitFace(elefaceFittags, equalFaceCopy, isMultiElectrode);

            // A single interfering pair is enough to report the whole electrode.
            if (isCheck)
            {
                WaringInformations.Add(sheetD.Attribute.Electorde_ID + ToolsRes.The_body_interferes);
            }
        }

        /// <summary>
        /// 电极面贴合分析(与钢件面匹配)
        /// </summary>
        private void EleFaceFitAna(
            List<Face> elefs, List<Face> stfs,
            Dictionary<string, List<Tag>> elefaceFittags,
            List<Tag> cureleftags,
            string id)
        {
            // There is nothing to match when either side has no faces.
            if (elefs == null || elefs.Count < 1 ||
                stfs == null || stfs.Count < 1)
            {
                return;
            }

            PubTools.DalleLin.AllFaceCount = elefs.Count;
            PubTools.DalleLin.IndexFace = 0;
            //待与钢件面匹配的电极面
            List<FaceData> efNotMatch = new List<FaceData>();
            List<FaceData> stfList = new List<FaceData>();
            foreach (var ef in elefs)
            {
                PubTools.DalleLin.IndexFace++;
                PubTools.DalleLin.ShowAllProgress();
                // Exclusion faces are never matched or grouped.
                if (IsExclusionFace(ef.Tag))
                {
                    continue;
                }
                // A face whose "Contact" attribute names a group already in elefaceFittags joins
                // that group without any geometric test; an empty or unknown value falls through
                // to matching.
                if (PropertyTool.GetAttribute(ef.Tag, "Contact")?.ToString() is string current_id &&
                    string.IsNullOrEmpty(current_id) == false &&
                    elefaceFittags.ContainsKey(current_id))
                {
                    var tags = elefaceFittags[current_id];
                    if (tags.Contains(ef.Tag) == false)
                    {
                        tags.Add(ef.Tag);
                        AllEleFaceFittags.Add(ef.Tag);
                    }
                    continue;
                }
                // Only faces that were neither excluded nor grouped by attribute go on to
                // geometric matching.
                efNotMatch.Add(new FaceData(ef.Tag));
            }
            foreach (var st in stfs)
            {
                stfList.Add(new FaceData(st.Tag));
            }

            PubTools.DalleLin.AllFaceCount = efNotMatch.Count;
            PubTools.DalleLin.IndexFace = 0;
            foreach (var ef in efNotMatch)
            {
                PubTools.DalleLin.IndexFace++;
                PubTools.DalleLin.ShowAllProgress();
                //与零件面匹配
                try
                {
                    // Each unmatched electrode face is tested against the steel faces in order,
                    // stopping at the first match; it is added to cureleftags only once.
                    foreach (var st in stfList)
                    {
                        if (Comparison(ef, st, stfs))
                        {
                            //保存当次是有贴合的面，之后再找匹配特征，添加到elefaceFittags
                            if (cureleftags.Contains(ef.NxTag) == false)
                            {
                                cureleftags.Add(ef.NxTag);
                            }
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failing face adds a message, skipped if the same text is already there,
                    // and is recolored with index 186; the loop then goes on to the next face.
                    var msg = string.Format(ElectrodeContactSurfaceAnalysisRes.Bad_faces_detected_on_red_face_of_electrode, id, "EleFaceFitAna " + ex.Message + ex.StackTrace);
                    if (!WaringInformations.Contains(msg))
                    {
                        WaringInformations.Add(msg);
                    }
                    SolidColorTool.SetObjColor(ef.NxTag, 186, 0);
                }
            }
        }

        /// <summary>
        /// 匹配面
        /// </summary>
        /// <param name="fd"></param>
        /// <param name="sfd"></param>
        /// <param name="stfs"></param>
        private bool Comparison(FaceData fd, FaceData sfd, List<Face> stfs)
        {
            //两曲面间的距离
            double distanceA = CalcTools.GetDist(fd.NxTag, sfd.NxTag);

            //寻找贴合面
            if (distanceA <= 0.0254)
            {
                // Faces within 0.0254 of each other qualify, and then the face type decides: two
                // planes must point in opposite directions, two cylinders need equal radii, any
                // other pair of the same type passes on distance alone, and mixed types never
                // match.
                if (fd.FaceType == FaceTypeEnum.BoundedPlane &&
                    sfd.FaceType == FaceTypeEnum.BoundedPlane)
                {
                    // Normals are compared after rounding to 5 decimals: (0,0,1) against (0,0,-1)
                    // matches, while two faces both pointing (0,0,1) do not, and zero components
                    // pass because -0.0 equals 0.0.
                    if (Math.Round(fd.WcsDirection[0], 5) == -Math.Round(sfd.WcsDirection[0], 5) &&
                        Math.Round(fd.WcsDirection[1], 5) == -Math.Round(sfd.WcsDirection[1], 5) &&
                        Math.Round(fd.WcsDirection[2], 5) == -Math.Round(sfd.WcsDirection[2], 5))
                    {
                        // A face already in AllEleFaceFittags returns false, so it is not recorded
                        // again even if it touches another steel face.
                        if (AllEleFaceFittags.Contains(fd.NxTag) == false)
                        {
                            AllEleFaceFittags.Add(fd.NxTag);
                            AddPartFaceFittingTag(sfd.NxTag);

                            return true;
                        }
                    }
                }
                else if (fd.FaceType == FaceTypeEnum.Cylinder &&
                        sfd.FaceType == FaceTypeEnum.Cylinder)
                {
                    // Radii are rounded to 2 decimals: 5.004 and 4.996 both give 5.00 and match,
                    // while 5.004 and 5.006 give 5.00 and 5.01 and do not.
                    if (Math.Round(fd.Radius, 2) == Math.Round(sfd.Radius, 2))
                    {
                        if (AllEleFaceFittags.Contains(fd.NxTag) == false)
                        {
                            AllEleFaceFittags.Add(fd.NxTag);
                            AddPartFaceFittingTag(sfd.NxTag);

                            return true;
                        }
                    }
                }
                else if (fd.FaceType == sfd.FaceType)
                {
                    if (AllEleFaceFittags.Contains(fd.NxTag) == false)
                    {
                        AllEleFaceFittags.Add(fd.NxTag);
                        AddPartFaceFittingTag(sfd.NxTag);

                        return true;
                    }
                }
            }
            // Returned for faces too far apart, for unequal geometry and for faces already
            // recorded.
            return false;
        }
    }


}
