/*
 * Provides entry points that fill an electrode dialog or explorer form with electrode data and
 * show it. Each Main builds a fresh EditElectrodeInformationData, attaches the electrodes, shows
 * the dialog and then calls ToOrigianlState on the data's OriginalPartState.
 */
using System.Collections.Generic;

namespace ValvaNia.ElectrodeInfo
{
    public class EditElectrodeInformation
    {
        /// <summary>
        ///实例化调用 完成回滚一次刷新属性集合，保持属性表的性能
        /// </summary>
        public static void Main()
        {
            EditElectrodeInformationDialog dialog = new EditElectrodeInformationDialog();
            dialog.Data = new EditElectrodeInformationData();
            // With no argument, the electrodes come from
            // ElectrodeInfoEntrance.GetElectrodeGraphicDatas. The overload below takes the list
            // from the caller instead.
            dialog.Data.Electrodes = ElectrodeInfoEntrance.GetElectrodeGraphicDatas();
            dialog.Show();          
            dialog.Data.OriginalPartState.ToOrigianlState();
        }

        public static void Main(List<ElectrodeInfoData> electrodeInfoDatas )
        {
            EditElectrodeInformationDialog dialog = new EditElectrodeInformationDialog();
            dialog.Data = new EditElectrodeInformationData();
            dialog.Data.Electrodes = electrodeInfoDatas;
            dialog.Show();
            dialog.Data.OriginalPartState.ToOrigianlState();
        }

        public static void ElectrodeList() 
        {
            ElectrodeExplorerForm electrodeListFrm = new ElectrodeExplorerForm();
            List < ElectrodeInfoData > electrodeInfoDatas = ElectrodeInfoEntrance.GetElectrodeGraphicDatas();
            // Data is not assigned here, so the explorer form supplies it. Electrodes must be set
            // before InitData runs, because InitData works from that list.
            electrodeListFrm.Data.Electrodes = electrodeInfoDatas;
            electrodeListFrm.Data.InitData();
            NXOpenUI.FormUtilities.ReparentForm( electrodeListFrm );
            electrodeListFrm.Show();
        }
    }
}
