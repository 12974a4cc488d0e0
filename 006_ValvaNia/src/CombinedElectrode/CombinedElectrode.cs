using NXOpen;
using NXOpen.UF;
using ValvaNia.Utils;

namespace ValvaNia.CombinedElectrode
{
    /// <summary>
    /// 组合电极 (menu action Mt_Combined_Electrode): the electrodes picked are combined into the
    /// first one picked. Their bodies are united with its body, which keeps its electrode
    /// attributes.
    /// </summary>
    public class CombinedElectrode
    {
        public static void Main()
        {
            string title = PelvaLio.Language.ResourceManager.GetString("Mt_Combined_Electrode");
            Tag[] electrodes = SelectObjtctTools.SelectObjects(ToolsRes.Please_select_electrodes, title, false,
                SelectObjtctTools.ExcludeNonSelectEnum.NonElectrode, SelectObjtctTools.SelectTypeEnum.Body);
            if (electrodes == null || electrodes.Length < 2)
            {
                return;
            }
            UFSession ufs = UFSession.GetUFSession();
            for (int i = 1; i < electrodes.Length; i++)
            {
                ufs.Modl.UniteBodies(electrodes[0], electrodes[i]);
            }
        }
    }
}
