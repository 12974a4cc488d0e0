/*
 * Runs an interactive loop that takes data sets derived from the part's steel bodies and shows a
 * dialog for each, drawing the electrode base when its checks pass. It also provides helpers that
 * edit layer categories in the work part. Main makes the display part the work part and saves its
 * WCS. It then loops: fetch data, initialise it, build a helper, show the dialog. The WCS is
 * restored after each pass and again on exit. The layer helpers look up a category by name, treat
 * a throwing lookup as not found, and then create the category or rewrite its member layers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Layer;
using ValvaNia.Utils;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// CreateElectrodeBase 创建电极图
    /// </summary>
    public class CreateElectrodeBase
    {
        public static void Main()
        {
            // When the check fails, Main returns before any state is captured, so the finally
            // block that restores the WCS is never reached.
            if (!PubTools.CheckWorkPrtExist())
            {
                return;
            }

            Part displayPart = Session.GetSession().Parts.Display;
            Part workPart = Session.GetSession().Parts.Work;
            // Tags are compared instead of references. If they differ, the display part becomes
            // the work part, so the later WCS and layer category calls on Parts.Work act on the
            // part being shown.
            if (displayPart.Tag != workPart.Tag)
            {
                PubTools.SetWorkPart(displayPart);
                workPart = displayPart;
            }

            #region Save WorkPart Original State
            // The WCS is captured before the loop so the values survive point picks in the dialog.
            // They are captured from the part now being worked on, after any switch to the display
            // part.
            Point3d worpart_origin = workPart.WCS.CoordinateSystem.Origin;
            Matrix3x3 worpart_orientation = workPart.WCS.CoordinateSystem.Orientation.Element;
            #endregion

            try
            {
                #region Analysis PTE or STR Model
                AnalysisSteelElectrodeDataInitrial analysis_ele_data = new AnalysisSteelElectrodeDataInitrial();
                // This return sits inside the try, so the finally block still resets the WCS even
                // though nothing was changed.
                if (!analysis_ele_data.GetPartBodys())
                {
                    UI.GetUI().NXMessageBox.Show("GetPartBodys", NXMessageBox.DialogType.Information, ToolsRes.No_steel_parts_shown);
                    return;
                }
                // The loop ends only when GetInitData returns null, when the dialog helper returns
                // false, or when an exception escapes to the catch below.
                while (true)
                {
                    CreateElectrodeBaseData createElectrodeBaseData = analysis_ele_data.GetInitData();
                    if (createElectrodeBaseData == null)
                    {
                        break;
                    }
                    // InitrialData runs before the helper is built, so the helper receives data
                    // that is already initialised.
                    createElectrodeBaseData.InitrialData();

                    CreateElectrodeBaseHelper dwgELE = new CreateElectrodeBaseHelper(createElectrodeBaseData);

                    // The dialog helper returns true both after drawing and after a cancel, so
                    // either result moves on to the next data set. It returns false only after
                    // catching an exception.
                    if (!ShowCreateElectrodeBaseDialog(createElectrodeBaseData, dwgELE))
                    {
                        break;
                    }
                    //鼠标选点后，状态回退到原始状态
                    workPart.WCS.SetOriginAndMatrix(worpart_origin, worpart_orientation);
                } 
                #endregion
            }
            catch (Exception ex)
            {
                // Exceptions raised inside ShowCreateElectrodeBaseDialog are caught there and
                // written to the listing window, so this box shows only failures from analysis,
                // data setup or helper construction.
                UI.GetUI().NXMessageBox.Show("CreateElectrodeBase", NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                //创建图纸后，状态回退到原始状态
                workPart.WCS.SetOriginAndMatrix(worpart_origin, worpart_orientation);
            }
        }

        /// <summary>
        /// Shows the dialog with the data and helper attached, and returns whether the caller's
        /// loop should go on.
        /// </summary>
        private static bool ShowCreateElectrodeBaseDialog(CreateElectrodeBaseData data, CreateElectrodeBaseHelper dwgELE)
        {
            CreateElectrodeBaseDialog ceb_dialog = new CreateElectrodeBaseDialog();
            try
            {
                ceb_dialog.Data = data;
                ceb_dialog.DwgElE = dwgELE;

                // If the user presses Ok but CheckData or CheckElectrodeBase fails, the loop shows
                // the dialog again, so the inputs can be corrected without losing the session.
                while (true)
                {
                    if (ceb_dialog.Show() == Selection.Response.Ok)
                    {
                        if (data.CheckData() && dwgELE.CheckElectrodeBase())
                        {
                            //检测无误后，画图板块
                            dwgELE.DrawingMain();
                            return true;
                        }
                    }
                    else
                    { 
                        //清除当前预览，如果有预览的话
                        dwgELE.ClearAllTags();
                        // A non-Ok response clears any preview tags and still returns true, so
                        // Main continues to the next data set instead of stopping.
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                PubTools.ShowListingWindow("ShowCreateElectrodeBaseDialog" + ex.Message);
                return false;
            }
            finally
            {
                // This runs on every exit path: after drawing, after a cancel, or after an
                // exception. It disposes the dialog and returns the part to the state saved in
                // data.OriginalPartState.
                ceb_dialog?.Dispose();
                data.OriginalPartState.ToOrigianlState();
            }
        }

        /// <summary>
        /// 判断石墨电极，里面加入需要检核的材料输入
        /// </summary>
        /// <param name="material"></param>
        /// <returns></returns>
        public static bool CheckElectrodeGR(string material)
        {
            // Null or empty material counts as not graphite.
            if (string.IsNullOrEmpty(material)) return false;
            string[] gr = { "石墨", "GR", "GF" };
            foreach (var gra in gr)
            {
                // The material is uppercased before the substring test, so "gf-10" becomes "GF-10"
                // and matches "GF". The Chinese marker is unaffected by ToUpper.
                if (material.ToUpper().Contains(gra)) return true;
            }
            return false;
        }

        #region Layer Categories Add and Remove
        /// <summary>
        /// 对电极图纸各视图进行分层处理，通过层收集器Category
        /// </summary>
        /// <param name="eleLayer">图层</param>
        /// <param name="CategoriesName">层类名称</param>
        public static void CreateLayerCategories(int eleLayer, string CategoriesName)
        {
            try
            {
                // A null category means not found. FindObject throws for a missing name, and the
                // empty catch leaves ctg null.
                Category ctg = null;
                try
                {
                    //如果《name》有可能不存在，就会抛异常
                    ctg = Session.GetSession().Parts.Work.LayerCategories.FindObject(CategoriesName);
                }
                catch (Exception)
                {
                }

                if (ctg == null)
                {
                    //不存在则直接创建《name》
                    ctg = Session.GetSession().Parts.Work.LayerCategories.CreateCategory(CategoriesName, "", new int[] { eleLayer });
                }
                else
                {
                    //如果已经存在层，则将《eleLayer》增加入这个层
                    List<int> eleLayers = new List<int>();
                    eleLayers.AddRange(ctg.GetMemberLayers());
                    // The layer is appended to the existing members, which are kept, before the
                    // whole list is written back.
                    eleLayers.Add(eleLayer);
                    ctg.SetMemberLayers(eleLayers.ToArray());
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("CreateLayerCategories", NXMessageBox.DialogType.Error, ex.Message);
            }
        }

        public static void RemoveLayerCategories(int eleLayer, string CategoriesName)
        {
            try
            {
                // An empty name returns at once, before any lookup is tried.
                if (string.IsNullOrEmpty(CategoriesName))
                {
                    return;
                }

                Category ctg = null;
                try
                {
                    //如果《name》有可能不存在，就会抛异常
                    ctg = Session.GetSession().Parts.Work.LayerCategories.FindObject(CategoriesName);
                }
                catch (Exception)
                {
                }

                // If the category is missing, nothing changes.
                if (ctg == null) return;
                List<int> eleLayers = new List<int>();
                foreach (int i in ctg.GetMemberLayers())
                {
                    eleLayers.Add(i);
                }

                // List.Remove deletes only the first occurrence. SetMemberLayers runs even when
                // the layer was absent, writing back the same members.
                if (eleLayers.Contains(eleLayer)) eleLayers.Remove(eleLayer);
                ctg.SetMemberLayers(eleLayers.ToArray());
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("RemoveLayerCategories", NXMessageBox.DialogType.Error, ex.Message);
            }
        }

        /// <summary>
        /// 删除层收集器中的当前图层
        /// </summary>
        /// <param name="eleLayer"></param>
        public static void DeletelayerCategories(int eleLayer)
        {
            try
            {
                // Only layers 1 to 256 are processed. For example, 0 or 257 returns without
                // touching any category.
                if (eleLayer < 1 || eleLayer > 256) return;

                //层收集器无需处理"ALL"下的，其他的该删除的删除
                foreach (Category ctg in Session.GetSession().Parts.Work.LayerCategories.ToArray())
                {
                    // Categories whose journal identifier is "ALL" in any letter case are left
                    // untouched.
                    if (ctg.JournalIdentifier.ToUpper() == "ALL")
                    {
                        continue;
                    }

                    List<int> eleLayers = ctg.GetMemberLayers().ToList<int>();
                    // A category with no member layers cannot contain the layer, so it is skipped.
                    if (eleLayers.Count <= 0) continue;

                    if (eleLayers.Contains(eleLayer))
                    {
                        eleLayers.Remove(eleLayer);
                        // Only categories that held the layer are rewritten, each without that one
                        // occurrence.
                        ctg.SetMemberLayers(eleLayers.ToArray());
                    }
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("DeletelayerCategories", NXMessageBox.DialogType.Error, ex.Message);
            }
        }

        /// <summary>
        /// 对电极图纸各视图进行分层处理，通过层收集器Category
        /// </summary>
        /// <param name="Layers">图层</param>
        /// <param name="CategoriesName">层类名称</param>
        public static void CreateLayerCategories(int[] Layers, string CategoriesName)
        {
            try
            {
                Category ctg = null;
                try
                {
                    //如果《name》有可能不存在，就会抛异常
                    ctg = Session.GetSession().Parts.Work.LayerCategories.FindObject(CategoriesName);
                }
                catch (Exception)
                {
                }

                if (ctg == null)
                {
                    //不存在则直接创建《name》
                    ctg = Session.GetSession().Parts.Work.LayerCategories.CreateCategory(CategoriesName, "", Layers);
                }
                else
                {
                    // Unlike the single-layer overload, this replaces the existing member list
                    // with the given layers. For example, members {10, 11} with Layers {20} become
                    // {20}.
                    List<int> eleLayers = new List<int>();
                    eleLayers.AddRange(Layers);
                    ctg.SetMemberLayers(eleLayers.ToArray());
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("CreateLayerCategories", NXMessageBox.DialogType.Error, ex.Message);
            }
        }
        #endregion


    }
}
