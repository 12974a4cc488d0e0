/*
 * Records the outcome of each NX CAM operation generation and rolls the outcomes into batch
 * results with user-facing summaries. Each OperationGenerationResultV2 holds a state. Success,
 * validated existing and skipped all count as success, and factory methods fill in the matching
 * fields. OperationBatchResultV2 counts every added or merged result as requested. A batch
 * therefore succeeds only if every result is non-null and successful. An empty batch reports the
 * success mode chosen at construction. The failure and skip summaries list each affected operation
 * under the best available name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoZo.CAM;

namespace ValvaNia.CAM
{
    public sealed class OperationGenerationResultV2
    {
        public OperationItemData Item { get; set; }

        public string RequestedName { get; set; }

        public string ActualName { get; set; }

        public string Stage { get; set; }

        public OperationGenerationStateV2 State { get; set; }

        public global::NXOpen.CAM.Operation Operation { get; set; }

        public string ErrorMessage { get; set; }

        public bool WasRolledBack { get; set; }

        /// <summary>
        /// Skipped counts as success, so a skip never fails a batch. SucceededCount excludes skips
        /// when reporting.
        /// </summary>
        public bool IsSuccess =>
            State == OperationGenerationStateV2.Success ||
            State == OperationGenerationStateV2.ExistingValidated ||
            State == OperationGenerationStateV2.Skipped;

        public bool IsSkipped => State == OperationGenerationStateV2.Skipped;

        public static OperationGenerationResultV2 Succeeded(
            OperationItemData item,
            global::NXOpen.CAM.Operation operation,
            string stage,
            bool existing = false)
        {
            // ActualName comes from the NX operation and RequestedName from the item. Each is null
            // when its source is null.
            return new OperationGenerationResultV2
            {
                Item = item,
                RequestedName = item?.OperationName,
                ActualName = operation?.Name,
                Stage = stage,
                State = existing
                    ? OperationGenerationStateV2.ExistingValidated
                    : OperationGenerationStateV2.Success,
                Operation = operation
            };
        }

        public static OperationGenerationResultV2 Failed(
            OperationItemData item,
            OperationGenerationStateV2 state,
            string message,
            string stage = null,
            bool rolledBack = false)
        {
            return new OperationGenerationResultV2
            {
                Item = item,
                RequestedName = item?.OperationName,
                ActualName = null,
                Stage = stage,
                State = state,
                ErrorMessage = message,
                WasRolledBack = rolledBack
            };
        }

        public static OperationGenerationResultV2 Skip(
            OperationItemData item,
            string stage,
            string reason)
        {
            return new OperationGenerationResultV2
            {
                Item = item,
                RequestedName = item?.OperationName,
                ActualName = null,
                Stage = stage,
                State = OperationGenerationStateV2.Skipped,
                ErrorMessage = reason
            };
        }
    }

    public sealed class OperationBatchResultV2
    {
        /// <summary>
        /// Only Add and Merge change this list, and each keeps RequestedCount in step with it.
        /// </summary>
        private readonly List<OperationGenerationResultV2> results =
            new List<OperationGenerationResultV2>();

        public OperationBatchResultV2(bool emptyIsSuccess = false)
        {
            EmptyIsSuccess = emptyIsSuccess;
        }

        public bool EmptyIsSuccess { get; }

        public int RequestedCount { get; private set; }

        public IReadOnlyList<OperationGenerationResultV2> Results => results;

        /// <summary>
        /// Null results count as failures as well as unsuccessful ones.
        /// </summary>
        public IEnumerable<OperationGenerationResultV2> Failures =>
            results.Where(result => result == null || !result.IsSuccess);

        public IEnumerable<OperationGenerationResultV2> Skipped =>
            results.Where(result => result != null && result.IsSkipped);

        public int SkippedCount => Skipped.Count();

        public bool HasSkipped => SkippedCount > 0;

        public IEnumerable<global::NXOpen.CAM.Operation> SuccessfulOperations =>
            results.Where(result => result != null && result.IsSuccess && result.Operation != null)
                .Select(result => result.Operation);

        /// <summary>
        /// Example: 3 requested with 2 successes and 1 skip gives true, while one null entry would
        /// give false. 0 requested gives EmptyIsSuccess, which is true for NoChanges and false for
        /// a default instance.
        /// </summary>
        public bool IsSuccess
        {
            get
            {
                return RequestedCount == 0
                    ? EmptyIsSuccess
                    : results.Count == RequestedCount && results.All(result => result != null && result.IsSuccess);
            }
        }

        public void Add(OperationGenerationResultV2 result)
        {
            RequestedCount++;
            results.Add(result);
        }

        public void Merge(OperationBatchResultV2 other)
        {
            // A missing sub-batch becomes one unexpected-failure entry, so the merged batch fails
            // instead of silently shrinking.
            if (other == null)
            {
                Add(OperationGenerationResultV2.Failed(
                    null,
                    OperationGenerationStateV2.UnexpectedFailure,
                    "工序生成没有返回批次结果。"));
                return;
            }

            // Counts are summed and results appended. The other batch's EmptyIsSuccess is not
            // carried over.
            RequestedCount += other.RequestedCount;
            results.AddRange(other.results);
        }

        public int SucceededCount =>
            results.Count(result => result != null && result.IsSuccess && !result.IsSkipped);

        public string BuildFailureSummary(string title)
        {
            System.Text.StringBuilder summary = new System.Text.StringBuilder();
            summary.AppendLine(title);
            // The skip count appears only when it is non-zero. Each failure then gets its own line
            // with its reason, or a default text, plus a rollback note when WasRolledBack is true.
            if (SkippedCount > 0)
            {
                summary.AppendFormat("请求 {0} 个，成功 {1} 个，跳过 {2} 个，失败 {3} 个。",
                    RequestedCount, SucceededCount,
                    SkippedCount, Failures.Count());
            }
            else
            {
                summary.AppendFormat("请求 {0} 个，成功 {1} 个，失败 {2} 个。",
                    RequestedCount, SucceededCount, Failures.Count());
            }
            foreach (OperationGenerationResultV2 failure in Failures)
            {
                summary.AppendLine();
                summary.Append(GetDisplayName(failure));
                summary.Append("：");
                summary.Append(string.IsNullOrWhiteSpace(failure?.ErrorMessage)
                    ? "未返回错误原因。"
                    : failure.ErrorMessage);
                if (failure?.WasRolledBack == true)
                {
                    summary.Append("（残缺工序已回滚）");
                }
            }
            return summary.ToString();
        }

        public string BuildSkipSummary(string title)
        {
            System.Text.StringBuilder summary = new System.Text.StringBuilder();
            summary.AppendLine(title);
            foreach (OperationGenerationResultV2 skipped in Skipped)
            {
                summary.AppendLine();
                summary.Append(GetDisplayName(skipped));
                summary.Append("：");
                summary.Append(string.IsNullOrWhiteSpace(skipped?.ErrorMessage)
                    ? "当前电极没有该工序需要的几何。"
                    : skipped.ErrorMessage);
            }
            return summary.ToString();
        }

        /// <summary>
        /// Names are tried in this order: item name, actual NX name, requested name. A null or
        /// all-blank result gets a placeholder.
        /// </summary>
        private static string GetDisplayName(OperationGenerationResultV2 result)
        {
            if (result == null)
            {
                return "<未知工序>";
            }
            if (!string.IsNullOrWhiteSpace(result.Item?.Name))
            {
                return result.Item.Name;
            }
            if (!string.IsNullOrWhiteSpace(result.ActualName))
            {
                return result.ActualName;
            }
            return string.IsNullOrWhiteSpace(result.RequestedName)
                ? "<未知工序>"
                : result.RequestedName;
        }

        /// <summary>
        /// A single failure with no item makes RequestedCount 1, so IsSuccess is false.
        /// </summary>
        public static OperationBatchResultV2 Failure(string message)
        {
            OperationBatchResultV2 result = new OperationBatchResultV2();
            result.Add(OperationGenerationResultV2.Failed(
                null,
                OperationGenerationStateV2.InitializationFailed,
                message));
            return result;
        }

        /// <summary>
        /// Returns an empty batch that counts as success, for calls that had nothing to generate.
        /// </summary>
        public static OperationBatchResultV2 NoChanges()
        {
            return new OperationBatchResultV2(emptyIsSuccess: true);
        }
    }
}
