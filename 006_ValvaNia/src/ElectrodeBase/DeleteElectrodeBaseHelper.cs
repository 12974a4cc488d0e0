/*
 * Undoes an electrode base on selected bodies and removes the component parts they came from.
 * ToDelete handles each live tag in turn. For a body inside a component it takes the linked body,
 * strips its parameters and deletes that component through DelComponent. It then clears the body's
 * attributes and name, restores its layer and layer categories, and trims the body with the datum
 * face marked FaceB, or FaceDD when their Z directions disagree. DelComponent closes and deletes
 * every top-level component with the same prototype and layer, closes the prototype part and then
 * deletes its file on disk with retries.
 */
using GalnoZo;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace ValvaNia.ElectrodeBase
{
    public class DeleteElectrodeBaseHelper
    {
        /// <summary>
        /// Set only through the tag constructor; with the parameterless constructor it stays null
        /// and ToDelete returns at once.
        /// </summary>
        private Tag[] eleTags;
        private UFSession ufs = UFSession.GetUFSession();
        public DeleteElectrodeBaseHelper() { }
        public DeleteElectrodeBaseHelper(Tag[] tags)
        {
            eleTags = tags;
        }

        public void ToDelete()
        {
            Part workPart = Session.GetSession().Parts.Work;
            if (eleTags == null || eleTags.Length < 1)
                return;

            foreach (Tag t in eleTags)
            {
                // Only tags whose object status is alive are processed.
                if (ufs.Obj.AskStatus(t) != UFConstants.UF_OBJ_ALIVE)
                    continue;
                NXObject entity = ufs.GetObjectManager().GetTaggedObject(t) as NXObject;
                string eleName = entity.Name;

                //获取电极底座的图层
                Body eleBody = entity as Body;
                // Each tag must name a Body: its layer is read here and later given to the main
                // body.
                int eleLayer = eleBody.Layer;

                Tag mainBodyTag = t;
                //判断是否是组件中的对象
                if (entity.OwningComponent != null)
                {
                    // For an object owned by a component, the body edited from here on is the
                    // linked body from GetAssemblyMainBodyTag; if that returns Tag.Null the tag is
                    // skipped and the component is kept.
                    mainBodyTag = this.GetAssemblyMainBodyTag(t);
                    if (mainBodyTag == Tag.Null)
                        continue;
                    DelComponent(entity.OwningComponent);
                }
                Body mianBody = ufs.GetObjectManager().GetTaggedObject(mainBodyTag) as Body;
                Face[] faces = mianBody.GetFaces();
                FaceData refPlaneFace = null, refBackFace = null;

                // Only planar faces are checked; if several faces carry the same marker, the last
                // one scanned wins. The faces are scanned before the body's attributes and name
                // are cleared below.
                foreach (Face f in faces)
                {
                    if (f.SolidFaceType != Face.FaceType.Planar)
                        continue;

                    if (PropertyTool.CheckPropertyExist(f, DatumFaceEnum.FaceB.ToString()))
                    {
                        refPlaneFace = new FaceData(f.Tag);
                    }

                    if (PropertyTool.CheckPropertyExist(f, DatumFaceEnum.FaceDD.ToString()))
                    {
                        refBackFace = new FaceData(f.Tag);
                    }
                }
                //删除属性
                PropertyTool.DeleteAllAttribute(mainBodyTag);
                //删除name
                try
                {
                    // Any exception from deleting the name is swallowed, so the layer, category
                    // and trim steps still run.
                    ufs.Obj.DeleteName(mainBodyTag);
                }
                catch (System.Exception)
                {
                }
                ufs.Obj.SetLayer(mainBodyTag, eleLayer);
                CreateElectrodeBase.DeletelayerCategories(eleLayer);
                //Trimbody
                if (refPlaneFace != null && refBackFace != null)
                {
                    // Directions are compared to 5 decimals; if the FaceB and FaceDD normals
                    // differ in WCS Z, e.g. 1.0 against -1.0, the back face becomes the trim face.
                    if (Math.Round(refPlaneFace.WcsDirection[2], 5) != Math.Round(refBackFace.WcsDirection[2], 5))
                    {
                        refPlaneFace = refBackFace;
                    }
                }
                if (refPlaneFace != null)
                {
                    ufs.Obj.SetColor(refPlaneFace.NxTag, 106);
                    BodyTools.Trimbody(new Tag[] { mainBodyTag }, refPlaneFace.NxTag, true);
                }
                else
                {
                    // With neither marker face found, the attributes are already gone but no trim
                    // is done, and the message tells the user so.
                    NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information,
                        eleName + CreateElectrodeBaseRes.The_electrode_properties_have_been_deleted_The_electrode_datum_plane_was_not_found_so_the_datum_platform_cannot_be_removed);
                }
            }
        }

        private Tag GetAssemblyMainBodyTag(Tag t)
        {
            try
            {
                // DeleteObjectParms removes the linked body's feature parameters before the
                // component it was linked from is deleted.
                Tag tag = BodyTools.GetWaveLinkBody(t);
                ufs.Modl.DeleteObjectParms(new Tag[] { tag });
                return tag;
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
            }
            // 0 is Tag.Null, so after the error box ToDelete skips this tag.
            return 0;
        }

        public void DelComponent(Component com)
        {
            Part workPart = Session.GetSession().Parts.Work;
            Session theSession = Session.GetSession();
         
            // 获取相同的组件
            List<Component> coms = this.GetIdenticalCom(com);
            // GetIdenticalCom searches only direct children of the work part's root, so a
            // component nested deeper is not found and nothing is deleted.
            if (!coms.Exists(c => c.Tag == com.Tag))
                return;
            
            // 保存组件原型引用
            Part comPart = (Part)com.Prototype;
            // The path is captured up front because the prototype part is closed before the file
            // is deleted.
            string partFilePath = comPart.FullPath;
            
            try
            {
                // 第一步：关闭组件，释放文件占用
                try
                {
                    // Every matching instance is closed first, and any failure to close is
                    // ignored.
                    workPart.ComponentAssembly.CloseComponents(coms.ToArray(), BasePart.CloseWholeTree.False,
                        ComponentAssembly.CloseModified.CloseModified);
                }
                catch
                {
                    // 如果关闭失败，继续执行
                }
                
                
                // 第二步：删除组件对象
                List<TaggedObject> taggedObjects = new List<TaggedObject>();
                foreach (Component c in coms)
                {
                    taggedObjects.Add(c);
                }
                // All matching component objects are deleted together. The pauses and forced
                // collections that follow give file handles time to be released before the part is
                // closed and its file removed.
                PubTools.DeleteNxObjs(taggedObjects.ToArray());
                
                // 等待一小段时间，确保删除操作完成
                Thread.Sleep(200);
                
                // 强制垃圾回收，释放可能的文件句柄
                GC.Collect();
                GC.WaitForPendingFinalizers();
                
                // 第三步：关闭部件原型，释放文件锁
                try
                {
                    if (comPart != null)
                    {
                        comPart.Close(BasePart.CloseWholeTree.True, BasePart.CloseModified.UseResponses, null);
                    }
                }
                catch
                {
                    // 如果部件已经关闭或无法关闭，继续执行
                }
                
                // 等待一小段时间，确保部件关闭操作完成
                Thread.Sleep(100);
                
                // 再次强制垃圾回收
                GC.Collect();
                GC.WaitForPendingFinalizers();
                
                // 第四步：删除文件
                if (File.Exists(partFilePath))
                {
                    // 尝试多次删除，确保文件被释放
                    bool deleted = false;
                    int retryCount = 0;
                    const int maxRetries = 3;
                    
                    // Each attempt first resets the file attributes to Normal and then deletes the
                    // file. Up to three attempts are made, with a 300 ms wait and a collection
                    // after the first and second failures; a third failure leads to the warning
                    // below.
                    while (!deleted && retryCount < maxRetries)
                    {
                        try
                        {
                            // 尝试修改文件属性为可写
                            File.SetAttributes(partFilePath, FileAttributes.Normal);
                            File.Delete(partFilePath);
                            deleted = true;
                        }
                        catch
                        {
                            retryCount++;
                            if (retryCount < maxRetries)
                            {
                                // 等待后重试
                                Thread.Sleep(300);
                                GC.Collect();
                            }
                        }
                    }
                    
                    // 如果删除仍然失败，提示用户（但不抛出异常，避免影响主流程）
                    if (!deleted)
                    {
                        // 文件可能仍被占用，但至少我们已经尝试关闭了所有引用
                        NXOpen.UI.GetUI().NXMessageBox.Show("警告", NXMessageBox.DialogType.Warning, 
                            $"无法删除文件: {partFilePath}\n文件可能被其他程序占用。");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other exception in the sequence is reported in a message box instead of
                // reaching ToDelete.
                NXOpen.UI.GetUI().NXMessageBox.Show("错误", NXMessageBox.DialogType.Error, 
                    $"删除组件失败: {ex.Message}{ex.StackTrace}");
            }
        }

        private List<Component> GetIdenticalCom(Component tc)
        {
            List<Component> coms = new List<Component>();

            // Matches on the same prototype object and the same layer among the root's direct
            // children; the given component is included when it is itself such a child.
            foreach (Component subCom in Session.GetSession().Parts.Work.ComponentAssembly.RootComponent.GetChildren())
            {
                if (subCom.Prototype == tc.Prototype && subCom.Layer == tc.Layer)
                    coms.Add(subCom);
            }
            return coms;
        }
    }
}
