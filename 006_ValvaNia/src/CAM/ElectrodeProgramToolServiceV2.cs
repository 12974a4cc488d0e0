/*
 * Lets the user add a temporary tool to the work part and keeps the tools added this way in a
 * list. Create asks for a name and rejects names already used by a CAM group in the part or by an
 * earlier temporary tool. It then opens the tool dialog on a default mill, checks a changed name
 * again, builds the tool in NX through CreateToolInNX and records it. CreateToolInNX looks up an
 * optional holder by name in the holder library and hands the tool to the ToolHelper method for
 * its type. Errors are reported through the injected message and failure callbacks, not to the
 * caller.
 */
using GalnoZo.CAM;
using NXOpen;
using NXOpen.CAM;
using static NXOpen.Selection;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
namespace ValvaNia.CAM
{
    /// <summary>刀具服务，负责调用刀具相关入口并返回操作结果。</summary>
    internal sealed class ElectrodeProgramToolServiceV2
    {
        /// <summary>
        /// Shows a titled message box of the given dialog type; used for name clashes and NX
        /// creation errors.
        /// </summary>
        private readonly System.Action<string, NXOpen.NXMessageBox.DialogType, string> _showMessage;
        /// <summary>
        /// Receives any exception that escapes Create, including the one rethrown by
        /// CreateToolInNX.
        /// </summary>
        private readonly System.Action<System.Exception> _showCreateFailure;
        /// <summary>
        /// Holds only tools whose NX creation returned without error, because they are added after
        /// CreateToolInNX.
        /// </summary>
        private readonly System.Collections.Generic.List<GalnoZo.CAM.Tool> _temporaryTools = new System.Collections.Generic.List<GalnoZo.CAM.Tool>();

        /// <summary>创建关联视图刀具管理服务。</summary>
        public ElectrodeProgramToolServiceV2(
            System.Action<string, NXOpen.NXMessageBox.DialogType, string> showMessage,
            System.Action<System.Exception> showCreateFailure)
        {
            _showMessage = showMessage ?? throw new System.ArgumentNullException(nameof(showMessage));
            _showCreateFailure = showCreateFailure ?? throw new System.ArgumentNullException(nameof(showCreateFailure));
        }

        /// <summary>项目工具查询仍只使用批量生成前新增的关联视图临时刀具。</summary>
        public System.Collections.Generic.IReadOnlyCollection<GalnoZo.CAM.Tool> TemporaryTools => _temporaryTools;

        /// <summary>
        /// Returns nothing. Blank input, a cancelled dialog or a duplicate name simply returns, and
        /// an exception goes to the failure callback.
        /// </summary>
        public void Create()
        {
            try
            {
                var newToolName = ValvaNia.PublicDialog.InputStringDialog.GetString(ElectrodeProgramRes.Please_enter_the_name_of_the_temporary_tool, "TEMP_1");
                // Blank or whitespace-only input ends Create without a message.
                if (string.IsNullOrWhiteSpace(newToolName)) return;

                NXOpen.CAM.CAMSetup camSetup = NXOpen.Session.GetSession().Parts.Work.CAMSetup;
                if (camSetup != null)
                {
                    try
                    {
                        // A CAM group with the same name in the part blocks the name. Errors from
                        // the lookup are ignored and treated as no clash.
                        var existingGroup = camSetup.CAMGroupCollection.FindObject(newToolName);
                        if (existingGroup != null)
                        {
                            _showMessage(
                                ElectrodeProgramRes.Tip,
                                NXOpen.NXMessageBox.DialogType.Warning,
                                string.Format(ElectrodeProgramRes.ToolNameExistsInPart, newToolName));
                            return;
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                }

                // Names are compared case-sensitively with tools added earlier through this
                // service.
                if (_temporaryTools.Any(t => t.ToolName == newToolName))
                {
                    _showMessage(
                        ElectrodeProgramRes.Tip,
                        NXOpen.NXMessageBox.DialogType.Warning,
                        string.Format(ElectrodeProgramRes.TempToolSameNameExists, newToolName));
                    return;
                }

                // Dialog defaults: a two-flute mill with diameter 30 and length 75, a fresh Guid,
                // and tool and register numbers at 0.
                var newTool = new GalnoZo.CAM.Tool
                {
                    ToolName = newToolName,
                    ToolType = GalnoZo.CAM.ToolTypeEnum.MILL,
                    ToolNumber = 0,
                    AdjustRegister = 0,
                    CutcomRegister = 0,
                    Diameter = 30,
                    Length = 75,
                    FluteLength = 50,
                    Flutes = 2,
                    ShankDiameter = 45,
                    ShankLength = 75,
                    ShankTaperLength = 18.75,
                    Guid = System.Guid.NewGuid().ToString(),
                };

                // AllowEditName lets the user change the name in the dialog, which is why the name
                // is checked again afterwards.
                var dialog = new ValvaNia.CAM.CreateToolDialog
                {
                    tool = newTool,
                    ToolType = GalnoZo.CAM.ToolTypeEnum.MILL,
                    AllowEditName = true
                };

                if (dialog.Show() != NXOpen.Selection.Response.Ok)
                {
                    return;
                }

                // A dialog that gives back no tool or an empty name ends Create quietly.
                if (dialog.tool == null || string.IsNullOrEmpty(dialog.tool.ToolName)) return;
                var finalName = dialog.tool.ToolName;
                // The checks run again only for a changed name; an unchanged name was already
                // checked before the dialog.
                if (finalName != newToolName)
                {
                    try
                    {
                        var existing = camSetup.CAMGroupCollection.FindObject(finalName);
                        if (existing != null)
                        {
                            _showMessage(
                                ElectrodeProgramRes.Tip,
                                NXOpen.NXMessageBox.DialogType.Warning,
                                "刀具名称 [" + finalName + "] 已存在于当前部件中");
                            return;
                        }
                    }
                    catch (System.Exception) { }
                    if (_temporaryTools.Any(t => t.ToolName == finalName))
                    {
                        _showMessage(
                            ElectrodeProgramRes.Tip,
                            NXOpen.NXMessageBox.DialogType.Warning,
                            string.Format(ElectrodeProgramRes.TempToolSameNameExists, finalName));
                        return;
                    }
                }
                // If NX creation throws, the tool is not added to the list.
                CreateToolInNX(dialog.tool);
                _temporaryTools.Add(dialog.tool);
            }
            catch (System.Exception ex)
            {
                _showCreateFailure(ex);
            }
        }


        /// <summary>
        /// Builds the tool in the work part through the ToolHelper method for its type, passing a
        /// matching holder or null. Any error is shown with its stack trace and then rethrown to
        /// Create.
        /// </summary>
        private void CreateToolInNX(GalnoZo.CAM.Tool tool)
        {
            try
            {
                var holderEntities = new System.Collections.Generic.List<GalnoZo.CAM.Holder>();
                // A holder library that fails to load leaves the holder list empty, so the tool is
                // built without a holder.
                try
                {
                    var currentHolderLibrary = new HolderLibraryData();
                    currentHolderLibrary.LoadData();
                    holderEntities = currentHolderLibrary.Holders;
                }
                catch (System.Exception)
                {
                }

                GalnoZo.CAM.Holder selectedHolder = null;
                if (holderEntities.Any() && !string.IsNullOrEmpty(tool.HolderName))
                {
                    // Holder names match ignoring case; the first match wins, and no match leaves
                    // null.
                    selectedHolder = holderEntities.FirstOrDefault(h => h.HolderName.Equals(tool.HolderName, System.StringComparison.OrdinalIgnoreCase));
                }

                switch (tool.ToolType)
                {
                    case GalnoZo.CAM.ToolTypeEnum.MILL:
                        ValvaNia.CAM.ToolHelper.CreateMillTool(tool, selectedHolder);
                        break;
                    case GalnoZo.CAM.ToolTypeEnum.CHAMFER_MILL:
                        ValvaNia.CAM.ToolHelper.CreateChamferMill(tool, selectedHolder);
                        break;
                    case GalnoZo.CAM.ToolTypeEnum.BALL_MILL:
                        ValvaNia.CAM.ToolHelper.CreateBallMill(tool, selectedHolder);
                        break;
                    case GalnoZo.CAM.ToolTypeEnum.SPHERICAL_MILL:
                        ValvaNia.CAM.ToolHelper.CreateSphericalMill(tool, selectedHolder);
                        break;
                    case GalnoZo.CAM.ToolTypeEnum.T_CUTTER:
                        ValvaNia.CAM.ToolHelper.CreateTcutter(tool, selectedHolder);
                        break;
                    case GalnoZo.CAM.ToolTypeEnum.STD_DRILL:
                        ValvaNia.CAM.ToolHelper.CreateStdDrill(tool, selectedHolder);
                        break;
                    case GalnoZo.CAM.ToolTypeEnum.SPOT_DRILL:
                        ValvaNia.CAM.ToolHelper.CreateSpotDrill(tool, selectedHolder);
                        break;
                    case GalnoZo.CAM.ToolTypeEnum.REAMER:
                        ValvaNia.CAM.ToolHelper.CreateReamer(tool, selectedHolder);
                        break;
                    // Any other type raises NotSupportedException, which the catch below shows and
                    // rethrows.
                    default:
                        throw new System.NotSupportedException(string.Format(ElectrodeProgramRes.UnsupportedToolType, tool.ToolType));
                }
            }
            catch (System.Exception ex)
            {
                _showMessage(ElectrodeProgramRes.CreateToolInNX, NXOpen.NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
                throw;
            }
        }
    }
}
