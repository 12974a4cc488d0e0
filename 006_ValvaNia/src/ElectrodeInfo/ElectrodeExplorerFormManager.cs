/*
 * Restores the electrode explorer window's splitter position and panel state from saved customize
 * data, and writes them back. The base FormCustomizeDataManager loads and saves the stored record
 * for the key passed to the constructor.
 */
using ValvaNia.ElectrodeInfo;
using ValvaNia.Utils;
using System.Windows.Forms;

namespace ValvaNia.ElectrodeInfo
{
    public class ElectrodeExplorerFormManager : FormCustomizeDataManager<ElectrodeExplorerFormCustomizeData>
    {
        public ElectrodeExplorerFormManager(Form form, string customizeKey) : base(form, customizeKey)
        {
        }

        /// <summary>
        /// 读取电极导出设置数据到窗口
        /// </summary>
        /// <param name="form"></param>
        public void LoadElectrodeExplorerSettings(ElectrodeExplorerForm form)
        {
            // LoadFormSettings fills CustomizeData before it is read.
            LoadFormSettings();
            var data = CustomizeData;

            if (form.SplitContainer1 != null)
            {
                // Distances of 100 or less are ignored and the designer value is kept; for
                // example, a saved 0 or 80 is skipped, while 250 is applied.
                if (data.SplitContainer1Distance > 100)
                {
                    form.SplitContainer1.SplitterDistance = data.SplitContainer1Distance;
                }
                form.SplitContainer1.Panel2Collapsed = data.SplitContainer1Panel2Collapsed;
            }
        }

        /// <summary>
        /// 保存对话框的设置
        /// </summary>
        /// <param name="form"></param>
        public void SaveElectrodeExplorerSettings(ElectrodeExplorerForm form)
        {
            var data = CustomizeData;

            if (form.SplitContainer1 != null)
            {
                data.SplitContainer1Distance = form.SplitContainer1.SplitterDistance;
                data.SplitContainer1Panel2Collapsed = form.SplitContainer1.Panel2Collapsed;
            }

            // Saving happens only after the current splitter values have been copied into
            // CustomizeData.
            SaveFormSettings();
        }
    }
}
