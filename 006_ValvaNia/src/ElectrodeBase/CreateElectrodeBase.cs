/*
 * Creates electrode bases on steel part bodies, one data set at a time. Main makes the display
 * part the work part, saves the WCS, then loops: it takes the next initialized data set, wraps it
 * in a helper and runs the dialog. The WCS is put back after each pass and again in the finally
 * block. The dialog method shows the dialog again until the inputs pass both checks and the helper
 * draws, or clears the helper's tags on cancel. The static layer-category helpers add, remove or
 * replace layer memberships in the work part and report errors in a message box.
 */
using ValvaNia.ElectrodeBase;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.ElectrodeBase
{
    public class CreateElectrodeBase
    {
        public static void Main()
        {
            // With no work part, the command exits without any message.
            if (!PubTools.CheckWorkPrtExist())
            {
                return;
            }

            Part workPart = NXOpen.Session.GetSession().Parts.Work;
            Part dispPart = NXOpen.Session.GetSession().Parts.Display;
            //设置工作部件为显示部件
            if (!(dispPart.Tag == workPart.Tag))
            {
                // Work and display part are compared by tag; if they differ, the display part
                // becomes the work part so that later work-part calls act on what is shown.
                PubTools.SetWorkPart(dispPart);
                workPart = dispPart;
            }
           // The WCS origin and orientation are captured here so that any WCS change made while
           // one electrode is created is undone before the next one starts, and again on exit.
           Point3d Origin= workPart.WCS.CoordinateSystem.Origin;
            Matrix3x3 Orientation= workPart.WCS.CoordinateSystem.Orientation.Element;
            try
            {
                AnalysisSteelElectrodeDataInitrial anaSteelDrawData = new AnalysisSteelElectrodeDataInitrial();
                if (!anaSteelDrawData.GetPartBodys())
                {
                    UI.GetUI().NXMessageBox.Show("GetPartBodys", NXMessageBox.DialogType.Information, ToolsRes.No_steel_parts_shown);
                    return;
                }
                //循环创建电极碰穿
                while (true)
                {
                    // Each non-null result is one electrode job; a null result means there is no
                    // more data and ends the loop normally.
                    var data = anaSteelDrawData.GetInitData();
                    if (null == data)
                    {
                        break;
                    }
                    data.InitrialData();
                    var dwgELE = new CreateElectrodeBaseHelper(data);
                    //显示界面
                    if (!ShowCreateElectrodeBaseDialog(data, dwgELE))
                    {
                        // Only an exception inside the dialog method returns false. A cancel
                        // returns true, so the loop goes on to the next data set.
                        break;
                    }
                    workPart.WCS.SetOriginAndMatrix(Origin, Orientation);
                }
            }
            catch (Exception ex)
            {
                // Errors from setup or the loop are shown with their stack trace; the finally
                // block still restores the WCS.
                UI.GetUI().NXMessageBox.Show("CreateElectrodeBase", NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
            }
            finally
            {
                workPart.WCS.SetOriginAndMatrix(Origin, Orientation);
            }
        }



        public static bool ShowCreateElectrodeBaseDialog(CreateElectrodeBaseData data, CreateElectrodeBaseHelper dwgELE)
        {
            CreateElectrodeBaseDialog createElectrodeSimpleCoreDlg = new CreateElectrodeBaseDialog();
            try
            {
                createElectrodeSimpleCoreDlg.Data = data;
                createElectrodeSimpleCoreDlg.DwgElE = dwgELE;
                while (true)
                {
                    // On Ok with failing checks, the loop shows the dialog again with the same
                    // data and helper. Because of the &&, CheckElectrodeBase runs only once
                    // CheckData has passed, and drawing happens only after both pass.
                    if (createElectrodeSimpleCoreDlg.Show(null) == NXOpen.Selection.Response.Ok)
                    {
                        if (data.CheckData() && dwgELE.CheckElectrodeBase())
                        {
                            dwgELE.DrawingMain();
                            break;
                        }
                    }
                    else
                    {
                        // Any response other than Ok discards the helper's created tags before
                        // leaving the loop.
                        dwgELE.ClearAllTags();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception goes to the listing window, not a message box, and the false
                // return stops the caller's loop.
                PubTools.ShowListingWindow("ShowCreateElectrodeBaseDialog" + ex.Message + ex.StackTrace);
                return false;
            }
            finally
            {
                if (null != createElectrodeSimpleCoreDlg)
                {
                    createElectrodeSimpleCoreDlg.Dispose();
                }
                //数据还原
                data.OriginalPartState.ToOrigianlState();
            }
            return true;
        }
        /// <summary>
        /// 电极材料是否属于石墨
        /// </summary>
        public static bool CheckElectrodeGR(string material)
        {
            // The graphite test is delegated to the material classifier.
            return ElectrodeMaterialClassifier.IsGraphite(material);
        }


        /// <summary>
        /// Appends one layer to a named category in the work part, or creates the category if it
        /// cannot be found.
        /// </summary>
        public static void CreateLayerCategories(int eleLayer, string CategoriesName)
        {
            try
            {
                Layer.Category category = null;
                try
                {
                    // Any exception from the lookup is treated as "not found", leaving category null
                    // so a new category is created.
                    category = NXOpen.Session.GetSession().Parts.Work.LayerCategories.FindObject(CategoriesName);

                }
                catch (Exception) { }
                if (null == category)
                {
                    // A new category gets an empty description and the given layer as its only
                    // member.
                    category = NXOpen.Session.GetSession().Parts.Work.LayerCategories.CreateCategory(CategoriesName, "", new int[] { eleLayer });
                }
                else
                {
                    List<int> layers = new List<int>();
                    var memberLayers = category.GetMemberLayers();
                    layers.AddRange(memberLayers);
                    layers.Add(eleLayer);
                    category.SetMemberLayers(layers.ToArray());
                }

            }
            catch (System.Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("CreateLayerCategories", NXOpen.NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
            }
        }
        public static void RemoveLayerCategories(int eleLayer, string CategoriesName)
        {
            try
            {
                // A null or empty name returns before any lookup.
                if (string.IsNullOrEmpty(CategoriesName)) return;
                Layer.Category category = null;
                try
                {
                    category = NXOpen.Session.GetSession().Parts.Work.LayerCategories.FindObject(CategoriesName);

                }
                catch (Exception) { }
                if (null == category) return;
                List<int> layers = new List<int>();
                var memberLayers = category.GetMemberLayers();
                layers.AddRange(memberLayers);
                // List.Remove takes out only the first occurrence of the layer.
                if (layers.Contains(eleLayer)) layers.Remove(eleLayer);
                category.SetMemberLayers(layers.ToArray());

            }
            catch (System.Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("RemoveLayerCategories", NXOpen.NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Takes the layer out of every category in the work part except the one whose identifier
        /// is ALL. Layers outside 1 to 256 return without changes.
        /// </summary>
        public static void DeletelayerCategories(int eleLayer)
        {
            try
            {
                if (eleLayer < 1 || eleLayer > 256) return;
                Session theSession = Session.GetSession();
                Part workPart = theSession.Parts.Work;
                var categories = workPart.LayerCategories.ToArray();
                foreach (var item in categories)
                {
                    // The identifier is upper-cased, so "all" or "All" is skipped as well.
                    if (item.JournalIdentifier.ToUpper() == "ALL") { continue; }
                    List<int> layers = item.GetMemberLayers().ToList();
                    if (layers.Count > 0 && layers.Contains(eleLayer))
                    {
                        layers.Remove(eleLayer);
                        item.SetMemberLayers(layers.ToArray());
                    }

                }
            }
            catch (System.Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("DeletelayerCategories", NXOpen.NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Unlike the single-layer overload, this one replaces the whole membership of an existing
        /// category. For example, a category holding {1, 2} that is given {5} ends up with {5}
        /// only.
        /// </summary>
        public static void CreateLayerCategories(int[] Layers, string CategoriesName)
        {
            try
            {
                NXOpen.Layer.Category item = null;
                try
                {
                    item = NXOpen.Session.GetSession().Parts.Work.LayerCategories.FindObject(CategoriesName);

                }
                catch (Exception) { }
                if (null == item)
                    item = NXOpen.Session.GetSession().Parts.Work.LayerCategories.CreateCategory(CategoriesName, "", Layers);
                else
                {
                    List<int> layers = new List<int>();
                    layers.AddRange(Layers);
                    // Copying into a list and back to an array leaves the contents the same as the
                    // Layers argument.
                    item.SetMemberLayers(layers.ToArray());
                }

            }
            catch (System.Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("CreateLayerCategories", NXOpen.NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
            }
        }
    }
}
