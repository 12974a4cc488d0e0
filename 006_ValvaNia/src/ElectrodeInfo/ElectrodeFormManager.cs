/*
 * Connects the electrode material list form to the shared form-customization base, which loads and
 * saves the settings under the given key.
 */
using ValvaNia.Utils;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace ValvaNia.ElectrodeInfo
{
    public class ElectrodeMaterialListFormManager : FormCustomizeDataManager<ElectrodeMaterialListFormCustomizeData>
    {
        public ElectrodeMaterialListFormManager(Form form, string customizeKey) : base(form, customizeKey)
        {

        }
        /// <summary>
        /// Delegates to the base class, which loads the stored settings.
        /// </summary>
        public void LoadElectrodeMaterialListSettings(ElectrodeMaterialListForm form)
        {
             LoadFormSettings();
        }

        public void SaveElectrodeMaterialListSettings(ElectrodeMaterialListForm form)
        {
             SaveFormSettings();
        }


    }


    /// <summary>
    /// Adds no members of its own; all stored settings come from BaseFormCustomizeData.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ElectrodeMaterialListFormCustomizeData))]
    public class ElectrodeMaterialListFormCustomizeData : BaseFormCustomizeData
    {
    }

}
