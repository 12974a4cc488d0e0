/*
 * Handles part of the electrode programming dialog: saving the finished electrode part, closing
 * the dialog or logging material state on WinForms timers, filling and defaulting the three stage
 * material controls, choosing a tool library from the material and machine type, and handling the
 * program and workpiece tree callbacks. The timer fields and _pendingDialogResult are shared
 * between each Start method, its Tick handler and its Dispose method. Material values flow from
 * configuration and electrode attributes into the controls, and then from the enabled stage into
 * tool library selection. Tree callbacks wrap a Core method so that exceptions are shown as
 * messages instead of leaving the NX callback.
 */
using PelvaLio.Properties;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Base;
using ValvaNia.CAM.Data;
using ValvaNia.Entity;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace ValvaNia.CAM
{
    public partial class ElectrodeProgramDialogV2 : DialogBase
    {
        /// <summary>
        /// Saves only when the NX work part is the electrode at the current index. A mismatch, a
        /// false return from the save call, or any exception all end in the same warning path,
        /// which logs, shows a message box and returns false. It returns true only when the save
        /// call reports success.
        /// </summary>
        public bool TryAutoSaveCompletedSinglePart()
        {
            string message = null;
            try
            {
                int index = _electrodeProgram.electrodeState.CurrentIndex;
                // An invalid current index gives null here, and null then leads into the mismatch
                // branch instead of throwing on the list index.
                Part expectedPart = _electrodeProgram.electrodeState.IsCurrentIndexValid
                    ? _electrodeProgram.electrodeState.ElectrodeList[index]
                    : null;
                Part currentPart = Session.GetSession().Parts.Work;
                // The match is decided by Tag values, not by reference, so two wrapper objects for
                // the same NX part still count as the same part.
                if (expectedPart == null || currentPart == null || expectedPart.Tag != currentPart.Tag)
                {
                    message = "当前工作部件与完成项目的电极不一致，已停止自动保存。";
                }
                else if (_electrodeProgram.TryAutoSavePartAfterOperationCompletion(expectedPart, out message))
                {
                    ElectrodeProgramLogV2.Write("PROJECT", "单件完成项目：工序、刀路及 prt 已保存 | 部件=" + SafeWorkPartName());
                    return true;
                }
            }
            catch (Exception exception)
            {
                // The stack trace is appended to the text shown to the user, not only to the text
                // that is logged.
                message = exception.Message + exception.StackTrace;
            }

            // A message left null or blank, for example when the save call returned false without
            // a reason, is replaced by an "unknown reason" text.
            string fullMessage = "工序和刀路已计算完成，但自动保存 prt 失败：" +
                                 (string.IsNullOrWhiteSpace(message) ? "原因未知。" : message);
            ElectrodeProgramLogV2.Write("SAVE", fullMessage + " | 部件=" + SafeWorkPartName());
            theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Warning, fullMessage);
            return false;
        }

        private void StartBatchOpenTimer()
        {
            StartDialogExitTimer(DialogResultEnum.BatchElectrode);
        }

        /// <summary>
        /// Any earlier exit timer is disposed first, so only one close request is pending at a time
        /// and the latest result wins. The result is stored in a field because the Tick handler
        /// reads it later. With a 10 ms interval, the close runs on a later message-loop tick
        /// instead of inside the current callback.
        /// </summary>
        private void StartDialogExitTimer(DialogResultEnum result)
        {
            DisposeBatchOpenTimer();
            _pendingDialogResult = result;
            _batchOpenTimer = new Timer { Interval = 10 };
            // Removing the handler before adding it keeps it from being subscribed twice. On a new
            // Timer the removal has no effect.
            _batchOpenTimer.Tick -= BatchOpenTimerTick;
            _batchOpenTimer.Tick += BatchOpenTimerTick;
            _batchOpenTimer.Start();
        }

        /// <summary>
        /// Fires at most once, because the finally block disposes the timer even when closing
        /// throws. DialogResult is set before PerformOK so the closing path sees the requested
        /// result.
        /// </summary>
        private void BatchOpenTimerTick(object sender, EventArgs e)
        {
            try
            {
                ElectrodeProgramBugLogV2.WriteStep("自动编程对话框请求关闭 | 结果=" + _pendingDialogResult);
                DialogResult = _pendingDialogResult;
                theDialog?.PerformOK();
            }
            catch (Exception exception)
            {
                TraceCallbackFailure("批量打开 Timer 回调失败", exception);
            }
            finally
            {
                DisposeBatchOpenTimer();
            }
        }

        /// <summary>
        /// The field is cleared before the timer is touched, so a repeated call finds null and
        /// returns. Stop and Dispose sit in separate try blocks, so Dispose still runs if
        /// unsubscribing or stopping throws.
        /// </summary>
        private void DisposeBatchOpenTimer()
        {
            Timer timer = _batchOpenTimer;
            _batchOpenTimer = null;
            if (timer == null) return;
            try { timer.Tick -= BatchOpenTimerTick; timer.Stop(); } catch (Exception) { }
            try { timer.Dispose(); } catch (Exception) { }
        }

        /// <summary>
        /// Resets the tick counter and reads the material controls back every 250 ms after the page
        /// is shown. The Tick handler stops after six reads.
        /// </summary>
        private void StartMaterialTraceTimer()
        {
            DisposeMaterialTraceTimer();
            _materialTraceTickCount = 0;
            _materialTraceTimer = new Timer { Interval = 250 };
            _materialTraceTimer.Tick -= MaterialTraceTimerTick;
            _materialTraceTimer.Tick += MaterialTraceTimerTick;
            _materialTraceTimer.Start();
            ElectrodeMaterialTraceLogV2.Write("TIMER", "已启动页面显示后材料回读，间隔=250ms，次数=6");
        }

        private void MaterialTraceTimerTick(object sender, EventArgs e)
        {
            try
            {
                // The counter is incremented before the stage label is built, so the first tick
                // logs AFTER_SHOW_250MS and the sixth logs AFTER_SHOW_1500MS. The invariant
                // culture keeps the digits culture-independent.
                _materialTraceTickCount++;
                TraceMaterialState("AFTER_SHOW_" + (_materialTraceTickCount * 250).ToString(CultureInfo.InvariantCulture) + "MS");
            }
            catch (Exception exception)
            {
                ElectrodeMaterialTraceLogV2.WriteException("TIMER_ERROR", "页面显示后材料回读失败", exception);
            }
            finally
            {
                // The check is in finally, so a tick whose trace throws still counts toward the
                // six reads and the timer cannot run forever.
                if (_materialTraceTickCount >= 6)
                    DisposeMaterialTraceTimer();
            }
        }

        /// <summary>
        /// Unsubscribe, stop and dispose share one try block here, and a failure is logged instead
        /// of silently ignored.
        /// </summary>
        private void DisposeMaterialTraceTimer()
        {
            Timer timer = _materialTraceTimer;
            _materialTraceTimer = null;
            if (timer == null) return;
            try
            {
                timer.Tick -= MaterialTraceTimerTick;
                timer.Stop();
                timer.Dispose();
            }
            catch (Exception exception)
            {
                ElectrodeMaterialTraceLogV2.WriteException("TIMER_ERROR", "释放材料回读计时器失败", exception);
            }
        }

        /// <summary>
        /// Uses the same clear-field-first pattern as the batch open timer, applied to the refresh
        /// display timer and its handler.
        /// </summary>
        private void DisposeRefreshDisplayTimer()
        {
            Timer timer = _refreshDisplayTimer;
            _refreshDisplayTimer = null;
            if (timer == null) return;
            try { timer.Tick -= RefreshDisplayTimerTick; timer.Stop(); } catch (Exception) { }
            try { timer.Dispose(); } catch (Exception) { }
        }
        /// <summary>
        /// Supplies the dialog layout bytes from the assembly resources to the base dialog class.
        /// </summary>
        protected override byte[] DlxResource
        {
            get
            {
                return Resources.ElectrodeProgramDialog;
            }
        }
        /// <summary>
        /// Reads a string user attribute (index -1) and parses it as T, ignoring case. A missing
        /// attribute, text that does not parse, or any exception, including a null obj, returns
        /// defaultValue. Enum.TryParse also accepts numeric text, so "2" parses even when 2 is not
        /// a named member.
        /// </summary>
        public static T GetEnumAttributeOrDefault<T>(NXObject obj, string attributeName, T defaultValue = default)
    where T : struct, Enum
        {
            try
            {
                if (obj.HasUserAttribute(attributeName, NXObject.AttributeType.String, -1))
                {
                    string value = obj.GetUserAttribute(attributeName, NXObject.AttributeType.String, -1).StringValue;
                    if (Enum.TryParse(value, true, out T result))
                        return result;
                }
            }
            catch (Exception)
            {

            }
            return defaultValue;
        }
        protected override System.Resources.ResourceManager DlxLableResource => ElectrodeProgramRes.ResourceManager;

        /// <summary>
        /// Both lookups return null while no tree controller exists, and the drop handler treats
        /// null as "neither a group nor an item".
        /// </summary>
        public OperationItemData TryGetItem(Node node) => _treeController?.TryGetItem(node);
        public StepGroup TryGetGroup(Node node) => _treeController?.TryGetGroup(node);

        /// <summary>
        /// First asks the tree controller to rebuild the tree and reselect currentRow. If that
        /// throws, it falls back to a plain RefreshNodeShow. Both failures are written only to
        /// debug output, so the dialog keeps running.
        /// </summary>
        private void RefreshAndReselect(object currentRow)
        {
            try
            {
                _treeController.RefreshAndReselect(currentRow);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("刷新并重新选择工序节点失败：" + ex.Message + ex.StackTrace);
                try
                {
                    RefreshNodeShow();
                }
                catch (Exception refreshException)
                {
                    Debug.WriteLine("重新刷新工序树失败：" + refreshException.Message + refreshException.StackTrace);
                }
            }
        }



        /// <summary>
        /// Returns early unless all three material controls exist. The configured string is split
        /// on semicolons and commas with empty entries dropped, but entries are not trimmed:
        /// "Cu;Gr,,X" gives Cu, Gr, X, and "Cu; Gr" gives "Cu" and " Gr". The same list goes to all
        /// three controls, with a trace written before and after.
        /// </summary>
        private void ConfigureMaterialLists()
        {
            if (stringRoughMaterials == null || stringSemiFinishMaterials == null || stringFinishMaterials == null)
                return;

            var cfg = ConfigData.Config.DefaultElectrodeBaseConfig;
            // A null configuration value becomes an empty array, which leaves all three lists
            // empty.
            string[] materials = (cfg.ElectrodeMaterialsBaseInformation ?? string.Empty)
                .Split(new[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries);
            ElectrodeMaterialTraceLogV2.Write(
                "LIST_CONFIG",
                "配置原文=" + (cfg.ElectrodeMaterialsBaseInformation ?? "<空>") +
                " | 列表=" + string.Join(";", materials));
            TraceMaterialState("BEFORE_LIST_ITEMS");

            stringRoughMaterials.GetProperties().SetStrings("ListItems", materials);
            stringSemiFinishMaterials.GetProperties().SetStrings("ListItems", materials);
            stringFinishMaterials.GetProperties().SetStrings("ListItems", materials);
            TraceMaterialState("AFTER_LIST_ITEMS");
        }

        /// <summary>
        /// Each control takes its own attribute when it is non-empty and otherwise a shared
        /// fallback. The fallback is the first non-blank attribute among rough, semi-finish and
        /// fine, or else the first configured list item. Example: rough empty, semi "Gr", fine
        /// empty, list "Cu;Gr" gives fallback "Gr", so all three controls show "Gr". A null
        /// attribute object with the same list gives "Cu" in all three.
        /// </summary>
        private void LoadMaterialAttributeValues(ElectrodeAttribute electrodeAttribute)
        {
            if (stringRoughMaterials == null || stringSemiFinishMaterials == null || stringFinishMaterials == null)
                return;

            var cfg = ConfigData.Config.DefaultElectrodeBaseConfig;

            string[] materials = (cfg.ElectrodeMaterialsBaseInformation ?? string.Empty)
                .Split(new[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries);

            string defaultMaterial = materials.FirstOrDefault();
            // The fallback is found with IsNullOrWhiteSpace and trimmed, while per-control
            // selection uses IsNullOrEmpty. An attribute made only of spaces is therefore written
            // to its control unchanged.
            string configuredMaterial = FirstConfiguredElectrodeMaterial(electrodeAttribute) ?? defaultMaterial;
            ElectrodeMaterialTraceLogV2.WriteAttribute("VALUE_SOURCE", electrodeAttribute);
            // Logs the same per-control choice that SetMaterialAttributeValue makes below, so the
            // target values can be compared with the traced control state.
            ElectrodeMaterialTraceLogV2.Write("VALUE_TARGET",
                "粗=" + (string.IsNullOrEmpty(electrodeAttribute?.Rough_Materials)
                    ? configuredMaterial : electrodeAttribute.Rough_Materials) +
                " | 中=" + (string.IsNullOrEmpty(electrodeAttribute?.Semi_Finish_Materials)
                    ? configuredMaterial : electrodeAttribute.Semi_Finish_Materials) +
                " | 精=" + (string.IsNullOrEmpty(electrodeAttribute?.Fine_Materials)
                    ? configuredMaterial : electrodeAttribute.Fine_Materials) +
                " | 回退=" + (configuredMaterial ?? "<空>"));
            TraceMaterialState("BEFORE_ATTRIBUTE_VALUES");

            SetMaterialAttributeValue(stringRoughMaterials,
                electrodeAttribute?.Rough_Materials, configuredMaterial);
            SetMaterialAttributeValue(stringSemiFinishMaterials,
                electrodeAttribute?.Semi_Finish_Materials, configuredMaterial);
            SetMaterialAttributeValue(stringFinishMaterials,
                electrodeAttribute?.Fine_Materials, configuredMaterial);
            TraceMaterialState("AFTER_ATTRIBUTE_VALUES");
            // Logs the attribute values next to the controls' Value after the property writes, so
            // any difference between what was set and what the control reports can be seen.
            ElectrodeProgramLogV2.Write(
                "MATERIAL",
                "实体材料写入完成 | 电极=" + (electrodeAttribute?.Electorde_ID ?? "<空>") +
                " | 属性粗=" + (electrodeAttribute?.Rough_Materials ?? "<空>") +
                " | 属性中=" + (electrodeAttribute?.Semi_Finish_Materials ?? "<空>") +
                " | 属性精=" + (electrodeAttribute?.Fine_Materials ?? "<空>") +
                " | 控件粗=" + (stringRoughMaterials.Value ?? "<空>") +
                " | 控件中=" + (stringSemiFinishMaterials.Value ?? "<空>") +
                " | 控件精=" + (stringFinishMaterials.Value ?? "<空>"));
        }

        /// <summary>
        /// Checks rough, semi-finish and fine in that order and returns the first non-blank value,
        /// trimmed. It returns null for a null attribute or when all three are blank.
        /// </summary>
        private static string FirstConfiguredElectrodeMaterial(ElectrodeAttribute electrodeAttribute)
        {
            if (electrodeAttribute == null) return null;
            string[] materials =
            {
                electrodeAttribute.Rough_Materials,
                electrodeAttribute.Semi_Finish_Materials,
                electrodeAttribute.Fine_Materials
            };
            return materials.FirstOrDefault(material => !string.IsNullOrWhiteSpace(material))?.Trim();
        }

        /// <summary>
        /// Logs four views of each material control: Value, the "Value" property, RetainValue and
        /// the list items. Each reader catches its own exceptions and returns a placeholder, so one
        /// failed read does not lose the whole line. The outer catch covers the log call itself.
        /// </summary>
        private void TraceMaterialState(string stage)
        {
            try
            {
                ElectrodeMaterialTraceLogV2.Write(
                    stage,
                    "粗[Value=" + ReadMaterialValue(stringRoughMaterials) +
                    "|Property=" + ReadMaterialPropertyValue(stringRoughMaterials) +
                    "|Retain=" + ReadMaterialRetainValue(stringRoughMaterials) +
                    "|List=" + ReadMaterialList(stringRoughMaterials) +
                    "] | 中[Value=" + ReadMaterialValue(stringSemiFinishMaterials) +
                    "|Property=" + ReadMaterialPropertyValue(stringSemiFinishMaterials) +
                    "|Retain=" + ReadMaterialRetainValue(stringSemiFinishMaterials) +
                    "|List=" + ReadMaterialList(stringSemiFinishMaterials) +
                    "] | 精[Value=" + ReadMaterialValue(stringFinishMaterials) +
                    "|Property=" + ReadMaterialPropertyValue(stringFinishMaterials) +
                    "|Retain=" + ReadMaterialRetainValue(stringFinishMaterials) +
                    "|List=" + ReadMaterialList(stringFinishMaterials) + "]");
            }
            catch (Exception exception)
            {
                ElectrodeMaterialTraceLogV2.WriteException(stage, "记录材料控件状态失败", exception);
            }
        }

        private static string ReadMaterialValue(StringBlock block)
        {
            // A null block and an empty value both give the same empty placeholder here, while the
            // other readers give a separate placeholder for a null block.
            try { return block != null && !string.IsNullOrEmpty(block.Value) ? block.Value : "<空>"; }
            catch (Exception exception) { return "<读取失败:" + exception.Message + ">"; }
        }

        private static string ReadMaterialPropertyValue(StringBlock block)
        {
            try
            {
                if (block == null) return "<控件为空>";
                string value = block.GetProperties().GetString("Value");
                return string.IsNullOrEmpty(value) ? "<空>" : value;
            }
            catch (Exception exception) { return "<读取失败:" + exception.Message + ">"; }
        }

        private static string ReadMaterialRetainValue(StringBlock block)
        {
            try { return block == null ? "<控件为空>" : block.RetainValue.ToString(); }
            catch (Exception exception) { return "<读取失败:" + exception.Message + ">"; }
        }

        private static string ReadMaterialList(StringBlock block)
        {
            try
            {
                if (block == null) return "<控件为空>";
                // A null list from GetStrings is treated as empty, and the items are joined with
                // commas for the log.
                string[] values = block.GetProperties().GetStrings("ListItems") ?? new string[0];
                return values.Length == 0 ? "<空>" : string.Join(",", values);
            }
            catch (Exception exception) { return "<读取失败:" + exception.Message + ">"; }
        }

        /// <summary>
        /// An empty attribute falls back to fallbackValue. When both are null, the control keeps
        /// whatever value it had.
        /// </summary>
        private static void SetMaterialAttributeValue(StringBlock block, string attributeValue, string fallbackValue)
        {
            if (block == null) return;

            string valueToSet = string.IsNullOrEmpty(attributeValue) ? fallbackValue : attributeValue;
            if (valueToSet != null)
            {
                block.GetProperties().SetString("Value", valueToSet);
            }
        }

        /// <summary>
        /// Priority is rough, then semi-finish, then fine. When no stage is enabled, the rough
        /// control's value is still returned.
        /// </summary>
        private string GetActiveMaterial()
        {
            if (useRough.Value) return stringRoughMaterials.Value;
            if (useSemiFinish.Value) return stringSemiFinishMaterials.Value;
            if (useFine.Value) return stringFinishMaterials.Value;
            return stringRoughMaterials.Value;
        }

        /// <summary>
        /// Does nothing when the material has no bound library. Otherwise the same library name is
        /// written to the dialog control, the electrode program and the working scheme, so all
        /// three agree.
        /// </summary>
        private void SelectBoundToolLibrary(string material)
        {
            string targetLibrary = GetBoundToolLibraryName(material);
            if (string.IsNullOrWhiteSpace(targetLibrary)) return;

            enumToolLibrary.ValueAsString = targetLibrary;
            _electrodeProgram.ToolLibraryName = targetLibrary;
            _workingScheme.ToolLibrary = targetLibrary;
        }

        /// <summary>
        /// Re-binds the tool library after a snapshot restore only when a bound library exists and
        /// the current one is blank or is one of the four configured auto libraries. A library the
        /// user picked outside that set is kept. Post machines are synchronized either way, and
        /// then the result is logged.
        /// </summary>
        private void SynchronizeMaterialDependentSettingsAfterSnapshot()
        {
            string activeMaterial = GetActiveMaterial();
            string boundLibrary = GetBoundToolLibraryName(activeMaterial);
            string currentLibrary = enumToolLibrary?.ValueAsString;
            if (!string.IsNullOrWhiteSpace(boundLibrary) &&
                (string.IsNullOrWhiteSpace(currentLibrary) ||
                 IsAutomaticallyBoundToolLibrary(currentLibrary)))
            {
                SelectBoundToolLibrary(activeMaterial);
            }
            SynchronizePostMachinesWithEnabledMaterials();
            ElectrodeProgramLogV2.Write(
                "MATERIAL",
                "快照恢复后材料联动校正 | 活动材料=" + (activeMaterial ?? "<空>") +
                " | 期望刀库=" + (boundLibrary ?? "<空>") +
                " | 当前刀库=" + (enumToolLibrary?.ValueAsString ?? "<空>") +
                " | 机床=" + string.Join(",", GetSelectedPostMachineNames()));
        }

        /// <summary>
        /// Matches the name, ignoring case, against the four template libraries and skips blank
        /// template entries. A blank name or missing configuration gives false.
        /// </summary>
        private static bool IsAutomaticallyBoundToolLibrary(string toolLibraryName)
        {
            if (string.IsNullOrWhiteSpace(toolLibraryName)) return false;

            var template = ConfigData.Config?.DefaultElectrodeProgramTemplate;
            if (template == null) return false;

            string[] knownLibraries =
            {
                template.GenCuToolLibrary, template.HSCuToolLibrary,
                template.GenGrToolLibrary, template.HSGrToolLibrary
            };
            return knownLibraries.Any(name =>
                !string.IsNullOrWhiteSpace(name) &&
                string.Equals(name, toolLibraryName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The machine type text is compared ordinally with the two resource labels, and the
        /// material is classified as copper, graphite or other. Only copper or graphite on a
        /// general or high-speed machine gives a library; for example, copper on a high-speed
        /// machine gives HSCuToolLibrary. Any other combination gives null.
        /// </summary>
        private string GetBoundToolLibraryName(string material)
        {
            bool isGeneralMachine = string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.General_Machine_Tool);
            bool isHighSpeedMachine = string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.High_Speed_Machine_Tool);
            ElectrodeMaterialKind materialKind = ElectrodeMaterialClassifier.Classify(material);

            if (materialKind == ElectrodeMaterialKind.Copper)
            {
                if (isGeneralMachine)
                {
                    return ConfigData.Config.DefaultElectrodeProgramTemplate.GenCuToolLibrary;
                }
                if (isHighSpeedMachine)
                {
                    return ConfigData.Config.DefaultElectrodeProgramTemplate.HSCuToolLibrary;
                }
            }
            else if (materialKind == ElectrodeMaterialKind.Graphite)
            {
                if (isGeneralMachine)
                {
                    return ConfigData.Config.DefaultElectrodeProgramTemplate.GenGrToolLibrary;
                }
                if (isHighSpeedMachine)
                {
                    return ConfigData.Config.DefaultElectrodeProgramTemplate.HSGrToolLibrary;
                }
            }

            return null;
        }


        /// <summary>
        /// When stage use is switched, every other enabled stage whose material text differs from
        /// this stage's material is switched off. As a result, all enabled stages share one
        /// material. Example: use is rough, rough "Cu", semi-finish enabled with "Gr" and fine
        /// enabled with "Cu": semi-finish is unchecked and fine stays enabled. The comparison is
        /// ordinal, on the controls' "Value" property.
        /// </summary>
        private void MaterialCheck(string use)
        {
            string roughMaterial = stringRoughMaterials.GetProperties().GetString("Value");
            // 获取 SemiFinish（中等精加）控件的属性值
            string semiFinishValue = stringSemiFinishMaterials.GetProperties().GetString("Value");
            // 获取 FinishMaterials（精加）控件的属性值
            string finishValue = stringFinishMaterials.GetProperties().GetString("Value");
            if (use == ElectrodeProgramRes.RoughB)
            {
                if (useSemiFinish.Value && semiFinishValue != roughMaterial
                    )
                {
                    // The value is known to be true here, so negating it always sets it to false.
                    useSemiFinish.Value = !useSemiFinish.Value;
                }
                if (useFine.Value && finishValue != roughMaterial)
                {
                    useFine.Value = !useFine.Value;
                }
            }
            else if (use == ElectrodeProgramRes.Semi_Finish)
            {
                if (useRough.Value && roughMaterial != semiFinishValue)
                {
                    useRough.Value = !useRough.Value;
                }
                if (useFine.Value && finishValue != semiFinishValue)
                {
                    useFine.Value = !useFine.Value;
                }
            }
            else if (use == ElectrodeProgramRes.FineA)
            {
                if (useSemiFinish.Value && semiFinishValue != finishValue)
                {
                    useSemiFinish.Value = !useSemiFinish.Value;
                }
                if (useRough.Value && roughMaterial != finishValue)
                {
                    useRough.Value = !useRough.Value;
                }
            }
        }

        private void EditNodeData(OperationItemData operationItemData, int columnID, string editText)
        {
            _operationEditor.Edit(operationItemData, columnID, editText);
        }

        /// <summary>
        /// Enables or disables every program-building button, the three tab pages, the completion
        /// buttons and the add-group button together.
        /// </summary>
        private void ButtonEnable(bool enable)
        {
            buttonAuto.Enable = enable;
            buttonRough.Enable = enable;
            buttonRestRough.Enable = enable;
            buttonDatum.Enable = enable;
            buttonSemiFinish.Enable = enable;
            buttonFinish.Enable = enable;
            buttonEngraving.Enable = enable;
            tabPage3.Enable = enable;
            tabPage2.Enable = enable;
            tabPage5.Enable = enable;
            SetCompletionButtonsEnabled(enable);
            buttonAddGroup.Enable = enable;
        }

        private void SetCompletionButtonsEnabled(bool enable)
        {
            buttonApply.Enable = enable;
            // The start button may not exist, so it is null-checked while the apply button is not.
            if (buttonStart != null) buttonStart.Enable = enable;
        }
        private void CreateTempTool()
        {
            _toolService.Create();
        }

        /// <summary>
        /// Runs electrode analysis with the datum protection allowance and the scanning height. If
        /// analysis fails or yields no electrode, everything is disabled and geometry is not
        /// initialized. After success, an empty current scheme still keeps apply, start and
        /// add-group disabled.
        /// </summary>
        private void Analyze()
        {
            double protectionAllowance = doubleDatumProtectionAllowance.Value;
            double safetyHeight = doubleScanningHeight.Value;
            _electrodeProgram.EleAnalysis(protectionAllowance, safetyHeight);

            if (!_electrodeProgram.IsAnalysised || _electrodeProgram.electrode == null)
            {
                ButtonEnable(false);
                SetGroupButton(false);
                return;
            }

            _electrodeProgram.InitGeometry(enumMCS.ValueAsString);
            ButtonEnable(true);
            SetGroupButton(true);
            if (_workingScheme.CurrentScheme.Count == 0)
            {
                SetCompletionButtonsEnabled(false);
                buttonAddGroup.Enable = false;
            }
        }
        /// <summary>
        /// Each tree callback wrapper sends exceptions from its Core method to
        /// ShowCallbackErrorSafely, so an error appears as a message instead of leaving the NX
        /// callback.
        /// </summary>
        private void OnDefaultProgramActionCallback(Tree tree, Node node, int columnID)
        {
            try
            {
                OnDefaultProgramActionCallbackCore(tree, node, columnID);
            }
            catch (Exception exception)
            {
                ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, exception);
            }
        }

        /// <summary>
        /// Dispatches by column title. For the default tool column, the node is refreshed and the
        /// scheme marked as created only when the edit returns true. For the reference tool column,
        /// both steps always happen.
        /// </summary>
        private void OnDefaultProgramActionCallbackCore(Tree tree, Node node, int columnID)
        {
            string columnTitle = tree.GetColumnTitle(columnID);
            if (columnTitle == ElectrodeProgramRes.Default_Tool)
            {
                if (EditDefaultToolSelectedOperation())
                {
                    treeProgramManager.UpdateNode(treeProgramManager.CurrentDataRow);
                    _workingScheme.MarkAsCreated();
                }
            }
            else if (columnTitle == ElectrodeProgramRes.Reference_Tool)
            {
                EditReferenceToolSelectedOperation();
                treeProgramManager.UpdateNode(treeProgramManager.CurrentDataRow);
                _workingScheme.MarkAsCreated();
            }
        }

        private void OnSelectWorkpieceCallback(Tree tree, Node node, int columnID, bool selected)
        {
            // Acts only in scheme-editing mode, only on selection and not deselection, only with a
            // node, and only after initialization and base data loading both succeeded.
            if (!SchemeEditingOnly || selected == false || node == null ||
                !_initializeSucceeded || !_baseDataLoadedSuccessfully) return;
            OnDefaultWorkpieceActionCallback(tree, node, columnID);
        }

        private void OnDefaultWorkpieceActionCallback(Tree tree, Node node, int columnID)
        {
            try
            {
                OnDefaultWorkpieceActionCallbackCore(tree, node, columnID);
            }
            catch (Exception exception)
            {
                ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, exception);
            }
        }

        private void OnDefaultWorkpieceActionCallbackCore(Tree tree, Node node, int columnID)
        {
            // Finds the electrode whose Tag matches the selected row's part. It navigates only
            // when a match exists and differs from the current index, so selecting the current
            // electrode again does nothing.
            var selected = treeWorkpieceManager.GetValue(node);
            if (selected == null) return;
            int targetIndex = _electrodeProgram.electrodeState.ElectrodeList.FindIndex(part =>
                part != null && selected.Part != null && part.Tag == selected.Part.Tag);
            if (targetIndex >= 0 && targetIndex != _electrodeProgram.electrodeState.CurrentIndex)
            {
                RequestElectrodeNavigation(targetIndex);
            }
        }
        /// <summary>
        /// Only the Name column can start a drag; every other column returns None.
        /// </summary>
        private Node.DragType IsDragAllowedCallback(Tree tree, Node node, int columnID)
        {
            string columnTitle = tree.GetColumnTitle(columnID);
            if (columnTitle == ElectrodeProgramRes.Name)
            {
                return Node.DragType.All;
            }
            else
            {
                return Node.DragType.None;
            }
        }
        /// <summary>
        /// Dropping a node on itself is refused. Between two child nodes, or between two top-level
        /// nodes, both Before and After are allowed. A child onto a top-level node, or a top-level
        /// node onto a child, allows only After.
        /// </summary>
        private Node.DropType IsDropAllowedCallback(Tree tree, Node node, int columnID, Node targetNode, int targetColumnID)
        {
            if (node.Tag == targetNode.Tag)
            {
                return Node.DropType.None;
            }
            if (node.ParentNode != null)
            {
                if (targetNode.ParentNode != null)
                    return Node.DropType.BeforeAndAfter;
                return Node.DropType.After;
            }
            else
            {
                if (targetNode.ParentNode != null)
                    return Node.DropType.After;
                return Node.DropType.BeforeAndAfter;
            }
        }
        private bool OnDropCallback(Tree tree, Node[] node, int columnID, Node targetNode, int targetColumnID, Node.DropType dropType, int dropMenuItemId)
        {
            try
            {
                return OnDropCallbackCore(tree, node, columnID, targetNode, targetColumnID, dropType, dropMenuItemId);
            }
            catch (Exception exception)
            {
                ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, exception);
                return false;
            }
        }


        /// <summary>
        /// 树节点拖拽移动回调。整体移动所选计划集合或工序，成功后刷新工序树。
        /// </summary>
        private bool OnDropCallbackCore(Tree tree, Node[] nodes, int columnID, Node targetNode, int targetColumnID, Node.DropType dropType, int dropMenuItemId)
        {
            // A null array and null entries are dropped, and the call fails when nothing is left
            // or there is no target.
            Node[] selectedNodes = (nodes ?? new Node[0]).Where(node => node != null).ToArray();
            if (selectedNodes.Length == 0 || targetNode == null) return false;
            // The row of the first dragged node is kept so it can be reselected after the tree is
            // refreshed.
            object targetRow = treeProgramManager.GetValue(selectedNodes[0]);
            // Only Before maps to Before; After and any other drop type map to After.
            DropPosition position = dropType == Node.DropType.Before ? DropPosition.Before : DropPosition.After;
            List<StepGroup> groups = selectedNodes
                .Select(TryGetGroup)
                .Where(group => group != null)
                .Distinct()
                .ToList();
            List<OperationItemData> items = selectedNodes
                .Select(TryGetItem)
                .Where(item => item != null)
                .Distinct()
                .ToList();
            OperationItemData target = TryGetItem(targetNode);
            // Dropping onto an operation uses the group that contains it, through its parent node.
            // No group either way fails the drop.
            StepGroup targetGroup = TryGetGroup(targetNode) ?? TryGetGroup(targetNode.ParentNode);
            if (targetGroup == null) return false;
            // Groups dropped onto an operation are always placed after that operation's group.
            if (target != null && groups.Count == selectedNodes.Length) position = DropPosition.After;

            bool success;
            // A move runs only when every selected node resolved to a distinct group, or every one
            // to a distinct operation. Mixed selections, nodes that resolve to neither, or two
            // nodes resolving to the same object make a count differ and return false.
            if (groups.Count == selectedNodes.Length)
            {
                success = _treeMutationService.MoveGroups(_workingScheme, _electrodeProgram, groups, targetGroup, position);
            }
            else if (items.Count == selectedNodes.Length)
            {
                success = _treeMutationService.MoveItems(_workingScheme, _electrodeProgram, items, targetGroup, target, position);
            }
            else return false;
            // The tree is refreshed and the dragged row reselected only after a successful move.
            if (success) RefreshAndReselect(targetRow);
            return success;
        } 

    }
}
