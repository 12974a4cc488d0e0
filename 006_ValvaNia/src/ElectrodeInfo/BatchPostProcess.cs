/*
 * Logs the start, switches NX to manufacturing with a CAM session, and opens the batch
 * post-processing form with the collected electrode list.
 */
using ValvaNia.CAM;
using ValvaNia.Utils;
using NXOpen;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeInfo
{
    public class BatchPostProcess
    {
        public static void Main()
        {
            ElectrodeProgramBugLogV2.Initialize("批量后处理入口");
            ElectrodeProgramBugLogV2.WriteStep("批量后处理：准备打开窗口");
            List<ElectrodeInfoData> electrodeInfoDatum = ElectrodeInfoEntrance.GetElectrodesPartCreated();
            NXOpenAPI.NoUI_ToUG_APP_MANUFACTURING();
            Session.GetSession().CreateCamSession();
            Part workPart = Session.GetSession().Parts.Work;

            BatchPostProcessForm form = new BatchPostProcessForm();
            // Only a work part that is not an electrode gets a "mill_planar" CAM setup and is
            // handed to the form; an electrode work part leaves that property unset.
            if (!PropertyTool.IsElectrode(workPart))
            {
                workPart.CreateCamSetup("mill_planar");
                form.MakeElectrodesPart = workPart;
            }
            form.TopLevel = true;
            form.Electrodes = electrodeInfoDatum;
            form.Show();
        }
    }
}
