/*
 * Edits the global SystemConfig in a ConfigForm and, on OK, installs and saves it together with
 * the login config. A message box appears when the electrode management type differs from its
 * value before editing.
 */
using GalnoZo.CreateAssemblyTask;
using NXOpen;
using System.Windows.Forms;

namespace GalnoZo.Config
{
    public class ConfigMain
    {
        public static void Main()
        {
            ConfigForm f = new ConfigForm();
            // The form works on a clone, so Cancel leaves ConfigData.Config untouched.
            var cfg = ConfigData.Config.Clone() as SystemConfig;
            // Captured before editing so it can be compared with the saved config afterwards.
            var t =  cfg.ElectrodeManagementType;
            f.Config = cfg;
            f.RootConfig = f.Config;
            if (f.ShowDialog() == DialogResult.OK)
            {
                ConfigData.Config = (SystemConfig)f.Config;
                ConfigData.SaveConfig();
                ConfigData.SaveLoginConfig();
                if (t != ConfigData.Config.ElectrodeManagementType)
                    UI.GetUI().NXMessageBox.Show("Information",
                                                            NXMessageBox.DialogType.Information,
                                                            ConfigFormRes.The_configuration_has_been_modified);

            }
        }
    }
}
