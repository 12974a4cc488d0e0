/*
 * Collects the inputs and the exclusion lists for creating one new component part. The constructor
 * takes a snapshot from the display part: the lower-cased names of the root's direct children, the
 * names of all parts loaded in the session, and the names, without extension, of every file in the
 * display part's folder. CheckData later rejects a preview name found in the second list, or an
 * empty mould or part number. The snapshot is taken only once, in the constructor, so a part
 * created afterwards is excluded only by a fresh instance.
 */
using DormeTia;
using ValvaNia.Base;
using ValvaNia.Utils;
using System;
using System.Collections.Generic;
using System.IO;

namespace ValvaNia.ElectrodeAssembly
{
    public class CreateComponentData
    {
        /// <summary>
        /// 是否是电极
        /// </summary>
        public bool IsElectrode { get; set; }

        /// <summary>
        /// 所有需要排除的图档
        /// </summary>
        public List<string> ExcludComponents { get; set; }

        /// <summary>
        /// 打开所有需要排除的图档
        /// </summary>
        public List<string> ExcludNewPartsName { get; set; }


        public CreateComponentData()
        {
            ExcludComponents = new List<string>();
            ExcludNewPartsName = new List<string>();
            InitData();
        }

        public void InitData()
        {
            var workPart = NXOpen.Session.GetSession().Parts.Display;


            // Only the root's immediate children are read, not deeper levels. A display part with
            // no root component adds nothing to ExcludComponents.
            if (workPart.ComponentAssembly.RootComponent != null)
            {
                foreach (var com in workPart.ComponentAssembly.RootComponent.GetChildren())
                {
                    ExcludComponents.Add(com.DisplayName.ToLower());
                }
            }

            foreach (var part in NXOpen.Session.GetSession().Parts)
            {
                ExcludNewPartsName.Add(part.Name);
            }

            // 获取workpart目录下的所有对象
            FileInfo info = new FileInfo(NXOpen.Session.GetSession().Parts.Display.FullPath);
            foreach (var file in info.Directory.GetFiles())
            {
                // Strips the extension by text replacement, so "E01.prt" becomes "E01". That is
                // the form PreviewFileName is compared against in CheckData.
                ExcludNewPartsName.Add(file.Name.Replace(file.Extension, ""));
            }
        }

        public bool CheckData()
        {
            foreach (var data in ExcludNewPartsName)
            {
                // The comparison ignores case: a preview name "e01" is rejected if a part "E01" is
                // loaded or E01.prt sits in the folder.
                if (data.ToLower() == this.PreviewFileName.ToLower())
                {
                    NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Information, "Create Component " + this.PreviewFileName + "\r\n" + CreateComponentRes.File_exists);
                    return false;
                }
            }

            // The name check runs first, so a duplicate name is reported even when the numbers are
            // also empty. Only one message is shown per call.
            if (string.IsNullOrEmpty(MouldID) || string.IsNullOrEmpty(PartNumber))
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Information, CreateComponentRes.Mold_numbers_and_part_numbers_are_not_allowed_to_be_empty);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 选择对象类型
        /// </summary>
        public SelectObjectTypeEnum ObjectType { get; set; }

        /// <summary>
        /// 模号
        /// </summary>
        public string MouldID { get; set; }

        /// <summary>
        /// 件号
        /// </summary>
        public string PartNumber { get; set; }

        /// <summary>
        /// 零件数量
        /// </summary>
        public int PartQuantity { get; set; } = 1;

        /// <summary>
        /// 零件名称
        /// </summary>
        public string PartName { get; set; }


        /// <summary>
        /// 零件材料
        /// </summary>
        public string PartMaterial { get; set; }

        /// <summary>
        /// 设计者
        /// </summary>
        public string Designers { get; set; }

        /// <summary>
        /// 客户信息
        /// </summary>
        public string CustomerInformation { get; set; }

        /// <summary>
        /// 预览新建的文件名称
        /// </summary>
        public string PreviewFileName { get; set; }

        /// <summary>
        /// Starts as an empty array, so NewCompoent can loop over it without a null check when
        /// nothing was selected.
        /// </summary>
        public NXOpen.TaggedObject[] SelectObjects = new NXOpen.TaggedObject[0];




    }
}
