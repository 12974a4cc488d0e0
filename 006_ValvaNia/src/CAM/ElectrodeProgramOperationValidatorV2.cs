/*
 * Checks that rows picked in the electrode program UI resolve to an NX CAM operation with a usable
 * tool. Any problem is reported through the injected message callback. Validate runs its checks in
 * a fixed order and stops at the first failure: a row must be present, it must have some identity,
 * the supplied getter must return a CAM setup, CamOperationIdentityResolverV2 must find an
 * operation, and that operation must have a tool parent in the machine-tool view. ValidateAll
 * applies Validate across a whole selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen;
using NXOpen.CAM;
using static NXOpen.NXMessageBox;

namespace ValvaNia.CAM
{
    internal sealed class ElectrodeProgramOperationValidatorV2
    {
        /// <summary>
        /// The getter is called on every validation, so each check sees the setup that is current
        /// at that moment.
        /// </summary>
        private readonly Func<CAMSetup> _getCamSetup;
        private readonly Action<DialogType, string> _showMessage;
        private readonly string _selectOperationFirstMessage;


        public ElectrodeProgramOperationValidatorV2(Func<CAMSetup> getCamSetup, Action<DialogType, string> showMessage,
                                                    string selectOperationFirstMessage)
        {
            _getCamSetup = getCamSetup ?? throw new ArgumentNullException(nameof(getCamSetup));
            _showMessage = showMessage ?? throw new ArgumentNullException(nameof(showMessage));
            // A null prompt becomes an empty string, so the message callback never receives null
            // from this class.
            _selectOperationFirstMessage = selectOperationFirstMessage ?? string.Empty;
        }


        public bool Validate(OperationItemData item)
        {
            if (item == null)
            {
                _showMessage(DialogType.Information, _selectOperationFirstMessage);
                return false;
            }

            // The display name prefers Name, then OperationName, then a fixed fallback text. It is
            // only used inside warning messages.
            string operationName = !string.IsNullOrWhiteSpace(item.Name) ? item.Name : item.OperationName;
            if (string.IsNullOrWhiteSpace(operationName))
            {
                operationName = "所选工序";
            }

            // The resolver needs either an operation name or a non-null tag to find anything, so a
            // row with neither fails before the CAM setup is fetched.
            if (string.IsNullOrWhiteSpace(item.OperationName) && item.OperationTag == Tag.Null)
            {
                ShowUnavailableWarning(operationName, "没有有效的工序名称");
                return false;
            }

            CAMSetup camSetup = _getCamSetup();
            if (camSetup == null)
            {
                ShowUnavailableWarning(operationName, "当前工作部件没有有效的 CAM Setup");
                return false;
            }

            Operation operation = CamOperationIdentityResolverV2.Resolve(camSetup, item, out string error);
            if (operation == null)
            {
                // The resolver's own error text wins. Otherwise the reason tells apart a row with
                // no default tool from one whose tool was set but produced no NX operation.
                string reason = !string.IsNullOrWhiteSpace(error) ? error :
                    string.IsNullOrWhiteSpace(item.DefaultTool) ? "未配置刀具，且没有生成对应的 NX 工序" :
                    "没有生成对应的 NX 工序，所选刀具可能不存在或无效";
                ShowUnavailableWarning(operationName, reason);
                return false;
            }

            Tool usedTool = null;
            // Any exception from GetParent is swallowed, and the row is then reported exactly like
            // an operation with no tool.
            try
            {
                usedTool = operation.GetParent(CAMSetup.View.MachineTool) as Tool;
            }
            catch (Exception)
            {
            }

            if (usedTool == null || usedTool.Tag == Tag.Null)
            {
                ShowUnavailableWarning(operationName, "NX 工序没有绑定有效刀具");
                return false;
            }

            return true;
        }


        public bool ValidateAll(IEnumerable<OperationItemData> items)
        {
            List<OperationItemData> operations = (items ?? Enumerable.Empty<OperationItemData>())
                .Where(item => item != null).ToList();
            // Null entries are dropped first, so a selection of only nulls gets the same prompt as
            // an empty selection.
            if (operations.Count == 0)
            {
                _showMessage(DialogType.Information, _selectOperationFirstMessage);
                return false;
            }

            // All stops at the first item that fails, so one call shows at most one warning.
            return operations.All(Validate);
        }


        private void ShowUnavailableWarning(string operationName, string reason)
        {
            _showMessage(DialogType.Warning,
                         $"工序“{operationName}”无法使用当前功能。\n原因：{reason}。\n请先选择有效刀具并重新生成工序。");
        }
    }
}
