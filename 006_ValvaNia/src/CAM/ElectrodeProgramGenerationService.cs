/*
 * Turns the preset operation template for one step into operation items in a working scheme, then
 * asks the program to build them. Generate finds the step's template items in the configuration
 * preset and takes one of three paths. An empty scheme is initialised and previewed. For a loaded
 * program, the items are handed to a callback. Otherwise the items are merged into the selected
 * group or a new step group before operations are added. UI updates go through optional request
 * delegates. Null means nothing was generated here, either because input was missing or because
 * the loaded-program callback took over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoZo.CAM;
using ValvaNia.CAM.Data;

namespace ValvaNia.CAM
{
    /// <summary>
    /// Bundles the inputs and UI callbacks for one Generate call. Every delegate is invoked with
    /// ?., so any of them may be left unset.
    /// </summary>
    internal sealed class ElectrodeProgramGenerationRequestV2
    {
        public CamConfig CamConfig { get; set; }

        public OperationStepEnum Step { get; set; }

        public WorkingScheme WorkingScheme { get; set; }

        public ElectrodeProgramV2 Program { get; set; }

        public string ToolLibraryName { get; set; }

        public bool IsLoadedProgram { get; set; }

        public StepGroup SelectedGroup { get; set; }

        public object CurrentRow { get; set; }

        public Action<IEnumerable<ManufacturingSchemeItem>> ShowTemplateItems { get; set; }

        public Action<List<OperationItemData>> AddItemsToLoadedProgram { get; set; }

        public Action<StepGroup> SetLastAddedGroup { get; set; }

        public Action RefreshNodes { get; set; }

        public Action<object> RefreshAndReselect { get; set; }

        public Action SyncScanningHeight { get; set; }

        public Action<bool> SetApplyEnabled { get; set; }

        public Action<bool> SetAddGroupEnabled { get; set; }
    }

    internal sealed class ElectrodeProgramGenerationServiceV2
    {
        public OperationBatchResultV2 Generate(ElectrodeProgramGenerationRequestV2 request)
        {
            if (request == null || request.WorkingScheme == null || request.Program == null || request.CamConfig == null)
            {
                return null;
            }

            // Only the first preset entry that matches the step is used. A missing or empty entry
            // returns null before any UI callback runs.
            var stepItems = request.CamConfig.ConfigPreset.ConfigurationPreset
                .FirstOrDefault(item => item.Step == request.Step)?.Items;
            if (stepItems == null || stepItems.Count == 0)
            {
                return null;
            }

            request.ShowTemplateItems?.Invoke(stepItems);

            if (request.WorkingScheme.CurrentScheme.Count == 0)
            {
                return CreateInitialScheme(request, stepItems);
            }

            // Names and step indexes are computed against the current scheme before any new item
            // is added to it.
            List<OperationItemData> newItems = CreateNewItems(request.WorkingScheme, stepItems);
            // For a loaded program the items are not added to the scheme here. The callback
            // receives them, and null is returned.
            if (request.IsLoadedProgram)
            {
                request.AddItemsToLoadedProgram?.Invoke(newItems);
                return null;
            }

            // Inserting into existing content needs both a current row and a selected group. If
            // the selected group has a different step type, a new group is added instead. Either
            // way the row is reselected after the refresh.
            if (request.CurrentRow != null && request.SelectedGroup != null)
            {
                if (request.SelectedGroup.StepType == request.Step)
                {
                    request.WorkingScheme.AddItems(request.SelectedGroup.Id, newItems);
                    request.SetLastAddedGroup?.Invoke(request.WorkingScheme.FindGroup(request.SelectedGroup.Id));
                }
                else
                {
                    AddNewStepGroup(request, newItems);
                }

                OperationBatchResultV2 operationResult = request.Program.AddOperation(request.WorkingScheme, "PROGRAM", true);
                request.RefreshNodes?.Invoke();
                request.RefreshAndReselect?.Invoke(request.CurrentRow);
                request.SetApplyEnabled?.Invoke(request.WorkingScheme.CurrentScheme.Count > 0);
                return operationResult;
            }

            AddNewStepGroup(request, newItems);
            OperationBatchResultV2 result = request.Program.AddOperation(request.WorkingScheme, "PROGRAM", true);
            request.RefreshNodes?.Invoke();
            request.SetApplyEnabled?.Invoke(request.WorkingScheme.CurrentScheme.Count > 0);
            return result;
        }

        private static OperationBatchResultV2 CreateInitialScheme(
            ElectrodeProgramGenerationRequestV2 request,
            IEnumerable<ManufacturingSchemeItem> stepItems)
        {
            // The tool library is set before items are built, because each OperationItemData is
            // constructed with WorkingScheme.ToolLibrary.
            request.WorkingScheme.InitWorkingScheme(new ManufacturingScheme(), string.Empty);
            request.Program.ToolLibraryName = request.ToolLibraryName;
            request.WorkingScheme.ToolLibrary = request.ToolLibraryName;
            foreach (ManufacturingSchemeItem item in stepItems)
            {
                request.WorkingScheme.CurrentScheme.Add(new OperationItemData(item, request.WorkingScheme.ToolLibrary));
            }

            // Display groups are rebuilt by grouping items on OperationStep. A template spanning
            // several steps therefore yields one group per step, in the order each step first
            // appears.
            request.WorkingScheme.DisplayStepGroups = request.WorkingScheme.CurrentScheme
                .GroupBy(item => item.OperationStep)
                .Select(group => new StepGroup(group.Key, group.ToList()))
                .ToList();
            request.SetLastAddedGroup?.Invoke(request.WorkingScheme.DisplayStepGroups.FirstOrDefault());
            request.RefreshNodes?.Invoke();

            OperationBatchResultV2 result = request.Program.CreatePreviewOperation(
                request.WorkingScheme,
                true);
            // Scanning height is synced only after a successful preview. Apply is enabled when any
            // item exists, and adding groups is always enabled.
            if (result.IsSuccess)
            {
                request.SyncScanningHeight?.Invoke();
            }
            request.SetApplyEnabled?.Invoke(request.WorkingScheme.CurrentScheme.Count > 0);
            request.SetAddGroupEnabled?.Invoke(true);
            return result;
        }

        private static List<OperationItemData> CreateNewItems(
            WorkingScheme workingScheme,
            IEnumerable<ManufacturingSchemeItem> stepItems)
        {
            List<OperationItemData> newItems = new List<OperationItemData>();
            foreach (ManufacturingSchemeItem item in stepItems)
            {
                string localOperationName = item.OperationName;
                string newName = localOperationName;
                int count = 0;
                // Only items already in the scheme are checked, not names chosen earlier in this
                // batch. Example: with ROUGH and ROUGH_COPY0 present, the loop tries ROUGH, then
                // ROUGH_COPY0, and settles on ROUGH_COPY1.
                while (workingScheme.CurrentScheme.Any(existing => existing.OperationName == newName))
                {
                    newName = $"{localOperationName}_COPY{count++}";
                }

                // StepIndex is 1-based and continues after both the scheme and the items built so
                // far. With 5 scheme items, the batch gets 6, 7, 8 and so on.
                OperationItemData operation = new OperationItemData(item, workingScheme.ToolLibrary)
                {
                    OperationName = newName,
                    StepIndex = workingScheme.CurrentScheme.Count + newItems.Count + 1
                };
                newItems.Add(operation);
            }

            return newItems;
        }

        private static void AddNewStepGroup(
            ElectrodeProgramGenerationRequestV2 request,
            List<OperationItemData> newItems)
        {
            // The new group holds the same item objects that join CurrentScheme, and it is
            // reported as the last added group.
            StepGroup jobGroup = new StepGroup(request.Step, newItems);
            request.WorkingScheme.CurrentScheme.AddRange(newItems);
            request.WorkingScheme.DisplayStepGroups.Add(jobGroup);
            request.SetLastAddedGroup?.Invoke(jobGroup);
        }
    }
}
