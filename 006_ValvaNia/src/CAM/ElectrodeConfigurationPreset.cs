using GalnoZo.CAM;
using NXOpen;
using System.Linq;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 配置预设 (menu action Mt_ConfigurationPreset): edits the CAM settings' configuration preset
    /// (CamConfig.ConfigPreset, the operations of each step) against the manufacturing scheme it
    /// was made from (ConfigPreset.SchemeGuid), or the first scheme when that one is gone.
    /// </summary>
    public static class ElectrodeConfigurationPreset
    {
        public static void Main()
        {
            CamConfig config = CamConfigData.Config;
            ManufacturingScheme scheme = config.ManufacturingSchemes.FirstOrDefault(s => s.Guid == config.ConfigPreset.SchemeGuid)
                ?? config.ManufacturingSchemes.FirstOrDefault();
            if (scheme == null)
            {
                UI.GetUI().NXMessageBox.Show(PelvaLio.Language.ResourceManager.GetString("Mt_ConfigurationPreset"), NXMessageBox.DialogType.Warning, "No manufacturing scheme is configured.");
                return;
            }
            ElectrodeConfigDetailDialog.ShowDetail(scheme);
        }
    }
}
