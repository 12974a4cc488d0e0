/*
 * Entry points that open the electrode information windows. Both Main overloads build the edit
 * dialog and give it a fresh data object. They fill its electrode list either from
 * ElectrodeInfoEntrance.GetElectrodeGraphicDatas or from the caller's list. They show the dialog
 * and then restore the part state kept in that data object. ElectrodeList instead opens the list
 * form with the collected electrodes.
 */
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using NXOpen.Utilities;
using NXOpenUI;
using System.Windows.Forms;
using System.Collections.Generic;
using static NXOpen.Selection;
using DormeTia;

namespace ValvaNia.ElectrodeInfo
{
    public class EditElectrodeInformation
    {
        public static void Main()
        {
            EditElectrodeInformationDialog dialog = new EditElectrodeInformationDialog();
            dialog.Data = new EditElectrodeInformationData();
            dialog.Data.Electrodes = ElectrodeInfoEntrance.GetElectrodeGraphicDatas();
            dialog.Show();
            // Runs only after Show returns and puts the part back to the state held in
            // OriginalPartState.
            dialog.Data.OriginalPartState.ToOrigianlState();
        }

        public static void Main(List<ElectrodeInfoData> electrodeInfoDatas)
        {
            EditElectrodeInformationDialog dialog = new EditElectrodeInformationDialog();
            dialog.Data = new EditElectrodeInformationData();
            dialog.Data.Electrodes = electrodeInfoDatas;
            dialog.Show();
            dialog.Data.OriginalPartState.ToOrigianlState();
        }

        public static void ElectrodeList()
        {
            ElectrodeListFrm frm = new ElectrodeListFrm();
            List<ElectrodeInfoData> electrodeInfoDatas = ElectrodeInfoEntrance.GetElectrodeGraphicDatas();
            frm.Data = new ElectrodeListData(electrodeInfoDatas);
            // Attaches the WinForms form to the NX window before it is shown.
            FormUtilities.ReparentForm(frm);
            frm.Show();
        }
    }
}
