/*
 * Runs the non-standard electrode workflow in NX. Main makes the displayed part the work part and
 * saves the WCS origin and orientation. It then loops once per electrode: it gathers steel body
 * data, builds the non-standard data and helper, and hands them to ShowElectrodeNonStadardDialog.
 * The saved WCS is put back between passes and again in finally. Separately, ElectrodeGroupPoint
 * asks the user for a centre point and passes it, with the electrode, to ElectrodeCreateGroup.
 */
using System;

namespace ValvaNia.ElectrodeBase
{
		public class ElectrodeNonStandard
		{
				/// <summary>
				/// Parameterless entry point that runs the workflow with isEdit set to false.
				/// </summary>
				public static void Main()
				{
            Main(false);
				}

        public static void Main(bool isEdit)
        {
            if (!Utils.PubTools.CheckWorkPrtExist())
            {
                return;
            }
            NXOpen.Part originalWorkPart = NXOpen.Session.GetSession().Parts.Display;
            NXOpen.Part workPart = NXOpen.Session.GetSession().Parts.Work;
            // When the display part differs from the work part, the display part becomes the work
            // part. workPart is then read again so later WCS and body calls act on the displayed
            // part.
            if (originalWorkPart.Tag != workPart.Tag)
            {
                Utils.PubTools.SetWorkPart(originalWorkPart);
                workPart = NXOpen.Session.GetSession().Parts.Work;
            }
            // This saved origin and matrix are restored after each electrode and in finally, so
            // the user's WCS returns even when an exception occurs.
            NXOpen.Point3d originalWcsPoint3d = workPart.WCS.CoordinateSystem.Origin;
            NXOpen.Matrix3x3 originalMatrix3x3 = workPart.WCS.CoordinateSystem.Orientation.Element;
            try
            {
                //创建钢件管理实体
                AnalysisSteelElectrodeDataInitrial analysisSteelElectrodeData = new AnalysisSteelElectrodeDataInitrial();
                analysisSteelElectrodeData.IsEdit = isEdit;
                // With no steel bodies found, an information box is shown and the method returns;
                // finally still restores the WCS.
                if (!analysisSteelElectrodeData.GetPartBodys())
                {
                    NXOpen.UI.GetUI().NXMessageBox.Show("GetPartBodys",
                        NXOpen.NXMessageBox.DialogType.Information, Utils.ToolsRes.No_steel_parts_shown);
                    return;
                }
                // Each pass handles one electrode. The loop ends only when GetInitData returns
                // null or the dialog helper returns false, which happens only after a caught
                // exception. A cancelled dialog does not end the loop.
                while (true)
                {
                    analysisSteelElectrodeData.NonStandard = true;
                    CreateElectrodeBaseData eleData = analysisSteelElectrodeData.GetInitData();
                    if (eleData == null)
                    {
                        break;
                    }

                    ElectrodeNonStandardData dataNonSTD = new ElectrodeNonStandardData();
                    dataNonSTD.EleData = eleData;
                    dataNonSTD.Initrial();
                    ElectrodeNonStandardHelper dwgELE = new ElectrodeNonStandardHelper(dataNonSTD);
                    if (!ShowElectrodeNonStadardDialog(dataNonSTD, dwgELE))
                    {
                        break;
                    }
                    // Resets the WCS so the next electrode starts from the saved one.
                    workPart.WCS.SetOriginAndMatrix(originalWcsPoint3d, originalMatrix3x3);
                }
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("ElectrodeNonStadard", NXOpen.NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
            }
            finally
            {
                workPart.WCS.SetOriginAndMatrix(originalWcsPoint3d, originalMatrix3x3);
            }
        }

        /// <summary>
        /// Returns false only when an exception is caught. A successful drawing and a cancel both
        /// return true. finally disposes the dialog and calls ToOrigianlState on the part state in
        /// every case.
        /// </summary>
        private static bool ShowElectrodeNonStadardDialog(ElectrodeNonStandardData dataNonSTD, ElectrodeNonStandardHelper dwgELE)
        {
            ElectrodeNonStandardDialog nonStandardDlg = new ElectrodeNonStandardDialog();
            try
            {

                nonStandardDlg.DataNonSTD = dataNonSTD;
                nonStandardDlg.Data = dataNonSTD.EleData;
                nonStandardDlg.DwgElE = dwgELE;
                while (true)
                {
                    // On OK with failing checks, the loop shows the dialog again. It leaves only
                    // after a drawing run or a cancel.
                    if (nonStandardDlg.Show() == NXOpen.Selection.Response.Ok)
                    {
                        // CheckElectrodeBase runs only if CheckData passes. After the checks pass,
                        // the loop exits whether or not DrawingMain reports success.
                        if (dataNonSTD.CheckData() && dwgELE.CheckElectrodeBase())
                        {
                            var flag = dwgELE.DrawingMain();
                            // UpdateElectrodeBoom is called only when DrawingMain returned true
                            // and both config switches are set.
                            if (flag && GalnoZo.Config.ConfigData.Config.DefaultElectrodeBaseConfig.UpdateBoom && GalnoZo.Config.ConfigData.Config.UploadElectrodeData)
                            {
                                Upload.UploadManager uploadEleData = new Upload.UploadManager();
                                uploadEleData.UpdateElectrodeBoom(dataNonSTD.EleData.ElectrodeData.Attribute);
                            }
                            break;
                        }
                        // Any error text gathered during the checks is listed before the dialog
                        // reappears.
                        if (!string.IsNullOrEmpty(dataNonSTD.EleData.ErrorInformation))
                        {
                            Utils.PubTools.ShowListingWindow(dataNonSTD.EleData.ErrorInformation);
                        }
                    }
                    else
                    {
                        // On a non-OK response, tags are cleared and UnEditEleCom is called before
                        // leaving the loop.
                        dwgELE.ClearAllTags();
                        dwgELE.UnEditEleCom();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.PubTools.ShowListingWindow("ShowElectrodeNonStadardDialog " + ex.Message + ex.StackTrace);
                return false;
            }
            finally
            {
                if (nonStandardDlg != null)
                {
                    nonStandardDlg.Dispose();
                }
                dataNonSTD.EleData.OriginalPartState.ToOrigianlState();
            }
            return true;
        }

        /// <summary>
        /// 对电极进行成组操作
        /// </summary>
        public static void ElectrodeGroupPoint()
        {
            NXOpen.NXObject nXObject = ElectrodeInfo.ElectrodeInfoEntrance.GetElectrodeNxobject();
            // When the selected object is a component, nothing is grouped. Otherwise it is treated
            // as a body.
            if (nXObject is NXOpen.Assemblies.Component)
            {
                return;
            }
            else
            {
                NXOpen.Body electrodeBody = nXObject as NXOpen.Body;
                Utils.SelectObjtctTools.SelectNxObjectClass  selectObjtct =new Utils.SelectObjtctTools.SelectNxObjectClass(null, Utils.SelectObjtctTools.SelectTypeEnum.Point);
                NXOpen.Tag cenPointTag = selectObjtct.SelectNxObject(Utils.ToolsRes.Please_select_the_electrode_center_point, Utils.ToolsRes.Please_select_the_electrode_center_point, true);
                // A null tag means no point was picked, so no group is made.
                if (cenPointTag == NXOpen.Tag.Null)
                {
                    return;
                }
                else
                {
                    // The body's layer and name become the point's layer and electrode ID.
                    ElectrodeCreateGroup(nXObject.Tag, cenPointTag, electrodeBody.Layer, electrodeBody.Name);
                }
            }
        }

        /// <summary>
        /// 对点和电极进行成组操作
        /// </summary>
        public static void ElectrodeCreateGroup(NXOpen.Tag electrodeTag,NXOpen.Tag pointTag,int eleLayer,string electrodeID)
        {
            // Any exception here is discarded, so a failed grouping shows no message.
            try
            {
                NXOpen.UF.UFSession ufsession = NXOpen.UF.UFSession.GetUFSession();
                NXOpen.Tag hasGroupTag = NXOpen.Tag.Null;
                ufsession.Group.AskGroupOfTag(electrodeTag, out hasGroupTag);
                // If the electrode already belongs to a group, UngroupAll dissolves that group
                // first, so the electrode ends up only in the new one.
                if (hasGroupTag != NXOpen.Tag.Null)
                {
                    ufsession.Group.UngroupAll(hasGroupTag);
                }

                // Moves the point onto the electrode's layer and stores the ID on it under the
                // attribute name "Electorde_ID".
                ufsession.Obj.SetLayer(pointTag, eleLayer);
                DormeTia.ElectrodeAttribute eleAttr = new DormeTia.ElectrodeAttribute();
                Utils.PropertyTool.SetAttribute(pointTag, "Electorde_ID", electrodeID);
                NXOpen.Tag groupTag;
                // Creates a group with exactly two members. It is named from the MT_Point resource
                // plus "_" and the ID; for ID "E1" the name ends in "_E1".
                ufsession.Group.CreateGroup(new NXOpen.Tag[] { electrodeTag, pointTag }, 2, out groupTag);
                ufsession.Obj.SetName(groupTag, CreateElectrodeBaseRes.MT_Point + "_" + electrodeID);
            }
            catch (Exception)
            {
            }
        }
		}

}
