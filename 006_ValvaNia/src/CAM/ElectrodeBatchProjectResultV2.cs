using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ValvaNia.CAM
{
    /// <summary>The outcome of one electrode file of a batch "complete project" run.</summary>
    public sealed class ElectrodeBatchProjectItemResultV2
    {
        public int Index { get; set; }
        public string PartName { get; set; }
        public string FilePath { get; set; }
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public bool PartSaved { get; set; }
        public string SaveError { get; set; }
        /// <summary>The operation batch the electrode's generation produced.</summary>
        public OperationBatchResultV2 OperationResult { get; set; }

        /// <summary>One line: file, result, saved or not, and the message when there is one.</summary>
        public string BuildLine()
        {
            string line = (PartName ?? FilePath ?? string.Empty)
                + " | " + (IsSuccess ? ElectrodeProgramRes.BatchCompleted : ElectrodeProgramRes.Failed)
                + " | " + (PartSaved ? ElectrodeProgramRes.BatchSaved : ElectrodeProgramRes.BatchNotSaved);
            if (!string.IsNullOrWhiteSpace(Message)) line += " | " + Message;
            if (!string.IsNullOrWhiteSpace(SaveError)) line += " | " + SaveError;
            return line;
        }
    }

    /// <summary>
    /// The outcome of a batch "complete project" run over several electrode files: one item per
    /// file, added as each file is done.
    /// </summary>
    public sealed class ElectrodeBatchProjectResultV2
    {
        private readonly List<ElectrodeBatchProjectItemResultV2> _items = new List<ElectrodeBatchProjectItemResultV2>();

        public ElectrodeBatchProjectResultV2(int requestedCount)
        {
            RequestedCount = requestedCount;
        }

        /// <summary>The number of files the run was asked to complete.</summary>
        public int RequestedCount { get; }
        public IReadOnlyList<ElectrodeBatchProjectItemResultV2> Items => _items;
        public int SucceededCount => _items.Count(item => item.IsSuccess);
        public int FailedCount => _items.Count(item => !item.IsSuccess);

        /// <summary>Every requested file has a result and none failed.</summary>
        public bool IsSuccess => _items.Count == RequestedCount && FailedCount == 0;

        /// <summary>The electrode index of the first failed file; -1 when none failed.</summary>
        public int FirstFailedIndex => _items.FirstOrDefault(item => !item.IsSuccess)?.Index ?? -1;

        /// <summary>Null items are ignored.</summary>
        public void Add(ElectrodeBatchProjectItemResultV2 item)
        {
            if (item != null) _items.Add(item);
        }

        /// <summary>One line per file, in the order the files were done.</summary>
        public List<string> BuildDetailLines()
        {
            return _items.Select(item => item.BuildLine()).ToList();
        }

        /// <summary>The counts on the first line, then one line per failed file.</summary>
        public string BuildSummary()
        {
            var builder = new StringBuilder();
            builder.Append(ElectrodeProgramRes.BatchCompleted).Append(": ").Append(SucceededCount).Append('/').Append(RequestedCount)
                .Append(", ").Append(ElectrodeProgramRes.Failed).Append(": ").Append(FailedCount);
            foreach (var item in _items.Where(item => !item.IsSuccess))
            {
                builder.Append(Environment.NewLine).Append(item.BuildLine());
            }
            return builder.ToString();
        }
    }
}
