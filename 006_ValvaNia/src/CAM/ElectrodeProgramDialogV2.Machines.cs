/*
 * Builds a two-column tree of machine templates from the configuration under one root node and
 * keeps its checkboxes in step with the electrode materials enabled for rough, semi-finish and
 * finish stages. Each child node is mapped to its template in _machineNodes, which the sync,
 * restore, name-gathering and validation methods all read, so LoadMachineTreeData must run before
 * them. By default the first copper machine and the first graphite machine are checked when an
 * enabled material classifies as that kind. Validation requires a machining scheme and, when
 * post-processing or shop documentation is on, a matching program template and, for
 * post-processing, at least one checked machine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoZo.Config;
using ValvaNia.CAM.Data;
using ValvaNia.PostProcess;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.CAM;
using BlockStyler = NXOpen.BlockStyler;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 电极加工程序弹窗 V2。
    /// </summary>
    public partial class ElectrodeProgramDialogV2 : Base.DialogBase
    {
        /// <summary>
        /// Checkbox state values that every method here sets and compares;
        /// GetSelectedPostMachineNames treats only state 2 as checked.
        /// </summary>
        private const int MachineNodeUnchecked = 1;
        private const int MachineNodeChecked = 2;

        /// <summary>
        /// Rebuilds the whole tree each time, so any manual checks are replaced by the computed
        /// defaults.
        /// </summary>
        private void LoadMachineTreeData()
        {
            _machineNodes.Clear();
            // Deleting the current root until none is left removes every top-level node together
            // with its children.
            while (treeMachine.RootNode != null)
            {
                treeMachine.DeleteNode(treeMachine.RootNode);
            }

            // Columns are inserted only on the first load; the flag stops later reloads from
            // adding duplicate columns.
            if (!_machineTreeColumnsInitialized)
            {
                treeMachine.InsertColumn(0, ElectrodeProgramRes.Name, 140);
                treeMachine.InsertColumn(1, PostProcessRes.Post_name, 160);
                _machineTreeColumnsInitialized = true;
            }

            BlockStyler.Node rootNode = treeMachine.CreateNode(PostProcessRes.Machine);
            rootNode.DisplayIcon = "machine_library";
            rootNode.SelectedIcon = "machine_library";
            treeMachine.InsertNode(rootNode, null, null, BlockStyler.Tree.NodeInsertOption.AlwaysLast);
            // The root starts unchecked whatever its children's states are; it is not in
            // _machineNodes, so it never counts as a selected machine.
            rootNode.SetState(MachineNodeUnchecked);
            rootNode.Expand(BlockStyler.Node.ExpandOption.Expand);

            // With no configuration, the tree holds only the root node.
            List<MachineTemplate> machineTemplates = ConfigData.Config?.MachineTemplates
                ?? new List<MachineTemplate>();
            HashSet<MachineTemplate> defaultMachines = GetDefaultPostMachines(machineTemplates);

            // Null templates are skipped; column 0 shows the template name and column 1 the post
            // name, or blank when it is null.
            foreach (var item in machineTemplates.Where(item => item != null))
            {
                BlockStyler.Node childNode = treeMachine.CreateNode(item.Name);
                childNode.DisplayIcon = "machine_control";
                childNode.SelectedIcon = "machine_control";
                treeMachine.InsertNode(childNode, rootNode, null, BlockStyler.Tree.NodeInsertOption.AlwaysLast);
                childNode.SetColumnDisplayText(1, item.PostName ?? string.Empty);
                childNode.SetState(defaultMachines.Contains(item)
                    ? MachineNodeChecked
                    : MachineNodeUnchecked);
                // Only child nodes are mapped, so lookups and state scans below never see the
                // root.
                _machineNodes[childNode] = item;
            }

            treeMachine.SelectNode(rootNode, true, true);
        }

        /// <summary>
        /// For example, if one enabled material classifies as Copper and none as Graphite, the set
        /// holds just the first machine with IsCopper, or is empty when no machine has that flag. A
        /// machine flagged as both can be returned for both kinds, and the set keeps it once.
        /// </summary>
        private HashSet<MachineTemplate> GetDefaultPostMachines(IEnumerable<MachineTemplate> machines)
        {
            List<MachineTemplate> machineList = machines?.Where(machine => machine != null).ToList()
                ?? new List<MachineTemplate>();
            HashSet<MachineTemplate> defaultMachines = new HashSet<MachineTemplate>();
            List<string> enabledMaterials = GetEnabledMaterialValues();

            if (enabledMaterials.Any(material =>
                ElectrodeMaterialClassifier.Classify(material) == ElectrodeMaterialKind.Copper))
            {
                MachineTemplate copperMachine = machineList.FirstOrDefault(machine => machine.IsCopper);
                if (copperMachine != null)
                    defaultMachines.Add(copperMachine);
            }

            if (enabledMaterials.Any(material =>
                ElectrodeMaterialClassifier.Classify(material) == ElectrodeMaterialKind.Graphite))
            {
                MachineTemplate graphiteMachine = machineList.FirstOrDefault(machine => machine.IsGraphite);
                if (graphiteMachine != null)
                    defaultMachines.Add(graphiteMachine);
            }

            return defaultMachines;
        }

        /// <summary>
        /// Collects the raw material strings of the stages whose toggles are on; a null value is
        /// added when its string block is null.
        /// </summary>
        private List<string> GetEnabledMaterialValues()
        {
            List<string> values = new List<string>();
            if (useRough?.Value ?? false)
                values.Add(stringRoughMaterials?.Value);
            if (useSemiFinish?.Value ?? false)
                values.Add(stringSemiFinishMaterials?.Value);
            if (useFine?.Value ?? false)
                values.Add(stringFinishMaterials?.Value);

            // When no stage is enabled, the rough materials string is used as a fallback, so
            // defaults can still be derived.
            if (values.Count == 0 && !string.IsNullOrWhiteSpace(stringRoughMaterials?.Value))
            {
                values.Add(stringRoughMaterials.Value);
            }

            return values;
        }

        private void SynchronizePostMachinesWithEnabledMaterials()
        {
            // Nothing is loaded yet, so there is nothing to synchronize.
            if (_machineNodes.Count == 0)
                return;

            // Materials that classify as None are dropped, so they never count as copper or
            // graphite.
            HashSet<ElectrodeMaterialKind> enabledKinds = new HashSet<ElectrodeMaterialKind>(GetEnabledMaterialValues()
                .Select(ElectrodeMaterialClassifier.Classify)
                .Where(kind => kind != ElectrodeMaterialKind.None));
            bool hasCopper = enabledKinds.Contains(ElectrodeMaterialKind.Copper);
            bool hasGraphite = enabledKinds.Contains(ElectrodeMaterialKind.Graphite);

            // 删除已取消材质对应的后处理默认联动，但不自动删除用户手动勾选的其他机床。
            foreach (var item in _machineNodes)
            {
                MachineTemplate machine = item.Value;
                if (machine == null)
                    continue;

                bool materialPostMachine = machine.IsCopper || machine.IsGraphite;
                // Machines that are neither copper nor graphite always pass, so manual checks on
                // them survive. A material machine passes only if its kind is enabled; for
                // example, a checked graphite machine is unchecked when only copper remains.
                bool shouldBeChecked = !materialPostMachine
                    || (machine.IsCopper && hasCopper)
                    || (machine.IsGraphite && hasGraphite);

                // This pass only unchecks; it never checks a node.
                if (!shouldBeChecked)
                {
                    item.Key.SetState(MachineNodeUnchecked);
                }
            }

            // 重新计算已不存在的默认内置机床时，只按当前启用材质补足缺失联动。
            bool hasVisibleCopper = hasCopper
                && _machineNodes.Any(item => item.Value?.IsCopper == true
                    && item.Key.GetState() == MachineNodeChecked);
            // Like hasVisibleCopper above, this is true only if the kind is enabled and some
            // machine of that kind is still checked after the unchecking pass.
            bool hasVisibleGraphite = hasGraphite
                && _machineNodes.Any(item => item.Value?.IsGraphite == true
                    && item.Key.GetState() == MachineNodeChecked);
            // Defaults are recomputed from the mapped templates, with the same first-match rule
            // used at load time.
            HashSet<MachineTemplate> defaultPostMachines = GetDefaultPostMachines(_machineNodes.Values);

            foreach (var item in _machineNodes)
            {
                if (!defaultPostMachines.Contains(item.Value))
                    continue;

                // A default is checked only when its kind is enabled and no machine of that kind
                // is checked, so a user's own choice of machine for that kind is kept.
                if ((item.Value.IsCopper && hasCopper && !hasVisibleCopper)
                    || (item.Value.IsGraphite && hasGraphite && !hasVisibleGraphite))
                {
                    item.Key.SetState(MachineNodeChecked);
                    if (item.Value.IsCopper)
                        hasVisibleCopper = true;
                    if (item.Value.IsGraphite)
                        hasVisibleGraphite = true;
                }
            }
        }

        /// <summary>
        /// Applies one toggle to the clicked node or to the whole selection.
        /// </summary>
        private void MachineOnStateChangeCallback(BlockStyler.Tree tree, BlockStyler.Node node, int state)
        {
            BlockStyler.Node[] selectedNodes = tree.GetSelectedNodes() ?? new BlockStyler.Node[0];
            // Clicking a node outside the current selection selects that node, and the empty array
            // then limits the change to the clicked node.
            if (selectedNodes.Length > 0 && !selectedNodes.Contains(node))
            {
                tree.SelectNode(node, true, true);
                selectedNodes = new BlockStyler.Node[0];
            }

            // The new state is the flip of the clicked node's state as read through GetState.
            int targetState =
                node.GetState() == MachineNodeUnchecked
                    ? MachineNodeChecked
                    : MachineNodeUnchecked;

            if (selectedNodes.Length == 0)
            {
                SetMachineNodeState(node, targetState);
                return;
            }

            // Every selected node gets the same target, so a mixed selection becomes uniform.
            foreach (BlockStyler.Node selectedNode in selectedNodes)
            {
                SetMachineNodeState(selectedNode, targetState);
            }
        }

        /// <summary>
        /// Recurses through all descendants, so toggling the root sets every machine node to the
        /// same state.
        /// </summary>
        private static void SetMachineNodeState(BlockStyler.Node node, int state)
        {
            if (node == null)
                return;

            node.SetState(state);
            for (BlockStyler.Node childNode = node.FirstChildNode;
                 childNode != null;
                 childNode = childNode.NextSiblingNode)
            {
                SetMachineNodeState(childNode, state);
            }
        }

        /// <summary>
        /// Returns the names of checked machines; blank names are dropped, and duplicate names are
        /// kept.
        /// </summary>
        private string[] GetSelectedPostMachineNames()
        {
            return _machineNodes
                .Where(item => item.Key.GetState() == MachineNodeChecked
                    && item.Value != null)
                .Select(item => item.Value.Name)
                .Where(name => !string.IsNullOrWhiteSpace(name))
                .ToArray();
        }

        private bool ValidatePostProcessSettings(out string error)
        {
            error = null;
            // A missing or empty scheme fails before any output checks are made.
            if (_workingScheme?.CurrentScheme == null || _workingScheme.CurrentScheme.Count == 0)
            {
                error = "请先设置加工方案。";
                return false;
            }

            bool smartPost = togglePost?.Value ?? false;
            bool shopDocumentation = toggleShopDocumentation?.Value ?? false;
            // With neither output enabled, no template or machine is needed.
            if (!smartPost && !shopDocumentation)
            {
                return true;
            }

            string templateName = enumElectrodePostTemplate?.ValueAsString;
            // Only Program-type templates count, and names are matched ignoring case; a null
            // template list counts as no match.
            bool hasTemplate = ConfigData.Config?.ProgramBillTemplateConfigs?.Any(template =>
                template != null
                && template.ProgramType == SheetProgramTemplateType.Program
                && string.Equals(template.Name, templateName, StringComparison.OrdinalIgnoreCase)) == true;
            if (!hasTemplate)
            {
                error = string.IsNullOrWhiteSpace(templateName)
                    ? "请选择有效的电极程序单模板。"
                    : "配置中找不到电极程序单模板：" + templateName;
                return false;
            }

            // Shop documentation alone needs no machine; post-processing needs at least one
            // checked name.
            if (smartPost && GetSelectedPostMachineNames().Length == 0)
            {
                error = "已启用后处理，请至少选择一台后处理机床。";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Takes newline-separated names and matches them to nodes ignoring case; empty entries are
        /// skipped.
        /// </summary>
        private void RestoreSelectedPostMachines(string serializedMachineNames)
        {
            HashSet<string> selectedNames = new HashSet<string>(
                (serializedMachineNames ?? string.Empty).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries),
                StringComparer.OrdinalIgnoreCase);

            // Every mapped node is overwritten, so defaults from loading are replaced and unnamed
            // machines are unchecked.
            foreach (var item in _machineNodes)
            {
                bool selected = item.Value?.Name != null && selectedNames.Contains(item.Value.Name);
                item.Key.SetState(selected
                    ? MachineNodeChecked
                    : MachineNodeUnchecked);
            }
        }

        /// <summary>
        /// Searches the nested groups depth-first with an explicit stack and returns true at the
        /// first Operation found.
        /// </summary>
        private static bool HasOperationsUnderProgramRoot(NCGroup rootGroup)
        {
            if (rootGroup == null)
                return false;

            try
            {
                Stack<NCGroup> pending = new Stack<NCGroup>();
                pending.Push(rootGroup);

                while (pending.Count > 0)
                {
                    NCGroup current = pending.Pop();
                    foreach (CAMObject member in current.GetMembers())
                    {
                        if (member is NXOpen.CAM.Operation)
                            return true;

                        if (member is NCGroup childGroup)
                            pending.Push(childGroup);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while walking the groups is written to debug output, and the method
                // then reports no operations.
                System.Diagnostics.Debug.WriteLine("检查已生成程序组失败: " + ex.Message);
            }

            return false;
        }
    }
}
