/*
 * Entry points for the NX post-processing run. Main loads the bill template and drawing style from
 * ConfigData, prepares the part, and shows PostProcessDialog. On OK it runs PostProcessHelper and
 * lists any warnings it collects. ToPostProcessNoUI does the same for a given part without dialogs
 * and returns the warnings instead.
 */
using System;
using System.Collections.Generic;
using GalnoZo.Config;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.Utils;
using NXOpen;

namespace ValvaNia.PostProcess
{
    public class PostProcess
    {
        public static void Main()
        {
            PostProcessData data = new PostProcessData();
            data.Template = ConfigData.Config.DefaultProgramBillTemplate;
            DrawingStyleSetting styleSetting = new DrawingStyleSetting(ConfigData.Config.DefaultElectrodeDrawingConfig);
            try
            {
                styleSetting.InitNxToolDrawingStyle();
                // When the part cannot be prepared, any collected warnings are shown and nothing
                // else runs.
                if (!data.InitPart(null))
                {
                    if (data.WringInfos.Count > 0)
                    {
                        PubTools.ShowListingWindow(data.WringInfos.ToArray());
                    }
                    return;
                }
                PostProcessDialog dialog = new PostProcessDialog();
                dialog.Data = data;
                if (dialog.Show() == Selection.Response.Ok)
                {
                    PostProcessHelper helper = new PostProcessHelper(data);
                    helper.Start();
                    if (helper.WringInfos.Count > 0)
                    {
                        PubTools.ShowListingWindow(helper.WringInfos.ToArray());
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the run and its message appears in an NX error box.
                UI.GetUI().NXMessageBox.Show("PostProcess", NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                // Runs on every exit path; the null-conditional call skips the restore when no
                // original state was recorded.
                data.OriginalPartState?.ToOrigianlState();
            }
        }

        public static List<string> ToPostProcessNoUI(Part workPart, bool upload)
        {
            PostProcessData data = new PostProcessData();
            try
            {
                data.Template = ConfigData.Config.DefaultProgramBillTemplate;
                if (!data.InitPart(workPart))
                {
                    return data.WringInfos;
                }
                PostProcessHelper helper = new PostProcessHelper(data);
                helper.Start(upload);
                return helper.WringInfos;
            }
            catch (Exception ex)
            {
                // Exceptions are reported as a one-item warning list rather than thrown.
                return new List<string> { ex.Message };
            }
            finally
            {
                data.OriginalPartState?.ToOrigianlState();
            }
        }
    }
}
