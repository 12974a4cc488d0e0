/*
 * Drives the interactive creation of non-standard electrode bases in NX and groups an electrode
 * body with a picked center point. Main(bool) makes the display part the work part and saves the
 * WCS. It then repeatedly builds initial data, wraps it in a data object and a helper, and shows
 * the dialog, restoring the WCS after each round and on exit. The dialog loop reshows itself until
 * the data and base checks pass, then draws. ElectrodeGroupPoint asks for a point and hands the
 * body and point to ElectrodeCreateGroup, which rebuilds the electrode's group.
 */
using ValvaNia.Utils;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// 非标电极座
    /// </summary>
    public class ElectrodeNonStandard
    {
        public static void ElectrodeGroupPoint()
        {
            NXOpen.NXObject electrodeNXObject = ElectrodeInfo.ElectrodeInfoEntrance.GetElectrodeNxobject();
            // A component electrode is left untouched; only a body gets a point group.
            if (electrodeNXObject is NXOpen.Assemblies.Component)
            {
                return;

            }
            NXOpen.Body electrodeBody = electrodeNXObject as NXOpen.Body;
            var selNx = new SelectObjtctTools.SelectNxObjectClass(null, SelectObjtctTools.SelectTypeEnum.Point);
            // A cancelled selection gives Tag.Null, which ends the method without grouping.
            NXOpen.Tag pointTag = selNx.SelectNxObject(ToolsRes.Please_select_the_electrode_center_point, ToolsRes.Please_select_the_electrode_center_point, true);
            if (pointTag == NXOpen.Tag.Null)
            {
                return;
            }
            // The body's layer becomes the point's layer, and the body's name is used as the
            // electrode ID.
            ElectrodeCreateGroup(electrodeNXObject.Tag, pointTag, electrodeBody.Layer, electrodeBody.Name);
        }

        /// <summary>
        /// Moves the point onto the electrode's layer, stores the ID on it, and groups it with the
        /// electrode; for ID "E01" the group is named MT_Point resource text + "_E01".
        /// </summary>
        public static void ElectrodeCreateGroup(NXOpen.Tag electrodeTag, NXOpen.Tag pointTag, int eleLayer, string electrodeID)
        {
            try
            {
                // 1.ungroup原来的组 
                NXOpen.UF.UFSession theUfSession = NXOpen.UF.UFSession.GetUFSession();
                NXOpen.Tag electrodeGroupTag = NXOpen.Tag.Null;
                theUfSession.Group.AskGroupOfTag(electrodeTag, out electrodeGroupTag);
                // The group that already holds the electrode is dissolved before the new
                // two-member group is created.
                if (electrodeGroupTag != NXOpen.Tag.Null)
                {
                    theUfSession.Group.UngroupAll(electrodeGroupTag);
                }
                theUfSession.Obj.SetLayer(pointTag, eleLayer);
                PropertyTool.SetAttribute(pointTag, "Electorde_ID", electrodeID);

                NXOpen.Tag groupTag;
                // The count 2 matches the two tags in the array.
                theUfSession.Group.CreateGroup(new NXOpen.Tag[] { electrodeTag, pointTag }, 2, out groupTag);
                theUfSession.Obj.SetName(groupTag, CreateElectrodeBaseRes.MT_Point + "_" + electrodeID);

            }
            catch (System.Exception)
            {
                // ignored
            }
        }

        #region NonStandard


        /// <summary>
        /// Runs in create mode rather than edit mode.
        /// </summary>
        public static void Main()
        {
            Main(false);
        }

        public static void Main(bool isEdit)
        {
            if (!PubTools.CheckWorkPrtExist())
            {
                return;
            }
            // 在开始之前，需要判断显示的和工作部件是否一致！！不一致就会导致，搜索错误。
            NXOpen.Part displayPrt = NXOpen.Session.GetSession().Parts.Display;
            NXOpen.Part workPrt = NXOpen.Session.GetSession().Parts.Work;
            // Searching bodies in a work part other than the displayed one gives wrong results, so
            // the display part is made the work part.
            if (displayPrt.Tag != workPrt.Tag)
            {
                PubTools.SetWorkPart(displayPrt);
                workPrt = displayPrt;
            }
            // The WCS is saved before the loop so that every round and the final exit can put it
            // back.
            NXOpen.Point3d originalOrigin = workPrt.WCS.CoordinateSystem.Origin;
            NXOpen.Matrix3x3 originalMatrix = workPrt.WCS.CoordinateSystem.Orientation.Element;
            try
            {
                AnalysisSteelElectrodeDataInitrial initrial = new AnalysisSteelElectrodeDataInitrial();
                initrial.IsEdit = isEdit;
                // With no bodies found, a message is shown and the method returns; the finally
                // block still restores the WCS.
                if (!initrial.GetPartBodys())
                {
                    NXOpen.UI.GetUI().NXMessageBox.Show("GetPartBodys", NXOpen.NXMessageBox.DialogType.Information, ToolsRes.No_steel_parts_shown);
                    return;
                }
                while (true)
                {
                    // NonStandard is set before each GetInitData call so every round gathers data
                    // in non-standard mode.
                    initrial.NonStandard = true;
                    CreateElectrodeBaseData eleData = initrial.GetInitData();
                    // A null result is the only normal way out of the loop.
                    if (eleData == null)
                    {
                        break;
                    }

                    ElectrodeNonStandardData electrodeNonStandardData = new ElectrodeNonStandardData();
                    electrodeNonStandardData.EleData = eleData;
                    electrodeNonStandardData.Initrial();
                    ElectrodeNonStandardHelper electrodeNonStandardHelper = new ElectrodeNonStandardHelper(electrodeNonStandardData);

                    // Returns false only when the dialog code throws. A finished drawing and a
                    // cancel both return true, so the loop goes on to the next GetInitData.
                    bool isCreated = ShowElectrodeNonStadardDialog(electrodeNonStandardData, electrodeNonStandardHelper);
                    if (!isCreated)
                    {
                        break;
                    }
                    // Resets the WCS between rounds so each electrode starts from the user's
                    // original coordinate system.
                    workPrt.WCS.SetOriginAndMatrix(originalOrigin, originalMatrix);
                }

            }
            catch (System.Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("ElectrodeNonStadard", NXOpen.NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                workPrt.WCS.SetOriginAndMatrix(originalOrigin, originalMatrix);
            }

        }
        private static bool ShowElectrodeNonStadardDialog(ElectrodeNonStandardData electrodeNonStandardData, ElectrodeNonStandardHelper electrodeNonStandardHelper)
        {
            ElectrodeNonStandardDialog electrodeNonStandardDialog = new ElectrodeNonStandardDialog();
            try
            {
                electrodeNonStandardDialog.DataNonSTD = electrodeNonStandardData;
                electrodeNonStandardDialog.Data = electrodeNonStandardData.EleData;
                electrodeNonStandardDialog.DwgElE = electrodeNonStandardHelper;
               
                // An OK with failed checks shows the dialog again, keeping the entered data.
                while (true)
                {
                    if (electrodeNonStandardDialog.Show() == NXOpen.Selection.Response.Ok)
                    {
                        if (electrodeNonStandardData.CheckData())
                        {
                            if (electrodeNonStandardHelper.CheckElectrodeBase())
                            {
                                electrodeNonStandardHelper.DrawingMain();
                                break;
                            }
                           
                        }
                        // Runs after any failed check on OK, including when CheckData passed but
                        // CheckElectrodeBase failed.
                        if (!string.IsNullOrEmpty(electrodeNonStandardData.EleData.ErrorInformation))
                        {
                            PubTools.ShowListingWindow(electrodeNonStandardData.EleData.ErrorInformation);
                        }

                    }
                    else
                    {
                        // Cancel or close clears the tags the helper created before leaving.
                        electrodeNonStandardHelper.ClearAllTags();
                        break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                PubTools.ShowListingWindow("ShowElectrodeNonStadardDialog " + ex.Message);
                return false;
            }
            finally
            {
                if (electrodeNonStandardDialog != null)
                {
                    electrodeNonStandardDialog.Dispose();
                }
                // The part's original state is restored on every exit path, including after
                // drawing.
                electrodeNonStandardData.EleData.OriginalPartState.ToOrigianlState();
            }
            return true;
        }
        #endregion

    }
}
