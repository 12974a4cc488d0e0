/*
 * Runs a tool-library dialog inside NX and keeps a working copy of the configured tool libraries.
 * Main re-shows the dialog until the user confirms or cancels. A Cancel carrying the
 * column-setting flag instead calls ToSetting and shows the dialog again. ToolLibraryData clones
 * libraries out of CamConfigData.Config in LoadData, edits only those clones, and writes fresh
 * clones back in SaveLibrary. CreateToolToNx sends each tool to a ToolHelper creator chosen by its
 * type and reports how many succeeded and failed.
 */
using GalnoZo.CAM;
using ValvaNia.Entity;
using ValvaNia.PublicDialog;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoZo.Utils;
using System.Text;

namespace ValvaNia.CAM
{
    public class ToolLibraryEntrance
    {
        public static void Main()
        {
            var dialog = new ToolLibraryDialog();
            try {
               // Only Ok and Cancel are handled, so any other response shows the dialog again.
               while (true)
                {
                    NXOpen.Selection.Response rio = dialog.Show();
                    if (rio == NXOpen.Selection.Response.Ok)
                    {
                        break;
                    }
                    else if (rio == NXOpen.Selection.Response.Cancel && (dialog.DialogResult & DialogResultEnum.ColumnSetting) == DialogResultEnum.ColumnSetting)
                    {
                        // This Cancel is a column-setting request rather than a close, so the loop
                        // continues and reopens the dialog afterwards.
                        dialog.treeManagerTools?.ToSetting();
                    }
                    else if (rio == NXOpen.Selection.Response.Cancel && dialog.DialogResult != DialogResultEnum.ColumnSetting)
                    {
                     break;
                    }
               }

            } catch(System.Exception ex) {
                // Any exception from showing the dialog ends the loop and is shown with its full
                // stack text.
                NXOpen.UI.GetUI().NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
    }

    public class ToolLibraryData
    {
        /// <summary>
        /// Working list of cloned libraries, so edits leave CamConfigData.Config unchanged until
        /// SaveLibrary runs.
        /// </summary>
        public List<ToolLibrary> ToolLibraries { get; set; }
        public ToolLibrary CurrentToolLibrary { get; set; }
        public Tool CurrentTool { get; set; }

        public ToolLibraryData()
        {
            ToolLibraries = new List<ToolLibrary>();
        }

        /// <summary>
        /// Clears the list first, so repeated calls never duplicate libraries and any unsaved edits
        /// are discarded.
        /// </summary>
        public void LoadData()
        {
            ToolLibraries.Clear();
            foreach(var item in CamConfigData.Config.ToolLibrarys)
            {
                ToolLibraries.Add(item.ToClone());
            }
        }

        /// <summary>
        /// Starts from initName, or "ToolLibrary0" when it is null or empty. While any library
        /// already has that name (ignoring case), it keeps passing the name through
        /// StringTools.IncrementString, so the result is never an existing name.
        /// </summary>
        public string GetToolLibraryName(string initName)
        {
            string name = "ToolLibrary0";
            if(!string.IsNullOrEmpty(initName))
            {
                name = initName;
            }
            while (ToolLibraries.Any(d=>d.Name.Equals(name,StringComparison.OrdinalIgnoreCase)))
            {
                name = StringTools.IncrementString(name);
            }
            return name;
        }
        /// <summary>
        /// Same scheme as GetToolLibraryName, checked against the tool names of one library with
        /// "Tool0" as the default. toolLibrary and its Tools list must be non-null.
        /// </summary>
        public string GetToolName(ToolLibrary toolLibrary,string initName)
        {
            string name = "Tool0";
            if (!string.IsNullOrEmpty(initName))
            {
                name = initName;
            }
            while (toolLibrary.Tools.Any(d => d.ToolName.Equals(name, StringComparison.OrdinalIgnoreCase)))
            {
                name = StringTools.IncrementString(name);
            }
            return name;
        }

        /// <summary>
        /// Proposes a unique default name that the user may edit. An empty reply returns null. A
        /// typed name that matches an existing one (ignoring case) shows a warning and returns null
        /// instead of being renamed.
        /// </summary>
        public ToolLibrary NewLibrary()
        {
            string name = GetToolLibraryName(string.Empty);
            name=InputStringDialog.GetString(ToolLibraryRes.Input_Tools_Library_Name, name);
            if(!string.IsNullOrEmpty(name))
            {
                bool isExist = ToolLibraries.Any(d => d.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
                if (isExist)
                {
                    NXOpen.UI.GetUI().NXMessageBox.Show(ToolLibraryRes.Input_Tools_Library_Name, NXOpen.NXMessageBox.DialogType.Warning, $"刀具库名称 '{name}' 已存在");
                    return null;
                }
                // The new library gets a fresh Guid and an empty Tools list, and exists only in
                // the working list until SaveLibrary.
                ToolLibrary lib = new ToolLibrary();
                lib.Name = name;
                lib.Guid=Guid.NewGuid().ToString();
                lib.Tools=new List<Tool>();
                ToolLibraries.Add(lib);
                return lib;
            }
            return null;
        }
        
        public void SaveLibrary()
        {
            try
            {
                // The config list is replaced rather than merged, so deleted libraries disappear.
                // Storing clones keeps later edits to the working list out of the saved config.
                CamConfigData.Config.ToolLibrarys.Clear();
                CamConfigData.Config.ToolLibrarys.AddRange(ToolLibraries.Select(d => d.ToClone()));
                CamConfigData.SaveConfig();
            }
            catch (Exception ex)
            {
                // Failures are shown to the user and not rethrown, so callers cannot tell whether
                // the save succeeded.
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolLibraryRes.Save_Library, NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        public void CreateToolToNx(List<Tool> tools)
        {
            // A null or empty list only produces a warning, and nothing is created.
            if (tools == null || tools.Count == 0)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolLibraryRes.Create_Tool, NXOpen.NXMessageBox.DialogType.Warning, ToolLibraryRes.Create_Tool_In_NX);
                return;
            }

            var session = NXOpen.Session.GetSession();
            Part work = session.Parts.Work;
            int successCount = 0;
            int failCount = 0;
            StringBuilder errorMessages = new StringBuilder();

            foreach (var tool in tools)
            {
                // Each tool gets its own try block, so one failure is reported and counted without
                // stopping the rest.
                try
                {
                    switch (tool.ToolType)
                    {
                        case ToolTypeEnum.Mill:
                            ToolHelper.CreateMillTool(tool);
                            break;
                        case ToolTypeEnum.ChamferMill:
                            ToolHelper.CreateChamferMill(tool);
                            break;
                        case ToolTypeEnum.BallMill:
                            ToolHelper.CreateBallMill(tool);
                            break;
                        case ToolTypeEnum.Mill_Spherical:
                            ToolHelper.CreateSphericalMill(tool);
                            break;
                        case ToolTypeEnum.Tcutter:
                            ToolHelper.CreateTcutter(tool);
                            break;
                        case ToolTypeEnum.Drill:
                            ToolHelper.CreateStdDrill(tool);
                            break;
                        case ToolTypeEnum.SpotDrill:
                            ToolHelper.CreateSpotDrill(tool);
                            break;
                        case ToolTypeEnum.Reamer:
                            ToolHelper.CreateReamer(tool);
                            break;

                        // 如果需要支持更多刀具类型，可以在这里添加
                        default:
                            // Unhandled types throw here, and the catch below counts them as
                            // failures.
                            throw new NotSupportedException($"不支持的刀具类型: {tool.ToolType}");
                    }

                    successCount++;
                }
                catch (Exception ex)
                {
                    UI.GetUI().NXMessageBox.Show(ToolLibraryRes.Create_Tool, NXMessageBox.DialogType.Error, $"创建刀具 {tool.ToolName} 失败: {ex.Message}");
                    failCount++;
                }
            }

            // 显示创建结果
            UI.GetUI().NXMessageBox.Show(ToolLibraryRes.Create_Tool, NXMessageBox.DialogType.Information,
                $"刀具创建完成 - 成功: {successCount}, 失败: {failCount}");
        }
    }
}
