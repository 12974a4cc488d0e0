/*
 * Collects the electrodes whose parts have been created, drops those whose middle type is mold,
 * and opens the batch point-check form on the rest, handing over the work part when it is not
 * itself an electrode.
 */
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.ElectrodeInfo
{
    public class BatchCheckPoint
    {
        /// <summary>
        /// 批量点位检查器
        /// </summary>
        public static void Main()
        {
            List<ElectrodeInfoData> electrodesPartCreated = ElectrodeInfoEntrance.GetElectrodesPartCreated();
            // ToList copies the mold entries, so removing them from the original list below does
            // not change the collection being looped over.
            List<ElectrodeInfoData> moldEntries = electrodesPartCreated.Where((ElectrodeInfoData e) => e.Attribute.MiddleType == DormeTia.MiddleTypeEnum.mold).ToList();
            foreach (var electrode in moldEntries)
            {
                electrodesPartCreated.Remove(electrode);
            }

            BatchCheckPointForm batchCheckPointForm = new BatchCheckPointForm();
            if (!ValvaNia.Utils.PropertyTool.IsElectrode(NXOpen.Session.GetSession().Parts.Work)) batchCheckPointForm.MakeElectrodesPart = NXOpen.Session.GetSession().Parts.Work;

            batchCheckPointForm.TopLevel = true;
            batchCheckPointForm.Electrodes = electrodesPartCreated;
            // Show is non-modal, so Main returns while the form stays open.
            batchCheckPointForm.Show();
        }
    }
}
