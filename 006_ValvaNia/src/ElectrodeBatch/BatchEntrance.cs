/*
 * Three static entry points each show a modal dialog in a loop until the user confirms or leaves.
 * The mirror command ends on Ok, or on Cancel when the dialog's result lacks the ColumnSetting
 * flag. The two rename commands show the dialog again after Ok until the dialog's data passes
 * VerifyData. Only then do they call ToRename, and any exception it throws is shown in an NX error
 * box instead of being passed on.
 */
using PelvaLio;
using GalnoZo;
using GalnoZo.Utils;
using DormeTia;
using ValvaNia.Entity;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;
using System.IO.Compression;

namespace ValvaNia.ElectrodeBatch
{
    public class BatchEntrance
    {

        public static void MirrorElectrodeMain()
        {
            MirrorElectrodeDialog dialog = new MirrorElectrodeDialog();
            // Any response other than Ok or Cancel falls through, so the dialog is shown again.
            while (true)
            {
                NXOpen.Selection.Response response = dialog.Show();
                if (response == NXOpen.Selection.Response.Ok)
                {
                    break;
                }
                else if (response == NXOpen.Selection.Response.Cancel)
                {
                    // A Cancel that carries the ColumnSetting flag opens the tree's settings and
                    // then shows the dialog again, so the user returns to it afterwards.
                    if ((dialog.DialogResult & DialogResultEnum.ColumnSetting) == DialogResultEnum.ColumnSetting)
                    {
                        dialog.TreeManager?.ToSetting();
                    }
                    else if (dialog.DialogResult != DialogResultEnum.ColumnSetting)
                    {
                        // Reached only when the flag is clear, so a plain Cancel ends the command.
                        break;
                    }
                }
            }
        }

        public static void BatchModifyElectrodeNumberMain()
        {
            var dialog = new BatchModifyElectrodeNumberDialog()
            {
                Data = new BatchModifyElectrodeNumberData(),
            };
            bool result = false;
            while (true)
            {
                if (dialog.Show() == NXOpen.Selection.Response.Ok)
                {
                    // If nothing is queued for change, VerifyData is false and the dialog reopens,
                    // so Ok alone cannot finish the command.
                    if (dialog.Data.VerifyData())
                    {
                        result = true;
                        break;
                    }
                }
                else
                {
                    // Any non-Ok response leaves result false, and nothing is renamed.
                    break;
                }
            }

            if (result)
            {
                try
                {
                    dialog.Data.ToRename();
                }
                catch (Exception e)
                {
                    UI.GetUI().NXMessageBox.Show("Go To Rename", NXMessageBox.DialogType.Error, e.ToString());
                }
            }
        }

        public static void ElectrodeRenameMain()
        {
            ElectrodeRenameDialog dialog = new ElectrodeRenameDialog();
            dialog.Data = new ElectrodeRenameData();
            // Only one part entry is added, built from the displayed part with the electrodes that
            // ElectrodeInfoEntrance reports.
            RenamePartData data = new RenamePartData(NXOpen.Session.GetSession().Parts.Display);
            data.Electrodes = ElectrodeInfoEntrance.GetElectrodeGraphicDatas();
            dialog.Data.PartDatas.Add(data);
            bool result = false;
            while (true)
            {
                if (dialog.Show() == NXOpen.Selection.Response.Ok)
                {
                    if (dialog.Data.VerifyData())
                    {
                        result = true;
                        break;
                    }
                }
                else
                {
                    break;
                }
            }

            if (result)
            {
                try
                {
                    dialog.Data.ToRename();
                }
                catch (Exception e)
                {
                    UI.GetUI().NXMessageBox.Show("Go To Rename", NXMessageBox.DialogType.Error, e.ToString());
                }
            }
        }
    }
}
