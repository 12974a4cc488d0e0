/*
 * Loads and saves the electrode explorer form's splitter position and second-panel collapse state
 * through the generic form-settings manager, keyed by customizeKey.
 */
using System.Windows.Forms;
using ValvaNia.Utils;

namespace ValvaNia.ElectrodeInfo
{
    public class ElectrodeExplorerFormManager : FormCustomizeDataManager<ElectrodeExplorerFormCustomizeData>
    {
        public ElectrodeExplorerFormManager(Form form, string customizeKey)
            : base(form, customizeKey)
        {
        }

        /// <summary>
        /// Loads the base settings first, then applies the splitter distance only when it is above
        /// 100 (a stored 80 leaves the current distance) and always applies the collapse flag.
        /// </summary>
        public void LoadElectrodeExplorerSettings(ElectrodeExplorerForm form)
        {
            this.LoadFormSettings();
            var customizeData = this.CustomizeData;
            if (form.SplitContainer1 != null)
            {
                if (customizeData.SplitContainer1Distance > 100)
                {
                    form.SplitContainer1.SplitterDistance = customizeData.SplitContainer1Distance;
                }

                form.SplitContainer1.Panel2Collapsed = customizeData.SplitContainer1Panel2Collapsed;
            }
        }

        /// <summary>
        /// Copies the current splitter state into CustomizeData before SaveFormSettings persists
        /// it; without SplitContainer1, the values already in CustomizeData are saved unchanged.
        /// </summary>
        public void SaveElectrodeExplorerSettings(ElectrodeExplorerForm form)
        {
            var customizeData = this.CustomizeData;

            if (form.SplitContainer1 != null)
            {
                customizeData.SplitContainer1Distance = form.SplitContainer1.SplitterDistance;
                customizeData.SplitContainer1Panel2Collapsed = form.SplitContainer1.Panel2Collapsed;
            }

            this.SaveFormSettings();
        }
    }
}
