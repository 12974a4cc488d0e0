using System.Linq;

namespace ValvaNia.CAM
{
    /// <summary>
    /// The hand-over of a completed batch project before the batch window closes: the add-in
    /// has no PLM connection of its own, so finalizing records which electrode files the batch
    /// saved (and which it did not) in the program log, for the export that picks them up.
    /// </summary>
    internal static class ElectrodeTeamcenterExportBatchSession
    {
        public static void FinalizeCompletedBatch(ElectrodeBatchProjectResultV2 result)
        {
            if (result == null) return;
            foreach (ElectrodeBatchProjectItemResultV2 item in result.Items.Where(i => i != null))
            {
                ElectrodeProgramLogV2.Write("EXPORT", (item.PartSaved ? "已保存待导出 | " : "未保存不导出 | ")
                    + (item.FilePath ?? item.PartName ?? string.Empty));
            }
        }
    }
}
