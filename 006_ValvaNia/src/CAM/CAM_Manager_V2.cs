/*
 * Reports the outcome of a batch electrode programming run and prepares the engraving text
 * settings for the current electrode. NotifyBatchFinished writes result lines to the listing
 * window and logs a one-line summary, and it raises a message box only for a missing or failed
 * batch result. EnsureTextConfig builds the text node data once from the default template. On
 * every call it refreshes the electrode id and the fine, semi-finish and rough strings from
 * electrodeAttribute and sparkGapConfig as they stand at that moment. A small helper matches group
 * names by prefix, ignoring case.
 */
using System;
using System.Collections.Generic;
using GalnoZo.CAM;
using GalnoZo.Config;
using ValvaNia.CAM.Data;
using NXOpen;
using NXOpen.UF;

namespace ValvaNia.CAM
{
    /// <summary>
    /// v2 流程下的电极编程处理器。
    /// </summary>
    public partial class ElectrodeProgramV2
    {
        /// <summary>
        /// A null result shows only an information box and returns before anything is written to
        /// the listing window or the log.
        /// </summary>
        private static void NotifyBatchFinished(ElectrodeBatchProjectResultV2 batchResult, string extraSummary = null)
        {
            if (batchResult == null)
            {
                ShowMessageSafe(ElectrodeProgramRes.BatchGenerationFinished, ElectrodeProgramRes.BatchNoResult, NXMessageBox.DialogType.Information);
                return;
            }

            var resultLines = new List<string>
            {
                batchResult.IsSuccess ? ElectrodeProgramRes.BatchGenerationSuccess : ElectrodeProgramRes.BatchGenerationFailed
            };
            resultLines.AddRange(batchResult.BuildDetailLines());
            if (!string.IsNullOrWhiteSpace(extraSummary))
            {
                resultLines.Add(extraSummary);
            }

            WriteToListingWindow(resultLines, !batchResult.IsSuccess);

            // Newlines in the summary become " / " so the log entry stays on one line.
            ElectrodeProgramLogV2.Write("PROJECT", "批量生成结束 | " + batchResult.BuildSummary().Replace(Environment.NewLine, " / "));

            // A successful batch ends here, so it is reported only in the listing window and the
            // log, with no popup.
            if (batchResult.IsSuccess)
            {
                return;
            }

            // The popup repeats the summary, with any extra summary after a blank line.
            var message = batchResult.BuildSummary();
            if (!string.IsNullOrWhiteSpace(extraSummary))
            {
                message += Environment.NewLine + Environment.NewLine + extraSummary;
            }

            ShowMessageSafe(ElectrodeProgramRes.BatchGenerationFinishedWithErrors, message, NXMessageBox.DialogType.Information);
        }

        /// <summary>
        /// Holds the outcome for one finished electrode in a batch: part path and name, state, page
        /// state and error text.
        /// </summary>
        private sealed class CompletedBatchElectrodeState
        {
            public string PartPath { get; set; }

            public string PartName { get; set; }

            public ElectrodeState State { get; set; }

            public string PageState { get; set; }

            public string Error { get; set; }
        }

        #region 字段

        /// <summary>
        /// Static, so one lock object is shared by every instance.
        /// </summary>
        private static readonly object _lock = new object();
        private readonly UFSession ufSession = UFSession.GetUFSession();

        private readonly CamConfig config = new CamConfig();

        public AutoCamStockTypeEnum stockType = AutoCamStockTypeEnum.None;
        /// <summary>
        /// 火花间隙配置数据
        /// </summary>
        public SparkGapConfig sparkGapConfig = new SparkGapConfig();

        public ElectrodeProgramStateV2 electrodeState = new ElectrodeProgramStateV2();
        private List<ElectrodeDisplay> displays = new List<ElectrodeDisplay>();

        public Body[] bodiesOnElectrodeLayer = new Body[0];

        public bool IsAnalysised = false;
        
        /// <summary>
        /// Starts at -1, which is below any valid list index.
        /// </summary>
        private int lastOperationBatchElectrodeIndex = -1;

        
        /// <summary>
        /// 基于当前电极信息和配置生成/刷新文本节点数据。
        /// </summary>
        private void EnsureTextConfig()
        {
            var cfg = ConfigData.Config.DefaultElectrodeProgramTemplate;

            int fontColorValue = 0;
            // An empty or non-numeric FontColor falls back to 0. For example, "abc" gives 0 and
            // "186" gives 186.
            if (!string.IsNullOrEmpty(cfg.FontColor) && int.TryParse(cfg.FontColor, out int parsed))
            {
                fontColorValue = parsed;
            }

            // When the attribute has no id, the work part name is used instead, and "ELE" is used
            // if there is no work part.
            var electrodeId = electrodeAttribute?.Electorde_ID;
            if (string.IsNullOrEmpty(electrodeId))
            {
                electrodeId = Session.GetSession().Parts.Work?.Name ?? "ELE";
            }

            // The object is created only on the first call. Later calls keep the font settings
            // from that first call and update only the fields assigned below.
            if (TextConfig == null)
            {
                TextConfig = new CreateTextNodeData
                {
                    TextSize = cfg.FontSize,
                    AspectRatio = cfg.FontAspectRatio,
                    TextSpacingFactor = cfg.FontSpacingFactor,
                    LineSpacingFactor = cfg.FontLineSpacingFactor,
                    FontAngle = cfg.FontAngle,
                    FontName = cfg.FontTypeName ?? "blockfont",
                    FontColor = fontColorValue,
                    FontWidth = cfg.FontWidth,
                    FontMargin = cfg.FontMargin,
                    FontMaxHeight = cfg.FontMaxHeight,
                    FontMinHeight = cfg.FontMinHeight,
                    FontMinMargin = cfg.FontMinMargin,
                    AutoFindTwoLineEngravingSpace = cfg.AutoFindTwoLineEngravingSpace,
                    Layer = cfg.FontLayer
                };
            }

            TextConfig.BaseElectrodeId = electrodeId;
            // This flag is read again on every call, so changes to the template reach an existing
            // TextConfig.
            TextConfig.AutoFindTwoLineEngravingSpace = cfg.AutoFindTwoLineEngravingSpace;
            // Without a spark gap configuration, all three engraving levels are disabled.
            TextConfig.IsFEnabled = sparkGapConfig?.Fine ?? false;
            TextConfig.IsSFEnabled = sparkGapConfig?.SemiFinish ?? false;
            TextConfig.IsREnabled = sparkGapConfig?.Rough ?? false;

            // Each string combines the id, the gap, the count, a one-letter level tag, the enabled
            // flag and the engraving range. With no configuration or attributes, the gap is 0.0
            // and the count is 0.
            TextConfig.StringF = CreateTextNodeData.BuildEngravingText(
                electrodeId,
                sparkGapConfig?.FinishGap ?? 0.0,
                electrodeAttribute?.Fine_Count ?? 0,
                "F",
                TextConfig.IsFEnabled,
                cfg.EngravingRange);

            TextConfig.StringSF = CreateTextNodeData.BuildEngravingText(
                electrodeId,
                sparkGapConfig?.SemiFinishGap ?? 0.0,
                electrodeAttribute?.Semi_Finish_Count ?? 0,
                "S",
                TextConfig.IsSFEnabled,
                cfg.EngravingRange);

            TextConfig.StringR = CreateTextNodeData.BuildEngravingText(
                electrodeId,
                sparkGapConfig?.RoughGap ?? 0.0,
                electrodeAttribute?.Rough_Count ?? 0,
                "R",
                TextConfig.IsREnabled,
                cfg.EngravingRange);
        }

        #endregion 字段

        public ElectrodeProgramV2() { }
    }
    internal static class CamProgramGroupNameMatcherV2
    {
        /// <summary>
        /// Returns false when either argument is null or empty. For example, "camGroup1" with
        /// prefix "CAM" returns true.
        /// </summary>
        internal static bool HasPrefix(string value, string expectedPrefix)
        {
            return !string.IsNullOrEmpty(value)
                && !string.IsNullOrEmpty(expectedPrefix)
                && value.StartsWith(expectedPrefix, StringComparison.OrdinalIgnoreCase);
        }
    }
}
