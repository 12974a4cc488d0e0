/*
 * Lets the user pick faces and removes every user attribute of any type from each one. It first
 * checks for an open work part and application module code 40.
 */
using ValvaNia.Properties;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;

namespace ValvaNia.ElectrodeTools
{
    public static class DeleteFaceAttributes
    {
        public static void Main()
        {
            if (Session.GetSession().Parts.Work == null)
            {
                UI.GetUI().NXMessageBox.Show(RemoveParamsRes.Notice, NXMessageBox.DialogType.Information, RemoveParamsRes.Please_open_a_PartFile);
                return;
            }

            var ufSession = UFSession.GetUFSession();
            ufSession.UF.AskApplicationModule(out int i);
            if (i != 40)
            {
                UI.GetUI().NXMessageBox.Show(RemoveParamsRes.Notice, NXMessageBox.DialogType.Information, RemoveParamsRes.Please_switch_to_modelling_mode);
                return;
            }
            var bodyTags = SelectObjtctTools.SelectObjects(ToolsRes.Please_select_the_face, ToolsRes.Please_select_the_face, SelectObjtctTools.SelectTypeEnum.Face, true);
            // A null or empty selection ends without changes.
            if (bodyTags == null || bodyTags.Length == 0) return;
            foreach (var tag in bodyTags)
            {
                try
                {
                    // Tags that do not resolve to a Face are skipped. Each face has its own try,
                    // so one failure shows a message and the loop continues.
                    if (NXObjectManager.Get(tag) is not Face face) continue;
                    face.DeleteUserAttributes(NXObject.AttributeType.Any, Update.Option.Now);
                }
                catch (System.Exception ex)
                {

                    UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ex.Message);
                }
            }
        }
    }
}
