/*
 * Splits each electrode stage group in the CAM program-order tree into numbered PROGRAM subgroups,
 * one for each stretch of consecutive operations on the same tool. Execute takes the work part's
 * CAMSetup and lets CollectStages find the stage groups by name. It then plans and validates every
 * stage without modifying the part. Only after that is an undo mark set and the subgroups created
 * and filled, so any failure during creation undoes back to the mark. Main calls Execute with a
 * navigator refresh and shows the summary; the batch passes false and reads GroupingResult.
 */
using NXOpen;
using NXOpen.CAM;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 为单个电极的 R/M/F 程序补齐必需的 PROGRAM 子组。
    /// </summary>
    public static class QuickProgramGrouping
    {
        /// <summary>创建 PROGRAM 子组所用的模板类型。</summary>
        private const string ProgramTemplateType = "LanrelorCamV1";

        /// <summary>
        /// 从 Block Styler 等外部入口执行。
        /// </summary>
        public static void Main()
        {
            string title = ElectrodeProgramRes.QuickGroupingTitle;
            GroupingResult result = Execute(true);
            var ui = NXOpen.UI.GetUI();
            ui.NXMessageBox.Show(title,
                result.Success ? NXOpen.NXMessageBox.DialogType.Information : NXOpen.NXMessageBox.DialogType.Error,
                result.Summary);
        }

        /// <summary>
        /// 执行一个电极文件的受保护分组。
        /// </summary>
        internal static GroupingResult Execute(bool refreshNavigator)
        {
            string undoTitle = ElectrodeProgramRes.QuickGroupingTitle;
            var result = new GroupingResult();
            Session session = null;
            Session.UndoMarkId? undoMark = null;
            bool committed = false;
            try
            {
                Trace("开始");
                session = Session.GetSession();
                Trace("读取当前零件 CAMSetup");
                CAMSetup setup = session.Parts.Work?.CAMSetup;
                if (setup == null) throw new InvalidOperationException(ElectrodeProgramRes.QuickGroupingOpenCamPart);
                Trace("读取程序树根组");
                var stages = new List<NCGroup>();
                NCGroup root = setup.GetRoot(CAMSetup.View.ProgramOrder);
                CollectStages(root, stages);
                Trace("父组收集完成，数量=" + stages.Count);
                var plans = new List<StagePlan>();
                int skipped = 0;
                foreach (NCGroup stage in stages)
                {
                    Trace("读取阶段成员：" + stage.Name);
                    CAMObject[] members = stage.GetMembers();
                    // Empty stages, and stages holding anything besides operations (for example
                    // subgroups made earlier), are counted as skipped and left alone.
                    if (members.Length == 0 || members.Any(member => !(member is Operation)))
                    {
                        skipped++;
                        continue;
                    }
                    var plan = new StagePlan {Stage = stage};
                    Tag currentTool = Tag.Null;
                    foreach (Operation operation in members.Cast<Operation>())
                    {
                        Trace("读取工序刀具：" + operation.Name);
                        var tool = operation.GetParent(CAMSetup.View.MachineTool) as Tool;
                        // Raised before anything is modified, so the part stays as it was.
                        if (tool == null || tool.Tag == Tag.Null)
                            throw new InvalidOperationException(string.Format(ElectrodeProgramRes.QuickGroupingMissingTool, operation.Name));
                        // A new run starts on the first operation and on every tool change.
                        // Operations A(T1), B(T1), C(T2), D(T1) give runs [A,B], [C], [D], and T1
                        // is split because it is not contiguous.
                        if (plan.Runs.Count == 0 || currentTool != tool.Tag) plan.Runs.Add(new List<CAMObject>());
                        plan.Runs[plan.Runs.Count - 1].Add(operation);
                        currentTool = tool.Tag;
                    }
                    for (int number = 1; number <= plan.Runs.Count; number++)
                    {
                        string name = stage.Name + number;
                        Trace("检查子组名称：" + name);
                        // Each planned name is checked against all groups in the setup, ignoring
                        // case. Stage F with three runs needs F1, F2 and F3 to be unused, and any
                        // clash stops the run before changes begin.
                        if (setup.CAMGroupCollection.ToArray().Any(group =>
                            string.Equals(group.Name, name, StringComparison.OrdinalIgnoreCase)))
                            throw new InvalidOperationException(string.Format(ElectrodeProgramRes.QuickGroupingNameInUse, name));
                    }
                    plans.Add(plan);
                }

                if (plans.Count == 0)
                {
                    // Nothing to group is still a success, with ParentGroupCount 0. A refresh
                    // happens only if some stage was found.
                    string refreshSummary = refreshNavigator && stages.Count > 0 ? RefreshNavigator() : string.Empty;
                    result.Success = true;
                    result.Summary = ElectrodeProgramRes.QuickGroupingNoGroups + refreshSummary;
                    return result;
                }

                // The mark comes after all checks, so every exception until committed is set leads
                // to a rollback.
                undoMark = session.SetUndoMark(Session.MarkVisibility.Invisible, undoTitle);
                foreach (StagePlan plan in plans)
                {
                    for (int index = 0; index < plan.Runs.Count; index++)
                    {
                        string name = plan.Stage.Name + (index + 1);
                        Trace("创建子组前：" + name + "，模板类型=LanrelorCamV1，子类型=PROGRAM");
                        NCGroup child = setup.CAMGroupCollection.CreateProgram(
                            plan.Stage, ProgramTemplateType, "PROGRAM",
                            NCGroupCollection.UseDefaultName.False, name);
                        Trace("创建子组完成，移动工序前：" + name + "，数量=" + plan.Runs[index].Count);
                        setup.MoveObjects(CAMSetup.View.ProgramOrder, plan.Runs[index].ToArray(), child,
                            CAMSetup.Paste.Inside);
                        Trace("移动工序完成：" + name);
                    }
                    Trace("校验分组顺序：" + plan.Stage.Name);
                    // The planned operations in run order must match the operations read back
                    // through the new subgroups. A mismatch, or a non-group stage member failing
                    // the cast, throws into the rollback path.
                    Tag[] before = plan.Runs.SelectMany(run => run).Select(item => item.Tag).ToArray();
                    Tag[] after = plan.Stage.GetMembers().Cast<NCGroup>().SelectMany(group => group.GetMembers())
                        .Select(item => item.Tag).ToArray();
                    if (!before.SequenceEqual(after))
                        throw new InvalidOperationException(string.Format(ElectrodeProgramRes.QuickGroupingOrderCheckFailed, plan.Stage.Name));
                }
                // Set before the refresh so that nothing after this point can roll the grouping
                // back.
                committed = true;
                Trace("分组完成");
                string refreshResult = refreshNavigator ? RefreshNavigator() : string.Empty;
                result.Success = true;
                result.ParentGroupCount = plans.Count;
                // The format arguments are the number of stages, subgroups, operations and skipped
                // stages, plus any refresh failure line.
                result.Summary = string.Format(ElectrodeProgramRes.QuickGroupingSummary, plans.Count,
                    plans.Sum(plan => plan.Runs.Count), plans.Sum(plan => plan.Runs.Sum(run => run.Count)),
                    skipped) + refreshResult;
                return result;
            }
            catch (Exception ex)
            {
                Trace("异常：" + ex);
                string message = ex.Message;
                // Without a mark, or after commit, only the message is reported. Otherwise the
                // part is undone to the mark and the mark is deleted, with a note on success or on
                // the undo's own error. Success remains false.
                if (undoMark != null && !committed)
                {
                    try
                    {
                        Trace("回滚前");
                        session.UndoToMark(undoMark.Value, null);
                        session.DeleteUndoMark(undoMark.Value, null);
                        message += Environment.NewLine + ElectrodeProgramRes.QuickGroupingRolledBack;
                    }
                    catch (Exception undoEx)
                    {
                        message += Environment.NewLine + string.Format(ElectrodeProgramRes.QuickGroupingRollbackFailed, undoEx.Message);
                    }
                }
                result.Summary = message;
                return result;
            }
        }

        private static void Trace(string message) { ElectrodeProgramBugLogV2.WriteStep("快速分组 | " + message); }

        /// <summary>
        /// 刷新 CAM 工序导航器，使用户能立即观察新程序组，并进入后续操作。
        /// </summary>
        private static string RefreshNavigator()
        {
            try
            {
                Trace("刷新工序导航器 BEGIN");
                // Failure is returned as an extra summary line rather than thrown, so a completed
                // grouping is still reported as successful.
                UFSession.GetUFSession().UiOnt.Refresh();
                Trace("刷新工序导航器 END");
                return string.Empty;
            }
            catch (Exception ex)
            {
                Trace("刷新工序导航器失败：" + ex);
                return Environment.NewLine + string.Format(ElectrodeProgramRes.QuickGroupingRefreshFailed, ex.Message);
            }
        }

        /// <summary>
        /// 以身份引用集合递归收集程序组，不依赖 Parent，父组立即入集。
        /// </summary>
        private static void CollectStages(NCGroup root, List<NCGroup> stages)
        {
            var pending = new Stack<NCGroup>();
            var visited = new HashSet<Tag>();
            pending.Push(root);
            GalnoZo.Config.ElectrodeProgramTemplate defaultTemplate = GalnoZo.Config.ConfigData.Config
                .DefaultElectrodeProgramTemplate;
            // The stage suffixes are R, M, F and the configured rough and finish group names,
            // minus blank entries and case-insensitive duplicates.
            string[] stageNames = new[] {
                    "R",
                    "M",
                    "F",
                    defaultTemplate?.RoughOperationGroupName,
                    defaultTemplate?.FinishOperationGroupName
                }.Where(stage => !string.IsNullOrWhiteSpace(stage))
                .Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
            while (pending.Count > 0)
            {
                NCGroup group = pending.Pop();
                // Each Tag is processed once even if reached again. Passing 100000 distinct groups
                // aborts the search.
                if (!visited.Add(group.Tag)) continue;
                if (visited.Count > 100000)
                    throw new InvalidOperationException(ElectrodeProgramRes.QuickGroupingTreeTooLarge);
                Trace("读取程序组成员：" + group.Name);
                NCGroup[] children = group.GetMembers().OfType<NCGroup>().ToArray();
                // The reverse loop makes the stack pop children in their member order.
                for (int index = children.Length - 1; index >= 0; index--)
                {
                    NCGroup child = children[index];
                    // A child counts as a stage when its name equals the parent's name followed by
                    // a suffix, optionally hyphenated. Under parent E07, both E07-F and E07F
                    // qualify.
                    bool isStage = stageNames.Any(stage =>
                        string.Equals(child.Name, group.Name + "-" + stage, StringComparison.OrdinalIgnoreCase)
                        || string.Equals(child.Name, group.Name + stage, StringComparison.OrdinalIgnoreCase));
                    if (!isStage && group.Tag == root.Tag)
                    {
                        // 仅根节点的直接子组接受短阶段名后缀，中间节点不做这种猜测。
                        isStage = stageNames.Any(stage => HasStandaloneStageSuffix(child.Name, stage));
                    }
                    // Stages are gathered and not searched further; other groups are pushed for a
                    // deeper search.
                    if (isStage) stages.Add(child);
                    else pending.Push(child);
                }
            }
        }

        /// <summary>
        /// 仅当名称即为阶段名，或阶段名前为数字、连字符或下划线时接受。
        /// </summary>
        private static bool HasStandaloneStageSuffix(string name, string stage)
        {
            if (string.IsNullOrWhiteSpace(name)
                || !name.EndsWith(stage, StringComparison.OrdinalIgnoreCase)) return false;
            // For name 3-M and stage M, the prefix length is 2 and the preceding character is '-',
            // so it is accepted. For ARM the preceding character is 'R', so it is rejected.
            int prefixLength = name.Length - stage.Length;
            if (prefixLength == 0) return true;
            char separator = name[prefixLength - 1];
            return char.IsDigit(separator) || separator == '-'
                || separator == '_';
        }

        /// <summary>
        /// ParentGroupCount is only set on the success path after grouping. Its value of 0 tells
        /// the batch there is nothing to save.
        /// </summary>
        internal sealed class GroupingResult
        {
            public bool Success;
            public int ParentGroupCount;
            public string Summary;
        }

        private sealed class StagePlan
        {
            public NCGroup Stage;
            /// <summary>
            /// Each inner list holds consecutive operations with one tool and becomes one subgroup
            /// named after the stage plus its 1-based position.
            /// </summary>
            public readonly List<List<CAMObject>> Runs = new List<List<CAMObject>>();
        }
    }
}
