/*
 * Finds where each electrode body touches the workpiece and colours those contact faces,
 * optionally colouring the matching workpiece faces too. Calc first totals the body count for the
 * shared DalleLin progress display, then runs EleBodyAnaFast on each sheet. EleBodyAnaFast tests
 * every electrode body against every workpiece body and passes the contact faces to EleFaceFitAna
 * or EleFaceFitAnatag. Those two fill the shared AllEleFaceFittags list, a per-body list of new
 * faces and a per-sheet dictionary of face groups keyed by the "Contact" attribute. Colouring
 * happens only after all sheets are done, and temporary electrode blocks are deleted in every
 * case.
 */
using System;
using System.Collections.Generic;
using System.Text;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;
using DormeTia;
using ValvaNia.ElectrodeBase;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.Utils;
using static ValvaNia.Utils.PubTools;
using static ValvaNia.Utils.ToolsRes;

namespace ValvaNia.ElectrodeContactSurfaceAnalysis
{
    /// <summary>
    /// 快速电极面分析
    /// </summary>
    public class ElectrodeContactSurfaceAnalysisHelperFast : ElectrodeContactSurfaceAnalysisHelperBase
    {
        public ElectrodeContactSurfaceAnalysisHelperFast(ElectrodeContactSurfaceAnalysisData data)
            : base(data)
        {
        }

        public override void Calc()
        {
            System.Diagnostics.Stopwatch ReferStopwatch = new System.Diagnostics.Stopwatch();
            ReferStopwatch.Start();

            StringBuilder ReferTemp;
            ReferTemp = new StringBuilder("分析电极接触面");
            ufs.Ui.SetPrompt(ReferTemp.ToString());
            try
            {
                // Sum all body counts before any analysis so the progress total is known up front;
                // multi-body copies are added to this total later, inside EleBodyAnaFast.
                foreach (SheetData item in Data.ElectrodeData.Sheets)
                {
                    DalleLin.AllBodyCount += item.ElectrodeBodyTags.Count;
                }
                foreach (SheetData item in Data.ElectrodeData.Sheets)
                {
                    this.EleBodyAnaFast(item);
                }

                ReferTemp = new StringBuilder("电极接触面上色");
                ufs.Ui.SetStatus(ReferTemp.ToString());
                // Colour every collected electrode face in one call, after all sheets are done,
                // rather than face by face.
                ValvaNia.Utils.SolidColorTool.SetObjColor(AllEleFaceFittags.ToArray(), Data.ElectrodeFaceColorID, 0);

                if (Data.IsPartFaceSetColor)
                {
                    ufs.Ui.SetStatus("钢料接触面上色");
                    ValvaNia.Utils.SolidColorTool.SetObjColor(AllPartFaceFittags.ToArray(), Data.PartFaceColorID, 0);
                }

                WaringInformations.Add("快速分析");
                // Elapsed time is reported in seconds, for example 2500 ms gives 2.5.
                WaringInformations.Add(string.Format("{0}个电极计算接触面用时:{1}秒", Data.ElectrodeData.Sheets.Count, ReferStopwatch.ElapsedMilliseconds / 1000.0));
            }
            catch (System.Exception ex)
            {
                // Any exception ends the whole run and becomes a warning, but the finally block
                // still deletes the temporary blocks.
                WaringInformations.Add("Calc: " + ex.Message);
            }
            finally
            {
                ReferStopwatch.Stop();
                DelTmpEleBlocks();
            }
        }

        /// <summary>
        /// Collects the electrode bodies to test for one sheet, finds their contact faces against
        /// each workpiece body, and records warnings for no contact, unreadable faces or
        /// interference.
        /// </summary>
        private void EleBodyAnaFast(SheetData sheet)
        {
            // Skip sheets with no bodies and sheets whose type is 编制电极.
            if (sheet.ElectrodeBodyTags.Count < 1 || sheet.Attribute.Object_Type == ObjectTypeEnum.编制电极)
            {
                return;
            }

            // Save the work WCS here, because the multi-body preview below moves it, and restore
            // it in finally even if the copy fails.
            Point3d originalOrigin = NXOpen.Session.GetSession().Parts.Work.WCS.Origin;
            Matrix3x3 originalMatrix = NXOpen.Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            List<Tag> tagBodys = new List<Tag>();
            bool isMulti = sheet.Attribute.Object_Type == ObjectTypeEnum.MultiBodiesElectrode;
            try
            {
                if (isMulti && sheet.MultiBodyElectrode != null)
                {
                    sheet.MultiPreview = new MultiBodyElectrodePreview(sheet.MultiBodyElectrode);
                    sheet.MultiPreview.Data.PartASM.WCS.SetOriginAndMatrix(
                        sheet.MultiPreview.Data.WorkP3, sheet.MultiPreview.Data.BaseM3);
                    sheet.MultiPreview.MoveCopy();
                    // The moved copies are tested before the sheet's own bodies, which are
                    // appended after them.
                    tagBodys.AddRange(sheet.MultiPreview.CopyEleBlocks);
                }
            }
            catch (Exception ex)
            {
                WaringInformations.Add("EleBodyAna:" + ex.Message);
            }
            finally
            {
                NXOpen.Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(originalOrigin, originalMatrix);
            }

            DalleLin.AllBodyCount += tagBodys.Count;
            tagBodys.AddRange(sheet.ElectrodeBodyTags);
            // Face groups keyed by "Contact" value are shared by every body of this sheet. tagnew
            // is rebuilt for each body.
            var dic_Elecor = new Dictionary<string, List<Tag>>();
            bool hasInterference = false;
            bool hasAssError = false;

            // Each electrode body is paired with each workpiece body, so 2 electrode bodies and 3
            // part bodies make 6 checks.
            foreach (var newBody in tagBodys)
            {
                List<Tag> tagnew = new List<Tag>();
                foreach (var itemBody in Data.ElectrodeData.Workpiece.PartsBodyTags)
                {
                    try
                    {
                        var EleFaceAna = GetSimpleInterferenceFace(NXObjectManager.Get(itemBody) as Body, NXObjectManager.Get(newBody) as Body);

                        // When a pair has no electrode contact faces, continue also skips the
                        // interference check below for that pair.
                        if (EleFaceAna[ElectrodeKey].Count < 1)
                        {
                            continue;
                        }
                        // Set once any pair has contact. If it stays false, the "no contact"
                        // warning is added after the loop.
                        hasAssError = true;
                        if (Data.IsPartFaceSetColor)
                        {
                            // With part colouring on, the part-side faces of the contact are
                            // collected for colouring as well.
                            foreach (var face in EleFaceAna[PartKey])
                            {
                                this.AddPartFaceFittingTag(face.Tag);
                            }
                            this.EleFaceFitAna(EleFaceAna[ElectrodeKey], itemBody, dic_Elecor, tagnew);
                        }
                        else
                        {
                            this.EleFaceFitAnatag(EleFaceAna[ElectrodeKey], itemBody, dic_Elecor, tagnew, sheet.Attribute.Electorde_ID);
                        }
                    }
                    catch (Exception ex)
                    {
                        WaringInformations.Add(string.Format("{0}电极面可能有烂面，未能正常分析。{1}", sheet.Attribute.Electorde_ID, ex.Message));
                    }

                    // Also runs after a caught exception, so interference is still checked when
                    // face analysis fails.
                    if (CheckInterference(itemBody, newBody))
                    {
                        hasInterference = true;
                    }
                }
                // Runs once per electrode body, after it has been checked against all part bodies.
                this.LoadAllFittags(dic_Elecor, tagnew, isMulti);
                DalleLin.IndexBody++;
                DalleLin.ShowAllProgress();
            }

            if (!hasAssError)
            {
                string HasNull = string.Format("{0}电极没有跟零件接触，未能正常分析。", sheet.Attribute.Electorde_ID);
                // The same text is added only once, even if the warning comes up more than once.
                if (!WaringInformations.Contains(HasNull))
                {
                    WaringInformations.Add(HasNull);
                }
            }

            // Runs once per sheet, after all bodies, using the sheet's own body tags and not the
            // multi-body copies.
            this.SameEleFaceCopyFitFace(dic_Elecor, sheet.ElectrodeBodyTags, isMulti);
            if (hasInterference)
            {
                WaringInformations.Add(sheet.Attribute.Electorde_ID + ValvaNia.Utils.ToolsRes.The_body_interferes);
            }
        }

        /// <summary>
        /// Sorts one part's contact faces into the sheet's "Contact" groups or into tagnews. Every
        /// face also ends up in AllEleFaceFittags for colouring.
        /// </summary>
        private void EleFaceFitAna(List<Face> faces, Tag partBodyTag, Dictionary<string, List<Tag>> dic_Elecors, List<Tag> tagnews)
        {
            if (faces == null || faces.Count < 1)
            {
                return;
            }
            // The face progress counter restarts for each part body, so it shows progress within
            // the current pair only.
            DalleLin.AllFaceCount = faces.Count;
            DalleLin.IndexFace = 0;
            foreach (var EleFace in faces)
            {
                DalleLin.IndexFace++;
                DalleLin.ShowAllProgress();
                // Appending "" turns a missing attribute into an empty string, which then goes to
                // the else branch.
                string faceAss = PropertyTool.GetAttribute(EleFace.Tag, "Contact") + "";
                if (!string.IsNullOrEmpty(faceAss) && dic_Elecors.ContainsKey(faceAss))
                {
                    // A face whose "Contact" value names an existing group joins that group. It
                    // goes into the global list only when it is first added to the group.
                    var lstR = dic_Elecors[faceAss];
                    if (!lstR.Contains(EleFace.Tag))
                    {
                        lstR.Add(EleFace.Tag);
                        AllEleFaceFittags.Add(EleFace.Tag);
                    }
                }
                else
                {
                    // Faces with no matching group are added without duplicates to both the global
                    // list and this body's new faces.
                    if (!AllEleFaceFittags.Contains(EleFace.Tag))
                    {
                        AllEleFaceFittags.Add(EleFace.Tag);
                    }
                    if (!tagnews.Contains(EleFace.Tag))
                    {
                        tagnews.Add(EleFace.Tag);
                    }
                }
            }
        }

        /// <summary>
        /// Does the same sorting as EleFaceFitAna and is used when part faces are not coloured. It
        /// also catches failures on ungrouped faces, records a warning with the electrode ID once,
        /// and recolours that face.
        /// </summary>
        private void EleFaceFitAnatag(List<NXOpen.Face> faces, NXOpen.Tag partTag, Dictionary<string, List<Tag>> dic_Elecors, List<Tag> tagnews, string Contact_ID)
        {
            if (faces == null || faces.Count < 1)
            {
                return;
            }
            DalleLin.AllFaceCount = faces.Count;
            DalleLin.IndexFace = 0;
            foreach (var EleFace in faces)
            {
                Tag EleFaceTag = EleFace.Tag;
                DalleLin.IndexFace++;
                DalleLin.ShowAllProgress();
                string faceAss = PropertyTool.GetAttribute(EleFaceTag, "Contact") + "";
                if (!string.IsNullOrEmpty(faceAss) && dic_Elecors.ContainsKey(faceAss))
                {
                    var lstR = dic_Elecors[faceAss];
                    if (!lstR.Contains(EleFaceTag))
                    {
                        lstR.Add(EleFaceTag);
                        AllEleFaceFittags.Add(EleFaceTag);
                    }
                }
                else
                {
                    try
                    {
                        if (!AllEleFaceFittags.Contains(EleFaceTag))
                        {
                            AllEleFaceFittags.Add(EleFaceTag);
                        }
                        if (!tagnews.Contains(EleFaceTag))
                        {
                            tagnews.Add(EleFaceTag);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        var temp = string.Format("{0}电极红色面有烂面。{1}", Contact_ID, "EleFaceFitAnatag " + ex.Message);
                        if (!WaringInformations.Contains(temp))
                        {
                            WaringInformations.Add(temp);
                        }
                        // The failing face is given colour 186 so it stands out from the contact
                        // colour.
                        ValvaNia.Utils.SolidColorTool.SetObjColor(EleFaceTag, 186, 0);
                    }
                }
            }
        }
    }
}
