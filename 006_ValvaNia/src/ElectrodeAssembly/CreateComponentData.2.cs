/*
 * Holds the dialog's input for one split and checks it before use. The constructor fills two
 * exclusion lists from the current session. One holds the lower-cased display names of the display
 * part's direct children. The other holds the names of all loaded parts plus the file names,
 * without extension, in the display part's folder. CheckData rejects a PreviewFileName found in
 * the second list and then requires both MouldID and PartNumber, warning on the first failure.
 */
using System;
using System.Collections.Generic;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.BlockStyler;

using System.IO;

namespace ValvaNia.ElectrodeAssembly
{
    /// <summary>
    /// 拆件输入数据
    /// </summary>
    public class CreateComponentData
    {
        /// <summary>
        /// 判断是否是电极拆件
        /// </summary>
        public bool IsElectrode { get; set; } = false;
        /// <summary>
        /// 获取组件数据
        /// </summary>
        public TaggedObject[] SelectObjects = new TaggedObject[] { };
        /// <summary>
        /// 需要排除的部件名称
        /// </summary>
        public List<string> ExcludComponents { get; set; } = new List<string>();
        /// <summary>
        /// Names keep their original case and may repeat; CheckData lower-cases both sides when
        /// comparing.
        /// </summary>
        public List<string> ExcludNewPartsName { get; set; } = new List<string>();
        public CreateComponentData()
        {
            InitData();
        }

        public void InitData()
        {
            var displayPart = Session.GetSession().Parts.Display;
            #region get all exclude part name
            // With no root component, no child names are collected and only the part-name list is
            // filled.
            if (displayPart.ComponentAssembly.RootComponent != null)
            {
                Component[] children = displayPart.ComponentAssembly.RootComponent.GetChildren();

                foreach (var child in children)
                {
                    ExcludComponents.Add(child.DisplayName.ToLower());
                }
            }
            #endregion
            #region 获取排除的新部件名称
            foreach (Part loadedPart in Session.GetSession().Parts)
            {
                ExcludNewPartsName.Add(loadedPart.Name);
            }

            FileInfo file = new FileInfo(Session.GetSession().Parts.Display.FullPath);
            foreach (FileInfo fileinfo in file.Directory.GetFiles())
            {
                // Example: E1.prt adds E1, so the check also blocks names of files on disk that
                // are not loaded.
                ExcludNewPartsName.Add(fileinfo.Name.Replace(fileinfo.Extension, ""));
            }
            #endregion
        }


        /// <summary>
        /// 限制条件操作
        /// </summary>
        /// <returns></returns>
        public bool CheckData()
        {
            foreach (var item in ExcludNewPartsName)
            {
                // Case-insensitive match, so an existing e1 blocks a preview name of E1.
                if (item.ToLower() == this.PreviewFileName.ToLower())
                {
                    UI.GetUI().NXMessageBox.Show(ValvaNia.Utils.ToolsRes.Prompt, NXMessageBox.DialogType.Warning
                        , "Create Component " + this.PreviewFileName +"\r\n"
                         + CreateComponentRes.File_exists);
                    return false;
                }
            }
            // Only these two fields are required; name, material, designer and customer may stay
            // empty.
            if (string.IsNullOrEmpty(this.MouldID)
                || string.IsNullOrEmpty(this.PartNumber))
            {
                UI.GetUI().NXMessageBox.Show(ValvaNia.Utils.ToolsRes.Prompt, NXMessageBox.DialogType.Warning
                       , CreateComponentRes.Mold_numbers_and_part_numbers_are_not_allowed_to_be_empty);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 设置拆件类型
        /// </summary>
        public SelectObjectTypeEnum ObjectType { get; set; }
        /// <summary>
        /// 获取或设置 模具编号
        /// </summary>
        public string MouldID { get; set; }


        /// <summary>
        /// 获取或设置 零件编号
        /// </summary>
        public string PartNumber { get; set; }

        /// <summary>
        /// 获取或设置 零件名称
        /// </summary>
        public string PartName { get; set; }
        /// <summary>
        /// 获取或设置 零件材料
        /// </summary>
        public string PartMaterial { get; set; }
        /// <summary>
        /// 获取或设置 设计人员
        /// </summary>
        public string Designers { get; set; }
        /// <summary>
        /// 获取或设置 零件数
        /// </summary>
        public int PartQuantity { get; set; } = 1;
        /// <summary>
        /// 获取或设置 客户资讯
        /// </summary>
        public string CustomerInformation { get; set; }

        /// <summary>
        /// Used as the new part and instance name and as the base of the saved file name.
        /// </summary>
        public string PreviewFileName { get; set; }
    }
}
