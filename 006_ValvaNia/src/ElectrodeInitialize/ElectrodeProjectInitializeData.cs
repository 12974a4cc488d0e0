/*
 * Holds the project information edited in the initialisation dialog and validates it before
 * initialisation runs. In assembly mode, CheckData also has side effects. It fills
 * ParentPartComponentFileName, the path ToInitialize later saves the new parent part to, and it
 * may switch the work part.
 */
using GalnoZo.Config;
using DormeTia;
using ValvaNia.ElectrodeInitialize;
using ValvaNia.Utils;
using NXOpen;
using System.IO;

namespace ValvaNia.ElectrodeInitialize
{
    /// <summary>
    /// 初始化
    /// </summary>
    public class ElectrodeProjectInitializeData
    {
        DormeTia.ElectrodeProjectInformaion _ProjectInformaion;

        /// <summary>
        /// 装配信息
        /// </summary>
        public DormeTia.ElectrodeProjectInformaion ProjectInformaion
        {
            get { return _ProjectInformaion; }
            set { _ProjectInformaion = value; }
        }

        string _ParentPartComponentFileName;

        /// <summary>
        /// 父部件名称
        /// </summary>
        public string ParentPartComponentFileName
        {
            get { return _ParentPartComponentFileName; }
            set { _ParentPartComponentFileName = value; }
        }

        /// <summary>
        /// 检查数据
        /// </summary>
        /// <returns></returns>
        public bool CheckData()
        {
            if (GalnoZo.Config.ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.Assemble)//装配电极
            {
                Part wpart = Session.GetSession().Parts.Display;
                // The parent part file goes next to the display part. For example, a display part
                // in folder F with Component_Name TOP gives F/TOP.prt.
                FileInfo fileInfo = new FileInfo(wpart.FullPath);

                ParentPartComponentFileName = Path.Combine(fileInfo.DirectoryName, ProjectInformaion.Component_Name + ".prt");

                Part componentPart = ValvaNia.Utils.PubTools.GetPart(ProjectInformaion.Component_Name);
                // If a part with that name is already loaded, it becomes the work part and the
                // check continues. If it is not loaded but its file already exists, the check
                // fails with a warning before any file is written.
                if (componentPart != null)
                {
                    ValvaNia.Utils.PubTools.SetWorkPart(componentPart);
                }
                else if (File.Exists(ParentPartComponentFileName))
                {
                    NXOpen.UI.GetUI().NXMessageBox.Show(ValvaNia.Utils.ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ValvaNia.ElectrodeInfo.ElectrodeExplorerRes.The_file_already_exists_Please_delete_the_file_and_try_again);
                    return false;
                }
            }
            // Missing fields fail without a message, and Main then reshows the dialog.
            if (string.IsNullOrEmpty(ProjectInformaion.Mold_Number) || string.IsNullOrEmpty(ProjectInformaion.Electrode_Number_Prefix))
            {
                return false;
            }
            if (GalnoZo.Config.ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.Assemble && string.IsNullOrEmpty(ProjectInformaion.Component_Name))
            {
                return false;
            }
            // The electrode prefix must begin with the mold number: with mold M01, prefix M01-E
            // passes and E-M01 fails. The comparison is case-sensitive and culture-sensitive.
            if (!ProjectInformaion.Electrode_Number_Prefix.StartsWith(ProjectInformaion.Mold_Number))
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ValvaNia.Utils.ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ValvaNia.ElectrodeInputOut.ElectrodeProjectInitializeRes.The_prefix_of_the_electrode_number_must_contain_the_mold_number);
                return false;
            }
            return true;
        }
    }
}
