/*
 * Collects the electrodes whose parts have been created and drops those of third-party middle
 * type. It then opens the batch check-point form as a top-level window on that list, giving it the
 * work part only when that part is not itself an electrode.
 */
using System.Linq;
using System.Windows.Forms;
using DormeTia;
using ValvaNia.Utils;
using NXOpen;

namespace ValvaNia.ElectrodeInfo
{
    public class BatchCheckPoint
    {
        public static void Main()
        {
            var allElectrodes = ElectrodeInfoEntrance.GetElectrodesPartCreated();
            // The matches are copied to a separate list first, so the source list is not modified
            // while it is being enumerated.
            var thirdPartElectrodes = allElectrodes.Where(e => e.Attribute.MiddleType == MiddleTypeEnum.ThirdParty).ToList();
            foreach (var item in thirdPartElectrodes)
            {
                allElectrodes.Remove(item);
            }
            var work = Session.GetSession().Parts.Work;
            var formCheckPoint = new BatchCheckPointForm();
            if (!PropertyTool.IsElectrode(work))
                formCheckPoint.MakeElectrodesPart = work;
            formCheckPoint.TopLevel = true;
            formCheckPoint.Electrodes = allElectrodes;
            formCheckPoint.Show();
        }
    }
}
