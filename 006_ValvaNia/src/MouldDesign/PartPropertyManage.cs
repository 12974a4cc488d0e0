using System;
using NXOpen;

namespace ValvaNia.MouldDesign
{
    /// <summary>
    /// 零件属性入口: shows the part-property dialog for the work part and its components.
    /// </summary>
    public static class PartPropertyManage
    {
        public static void Main()
        {
            Part workPart = Session.GetSession().Parts.Work;
            if (workPart == null)
            {
                UI.GetUI().NXMessageBox.Show(PartPropertyRes.Part_Property, NXMessageBox.DialogType.Information, PartPropertyRes.Please_Select_A_Part);
                return;
            }
            // Any error is shown in an NX message box instead of leaving the menu action.
            try
            {
                PartPropertyDialog dialog = new PartPropertyDialog { Data = new PartPropertyData(workPart) };
                try
                {
                    dialog.Show();
                }
                finally
                {
                    // The dialog is disposed even when Show throws.
                    dialog.Dispose();
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(PartPropertyRes.Part_Property, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
    }
}
