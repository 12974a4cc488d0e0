using System;
using System.Collections.Generic;
using System.Linq;
using DormeTia;
using GalnoZo.CAM;
using GalnoZo.Config;
using ValvaNia.CAM.Data;
using ValvaNia.CAM.Helper;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.CAM;

namespace ValvaNia.CAM
{
    /// <summary>
    /// Members ElectrodeProgramV2's parts call that the V1 ElectrodeProgram also holds (CAM setup,
    /// electrode-layer bodies, analysis, tool creation), written against V2's own fields, plus
    /// the page-state and batch-result bookkeeping.
    /// </summary>
    public partial class ElectrodeProgramV2
    {
        /// <summary>Keeps a preview/creation batch result for the current electrode (see HasFailedOperationBatch).</summary>
        private OperationBatchResultV2 SetLastBatchResult(OperationBatchResultV2 result)
        {
            LastOperationBatchResult = result;
            lastOperationBatchElectrodeIndex = electrodeState.CurrentIndex;
            return result;
        }

        private static void ShowBatchFailure(string title, OperationBatchResultV2 result)
        {
            if (result == null) return;
            ShowMessageSafe(result.BuildFailureSummary(title), NXMessageBox.DialogType.Error);
        }

        /// <summary>Writes one line to the program log.</summary>
        public void AddDebugLine(string message)
        {
            ElectrodeProgramLogV2.Write("DEBUG", message);
        }

        private CAMSetup EnsureCamSetup()
        {
            var workPart = Session.GetSession().Parts.Work;
            // Null when no part is the work part. Callers stop in that case.
            if (workPart == null)
            {
                return null;
            }

            if (string.IsNullOrEmpty(config.AutoCamTemplateFileName))
            {
                config.AutoCamTemplateFileName = "LanrelorCamV1";
            }

            // Reuses the work part's setup and creates one from the template only when none
            // exists.
            camSetup = workPart.CAMSetup ?? workPart.CreateCamSetup(config.AutoCamTemplateFileName);
            return camSetup;
        }

        /// <summary>Drops the NX objects held from the previous part (after a part switch or reload).</summary>
        private void InvalidateNxObjectCaches()
        {
            bodiesOnElectrodeLayer = Array.Empty<Body>();
            camSetup = null;
            camHelper = null;
            kinematicConfigurator = null;
        }

        /// <summary>Hides the operation navigator before the displayed CAM part changes under it.</summary>
        private static void PrepareNavigatorForCamPartSwitch(Session session)
        {
            if (string.Equals(session?.ApplicationName, "UG_APP_MANUFACTURING", StringComparison.OrdinalIgnoreCase))
            {
                ElectrodeProgramCamNavigatorV2.HideNavigatorSafely();
            }
        }

        public void RefreshElectrodeLayerBodies()
        {
            bodiesOnElectrodeLayer = Session.GetSession().Parts.Work.Bodies.ToArray().Where(b => b.Layer == ElectrodeLayerNumber).DefaultIfEmpty(null)
                     .SelectMany(b => b == null ? Session.GetSession().Parts.Work.Bodies.ToArray() : new[] { b }).ToArray();
        }

        public void EleAnalysis(double datumPlaneProtect, double eleGap)
        {
            RefreshElectrodeLayerBodies();
            if (bodiesOnElectrodeLayer == null || bodiesOnElectrodeLayer.Length == 0)
            {
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, "当前工作部件中未找到电极层实体。");
                return;
            }
            TryAnalyse(bodiesOnElectrodeLayer[0], datumPlaneProtect, eleGap);
        }

        /// <summary>
        /// Brings back the analysis of the electrode body when a page is reopened: the body is
        /// analysed again (same result as the first time, the face attributes it set stay) and
        /// the page's datum protection and gap are applied. False when no datum/floor plane is found.
        /// </summary>
        public bool TryRestoreAnalysisFromAttributes(Body body, double datumPlaneProtect, double eleGap)
        {
            if (body == null) return false;
            if (IsAnalysisForBody(body) && electrode != null)
            {
                electrode.DatumPlaneProtect = datumPlaneProtect;
                electrode.FloorStock = eleGap;
                return true;
            }
            return TryAnalyse(body, datumPlaneProtect, eleGap);
        }

        private bool TryAnalyse(Body body, double datumPlaneProtect, double eleGap)
        {
            ResetAnalysisState();
            dataAnalysis = new ElectrodeProgramAnalysisV2(body);
            ElectrodeProgramData analyzed = dataAnalysis.Analysis();
            if (analyzed == null || analyzed.DatumPlan == null || analyzed.FloorPlan == null)
            {
                ResetAnalysisState();
                return false;
            }
            electrode = analyzed;
            electrode.DatumPlaneProtect = datumPlaneProtect;
            electrode.FloorStock = eleGap;
            electrodeAttribute = PropertyTool.GetProperty<ElectrodeAttribute>(body);
            IsAnalysised = true;
            return true;
        }

        public void SetDatumPlaneProtect(double datumPlaneProtect)
        {
            if (electrode != null)
            {
                electrode.DatumPlaneProtect = datumPlaneProtect;
            }
        }

        private bool CanGenerateOperations(WorkingScheme workingScheme)
        {
            if (workingScheme?.CurrentScheme == null || workingScheme.CurrentScheme.Count == 0)
            {
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, "请选择有效的加工方案。");
                return false;
            }

            if (electrode == null)
            {
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, "请先完成电极分析。");
                return false;
            }

            if (electrodeAttribute == null)
            {
                RefreshElectrodeLayerBodies();
                if (bodiesOnElectrodeLayer == null || bodiesOnElectrodeLayer.Length == 0)
                {
                    UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, "当前工作部件中未找到电极层实体。");
                    return false;
                }

                electrodeAttribute = PropertyTool.GetProperty<ElectrodeAttribute>(bodiesOnElectrodeLayer[0]);
            }

            // The electrode id names the root and stage groups.
            return electrodeAttribute != null && !string.IsNullOrEmpty(electrodeAttribute.Electorde_ID);
        }

        internal void BatchCreateTools(WorkingScheme workingScheme, double sparkGap)
        {
            var createdNames = new List<string>();
            foreach (var item in workingScheme.CurrentScheme)
            {
                string toolName = ToolNameHelperV2.ConvertToolName(item.DefaultTool);
                if (createdNames.Contains(toolName))
                    continue;

                // In negative-stock mode a ball tool keeps its name and needs no tool of its own.
                if (stockType == AutoCamStockTypeEnum.NegativeStock && ToolNameHelperV2.IsBallTool(item.DefaultTool, sparkGap))
                {
                    continue;
                }

                if (camHelper.ValidateTool(toolName, stockType, sparkGap) == null)
                {
                    CAMOperationMethod.CreateTool(toolName, workingScheme.ToolLibrary, sparkGap);
                }
                createdNames.Add(toolName);
            }
        }

        /// <summary>Completes the project for every electrode in the list.</summary>
        public ElectrodeBatchProjectResultV2 CompleteBatchProject()
        {
            return CompleteBatchProjectCore(Enumerable.Range(0, electrodeState.ElectrodeList.Count).ToArray());
        }

        /// <summary>
        /// A generate or post-process request of the batch window for the given electrodes; the
        /// window is disabled meanwhile and shows each row's result. True when a project
        /// completion ran and succeeded.
        /// </summary>
        private static bool ExecuteBatchNonModal(int[] indices, bool postProcessRequested, bool beginCompletion,
            out ElectrodeBatchProjectResultV2 completedResult, ElectrodeBatchProgramFormV2 hostForm)
        {
            completedResult = null;
            if (indices == null || indices.Length == 0) return false;
            if (hostForm != null) hostForm.Enabled = false;
            try
            {
                if (beginCompletion)
                {
                    completedResult = Instance.CompleteBatchProjectCore(indices);
                    hostForm?.ShowBatchResult(completedResult);
                    if (!completedResult.IsSuccess)
                    {
                        NotifyBatchFinished(completedResult);
                        return false;
                    }
                    hostForm?.MarkProjectCompleted();
                    hostForm?.QueueAutomaticPostProcess();
                }
                if (postProcessRequested)
                {
                    hostForm?.BeginPostProcessing(indices);
                    var postProcessResult = new ElectrodeProgramPostProcessServiceV2().ProcessBatch(
                        Instance.electrodeState.ElectrodeList,
                        Instance.GetPageSnapshots(),
                        ConfigData.Config.UploadElectrodeData,
                        index => Instance.ActivateElectrode(index),
                        indices,
                        item => hostForm?.ShowPostProcessItem(item),
                        useConfiguredOptions: true);
                    hostForm?.EndPostProcessing();
                    if (completedResult != null) NotifyBatchFinished(completedResult, postProcessResult.BuildSummary());
                    else WriteToListingWindow(new[] { postProcessResult.BuildSummary() }, true);
                }
                else if (completedResult != null)
                {
                    NotifyBatchFinished(completedResult);
                }
                return completedResult != null && completedResult.IsSuccess;
            }
            catch (Exception ex)
            {
                WriteHostException("批量窗口执行失败", ex);
                return false;
            }
            finally
            {
                if (hostForm != null && !hostForm.IsDisposed) hostForm.Enabled = true;
            }
        }

        /// <summary>Opens the electrode page of one electrode of the batch window to edit its scheme.</summary>
        private static void OpenBatchSchemeEditor(int index)
        {
            if (!Instance.ActivateElectrode(index)) return;
            var dialog = new ElectrodeProgramDialogV2 { SchemeEditingOnly = true };
            try
            {
                dialog.Show();
            }
            finally
            {
                dialog.Cleanup();
                dialog.Dispose();
            }
        }

        /// <summary>The current electrode's id, or the work part's name when it has none.</summary>
        private string GetCurrentElectrodeId()
        {
            string id = electrodeAttribute?.Electorde_ID;
            return string.IsNullOrEmpty(id) ? Session.GetSession().Parts.Work?.Name : id;
        }

        /// <summary>Keeps the text-engraving settings of the current electrode for when it is shown again.</summary>
        public void SaveCurrentTextConfig()
        {
            if (electrodeState.IsCurrentIndexValid && TextConfig != null)
            {
                electrodeState.SetTextConfig(electrodeState.CurrentIndex, TextConfig);
            }
        }

        /// <summary>
        /// Stores the current electrode page's state: in the electrode list and on the work part
        /// (so it survives a reopen). False when there is no current electrode or the write fails.
        /// </summary>
        public bool SavePageStateText(string pageStateText)
        {
            if (string.IsNullOrEmpty(pageStateText) || !electrodeState.IsCurrentIndexValid) return false;
            try
            {
                electrodeState.SetPageState(electrodeState.CurrentIndex, pageStateText);
                Part part = electrodeState.ElectrodeList[electrodeState.CurrentIndex];
                ElectrodeProgramPageSnapshotStoreV2.SaveToObject(part, pageStateText);
                return true;
            }
            catch (Exception ex)
            {
                ElectrodeProgramLogV2.WriteException("PAGE", "保存电极页面状态失败", ex);
                return false;
            }
        }

        /// <summary>The current electrode page's saved state, from the list or else from its part; null when none.</summary>
        public ElectrodeProgramPageSnapshotV2 LoadPageState()
        {
            if (!electrodeState.IsCurrentIndexValid) return null;
            string text = electrodeState.GetPageState(electrodeState.CurrentIndex);
            if (string.IsNullOrEmpty(text))
            {
                try { text = ElectrodeProgramPageSnapshotStoreV2.LoadFromObject(electrodeState.ElectrodeList[electrodeState.CurrentIndex]); }
                catch (Exception) { text = null; }
            }
            return ElectrodeProgramPageSnapshotStoreV2.Decode(text);
        }

        /// <summary>The saved page state of every electrode in the list, by list index.</summary>
        public Dictionary<int, ElectrodeProgramPageSnapshotV2> GetPageSnapshots()
        {
            var snapshots = new Dictionary<int, ElectrodeProgramPageSnapshotV2>();
            for (int i = 0; i < electrodeState.ElectrodeList.Count; i++)
            {
                var snapshot = ElectrodeProgramPageSnapshotStoreV2.Decode(electrodeState.GetPageState(i));
                if (snapshot != null) snapshots[i] = snapshot;
            }
            return snapshots;
        }
    }
}
