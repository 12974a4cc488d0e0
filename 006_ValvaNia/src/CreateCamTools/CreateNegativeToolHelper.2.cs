/*
 * Creates NX CAM tools from the tool names chosen in the dialog, using `CreateNegativeToolData`.
 * `MainCreate` looks up each name in the template's tool copies. It either creates the tool as it
 * is, or creates one sized copy per gap in `_Gap`, and skips any name that already exists.
 * `createTool` finds a holder and dispatches on tool type to the matching `ToolHelper` method.
 */
using GalnoZo.CAM;
using ValvaNia.CAM;
using ValvaNia.Utils;
using NXOpen;
using System;
using System.Linq;

namespace ValvaNia.CreateCamTools
{
    public class CreateNegativeToolHelper
    {
        private UI theUI = UI.GetUI();

        private CreateNegativeToolData _data;

        public CreateNegativeToolHelper(CreateNegativeToolData data)
        {
            _data = data;
        }

        /// <summary>
        /// Returns false when nothing is selected or when any step throws; an exception stops the
        /// names that remain. Names missing from the template and tools that already exist are
        /// skipped silently. An unsupported type only shows a warning, so the result can still be
        /// true.
        /// </summary>
        public bool MainCreate()
        {
            try
            {
                if (_data.Listbox == null || _data.Listbox.Length == 0)
                {
                    theUI.NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, CreateNegativeToolRes.Please_select_a_tool);

                    return false;
                }

                foreach (var nameTi in _data.Listbox)
                {
                    var toolSource = _data.ToolInfoTemplate?.Tools.FirstOrDefault(ti => ti.ToolName == nameTi);
                    if (toolSource == null)
                    {
                        continue;
                    }

                    if (_data.ToggleNotGap)
                    {
                        if (ToolHelper.GetOldTool(nameTi) != null)
                        {
                            continue;
                        }

                        createTool(toolSource, nameTi);
                    }
                    else
                    {
                        foreach (double gap in _data._Gap)
                        {
                            // The name gets the absolute gap, so gap -0.2 on "T1" gives
                            // "T1_SG0.2".
                            string tempTiName = $"{nameTi}_SG{Math.Abs(gap)}";
                            Tool ti = GalnoZo.Utils.CloneTool.ToClone<Tool>(toolSource);
                            ti.ToolName = tempTiName;
                            // Every gap added by the dialog is negative, so the tool shrinks. For
                            // example, diameter 10 with gap -0.2 gives 9.6, twice the gap because
                            // the gap applies on each side.
                            ti.Diameter += 2 * gap;
                            var tempLowerRadius = ti.LowerRadius + gap;
                            // The radius is clamped at zero. For example, radius 0.1 with gap -0.2
                            // gives -0.1, which is stored as 0.
                            ti.LowerRadius = tempLowerRadius < 0 ? 0 : tempLowerRadius;

                            // The existence check comes after the clone, so an existing variant
                            // costs only the clone and is then skipped.
                            if (ToolHelper.GetOldTool(tempTiName) != null)
                            {
                                continue;
                            }

                           

                            createTool(ti, tempTiName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets the tool's name to `toolName` while the tool is created, then puts back the name it
        /// had before. A failure to load holder data only shows a warning, and the tool is then
        /// created with a null holder. The holder library is loaded again on each call.
        /// </summary>
        private void createTool(Tool tool, string toolName)
        {
            Tool toolTemp = tool;
            string tempToolName = toolTemp.ToolName;
            toolTemp.ToolName = toolName;

            Holder holder = null;
            try
            {
                HolderLibraryData holderLibraryData = new HolderLibraryData();
                holderLibraryData.LoadData();

                if (!string.IsNullOrEmpty(toolTemp.HolderName))
                {
                    // A blank holder name, or one with no case-insensitive match, leaves `holder`
                    // null.
                    holder = holderLibraryData.Holders.FirstOrDefault(h => h.HolderName.Equals(toolTemp.HolderName, StringComparison.OrdinalIgnoreCase));
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolsRes.Warning, NXMessageBox.DialogType.Warning, string.Format(CreateNegativeToolRes.Load_Holder_Data_Failed, ex.Message));
            }

            switch (toolTemp.ToolType)
            {
                case ToolTypeEnum.EndMill:
                    ToolHelper.CreateMillTool(toolTemp, holder);
                    break;
                case ToolTypeEnum.Chamfer:
                    ToolHelper.CreateChamferMill(toolTemp, holder);
                    break;
                case ToolTypeEnum.BallNose:
                    ToolHelper.CreateBallMill(toolTemp, holder);
                    break;
                case ToolTypeEnum.TCutter:
                    ToolHelper.CreateTcutter(toolTemp, holder);
                    break;
                case ToolTypeEnum.SphericalMill:
                    ToolHelper.CreateSphericalMill(toolTemp, holder);
                    break;
                case ToolTypeEnum.StdDrill:
                    ToolHelper.CreateStdDrill(toolTemp, holder);
                    break;
                case ToolTypeEnum.SpotDrill:
                    ToolHelper.CreateSpotDrill(toolTemp, holder);
                    break;
                case ToolTypeEnum.Reamer:
                    ToolHelper.CreateReamer(toolTemp, holder);
                    break;
                default:
                    theUI.NXMessageBox.Show(ToolsRes.Warning, NXMessageBox.DialogType.Warning, string.Format(CreateNegativeToolRes.Unsupported_tool_type, toolTemp.ToolType));
                    break;
            }

            toolTemp.ToolName = tempToolName;
        }
    }
}
