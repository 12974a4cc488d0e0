/*
 * Applies one find-and-replace rename to a batch of NX parts and the electrodes inside them.
 * ElectrodeRenameData holds the Find and Replace strings and a list of RenamePartData, each
 * pairing one Part with its electrode entries. VerifyData rejects an empty Find, an empty Replace,
 * or a Find equal to Replace. ToRename then sends each part that has something to rename through
 * RenamePart. RenamePart renames electrodes according to the configured management mode, then
 * updates layer categories, drawing sheets and project attributes. In non-assemble mode it finally
 * saves and closes the part and moves its files on disk.
 */
using ValvaNia.ElectrodeInfo;
using ValvaNia.Utils;
using DormeTia;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Drawings;
using static NXOpen.Layer;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ValvaNia.ElectrodeBase;
using System.Runtime.Serialization.Json;
using ValvaNia.Config;

namespace ValvaNia.ElectrodeBatch
{
    /// <summary>
    /// One batch rename request; every substitution is a case-sensitive string.Replace of Find by
    /// Replace, so all occurrences in a name, attribute or path are changed.
    /// </summary>
    public class ElectrodeRenameData
    {
        /// <summary>
        /// 被查找内容
        /// </summary>
        public string Find
        {
            get;
            set;
        }
        /// <summary>
        /// 替换内容
        /// </summary>
        public string Replace
        {
            get;
            set;
        }
        /// <summary>
        /// 需要修改部件名字数据
        /// </summary>
        public List<RenamePartData> PartDatas
        {
            get;
            set;
        }

        /// <summary>
        /// Starts with an empty list so ToRename simply does nothing until parts are added.
        /// </summary>
        public ElectrodeRenameData()
        {
            PartDatas = new List<RenamePartData>();
        }
        /// <summary>
        /// 执行重命名部件信息
        /// </summary>
        public void ToRename()
        {
            foreach (var renamePartData in PartDatas)
            {
                // Example: a part with no NewName but two electrodes, one with NewName "E02", is
                // still processed, while a part with no names set at all is skipped, and its
                // layers, sheets and file stay untouched.
                var renameModule = !string.IsNullOrEmpty(renamePartData.NewName);
                var renameElectrode = renamePartData.Electrodes != null && renamePartData.Electrodes.Any(e => !string.IsNullOrEmpty(e.NewName));
                if (renameModule || renameElectrode)
                {
                    RenamePart(renamePartData);
                }
            }
        }
        /// <summary>
        /// 对部件进行重命名
        /// </summary>
        /// <param name="renamePartData"></param>
        private void RenamePart(RenamePartData renamePartData)
        {
            // The global management mode decides the path: edit bodies in this part (non-assemble)
            // or save electrode component parts under new file names (assemble).
            bool isAssembleMode = GalnoZo.Config.ConfigData.Config.ElectrodeManagementType == GalnoZo.Config.ElectrodeManagementTypeEnum.Assemble;

            if (!isAssembleMode)
            {
                foreach (var electrodeInfo in renamePartData.Electrodes)
                {
                    if (!string.IsNullOrEmpty(electrodeInfo.NewName))
                    {
                        // The new ID and mould ID are written to attr, not to
                        // electrodeInfo.Attribute, unlike the assemble branch below.
                        ElectrodeAttribute attr = new ElectrodeAttribute();
                        ReflectionTool.Clone(electrodeInfo.Attribute, ref attr);
                        // The electrode ID takes the user's new name outright, while the mould ID
                        // only gets the Find-to-Replace substitution.
                        attr.Electorde_ID = electrodeInfo.NewName;
                        if (!string.IsNullOrEmpty(attr.Mould_ID))
                        {
                            attr.Mould_ID = attr.Mould_ID.Replace(Find, Replace);
                        }
                        foreach (var body in electrodeInfo.Graphic.Bodys)
                        {
                            // The updated attributes go onto every body of the electrode; a body's
                            // name changes only when it contains Find.
                            PropertyTool.SetProperty(attr, body);
                            if (body.Name.Contains(Find))
                            {
                                body.SetName(body.Name.Replace(Find, Replace));
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (var electrodeInfo in renamePartData.Electrodes)
                {
                    if (!string.IsNullOrEmpty(electrodeInfo.NewName))
                    {
                        // In assemble mode the attribute object held by electrodeInfo is edited in
                        // place, so later SetProperty calls write these values.
                        electrodeInfo.Attribute.Electorde_ID = electrodeInfo.NewName;
                        if (!string.IsNullOrEmpty(electrodeInfo.Attribute.Mould_ID))
                        {
                            electrodeInfo.Attribute.Mould_ID = electrodeInfo.Attribute.Mould_ID.Replace(Find, Replace);
                        }
                        
                        // 组装模式下重命名子组件（Prototype是Part，需要另存为）
                        if (electrodeInfo.Graphic.Components?.Count > 0)
                        {
                            foreach (var comp in electrodeInfo.Graphic.Components)
                            {
                                // Only components whose prototype is a Part whose file exists on
                                // disk are renamed.
                                Part proto = comp.Prototype as Part;
                                if (proto != null)
                                {
                                    string oldPath = proto.FullPath;
                                    if (File.Exists(oldPath))
                                    {
                                        FileInfo fi = new FileInfo(oldPath);
                                        string directory = fi.DirectoryName;
                                        // The new file keeps the old folder and extension and
                                        // takes the electrode's NewName as its base name, e.g.
                                        // C:\job\E01.prt with NewName "E05" becomes
                                        // C:\job\E05.prt.
                                        string newFileName = electrodeInfo.NewName + fi.Extension;
                                        string newPath = Path.Combine(directory, newFileName);
                                        
                                        // An existing target is never overwritten: the user is
                                        // told, and this component keeps its old file and name.
                                        if (File.Exists(newPath))
                                        {
                                            UI.GetUI().NXMessageBox.Show(CreateElectrodeBaseRes.Prompt, NXMessageBox.DialogType.Information, 
                                                string.Format(CreateElectrodeBaseRes.FileAlreadyExists, newFileName));
                                            continue;
                                        }
                                        
                                        // The steps run in this order: save a copy under the new
                                        // path, write attributes to the prototype and save it
                                        // again, delete the old file, and only then rename the
                                        // component.
                                        proto.SaveAs(newPath).Dispose();
                                        
                                        PropertyTool.SetProperty(electrodeInfo.Attribute, proto);
                                        
                                        proto.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.False).Dispose();
                                        
                                        File.Delete(oldPath);
                                        
                                        comp.SetName(electrodeInfo.NewName);
                                    }
                                }
                            }
                            
                            // 保存顶层部件
                            Part topWork = Session.GetSession().Parts.Work;
                            if (topWork != null)
                            {
                                topWork.Save(BasePart.SaveComponents.True, BasePart.CloseAfterSave.False).Dispose();
                            }
                        }
                    }
                }
            }

            // Each category rename is tried on its own; a SetName failure shows the
            // duplicate-layer message and moves to the next category.
            foreach (Category layer in renamePartData.Part.LayerCategories)
            {
                try
                {
                    if (layer.Name.Contains(Find))
                    {
                        layer.SetName(layer.Name.Replace(Find, Replace));
                    }
                }
                catch (Exception)
                {
                    UI.GetUI().NXMessageBox.Show(CreateElectrodeBaseRes.RenameError, NXMessageBox.DialogType.Error, CreateElectrodeBaseRes.LayerNameDuplicate);
                    continue;
                }
            }

            #region 处理工程图属性
            // A sheet's name and the Electorde_ID stored on it are substituted independently; the
            // attribute is written back only when it actually changed.
            foreach (DrawingSheet sheet in renamePartData.Part.DrawingSheets)
            {
                if (sheet.Name.Contains(Find))
                {
                    sheet.SetName(sheet.Name.Replace(Find, Replace));
                }
                var sheetAttributes = PropertyTool.GetProperty<DrawingSheetAttribute>(sheet);
                if (!string.IsNullOrEmpty(sheetAttributes.Electorde_ID))
                {
                    if (sheetAttributes.Electorde_ID.Contains(Find))
                    {
                        sheetAttributes.Electorde_ID = sheetAttributes.Electorde_ID.Replace(Find, Replace);
                        PropertyTool.SetProperty(sheetAttributes, sheet);
                    }
                }
            }
            #endregion

            // 处理顶层部件属性
            DormeTia.ElectrodeProjectInformaion topAttr = PropertyTool.GetProperty<DormeTia.ElectrodeProjectInformaion>(renamePartData.Part);
            // The prefix and mold number are substituted only when present and containing Find,
            // but the attribute set is written back every time.
            if (!string.IsNullOrEmpty(topAttr.Electrode_Number_Prefix) && topAttr.Electrode_Number_Prefix.Contains(Find))
            {
                topAttr.Electrode_Number_Prefix = topAttr.Electrode_Number_Prefix.Replace(Find, Replace);
            }
            if (!string.IsNullOrEmpty(topAttr.Mold_Number) && topAttr.Mold_Number.Contains(Find))
            {
                topAttr.Mold_Number = topAttr.Mold_Number.Replace(Find, Replace);
            }
            PropertyTool.SetProperty(topAttr, renamePartData.Part);
            if (!isAssembleMode)
            {
                // The path is captured before Save closes the part, because the file is moved
                // afterwards using this path.
                string fullName = renamePartData.Part.FullPath;
                renamePartData.Part.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.True);
                ChangeFileName(fullName);
                // Electrodes with their own part file (PartCreated set) and a new name are then
                // opened and renamed one by one.
                foreach (var electrodeInfo in renamePartData.Electrodes)
                {
                    if (electrodeInfo.PartCreated != DateTime.MinValue && !string.IsNullOrEmpty(electrodeInfo.NewName))
                    {
                        RenameElectrodePart(electrodeInfo);
                    }
                }
            }
        }

        /// <summary>
        /// 重命名单个电极部件
        /// </summary>
        /// <param name="electrodeInfo"></param>
        private void RenameElectrodePart(ElectrodeInfoData electrodeInfo)
        {
            // Opens the electrode's file as the displayed part and substitutes Find in its ID and
            // mould ID, rather than setting the ID to NewName as RenamePart does. It writes the
            // attributes to every body, saves and closes the part, then moves the file; nothing
            // happens if the file is missing.
            PartLoadStatus partLoadStatus;
            if (electrodeInfo.PartCreated != DateTime.MinValue && File.Exists(electrodeInfo.ElectrodePartFilePath))
            {
                var partItem = Session.GetSession().Parts.OpenDisplay(electrodeInfo.ElectrodePartFilePath, out partLoadStatus);
                ElectrodeAttribute attr = PropertyTool.GetProperty<ElectrodeAttribute>(partItem);
                if (!string.IsNullOrEmpty(attr.Electorde_ID) && attr.Electorde_ID.Contains(Find))
                {
                    attr.Electorde_ID = attr.Electorde_ID.Replace(Find, Replace);
                }
                if(!string.IsNullOrEmpty(attr.Mould_ID) && attr.Mould_ID.Contains(Find))
                {
                    attr.Mould_ID = attr.Mould_ID.Replace(Find, Replace);
                }
                foreach (Body body in partItem.Bodies)
                {
                    PropertyTool.SetProperty(attr, body);
                    if (body.Name.Contains(Find))
                    {
                        string name = body.Name.Replace(Find, Replace);
                        body.SetName(name);
                    }
                }
                string fullName = partItem.FullPath;
                partItem.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.True);
                ChangeFileName(fullName);
            }
        }

        /// <summary>
        /// 更改文件名称
        /// </summary>
        /// <param name="oldFileName"></param>
        private bool ChangeFileName(string oldFileName)
        {
            // Substitutes Find in the whole path, folders included, e.g. D:\M100\M100-E01.prt with
            // Find "M100" and Replace "M200" becomes D:\M200\M200-E01.prt, creating D:\M200 if
            // needed. It returns true after the move and false when the path lacks Find or any
            // step throws.
            if (oldFileName.Contains(Find))
            {
                try
                {
                    string newFileName = oldFileName.Replace(Find, Replace);
                    FileInfo directoryFile = new FileInfo(newFileName);
                    if (!Directory.Exists(directoryFile.DirectoryName))
                    {
                        Directory.CreateDirectory(directoryFile.DirectoryName);
                    }
                    // A file already at the target path is deleted first, since File.Move fails
                    // when the destination exists.
                    if (File.Exists(newFileName))
                    {
                        File.Delete(newFileName);
                    }
                    File.Move(oldFileName, newFileName);
                    return true;
                }
                catch (Exception ex)
                {
                    // The error and stack trace are shown to the user, and the method then returns
                    // false.
                    UI.GetUI().NXMessageBox.Show("Rename Part", NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
                }
            }
            return false;
        }

        /// <summary>
        /// 验证重命名数据是否正确
        /// </summary>
        /// <returns></returns>
        public bool VerifyData()
        {
            // An empty Find or Replace shows a prompt; identical strings are rejected without a
            // message.
            if (string.IsNullOrEmpty(Find))
            {
                UI.GetUI().NXMessageBox.Show("Prompt", NXMessageBox.DialogType.Error, BatchRes.Please_enter_search);
                return false;
            }
            else if (string.IsNullOrEmpty(Replace))
            {
                UI.GetUI().NXMessageBox.Show("Prompt", NXMessageBox.DialogType.Error, BatchRes.Please_enter_replaced);
                return false;
            }
            else if (Find == Replace)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// One part chosen for renaming together with the electrodes found in it.
    /// </summary>
    public class RenamePartData
    {
        public RenamePartData(Part part)
        {
            Part = part;
            Electrodes = new List<ElectrodeInfoData>();
        }
        public Part Part
        {
            get;
            set;
        }
        /// <summary>
        /// Gives an empty string instead of failing when no part is attached.
        /// </summary>
        public string Name
        {
            get
            {
                if (Part != null)
                {
                    return Part.Name;
                }
                return string.Empty;
            }
        }
        public string NewName
        {
            get;
            set;
        }
        /// <summary>
        /// Display marker: "※" when a part is attached, empty otherwise.
        /// </summary>
        public string PartExist
        {
            get
            {
                if (Part == null)
                {
                    return "";
                }
                else
                {
                    return "※";
                }
            }
        }
        /// <summary>
        /// 电极信息
        /// </summary>
        public List<ElectrodeInfoData> Electrodes
        {
            get;
            set;
        }
    }
}
