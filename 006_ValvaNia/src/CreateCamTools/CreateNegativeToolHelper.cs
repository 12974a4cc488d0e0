/*
 * Creates NX tools from the dialog's selection. For each chosen name it finds the tool in
 * ToolInfoTemplate and, in no-gap mode, creates it unchanged; otherwise it creates one resized
 * copy per gap in _Gap. Any tool whose target name already exists is skipped. CreateToolByType
 * loads the holder library, looks up the tool's holder and dispatches on the tool type to the
 * matching ToolHelper method.
 */
namespace ValvaNia.CreateCamTools
{
    using GalnoZo.CAM;
    using GalnoZo.Utils;
    using ValvaNia.CAM;
    using ValvaNia.Utils;
    using NXOpen;
    using System;
    using System.Linq;

    public class CreateNegativeToolHelper
    {
        private CreateNegativeToolData _data;

        public CreateNegativeToolHelper(CreateNegativeToolData data)
        {
            _data = data;
        }

        /// <summary>
        /// Returns false when no tools were chosen or when any step throws. It returns true
        /// otherwise, even if every name was skipped.
        /// </summary>
        public bool MainCreate()
        {
            try
            {
                if (_data.Listbox == null || _data.Listbox.Length == 0)
                {
                    UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXOpen.NXMessageBox.DialogType.Error, CreateNegativeToolRes.Please_select_a_tool);
                    return false;
                }

                foreach (var toolName in _data.Listbox)
                {
                    // Uses an exact, case-sensitive name match and takes the first hit. Names
                    // missing from the template are skipped silently.
                    var oldTool = _data.ToolInfoTemplate?.Tools.FirstOrDefault(ti => ti.ToolName == toolName);
                    if (oldTool == null) continue;

                    if (!_data.ToggleNotGap)
                    {
                        foreach (var gap in _data._Gap)
                        {
                            // Example: tool D10 with LowerRadius 0.5 and gap -0.1 becomes
                            // "D10_SG0.1" with diameter 9.8 and LowerRadius 0.4. A gap of -0.6
                            // would make the radius 0 rather than negative.
                            string newName = $"{toolName}_SG{Math.Abs(gap)}";
                            var newTool = CloneTool.ToClone(oldTool);
                            newTool.ToolName = newName;
                            newTool.Diameter = oldTool.Diameter + 2 * gap;
                            newTool.LowerRadius = oldTool.LowerRadius + gap < 0 ? 0 : oldTool.LowerRadius + gap;

                            // The target name is checked before creation, so running again does
                            // not duplicate tools that already exist.
                            if (ToolHelper.GetOldTool(newName) != null)
                                continue;

                            CreateToolByType(newTool, newName);
                        }
                    }
                    else
                    {
                        if (ToolHelper.GetOldTool(toolName) != null)
                            continue;

                        CreateToolByType(oldTool, toolName);
                    }
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXOpen.NXMessageBox.DialogType.Error, ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Temporarily gives the tool data the target name, creates the tool with any holder found,
        /// and then restores the name the object had on entry.
        /// </summary>
        private void CreateToolByType(Tool toolData, string toolName)
        {
            string _toolName = toolData.ToolName;
            toolData.ToolName = toolName;

            // 加载刀柄数据
            Holder holder = null;
            try
            {
                HolderLibraryData holderData = new HolderLibraryData();
                // The holder library is reloaded on every call. If loading fails, a warning is
                // shown and creation continues with no holder.
                holderData.LoadData();
                if (!string.IsNullOrEmpty(toolData.HolderName))
                {
                    holder = holderData.Holders.FirstOrDefault(h => h.HolderName.Equals(toolData.HolderName, StringComparison.OrdinalIgnoreCase));
                }
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Warning, NXOpen.NXMessageBox.DialogType.Warning, string.Format(CreateNegativeToolRes.Load_Holder_Data_Failed, ex.Message + ex.StackTrace));
            }

            switch (toolData.ToolType)
            {
                case GalnoZo.CAM.ToolTypeEnum.MILL:
                    ToolHelper.CreateMillTool(toolData, holder);
                    break;
                case GalnoZo.CAM.ToolTypeEnum.ROUND_NOSE_MILL:
                    ToolHelper.CreateRoundNoseMill(toolData, holder);
                    break;
                case GalnoZo.CAM.ToolTypeEnum.CHAMFER_MILL:
                    ToolHelper.CreateChamferMill(toolData, holder);
                    break;
                case GalnoZo.CAM.ToolTypeEnum.BALL_MILL:
                    ToolHelper.CreateBallMill(toolData, holder);
                    break;
                case GalnoZo.CAM.ToolTypeEnum.T_CUTTER:
                    ToolHelper.CreateTcutter(toolData, holder);
                    break;
                case GalnoZo.CAM.ToolTypeEnum.SPHERICAL_MILL:
                    ToolHelper.CreateSphericalMill(toolData, holder);
                    break;
                case GalnoZo.CAM.ToolTypeEnum.STD_DRILL:
                    ToolHelper.CreateStdDrill(toolData, holder);
                    break;
                case GalnoZo.CAM.ToolTypeEnum.SPOT_DRILL:
                    ToolHelper.CreateSpotDrill(toolData, holder);
                    break;
                case GalnoZo.CAM.ToolTypeEnum.REAMER:
                    ToolHelper.CreateReamer(toolData, holder);
                    break;
                // Other tool types only trigger a warning, and no tool is created for them.
                default:
                    UI.GetUI().NXMessageBox.Show(ToolsRes.Warning, NXOpen.NXMessageBox.DialogType.Warning, string.Format(CreateNegativeToolRes.Unsupported_tool_type, toolData.ToolType));
                    break;
            }

            toolData.ToolName = _toolName;
        }
    }
}
