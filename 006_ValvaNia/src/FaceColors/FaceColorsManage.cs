/*
 * Provides two entry points, and each one stops with a message when there is no work part. One
 * opens the face-colour dialog. The other collects faces and sets their translucency through
 * FaceColorsData without showing a dialog.
 */
using System;
using PelvaLio;
using PelvaLio.Properties;
using ValvaNia.Base;
using ValvaNia.Entity;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.BlockStyler;
using static NXOpen.Selection;
using NXOpen.Utilities;

namespace ValvaNia.FaceColors
{
    public class FaceColorsManage
    {
        public static void FaceColorMain()
        {
            if (Session.GetSession().Parts.Work == null)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information, SolidColorsRes.Open_Part);
                return;
            }

            // The using block disposes the dialog on every exit path, including the Cancel return
            // and after an exception has been reported.
            using (var dlg = new FaceColorsDialog())
            {
                try
                {
                    // A Cancel response returns at once; any other response simply falls through
                    // to disposal.
                    var rsp = dlg.Show(BlockDialog.DialogMode.Edit);
                    if (rsp == Selection.Response.Cancel)
                    {
                        return;
                    }
                }
                catch (Exception ex)
                {
                    UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
                }
            }
        }
        public static void SetFaceTranslucencyMain()
        {
            if (Session.GetSession().Parts.Work == null)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information, SolidColorsRes.Open_Part);
                return;
            }
            // A new FaceColorsData is created here, and Canface is the only value set on it before
            // SetFaceTranslucency is called.
            var data = new FaceColorsData();
            data.Canface = SelectObjtctTools.SelectObjects(SolidColorsRes.Select_Face, SolidColorsRes.Select_Face, SelectObjtctTools.SelectTypeEnum.Face);
            data.SetFaceTranslucency();
        }
    }
}
