/*
 * Removes electrode data from each selected body and takes off its datum platform. When the body
 * is a component occurrence, its wave-linked source body is resolved and made unparameterized.
 * Matching occurrences under the root are then closed and deleted, and the part file is moved into
 * a "Delete" folder. After that, the body's attributes and name are cleared, its layer is
 * reapplied and that layer's categories are deleted. Finally the body is trimmed at its datum
 * face, or a message reports that no datum face was found.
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
namespace ValvaNia.ElectrodeBase
{
    public class DeleteElectrodeBaseHelper
    {
        private Tag[] Tags;
        private UFSession ufs;
        public DeleteElectrodeBaseHelper(Tag[] tags)
        {
            ufs = UFSession.GetUFSession();
            Tags = tags;

        }
        /// <summary>
        /// 对选中的电极基准版进行删除
        /// </summary>
        public void ToDelete()
        {
            Part workPart = Session.GetSession().Parts.Work;
            // A null or empty selection does nothing.
            if (Tags == null || Tags.Length < 1) return;
            foreach (Tag item in Tags)
            {
                // Tags that are no longer alive are skipped; this can include occurrences deleted
                // while an earlier item in the list was being processed.
                if (ufs.Obj.AskStatus(item) != UFConstants.UF_OBJ_ALIVE) continue;
                NXObject body = ufs.GetObjectManager().GetTaggedObject(item) as NXObject;
                string EleId = body.Name;
                Body curbody = body as Body;
                // The layer is read from the selected body before anything changes, and later
                // applied to the master body.
                int layer = curbody.Layer;
                Tag curBodyTag = item;
                if (body.OwningComponent != null)
                {
                    curBodyTag = GetMasterBodyTag(item);
                    if (curBodyTag == Tag.Null) continue;
                    DeleteComponent(body.OwningComponent);
                }
                // If GetMasterBodyTag failed it returns 0, and the body is skipped before its component is closed.
                Body eleBody = ufs.GetObjectManager().GetTaggedObject(curBodyTag) as Body;
                Face[] faces = eleBody.GetFaces();
                FaceData baseFaceData = null;
                FaceData baseFaceData1 = null;
                // When several planar faces carry the same attribute, the last one in face order
                // is kept.
                foreach (Face face in faces)
                {
                    if (face.SolidFaceType != Face.FaceType.Planar) continue;
                    if (PropertyTool.CheckPropertyExist(face, DatumFaceEnum.Plane.ToString()))
                    {
                        baseFaceData = new FaceData(face.Tag);
                    }
                    if (PropertyTool.CheckPropertyExist(face, DatumFaceEnum.Up.ToString()))
                    {
                        baseFaceData1 = new FaceData(face.Tag);
                    }
                }
                // All attributes and the name are removed from the master body, not from the
                // occurrence that was selected.
                PropertyTool.DeleteAllAttribute(curBodyTag);
                try
                {
                    ufs.Obj.DeleteName(curBodyTag);
                }
                catch (Exception)
                {
                }
                ufs.Obj.SetLayer(curBodyTag, layer);
                //删除电极图层类别
                CreateElectrodeBase.DeletelayerCategories(layer);
                // When both a Plane and an Up face exist and their WCS Z components differ at five
                // decimals, the Up face replaces the Plane face. For example, Plane Z = 1 and Up Z
                // = -1 selects the Up face.
                if (baseFaceData != null && baseFaceData1 != null)
                {
                    if (Math.Round(baseFaceData.WcsDirection[2], 5) != Math.Round(baseFaceData1.WcsDirection[2], 5))
                    {
                        baseFaceData = baseFaceData1;

                    }
                }
                if (baseFaceData != null)
                {
                    ufs.Obj.SetColor(baseFaceData.NxTag, 106);
                    // The body and the chosen datum face go to BodyTools.Trimbody.
                    BodyTools.Trimbody(new Tag[] { curBodyTag }, baseFaceData.NxTag, true);
                }
                else
                {
                    //删除电极信息已完成，未找到电极基准面因此未移除基准台
                    UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information, EleId + CreateElectrodeBaseRes.The_electrode_properties_have_been_deleted_The_electrode_datum_plane_was_not_found_so_the_datum_platform_cannot_be_removed);
                }
            }
        }
        /// <summary>
        /// 删除电极之前通过电极的Waveink内容来获取电极原始实体
        /// </summary>
        /// <param name="CurrentBodytag"></param>
        /// <returns></returns>
        private Tag GetMasterBodyTag(Tag CurrentBodytag)
        {
            // The wave-linked body's parameters are deleted through UF_MODL, which turns it into
            // an unparameterized body so it no longer depends on the component that is about to be
            // closed.
            try
            {
                Tag waveBody = BodyTools.GetWaveLinkBody(CurrentBodytag);
                ufs.Modl.DeleteObjectParms(new Tag[] { waveBody });
                return waveBody;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ex.Message);
            }
            // On failure the error is shown and 0 is returned; the caller treats 0 as Tag.Null and
            // skips the body.
            return 0;
        }
        /// <summary>
        /// 删除电极的部件、依赖于该部件的所有组件
        /// 重命名所属部件为Delete
        /// </summary>
        /// <param name="CurrentComponent"></param>
        private void DeleteComponent(Component CurrentComponent)
        {
            Part workPart = Session.GetSession().Parts.Work;

            List<Component> comps = getAllComponents(CurrentComponent);
            // Only a component found among the root's direct children with the same prototype and
            // layer is processed; any other component is left open.
            if (!comps.Exists(c => c.Tag == CurrentComponent.Tag)) return;
            // The file path is read before closing, while the prototype is still loaded.
            string curPartFilepath = (CurrentComponent.Prototype as Part).FullPath;

            workPart.ComponentAssembly.CloseComponents(new Component[] { CurrentComponent }, BasePart.CloseWholeTree.False, ComponentAssembly.CloseModified.CloseModified);
            try
            {
                // Every matching occurrence is deleted, not just the one owning the selected body.
                foreach (Component component in comps)
                {
                    ufs.Obj.DeleteObject(component.Tag);
                }
                if (File.Exists(curPartFilepath))
                {
                    string delefolder = Path.Combine(PubTools.GetPartPath(), "Delete");
                    if (!Directory.Exists(delefolder)) Directory.CreateDirectory(delefolder);
                    // A file with the same name already in the Delete folder is replaced by the
                    // moved file.
                    string newElePaht = Path.Combine(delefolder, Path.GetFileName(curPartFilepath));
                    if (File.Exists(newElePaht)) File.Delete(newElePaht);
                    File.Move(curPartFilepath, newElePaht);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 获取同父级下子级所有参照集相同的所有组件
        /// </summary>
        /// <param name="CurrentComponent"></param>
        /// <returns></returns>
        private List<Component> getAllComponents(Component CurrentComponent)
        {
            // Only direct children of the root are searched, and a match needs both the same
            // prototype and the same layer.
            List<Component> comps = new List<Component>();

            foreach (Component component in Session.GetSession().Parts.Work.ComponentAssembly.RootComponent.GetChildren())
            {
                if (component.Prototype == CurrentComponent.Prototype && component.Layer == CurrentComponent.Layer)
                    comps.Add(component);
            }
            return comps;
        }
    }
}
