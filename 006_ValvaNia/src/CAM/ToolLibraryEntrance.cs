/*
 * Runs the tool library dialog in a loop until the user finishes. OK ends the loop. A Cancel whose
 * result carries the ColumnSetting flag opens the column settings of the tools tree and shows the
 * dialog again, while any other Cancel ends the loop. Any exception is shown in a message box.
 */
using ValvaNia.CAM;
using ValvaNia.Entity;
using NXOpen;
using System;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 刀具库入口点
    /// </summary>
    public class ToolLibraryEntrance
    {
        public static void Main()
        {
            ToolLibraryDialog dialog = new ToolLibraryDialog();
            try
            {
                for (; ; )
                {
                    Selection.Response response = dialog.Show(null);
                    if (response == Selection.Response.Ok)
                    {
                        break;
                    }
                    else if (response == Selection.Response.Cancel && dialog.DialogResult.HasFlag(DialogResultEnum.ColumnSetting))
                    {
                        dialog.treeManagerTools?.ToSetting();
                        continue;
                    }
                    else if (response == Selection.Response.Cancel && dialog.DialogResult != DialogResultEnum.ColumnSetting)
                    {
                        break;
                    }
                    else
                    {
                        // Any other response shows the dialog again.
                        continue;
                    }
                }
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
    }
}
