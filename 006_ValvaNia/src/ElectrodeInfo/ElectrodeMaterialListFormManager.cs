/*
 * Loads and saves the electrode material list form's layout settings through the generic base
 * manager. The settings are typed as ElectrodeMaterialListFormCustomizeData, and the form and key
 * come from the constructor.
 */
using ValvaNia.Utils;
using System.Windows.Forms;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// 电极信息表窗体界面管理器
    /// </summary>
    public class ElectrodeMaterialListFormManager : FormCustomizeDataManager<ElectrodeMaterialListFormCustomizeData>
    {
        /// <summary>
        /// 窗体界面管理器构造方法
        /// </summary>
        public ElectrodeMaterialListFormManager(Form form, string customizeKey)
            : base(form, customizeKey)
        {
        }

        /// <summary>
        /// 加载窗体界面设置
        /// </summary>
        public void LoadElectrodeMaterialListSettings(ElectrodeMaterialListForm form)
        {
            // Hands the work to the base class, which received the form and key when this manager
            // was built.
            LoadFormSettings();
        }

        /// <summary>
        /// 保存窗体界面设置
        /// </summary>
        public void SaveElectrodeMaterialListSettings(ElectrodeMaterialListForm form)
        {
            // Hands saving to the base class in the same way.
            SaveFormSettings();
        }
    }
}
