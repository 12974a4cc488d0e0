/*
 * Finds where each electrode body touches the workpiece bodies and colours those contact faces.
 * Calc walks every sheet of the electrode data. For each sheet, AnalysisSheetData collects the
 * electrode bodies, including moved copies for combined electrodes. It pairs each body with every
 * workpiece body and passes the faces that overlap to DivideLists. DivideLists either groups each
 * electrode face by its "Contact" attribute or tests it geometrically against the part faces in
 * MatchesCondition. Matches pile up in the shared AllEleFaceFittags and part-face collections, and
 * Calc colours them once all sheets are done. Problems go into WaringInformations and do not stop
 * the run.
 */
using System;
using System.Collections.Generic;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.GeometricUtilities;
using NXOpen.UF;
using NXOpen.Utilities;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.ElectrodeBase;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;

namespace ValvaNia.ElectrodeContactSurfaceAnalysis
{
    /// <summary>
    /// Accurate variant of the contact-surface analysis. It relies on base-class members for the
    /// shared tag collections, the warnings list, the face-pair lookup (GetSimpleInterferenceFace
    /// with ElectrodeKey/PartKey), the interference test and temporary-block cleanup.
    /// </summary>
    public class ElectrodeContactSurfaceAnalysisHelperAccurate
        : ElectrodeContactSurfaceAnalysisHelperBase
    {
        public ElectrodeContactSurfaceAnalysisHelperAccurate(
            ElectrodeContactSurfaceAnalysisData data)
            : base(data)
        {
        }

        /// <summary>
        /// Runs the whole analysis. Any exception ends the remaining sheets, is recorded as a
        /// warning prefixed "Calc", and skips the colouring and timing messages. The finally block
        /// still stops the timer and calls DelTmpEleBlocks.
        /// </summary>
        public override void Calc()
        {
            System.Diagnostics.Stopwatch timer = new System.Diagnostics.Stopwatch();
            timer.Start();
            ufs.Ui.SetPrompt("分析电极接触面");
            try
            {
                // Adds every sheet's body count to the shared progress total before any analysis,
                // so the progress display has a denominator from the first body onward.
                foreach (SheetData sheetData in Data.ElectrodeData.Sheets)
                {
                    PubTools.DalleLin.AllBodyCount += sheetData.ElectrodeBodyTags.Count;
                }

                foreach (SheetData sheetData in Data.ElectrodeData.Sheets)
                {
                    AnalysisSheetData(sheetData);
                }

                ufs.Ui.SetStatus("电极接触面上色");
                // Colouring waits until every sheet is analysed because AllEleFaceFittags gathers
                // matches from all sheets. One call then colours the full set.
                SolidColorTool.SetObjColor(
                    AllEleFaceFittags.ToArray(),
                    Data.ElectrodeFaceColorID, 0);

                if (Data.IsPartFaceSetColor)
                {
                    ufs.Ui.SetStatus("钢料接触面上色");
                    SolidColorTool.SetObjColor(
                           AllPartFaceFittags.ToArray(),
                           Data.PartFaceColorID, 0);
                }

                WaringInformations.Add("精细分析");
                // Elapsed time is integer milliseconds divided by 1000, so it is truncated to
                // whole seconds; 2500 ms is reported as 2.
                WaringInformations.Add(
                    $"{Data.ElectrodeData.Sheets.Count}个电极计算接触面用时:" +
                    $"{timer.ElapsedMilliseconds / 1000}秒");
            }
            catch (Exception ex)
            {
                this.WaringInformations.Add("Calc" + ex.Message);
            }
            finally
            {
                timer.Stop();
                DelTmpEleBlocks();
            }
        }

        /// <summary>
        /// Analyses one sheet. It builds the list of electrode bodies, tests each against every
        /// workpiece body, and sends matched faces to LoadAllFittags and SameEleFaceCopyFitFace. It
        /// adds warnings when no body touched the part or when any pair interferes.
        /// </summary>
        private void AnalysisSheetData(SheetData electrodeSheetData)
        {
            // Sheets with no electrode bodies, and sheets of type 垫板宝塔式, produce no faces and no
            // warnings.
            if (electrodeSheetData.ElectrodeBodyTags.Count < 1
                || electrodeSheetData.Attribute.Object_Type == ObjectTypeEnum.垫板宝塔式)
            {
                return;
            }

            // The work part's WCS is saved because the combined-electrode preview sets a WCS. The
            // finally block restores it even when building the preview throws, so later geometry
            // reads, such as the WCS directions used in MatchesCondition, keep the caller's frame.
            Point3d originalPoint = Session.GetSession().Parts.Work.WCS.Origin;
            Matrix3x3 originalMatrix = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            List<Tag> bodyTagList = new List<Tag>();
            bool isMultiBodyElectrode =
                electrodeSheetData.Attribute.Object_Type == ObjectTypeEnum.组合式;

            try
            {
                if (isMultiBodyElectrode)
                {
                    if (isMultiBodyElectrode && electrodeSheetData.MultiBodyElectrode != null)
                    {
                        electrodeSheetData.MultiPreview =
                            new MultiBodyElectrodePreview(electrodeSheetData.MultiBodyElectrode);
                        electrodeSheetData.MultiPreview.Data.PartASM.WCS.SetOriginAndMatrix(
                            electrodeSheetData.MultiPreview.Data.WorkP3,
                            electrodeSheetData.MultiPreview.Data.BaseM3);
                        // MoveCopy creates copies of the electrode blocks, and their tags are
                        // analysed together with the sheet's own bodies. A failure here is only a
                        // warning, and the sheet continues with its original bodies alone.
                        electrodeSheetData.MultiPreview.MoveCopy();
                        bodyTagList.AddRange(electrodeSheetData.MultiPreview.CopyEleBlocks);
                    }
                }
            }
            catch (Exception ex)
            {
                WaringInformations.Add("EleBodyAna:" + ex.Message);
            }
            finally
            {
                Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(originalPoint, originalMatrix);
            }


            bodyTagList.AddRange(electrodeSheetData.ElectrodeBodyTags);
            PubTools.DalleLin.AllBodyCount += bodyTagList.Count;

            // Shared by every body of this sheet: it maps a Contact attribute value to the
            // electrode faces that carry it. DivideLists fills it, LoadAllFittags and
            // SameEleFaceCopyFitFace read it.
            Dictionary<string, List<Tag>> allEleFaceToPartFaceDic = new Dictionary<string, List<Tag>>();

            bool isInterference = false;
            bool isSuccessfullyAnalyzed = false;
            foreach (var eleBodyTag in bodyTagList)
            {
                // Holds the geometrically matched faces of one electrode body across all workpiece
                // bodies. It is recreated per body, and LoadAllFittags receives it after the inner
                // loop.
                List<Tag> eleFaceFitTagList = new List<Tag>();
                foreach (Tag partBodyTag in Data.ElectrodeData.Workpiece.PartsBodyTags)
                {
                    var allEleFace = GetSimpleInterferenceFace(NXObjectManager.Get(partBodyTag) as Body,
                        NXObjectManager.Get(eleBodyTag) as Body);

                    try
                    {
                        // A pair with no overlapping electrode faces goes straight to the next
                        // workpiece body. This continue also skips CheckInterference for that
                        // pair, so interference is only tested where faces were found.
                        if (allEleFace[ElectrodeKey].Count < 1)
                        {
                            // 没有干涉就不用分析了
                            continue;
                        }

                        // Set before DivideLists runs, so a pair whose face analysis throws still
                        // counts as analysed and suppresses the "no contact" warning.
                        isSuccessfullyAnalyzed = true;
                        DivideLists(allEleFace[ElectrodeKey], allEleFace[PartKey],
                                        allEleFaceToPartFaceDic, eleFaceFitTagList,
                                        electrodeSheetData.Attribute.Electorde_ID);
                    }
                    catch (Exception e)
                    {
                        WaringInformations.Add(
                           $"{electrodeSheetData.Attribute.Electorde_ID}电极面可能有烂面，未能正常分析。{e.Message}");
                    }

                    // 判断是否有干涉
                    if (CheckInterference(partBodyTag, eleBodyTag))
                    {
                        isInterference = true;
                    }
                }

                // Runs once per electrode body, after all workpiece bodies have been tried.
                // Progress then advances by one body.
                LoadAllFittags(allEleFaceToPartFaceDic, eleFaceFitTagList,
                    isMultiBodyElectrode);

                PubTools.DalleLin.IndexBody++;
                PubTools.DalleLin.ShowAllProgress();
            }

            // Fires only when no body of the sheet had overlapping faces with any workpiece body.
            // The Contains check keeps the same electrode ID from being reported twice.
            if (!isSuccessfullyAnalyzed)
            {
                String err =
                    $"{electrodeSheetData.Attribute.Electorde_ID}电极没有跟零件接触，未能正常分析。";
                if (!WaringInformations.Contains(err))
                {
                    WaringInformations.Add(err);
                }
            }

            // Receives only the sheet's own body tags, not the preview copies added to
            // bodyTagList.
            SameEleFaceCopyFitFace(allEleFaceToPartFaceDic,
                electrodeSheetData.ElectrodeBodyTags, isMultiBodyElectrode);


            // One interference warning per sheet, however many body pairs interfered.
            if (isInterference)
            {
                WaringInformations.Add(
                    electrodeSheetData.Attribute.Electorde_ID +
                    ToolsRes.The_body_interferes);
            }
        }

        /// <summary>
        /// Splits the overlapping electrode faces of one body pair into two streams. Faces whose
        /// Contact attribute is already a key in the dictionary join that group directly. All other
        /// faces are tried against every part face with MatchesCondition. Returns at once when
        /// either face list is null or empty.
        /// </summary>
        private void DivideLists(List<Face> eleBodyFaces, List<Face> partBodyFaces,
            Dictionary<string, List<Tag>> allEleFaceToPartFaceDic, List<Tag> eleFaceFitTagList,
            string
                Electorde_ID)
        {
            if (!((eleBodyFaces != null && eleBodyFaces.Count >= 1) &&
                  partBodyFaces != null && partBodyFaces.Count >= 1))
            {
                return;
            }

            // Face progress is reset twice: first to count all overlapping faces, then to count
            // only those left for geometric matching.
            PubTools.DalleLin.AllFaceCount = eleBodyFaces.Count;
            PubTools.DalleLin.IndexFace = 0;

            List<FaceData> eleBodyFaceDataList = new List<FaceData>();
            List<FaceData> partBodyFaceDataList = new List<FaceData>();

            foreach (var face in eleBodyFaces)
            {
                PubTools.DalleLin.IndexFace++;
                PubTools.DalleLin.ShowAllProgress();

                string contactId =
                    PropertyTool.GetAttribute(face.Tag, "Contact")?.ToString() ?? string.Empty;
                // A face whose Contact value is empty or not yet a key falls through to geometric
                // matching. This method only adds to groups that exist and never creates a key.
                if (!string.IsNullOrEmpty(contactId) &&
                    allEleFaceToPartFaceDic.ContainsKey(contactId))
                {
                    var eleFaceFitTags = allEleFaceToPartFaceDic[contactId];
                    if (!eleFaceFitTags.Contains(face.Tag))
                    {
                        eleFaceFitTags.Add(face.Tag);
                        AllEleFaceFittags.Add(face.Tag);
                    }
                }
                else
                {
                    eleBodyFaceDataList.Add(new FaceData(face.Tag));
                }
            }


            foreach (var face in partBodyFaces)
            {
                partBodyFaceDataList.Add(new FaceData(face.Tag));
            }

            PubTools.DalleLin.AllFaceCount = eleBodyFaceDataList.Count;
            PubTools.DalleLin.IndexFace = 0;

            // Each remaining electrode face is tested against the part faces in order. The break
            // stops at the first match, so a face is paired with at most one part face.
            foreach (var eleFaceData in eleBodyFaceDataList)
            {
                PubTools.DalleLin.IndexFace++;
                PubTools.DalleLin.ShowAllProgress();

                try
                {
                    foreach (var partFaceData in partBodyFaceDataList)
                    {
                        if (MatchesCondition(eleFaceData, partFaceData, partBodyFaces))
                        {
                            // MatchesCondition has already added the face to AllEleFaceFittags.
                            // This list records it per body without duplicates.
                            if (!eleFaceFitTagList.Contains(eleFaceData.NxTag))
                            {
                                eleFaceFitTagList.Add(eleFaceData.NxTag);
                            }

                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failing face adds one deduplicated warning per electrode ID and message,
                    // then is coloured 186. The other faces keep being tested.
                    var waring = $"{Electorde_ID}电极红色面有烂面。{"EleFaceFitAna " + ex.Message}";
                    if (!WaringInformations.Contains(waring))
                    {
                        WaringInformations.Add(waring);
                    }

                    SolidColorTool.SetObjColor(eleFaceData.NxTag, 186, 0);
                }
            }
        }


        /// <summary>
        /// Decides whether an electrode face fits a part face and, on success, records both. The
        /// faces must lie within 0.0254 of each other and not already be in AllEleFaceFittags, so
        /// each electrode face is claimed only once in the whole run. Two planes need opposite WCS
        /// normals. Two cylinders need equal radii. Any other pair needs only the same face type.
        /// Mixed types never match.
        /// </summary>
        private bool MatchesCondition(FaceData eleFace, FaceData partFace,
            List<Face> faceToBodyDic)
        {
            double dist = CalcTools.GetDist(eleFace.NxTag, partFace.NxTag);
            if (dist <= 0.0254)
            {
                if (eleFace.FaceType == FaceTypeEnum.BoundedPlane &&
                    partFace.FaceType == FaceTypeEnum.BoundedPlane)
                {
                    // Each normal component is rounded to 5 decimals and compared with the negated
                    // other. For example, (0, 0, 1) against (0, 0, -1) matches, while (0, 0, 1)
                    // against (0, 0, 1) does not, because faces that touch face each other.
                    if (Math.Round(eleFace.WcsDirection[0], 5) ==
                        -Math.Round(partFace.WcsDirection[0], 5) &&
                        Math.Round(eleFace.WcsDirection[1], 5) ==
                        -Math.Round(partFace.WcsDirection[1], 5) &&
                        Math.Round(eleFace.WcsDirection[2], 5) ==
                        -Math.Round(partFace.WcsDirection[2], 5) &&
                        !AllEleFaceFittags.Contains(eleFace.NxTag))
                    {
                        AllEleFaceFittags.Add(eleFace.NxTag);
                        AddPartFaceFittingTag(partFace.NxTag);
                        return true;
                    }
                }
                else if (eleFace.FaceType == FaceTypeEnum.Cylinder &&
                         partFace.FaceType == FaceTypeEnum.Cylinder)
                {
                    // Radii are compared after rounding to 2 decimals. For example, 5.004 and
                    // 4.996 both become 5.00 and match; 5.004 and 5.006 become 5.00 and 5.01 and
                    // do not.
                    if (Math.Round(eleFace.Radius, 2) ==
                        Math.Round(partFace.Radius, 2) &&
                        !AllEleFaceFittags.Contains(eleFace.NxTag))
                    {
                        AllEleFaceFittags.Add(eleFace.NxTag);
                        AddPartFaceFittingTag(partFace.NxTag);
                        return true;
                    }
                }
                else if (eleFace.FaceType == partFace.FaceType &&
                         !AllEleFaceFittags.Contains(eleFace.NxTag))
                {
                    AllEleFaceFittags.Add(eleFace.NxTag);
                    AddPartFaceFittingTag(partFace.NxTag);
                    return true;
                }
            }

            return false;
        }
    }
}
