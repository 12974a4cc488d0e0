/*
 * Runs post-processing and shop documentation for electrode CAM parts, either one part at a time
 * or as a batch, and collects the results per item and per batch. ProcessBatch chooses the target
 * indices. For each part that has work, it activates the part and checks it, then calls Process.
 * Process validates the page snapshot, resolves a template and machine list from ConfigData, fills
 * a PostProcessData and runs PostProcessHelper on it. Each outcome is logged and added to the
 * batch result by RecordResult, and the two result classes turn their counts and messages into
 * localized summary text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoZo.Config;
using ValvaNia.PostProcess;
using NXOpen;

namespace ValvaNia.CAM
{
    /// <summary>
    /// Outcome of one electrode. IsSuccess starts false, so every early return in Process counts as
    /// a failure unless it sets the flag.
    /// </summary>
    public sealed class ElectrodeProgramPostProcessItemResultV2
    {
        public List<string> Messages { get; } = new List<string>();
        public int Index { get; set; }
        public string PartName { get; set; }
        public bool PostRequested { get; set; }
        public bool ShopDocumentationRequested { get; set; }
        public bool UploadRequested { get; set; }
        public bool IsSkipped { get; set; }
        public bool IsSuccess { get; set; }
        public string OutputPath { get; set; }
        /// <summary>
        /// Messages on a failed item are treated as errors, not warnings, and skipped items never
        /// warn, so only successful items that still carry messages count here.
        /// </summary>
        public bool HasWarnings => IsSuccess && Messages.Count > 0 && !IsSkipped;

        public string OperationDescription
        {
            get
            {
                // Each requested operation contributes its label and the others become null and
                // are filtered out. For example, Post plus Upload gives "BatchPostProcess /
                // BatchUploadDocumentation". When nothing is requested, the combined
                // BatchPostDocumentation label is used instead of an empty string.
                var operations = new[]
                {
                    PostRequested ? ElectrodeProgramRes.BatchPostProcess : null,
                    ShopDocumentationRequested ? ElectrodeProgramRes.BatchGenerateDocumentation : null,
                    UploadRequested ? ElectrodeProgramRes.BatchUploadDocumentation : null
                };
                return !PostRequested && !ShopDocumentationRequested && !UploadRequested
                    ? ElectrodeProgramRes.BatchPostDocumentation
                    : string.Join(" / ", operations.Where(action => action != null));
            }
        }

        /// <summary>
        /// Falls back to the BatchCurrentElectrode label when the part name is blank. That happens
        /// when CreateResult could not read it.
        /// </summary>
        public string BuildSummary()
        {
            var name = string.IsNullOrWhiteSpace(PartName)
                ? ElectrodeProgramRes.BatchCurrentElectrode
                : PartName;
            // Skipped items use their own detail format and omit the operation and status, but
            // still list any messages, such as the upload-skipped note.
            if (IsSkipped)
            {
                var skipped = string.Format(ElectrodeProgramRes.BatchPostSkippedDetail, name);
                if (Messages.Count > 0)
                {
                    skipped += Environment.NewLine + string.Join(Environment.NewLine, Messages);
                }
                return skipped;
            }

            // The format receives the name, the operation description and either the completed or
            // failed label. The messages follow, one per line.
            var result = string.Format(
                ElectrodeProgramRes.BatchPostItemResult,
                name,
                OperationDescription,
                IsSuccess ? ElectrodeProgramRes.BatchCompleted : ElectrodeProgramRes.Failed);
            if (Messages.Count > 0)
            {
                result += Environment.NewLine + string.Join(Environment.NewLine, Messages);
            }
            return result;
        }
    }

    /// <summary>
    /// Collects item results against a planned count fixed at construction, so the batch can tell
    /// whether every target was recorded.
    /// </summary>
    public sealed class ElectrodeProgramBatchPostProcessResultV2
    {
        private readonly List<ElectrodeProgramPostProcessItemResultV2> _items =
            new List<ElectrodeProgramPostProcessItemResultV2>();

        public IReadOnlyList<ElectrodeProgramPostProcessItemResultV2> Items => _items;
        public int TotalCount { get; }
        /// <summary>
        /// Skipped items have IsSuccess set to true, so they are excluded here and are also never
        /// counted by FailedCount. Success, skipped and failed therefore add up to Items.Count.
        /// </summary>
        public int SuccessCount => _items.Count(item => item.IsSuccess && !item.IsSkipped);
        public int SkippedCount => _items.Count(item => item.IsSkipped);
        public int FailedCount => _items.Count(item => !item.IsSuccess);
        public bool HasWarnings => _items.Any(item => item.HasWarnings);
        /// <summary>
        /// Requires every planned target to have a recorded item. For example, TotalCount 5 with 4
        /// items added is not a success even with zero failures.
        /// </summary>
        public bool IsSuccess => _items.Count == TotalCount && FailedCount == 0;
        public int UploadCount => _items.Count(item => item.UploadRequested && item.IsSuccess && !item.IsSkipped);

        public ElectrodeProgramBatchPostProcessResultV2(int totalCount)
        {
            TotalCount = totalCount;
        }

        public void Add(ElectrodeProgramPostProcessItemResultV2 item)
        {
            // Null items are dropped, so they never count toward TotalCount and leave IsSuccess
            // false.
            if (item != null) _items.Add(item);
        }

        /// <summary>
        /// The header and the optional upload count share the first line. Each listed item starts
        /// on a new line.
        /// </summary>
        public string BuildSummary()
        {
            var builder = new System.Text.StringBuilder();
            builder.AppendFormat(
                ElectrodeProgramRes.BatchPostSummary,
                TotalCount,
                SuccessCount,
                SkippedCount,
                FailedCount);
            if (UploadCount > 0)
            {
                builder.AppendFormat(ElectrodeProgramRes.BatchPostUploaded, UploadCount);
            }
            // Only failed items and successful items with warnings are detailed. Skipped items are
            // successful without warnings, so they are never listed.
            var problemItems = _items
                .Where(value => !value.IsSuccess || value.HasWarnings)
                .ToArray();
            // At most ten items are detailed. For example, 13 problem items give ten summaries and
            // a final line reporting 3 more.
            const int summaryLimit = 10;
            foreach (var item in problemItems.Take(summaryLimit))
            {
                builder.AppendLine();
                builder.Append(item.BuildSummary());
            }
            if (problemItems.Length > summaryLimit)
            {
                builder.AppendLine();
                builder.AppendFormat(
                    ElectrodeProgramRes.BatchMorePostIssues,
                    problemItems.Length - summaryLimit);
            }
            return builder.ToString();
        }
    }

    public sealed class ElectrodeProgramPostProcessServiceV2
    {
        /// <summary>
        /// Handles one part using either the page settings or the configured batch options, and
        /// always returns a result rather than throwing.
        /// </summary>
        public ElectrodeProgramPostProcessItemResultV2 Process(
            int index,
            Part part,
            ElectrodeProgramPageSnapshotV2 snapshot,
            bool forcedUpload,
            bool useConfiguredOptions = false)
        {
            // A forced upload counts as requested even when the snapshot is null, so the result
            // still reports the upload intent.
            var uploadRequested = forcedUpload ||
                                  snapshot != null && snapshot.UpLoad;
            // The result is created before validation, so that even a null part or snapshot yields
            // an item carrying its index and name.
            var result = CreateResult(index, part, snapshot, uploadRequested);
            if (part == null)
            {
                result.Messages.Add(ElectrodeProgramRes.BatchInvalidElectrodePart);
                return result;
            }
            if (snapshot == null)
            {
                result.Messages.Add(ElectrodeProgramRes.BatchSettingsNotRead);
                return result;
            }
            // Upload cannot run on its own. When neither post nor documentation is requested, the
            // item is a successful skip, with a note if an upload was wanted.
            if (!snapshot.Post && !snapshot.ShopDocumentation)
            {
                result.IsSkipped = true;
                result.IsSuccess = true;
                if (uploadRequested)
                {
                    result.Messages.Add(ElectrodeProgramRes.BatchUploadSkipped);
                }
                return result;
            }

            // Created outside the try block so that the finally block can restore its
            // OriginalPartState after any failure.
            var data = new PostProcessData();
            data.RespectNxProgramSelection = false;
            data.SaveComponentsWithPart = false;
            try
            {
                // A blank template name means "use the default". A name that matches no template
                // fails the item with that name in the message.
                var template = ResolveTemplate(
                    snapshot.ElectrodePostTemplate);
                if (template == null)
                {
                    result.Messages.Add(
                        string.IsNullOrWhiteSpace(snapshot.ElectrodePostTemplate)
                            ? ElectrodeProgramRes.BatchNoPostTemplate
                            : string.Format(
                                ElectrodeProgramRes.BatchPostTemplateMissing,
                                snapshot.ElectrodePostTemplate));
                    return result;
                }
                List<string> missingMachines;
                var resolvedMachines = ResolveMachines(
                    snapshot.PostMachineNames,
                    out missingMachines);
                // Snapshots of version 3 or later lock the machine list to the page selection.
                // Older snapshots keep whatever machines InitPart provides.
                var lockedMachines = snapshot.Version >= 3;
                // Unknown machine names only stop the run when posting is requested.
                // Documentation-only runs ignore them.
                if (snapshot.Post && lockedMachines && missingMachines.Count > 0)
                {
                    result.Messages.Add(
                        string.Format(
                            ElectrodeProgramRes.BatchPostMachinesMissing,
                            string.Join(", ", missingMachines)));
                    return result;
                }
                // With page settings, a locked run must name at least one resolvable machine. With
                // configured options, an empty list falls through to the machines InitPart
                // provides.
                if (!useConfiguredOptions &&
                    snapshot.Post &&
                    lockedMachines &&
                    resolvedMachines.Count == 0)
                {
                    result.Messages.Add(ElectrodeProgramRes.BatchNoPostMachineSelected);
                    return result;
                }

                data.Template = template;
                ElectrodeProgramBugLogV2.WriteStep(
                    "后处理：初始化图档 BEGIN | 序号=" + index +
                    " | 部件=" + result.PartName);
                // When initialization fails, its own messages are copied, and a generic message is
                // added only if it gave none.
                if (!data.InitPart(part))
                {
                    result.Messages.AddRange(data.WringInfos);
                    if (result.Messages.Count == 0)
                    {
                        result.Messages.Add(ElectrodeProgramRes.BatchPostInitFailed);
                    }
                    return result;
                }
                ElectrodeProgramBugLogV2.WriteStep(
                    "后处理：初始化图档 END | 序号=" + index +
                    " | 部件=" + result.PartName);
                // The output path is captured right after initialization, so later failures still
                // report where output was expected.
                result.OutputPath = data.ProgramPath;

                // With configured options, every machine resolved from the snapshot must also be
                // among the machines InitPart offers. For example, if the snapshot lists A and B
                // but only A is offered, posting fails and names B. If the check passes, the list
                // is narrowed to the resolved machines.
                if (useConfiguredOptions && lockedMachines && resolvedMachines.Count > 0)
                {
                    var missingFromExecution = resolvedMachines
                        .Where(machine => !data.Machines.Contains(machine))
                        .ToArray();
                    if (snapshot.Post && missingFromExecution.Length > 0)
                    {
                        result.Messages.Add(
                            string.Format(
                                ElectrodeProgramRes.BatchPostMachineMismatch,
                                string.Join(", ", missingFromExecution.Select(machine => machine.Name))));
                        return result;
                    }
                    data.Machines.Clear();
                    data.Machines.AddRange(resolvedMachines);
                }
                else if (!useConfiguredOptions && lockedMachines)
                {
                    data.Machines.Clear();
                    data.Machines.AddRange(resolvedMachines);
                }
                // Final guard after either replacement. Posting without any machine fails, while
                // documentation-only runs may continue.
                if (snapshot.Post && data.Machines.Count == 0)
                {
                    result.Messages.Add(ElectrodeProgramRes.BatchNoSuitablePostMachine);
                    return result;
                }
                data.Post = snapshot.Post;
                data.ShopDocumentation = snapshot.ShopDocumentation;
                // Gouge and collision checks come from the template when configured options drive
                // the run, and from the page otherwise.
                data.GougeCheck = useConfiguredOptions
                    ? data.Template.GougeCheck
                    : snapshot.GougeCheck;
                data.ToolCollisionCheck = useConfiguredOptions
                    ? data.Template.ToolCollisionCheck
                    : snapshot.ToolCollisionCheck;
                data.AutomaticBatchConfigChecks = useConfiguredOptions;
                data.UpLoad = uploadRequested;
                ElectrodeProgramBugLogV2.WriteStep(
                    "后处理：生效设置 | 序号=" + index +
                    " | 来源=" + (useConfiguredOptions ? "批量自动编程配置" : "页面") +
                    " | 模板=" + data.Template.Name +
                    " | 过切=" + data.GougeCheck +
                    " | 碰撞=" + data.ToolCollisionCheck +
                    " | 上传=" + uploadRequested +
                    " | 机床=" + string.Join(",", data.Machines.Select(machine => machine.Name)));
                ElectrodeProgramBugLogV2.WriteStep(
                    "后处理：创建执行器 BEGIN | 序号=" + index +
                    " | 部件=" + result.PartName);
                var helper = new PostProcessHelper(data);
                ElectrodeProgramBugLogV2.WriteStep(
                    "后处理：执行 BEGIN | 序号=" + index +
                    " | 部件=" + result.PartName);
                // The helper receives the same upload flag that was stored in data.UpLoad.
                helper.Start(uploadRequested);
                ElectrodeProgramBugLogV2.WriteStep(
                    "后处理：执行 END | 序号=" + index +
                    " | 部件=" + result.PartName +
                    " | 成功=" + helper.CompletedSuccessfully);
                // Blank helper messages are dropped. Any remaining message on a successful run
                // turns the item into a warning.
                result.Messages.AddRange(
                    helper.WringInfos.Where(message => !string.IsNullOrWhiteSpace(message)));
                result.IsSuccess = helper.CompletedSuccessfully;
                // Guarantees that a failed item always explains itself, using the operation
                // description when the helper reported nothing.
                if (!result.IsSuccess && result.Messages.Count == 0)
                {
                    result.Messages.Add(string.Format(
                        ElectrodeProgramRes.BatchPostOperationIncomplete,
                        result.OperationDescription));
                }
                return result;
            }
            catch (Exception ex)
            {
                // The message and the stack trace are concatenated into one entry. IsSuccess stays
                // false.
                result.Messages.Add(ex.Message + ex.StackTrace);
                return result;
            }
            finally
            {
                // Restore errors are swallowed so that hiding the navigator still runs and the
                // result computed above is returned unchanged.
                try
                {
                    data.OriginalPartState?.ToOrigianlState();
                }
                catch (Exception)
                {
                }
                ElectrodeProgramCamNavigatorV2.HideNavigatorSafely();
            }
        }

        /// <summary>
        /// Processes the chosen parts in order. It records one result per target, including targets
        /// whose activation failed, and reports each through itemCompleted as soon as it is
        /// recorded.
        /// </summary>
        public ElectrodeProgramBatchPostProcessResultV2 ProcessBatch(
            IList<Part> parts,
            IDictionary<int, ElectrodeProgramPageSnapshotV2> snapshots,
            bool forcedUpload,
            Func<int, bool> activatePart,
            IEnumerable<int> targetIndices = null,
            Action<ElectrodeProgramPostProcessItemResultV2> itemCompleted = null,
            bool useConfiguredOptions = false)
        {
            var totalCount = parts?.Count ?? 0;
            // Defaults to every index. Duplicates and out-of-range indices are removed while the
            // first-seen order is kept. For example, with 3 parts, {2, 2, 5, -1, 0} becomes [2,
            // 0]. A null parts list gives no targets, so parts[index] is never reached.
            var targets = (targetIndices ?? Enumerable.Range(0, totalCount))
                .Distinct()
                .Where(index => index >= 0 && index < totalCount)
                .ToArray();
            var batchResult = new ElectrodeProgramBatchPostProcessResultV2(targets.Length);
            foreach (var index in targets)
            {
                // A missing snapshot stays null, and Process then reports that the settings could
                // not be read.
                ElectrodeProgramPageSnapshotV2 snapshot = null;
                snapshots?.TryGetValue(index, out snapshot);
                var part = parts[index];
                // Only items with real work switch the active part. Skipped or invalid items go to
                // Process without touching the session.
                if (snapshot != null && (snapshot.Post || snapshot.ShopDocumentation))
                {
                    ElectrodeProgramBugLogV2.WriteStep("批量后处理：安全激活图档 BEGIN | 序号=" + index);
                    bool activated = false;
                    string activationError = null;
                    try
                    {
                        // The UI lock spans hiding the navigator and switching parts, and is
                        // released by the using block even when activation throws.
                        using (ElectrodeProgramCamNavigatorV2.AcquireUiLock("批量后处理切图"))
                        {
                            ElectrodeProgramCamNavigatorV2.HideNavigatorSafely();
                            // A null activatePart callback counts as an activation failure.
                            activated = activatePart != null && activatePart(index);
                            if (activated)
                            {
                                var display = Session.GetSession().Parts.Display;
                                var work = Session.GetSession().Parts.Work;
                                // Activation is only trusted when the session's display part and
                                // work part are both this part, so that Process never runs against
                                // a different part.
                                activated = part != null &&
                                            display != null &&
                                            work != null &&
                                            part.Tag != Tag.Null &&
                                            display.Tag == part.Tag &&
                                            work.Tag == part.Tag;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        activationError = ex.Message;
                        ElectrodeProgramBugLogV2.WriteException(
                            "POST",
                            "批量后处理激活图档失败 | 序号=" + index,
                            ex);
                    }
                    // A failed activation records a failure without calling Process. The upload
                    // flag is derived the same way Process derives it.
                    if (!activated)
                    {
                        var skipped = CreateResult(
                            index,
                            part,
                            snapshot,
                            forcedUpload || snapshot.UpLoad);
                        skipped.Messages.Add(ElectrodeProgramRes.BatchPostActivateFailed +
                                             (string.IsNullOrWhiteSpace(activationError)
                                                 ? string.Empty
                                                 : " " + activationError));
                        RecordResult(batchResult, skipped, itemCompleted);
                        continue;
                    }
                    ElectrodeProgramBugLogV2.WriteStep("批量后处理：安全激活图档 END | 序号=" + index);
                }

                var item = Process(
                    index,
                    part,
                    snapshot,
                    forcedUpload,
                    useConfiguredOptions);
                RecordResult(batchResult, item, itemCompleted);
            }
            return batchResult;
        }

        /// <summary>
        /// Adds the item, logs it and notifies the caller. Callback exceptions are logged and
        /// swallowed, so that a failing refresh does not abort the rest of the batch.
        /// </summary>
        private static void RecordResult(
            ElectrodeProgramBatchPostProcessResultV2 batch,
            ElectrodeProgramPostProcessItemResultV2 item,
            Action<ElectrodeProgramPostProcessItemResultV2> itemCompleted)
        {
            batch.Add(item);
            ElectrodeProgramBugLogV2.WriteStep(
                "批量后处理结果 | 序号=" + item.Index +
                " | 部件=" + item.PartName +
                " | 成功=" + item.IsSuccess +
                " | 跳过=" + item.IsSkipped +
                " | 输出目录=" + (item.OutputPath ?? "<无>") +
                " | 说明=" + string.Join(" / ", item.Messages));
            try
            {
                itemCompleted?.Invoke(item);
            }
            catch (Exception ex)
            {
                ElectrodeProgramBugLogV2.WriteException("POST", "刷新批量后处理结果失败", ex);
            }
        }

        /// <summary>
        /// Reading the part name is guarded. If it throws, PartName stays null and the summaries
        /// fall back to the current-electrode label.
        /// </summary>
        private static ElectrodeProgramPostProcessItemResultV2 CreateResult(
            int index,
            Part part,
            ElectrodeProgramPageSnapshotV2 snapshot,
            bool uploadRequested)
        {
            string partName = null;
            // Any exception from the name getter is ignored here, so result creation itself cannot
            // fail on a bad part.
            try { partName = part?.Name; }
            catch (Exception) { }
            return new ElectrodeProgramPostProcessItemResultV2
            {
                Index = index,
                PartName = partName,
                PostRequested = snapshot != null && snapshot.Post,
                ShopDocumentationRequested = snapshot != null && snapshot.ShopDocumentation,
                UploadRequested = uploadRequested
            };
        }

        /// <summary>
        /// Only Program-type templates qualify. A given name is matched case-insensitively with no
        /// fallback, so an unknown name returns null.
        /// </summary>
        private static ProgramBillTemplateConfig ResolveTemplate(
            string templateName)
        {
            var config = ConfigData.Config;
            var templates = config?.ProgramBillTemplateConfigs ??
                            new List<ProgramBillTemplateConfig>();
            if (!string.IsNullOrWhiteSpace(templateName))
            {
                return templates.FirstOrDefault(
                    template => template != null &&
                                template.ProgramType == SheetProgramTemplateType.Program &&
                                string.Equals(template.Name, templateName, StringComparison.OrdinalIgnoreCase));
            }

            // Without a name, the default direction is Vertical when the config does not set one.
            var direction = config?.DefaultProgramBillDirection
                            ?? UnidirectionalProgram.Vertical;
            var defaultTemplate = config?.DefaultProgramBillTemplate;
            // The configured default template wins only if it is Program-type and matches the
            // direction.
            if (defaultTemplate != null &&
                defaultTemplate.ProgramType == SheetProgramTemplateType.Program &&
                defaultTemplate.ProgramTypeUnidirectional == direction)
            {
                return defaultTemplate;
            }
            // The fallback order is the first Program template with the direction, then any
            // Program template, then null.
            return templates.FirstOrDefault(
                       template => template != null &&
                                   template.ProgramType == SheetProgramTemplateType.Program &&
                                   template.ProgramTypeUnidirectional == direction) ??
                   templates.FirstOrDefault(
                       template => template != null &&
                                   template.ProgramType == SheetProgramTemplateType.Program);
        }

        /// <summary>
        /// Turns a serialized list of names into configured machine templates and reports the names
        /// that match nothing.
        /// </summary>
        private static List<MachineTemplate> ResolveMachines(
            string serializedNames,
            out List<string> missingNames)
        {
            var machines = ConfigData.Config?.MachineTemplates ??
                           new List<MachineTemplate>();
            // Names may be separated by CR, LF, comma or semicolon. They are trimmed and
            // deduplicated case-insensitively. For example, "M1; m1\nX" becomes M1 and X.
            var identities = (serializedNames ?? string.Empty)
                .Split(new[] { '\r', '\n', ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(name => name.Trim())
                .Where(name => name.Length > 0)
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToArray();
            missingNames = new List<string>();
            var result = new List<MachineTemplate>();
            foreach (var name in identities)
            {
                // A name matches either the machine Name or its PostName, ignoring case, and the
                // first configured match wins.
                var machine = machines.FirstOrDefault(
                    item => item != null &&
                            (string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase) ||
                             string.Equals(item.PostName, name, StringComparison.OrdinalIgnoreCase)));
                if (machine == null)
                {
                    missingNames.Add(name);
                    continue;
                }
                // Two different names that resolve to the same machine, one by Name and one by
                // PostName, add it only once.
                if (!result.Contains(machine))
                {
                    result.Add(machine);
                }
            }
            return result;
        }
    }
}
