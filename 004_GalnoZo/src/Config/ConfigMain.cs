/*
 * Shows the configuration dialog on a cloned SystemConfig and, only when the user confirms with
 * OK, makes the edited object the live ConfigData.Config and saves both the configuration and the
 * login configuration. The electrode management type is read before editing, so a change to it can
 * be reported to the user once saving is done. After Cancel, ConfigData.Config is never replaced.
 */
using System.Windows.Forms;

using DormeTia;
using NXOpen;

namespace GalnoZo.Config
{
    /// <summary>
    /// 部件配置主类
    /// </summary>
    public class ConfigMain
    {
        /// <summary>
        /// 部件配置主程序
        /// </summary>
        public static void Main()
        { 
            ConfigForm mainForm = new ConfigForm();
            //深拷贝一份
            SystemConfig configCopy = ConfigData.Config.Clone() as SystemConfig;
            //提取空间管理类型
            ElectrodeManagementTypeEnum previousElectrodeManagementType = configCopy.ElectrodeManagementType;
            mainForm.Config = configCopy;
            //设置根配置类，目前只有用户全局配置有用不到
            mainForm.RootConfig = mainForm.Config;
            //对话框展示出来
            if (mainForm.ShowDialog() == DialogResult.OK)
            {
                // The live config is replaced before both saves, so SaveConfig, SaveLoginConfig
                // and the comparison below all see the edited values.
                ConfigData.Config = (SystemConfig)mainForm.Config;
                //保存配置
                ConfigData.SaveConfig();
                ConfigData.SaveLoginConfig();
                //判断空间管理类型是否发生变化
                if (previousElectrodeManagementType != ConfigData.Config.ElectrodeManagementType)
                {
                    //参数发生变化时，给出提示信息
                    UI.GetUI().NXMessageBox.Show("Information", NXMessageBox.DialogType.Information, ConfigFormRes.The_configuration_has_been_modified);
                }
            }
        }
    }
}
