/*
 * Entry points for the face color commands. Both commands stop with a message when no work part is
 * open. FaceColorMain shows the dialog in edit mode. SetFaceTranslucencyMain asks for faces
 * without a dialog and passes them to FaceColorsData.SetFaceTranslucency.
 */
using ValvaNia.Utils;
using NXOpen;
using System;

namespace ValvaNia.FaceColors
{
    public class FaceColorsManage
    {
        //设置面颜色
        public static void FaceColorMain()
        {
            if (Session.GetSession().Parts.Work == null)
            {
                UI.GetUI().NXMessageBox.Show(ValvaNia.Utils.ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Information, SolidColorsRes.Open_Part);
                return;
            }
            // The using block disposes the dialog whether Show returns normally or throws and the
            // error is reported.
            using (var dialog = new FaceColorsDialog())
            {
                try
                {
                    dialog.Show(NXOpen.BlockStyler.BlockDialog.DialogMode.Edit);
                }
                catch (Exception ex)
                {
                    UI.GetUI().NXMessageBox.Show(ValvaNia.Utils.ToolsRes.Error, NXOpen.NXMessageBox.DialogType.Error, ex.Message);
                }
            }
        }

        //面颜色透明度设置
        public static void SetFaceTranslucencyMain()
        {
            if (Session.GetSession().Parts.Work == null)
            {
                UI.GetUI().NXMessageBox.Show(ValvaNia.Utils.ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Information, SolidColorsRes.Open_Part);
                return;
            }

            // The parameterless constructor leaves FacePickS null. Only Canface is used for
            // translucency.
            var data = new FaceColorsData();
            data.Canface = SelectObjtctTools.SelectObjects(SolidColorsRes.Select_Face, SolidColorsRes.Select_Face, SelectObjtctTools.SelectTypeEnum.Face);
          
            data.SetFaceTranslucency();
        }
    }
}
