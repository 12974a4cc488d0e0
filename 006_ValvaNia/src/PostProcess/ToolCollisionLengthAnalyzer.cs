/*
 * Finds, for each tool used by a set of NX CAM operations, the shortest total hang length and
 * flute length at which the NX gouge check reports no holder collisions. It does this by writing
 * trial dimensions to the real tool and re-running the check. Analyze groups operations by their
 * parent tool and passes each group to AnalyzeTool. AnalyzeTool snapshots the tool, runs a
 * baseline check without the holder, searches the hang length and then the flute length, and
 * verifies the final dimensions. Every predicate evaluation inside the search helpers mutates the
 * tool through ApplyTool, so AnalyzeTool's finally block restores the snapshot unless the result
 * passed and ApplyChanges is set. WriteAttributes copies a Result onto its operations as
 * attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoZo.Config;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.CAM;
using NXOpen.UF;

namespace ValvaNia.PostProcess
{
    /// <summary>
    /// Calculates the minimum operation-level tool length and flute length using
    /// NX tool-holder collision checking. The collision model contains the holder,
    /// shank and tool. The requested total hang length is converted to the NX tool
    /// height using the shank section and the holder offset. The adjusted tool
    /// parameters are verified by NX gouge checking; unless the changes are to be
    /// applied, the original tool data is restored afterwards.
    /// </summary>
    public sealed class ToolCollisionLengthAnalyzer
    {
        /// <summary>
        /// WriteAttributes writes this value to every operation as ToolLengthAlgorithmVersion.
        /// </summary>
        internal const int MinimumToolLengthAlgorithmVersion = 2;

        /// <summary>
        /// Settings for one analyzer. Lengths are taken in part units, except ToleranceMillimeters,
        /// which the constructor converts.
        /// </summary>
        public sealed class Options
        {
            /// <summary>
            /// When true, AnalyzeTool regenerates each operation's tool path, one operation per
            /// call, before the baseline check.
            /// </summary>
            public bool GenerateToolPath { get; set; }
            /// <summary>
            /// When false, AnalyzeTool returns right after reading the tool, with Passed left false
            /// and no search run.
            /// </summary>
            public bool CheckHolder { get; set; } = true;
            /// <summary>
            /// Any value other than UserDefined makes ResolveStock read the stock from each
            /// operation.
            /// </summary>
            public GougeCheckStockModeEnum StockMode { get; set; } = GougeCheckStockModeEnum.Auto;
            /// <summary>
            /// Used directly in UserDefined mode, and as the fallback when neither operation stock
            /// value can be read.
            /// </summary>
            public double UserDefinedStock { get; set; }
            /// <summary>
            /// BasedOnMinimumToolLength searches by moving the holder offset, but only for tools
            /// with a holder. Any other value keeps the original offset and solves for the tool
            /// height.
            /// </summary>
            public ToolHolderOffsetModeEnum HolderOffsetMode { get; set; } = ToolHolderOffsetModeEnum.BasedOnMinimumToolLength;
            /// <summary>
            /// When true and the result passes, the finally block in AnalyzeTool skips the restore,
            /// so the verified dimensions stay on the tool.
            /// </summary>
            public bool ApplyChanges { get; set; }
            /// <summary>
            /// Added, in part units, to the collision-limit hang length before the final tool is
            /// calculated. Negative values count as zero.
            /// </summary>
            public double ToolLengthAllowance { get; set; } = 0.1;
            /// <summary>
            /// Added to the minimal flute length when the working flute length is chosen. Negative
            /// values count as zero.
            /// </summary>
            public double FluteLengthAllowance { get; set; }
            /// <summary>
            /// Converted to part units with a floor of 1e-6. It sets the bisection stopping width,
            /// the smallest height and flute written, and the length above which a shank counts as
            /// present.
            /// </summary>
            public double ToleranceMillimeters { get; set; } = 0.01;
            /// <summary>
            /// Caps bisection steps. For example, a 15-unit bracket with a 0.01 tolerance stops
            /// after 11 halvings (15/2^11 ≈ 0.0073), well before 24.
            /// </summary>
            public int MaximumBinaryIterations { get; set; } = 24;
            /// <summary>
            /// Caps how many times the upward bracket step is added and doubled before a search
            /// gives up.
            /// </summary>
            public int MaximumBracketIterations { get; set; } = 10;
        }

        /// <summary>
        /// Outcome for one tool. Original* values come from the snapshot; Applied* values are the
        /// final dimensions that were verified, whether or not they stay on the tool.
        /// </summary>
        public sealed class Result
        {
            public Tool Tool { get; internal set; }
            public List<Operation> Operations { get; internal set; } = new List<Operation>();
            /// <summary>
            /// Set false only when the tool has neither holder nor shank; that case also counts as
            /// Passed.
            /// </summary>
            public bool IsApplicable { get; internal set; } = true;
            public bool HasHolder { get; internal set; }
            public bool HasShank { get; internal set; }
            /// <summary>
            /// True only when a flute length was derived, which requires a shank and no baseline
            /// gouges.
            /// </summary>
            public bool FluteLengthAvailable { get; internal set; }
            /// <summary>
            /// Set only after the final verification shows no holder collisions and no gouges that
            /// were absent at baseline.
            /// </summary>
            public bool Passed { get; internal set; }
            /// <summary>
            /// Mirrors ApplyChanges, and is set only on a passing result.
            /// </summary>
            public bool Applied { get; internal set; }
            public string Information { get; internal set; }

            public double OriginalToolHeight { get; internal set; }
            public double OriginalEffectiveToolLength { get; internal set; }
            public double OriginalToolLength { get; internal set; }
            public double OriginalFluteLength { get; internal set; }
            public double OriginalHolderOffset { get; internal set; }
            public double MaximumHolderOffset { get; internal set; }
            public double ShankLength { get; internal set; }
            /// <summary>
            /// Minimum hang length returned by the search, before ToolLengthAllowance is added.
            /// </summary>
            public double CollisionLimitToolLength { get; internal set; }
            /// <summary>
            /// Complete hang length of the final tool: height plus shank minus offset with a
            /// holder, or the height alone without one.
            /// </summary>
            public double MinToolLength { get; internal set; }
            public double MinFluteLength { get; internal set; }
            public double AppliedToolHeight { get; internal set; }
            public double AppliedEffectiveToolLength { get; internal set; }
            public double AppliedToolLength { get; internal set; }
            public double AppliedFluteLength { get; internal set; }
            public double AppliedHolderOffset { get; internal set; }
            /// <summary>
            /// First holds the baseline gouge count without the holder, then is overwritten by the
            /// final verification count.
            /// </summary>
            public int NumberGouges { get; internal set; }
            public int NumberHolderCollisions { get; internal set; }
            /// <summary>
            /// Never negative. For example, original 50 and applied 48 give 0, not -2.
            /// </summary>
            public double ToolLengthAdded => Math.Max(0.0, AppliedToolLength - OriginalToolLength);
            public double FluteLengthAdded => Math.Max(0.0, AppliedFluteLength - OriginalFluteLength);
        }

        private readonly Part _workPart;
        private readonly CAMSetup _camSetup;
        private readonly UFSession _ufs;
        private readonly Options _options;
        /// <summary>
        /// Tolerance in part units, computed once in the constructor.
        /// </summary>
        private readonly double _tolerance;

        public ToolCollisionLengthAnalyzer(Part workPart, Options options)
        {
            _workPart = workPart ?? throw new ArgumentNullException(nameof(workPart));
            // Throws when the work part has no CAM setup, since every check runs through it.
            _camSetup = workPart.CAMSetup ?? throw new InvalidOperationException("当前工作部件没有 CAM 加工数据。");
            _ufs = UFSession.GetUFSession();
            // A null options argument falls back to the defaults.
            _options = options ?? new Options();
            // For an inch part, 0.01 mm becomes 0.01/25.4 ≈ 0.000394 in. The 1e-6 floor keeps a
            // zero or negative setting from stopping bisection too early.
            _tolerance = Math.Max(
                1e-6,
                workPart.PartUnits == BasePart.Units.Inches
                    ? _options.ToleranceMillimeters / 25.4
                    : _options.ToleranceMillimeters);
        }

        /// <summary>
        /// Returns one Result per distinct tool. Duplicate and null operations are dropped, and
        /// operations with no Tool parent in the machine tool view are skipped.
        /// </summary>
        public List<Result> Analyze(IEnumerable<Operation> sourceOperations)
        {
            // Groups are keyed by tool tag; toolsByTag keeps the Tool object for each tag so
            // AnalyzeTool receives it.
            Dictionary<Tag, List<Operation>> operationsByTool = new Dictionary<Tag, List<Operation>>();
            Dictionary<Tag, Tool> toolsByTag = new Dictionary<Tag, Tool>();

            foreach (Operation operation in (sourceOperations ?? Enumerable.Empty<Operation>()).Distinct().Where(o => o != null))
            {
                var tool = operation.GetParent(CAMSetup.View.MachineTool) as Tool;
                if (tool == null) continue;
                // The first operation of each tool creates its group and records the tool, so both
                // dictionaries always share the same keys.
                if (!operationsByTool.TryGetValue(tool.Tag, out List<Operation> operations))
                {
                    operations = new List<Operation>();
                    operationsByTool.Add(tool.Tag, operations);
                    toolsByTag.Add(tool.Tag, tool);
                }
                operations.Add(operation);
            }

            List<Result> results = new List<Result>();
            foreach (KeyValuePair<Tag, List<Operation>> item in operationsByTool)
            {
                results.Add(AnalyzeTool(toolsByTag[item.Key], item.Value));
            }
            return results;
        }

        /// <summary>
        /// Each search predicate writes a trial tool and runs a full gouge check over every
        /// operation, so each evaluation costs a round of NX checking. Catch and finally return the
        /// result with Information set and restore the snapshot in every exit path except a passing
        /// applied run.
        /// </summary>
        private Result AnalyzeTool(Tool tool, List<Operation> operations)
        {
            Result result = new Result { Tool = tool, Operations = operations };
            // Declared outside the try so the finally block restores the tool only when the
            // snapshot was actually read.
            ToolSnapshot snapshot = null;

            try
            {
                // ReadTool throws for unsupported builders. The catch then records the message,
                // and nothing is restored because snapshot stays null.
                snapshot = ReadTool(tool);
                result.HasHolder = snapshot.HasHolder;
                result.HasShank = snapshot.HasShank;
                result.OriginalToolHeight = snapshot.Height;
                result.OriginalEffectiveToolLength = snapshot.EffectiveLength;
                result.OriginalToolLength = snapshot.ToolLength;
                result.OriginalFluteLength = snapshot.FluteLength;
                result.OriginalHolderOffset = snapshot.HolderOffset;
                result.MaximumHolderOffset = ResolveMaximumHolderOffset(snapshot);
                result.ShankLength = snapshot.ShankLength;

                // Without holder checking there is nothing to search against, so Passed stays
                // false.
                if (!_options.CheckHolder)
                {
                    result.Information = "未启用夹持器检查，无法通过碰撞计算最短刀长和刃长。";
                    return result;
                }
                // With neither holder nor shank, only the cutter can touch the part, so the result
                // is marked not applicable and passing.
                if (!snapshot.HasHolder && !snapshot.HasShank)
                {
                    result.IsApplicable = false;
                    result.Passed = true;
                    result.Information = "无刀柄和夹持器。";
                    return result;
                }

                // Regenerates each operation separately, so the later checks run on current tool
                // paths.
                if (_options.GenerateToolPath)
                {
                    foreach (Operation operation in operations)
                    {
                        _camSetup.GenerateToolPath(new CAMObject[] { operation });
                    }
                }

                // When HolderOffsetMode is StdHolderFile, the hang length is
                // searched by moving the holder offset. Otherwise the holder
                // offset is kept and the NX tool height is solved directly
                // from the requested total hang length.

                CheckResult baselineCheck = RunGougeCheck(operations, checkHolder: false, stopAtFirst: false);
                // The baseline runs without the holder on the original tool. If gouges already
                // exist there, every predicate below ignores gouges and only requires zero holder
                // collisions.
                result.NumberGouges = baselineCheck.Gouges;
                bool hasBaselineGouges = baselineCheck.Gouges > 0;
                // Snapshot.MinimumToolHeight is the corner radius when readable, otherwise the
                // tolerance. No trial height goes below it.
                double minimumToolHeight = Math.Max(_tolerance, snapshot.MinimumToolHeight);

                double minimumHangLength;
                // Offset search needs a holder. A tool with only a shank always takes the
                // fixed-offset branch.
                bool offsetModeSelected = snapshot.HasHolder && _options.HolderOffsetMode == ToolHolderOffsetModeEnum.BasedOnMinimumToolLength;
                if (offsetModeSelected)
                {
                    // Lower bound: the largest allowed holder offset.
                    // Upper bound: zero holder offset with the current head height.
                    double completeLengthAtZeroOffset = snapshot.Height + snapshot.ShankLength;
                    // Example: height 60 and shank 20 give 80 at zero offset; a maximum offset of
                    // 15 gives the search range [65, 80].
                    double maximumOffset = ResolveMaximumHolderOffset(snapshot);
                    double minimumLengthByOffset = Math.Max(_tolerance, completeLengthAtZeroOffset - maximumOffset);
                    double maximumLengthByOffset = Math.Max(minimumLengthByOffset, completeLengthAtZeroOffset);
                    // Maps a trial length to an offset while keeping the original height and
                    // flute. With the range above, length 70 clamps to itself and gives offset 80
                    // - 70 = 10.
                    Func<double, bool> isSafeByOffset = toolLength =>
                    {
                        double boundedToolLength = Math.Max(
                            minimumLengthByOffset,
                            Math.Min(maximumLengthByOffset, toolLength));
                        double holderOffset = Math.Max(0.0, Math.Min(
                            maximumOffset,
                            completeLengthAtZeroOffset - boundedToolLength));
                        ApplyTool(
                            tool,
                            snapshot.Height,
                            snapshot.FluteLength,
                            holderOffset);
                        // When baseline gouges exist, stopping at the first event could end on an
                        // old gouge before any holder collision is counted. So the check runs in
                        // full in that case.
                        CheckResult collisionCheck = RunGougeCheck(
                            operations,
                            checkHolder: true,
                            stopAtFirst: !hasBaselineGouges);
                        return collisionCheck.HolderCollisions == 0
                            && (hasBaselineGouges || collisionCheck.Gouges == 0);
                    };

                    // Needs the zero-offset end of the range to pass. If it does not, moving the
                    // offset alone cannot help, and the fallback below runs.
                    if (!TryFindMinimumWithinSafeUpper(isSafeByOffset,
                            minimumLengthByOffset,
                            maximumLengthByOffset,
                            out minimumHangLength))
                    {
                        // No collision-free length within the offset range:
                        // keep the holder offset at 0 and increase the head height.
                        Func<double, bool> isSafeMain = toolLength =>
                        {
                            // Offset fixed at 0, so height = length - shank. For example, length
                            // 90 with shank 20 gives height 70, floored at the minimum height.
                            double adjustedGauge = Math.Max(minimumToolHeight, toolLength - snapshot.ShankLength);
                            // Keeps the original flute length but never longer than the trial
                            // height.
                            double adjustedFlute = Math.Max(_tolerance, Math.Min(adjustedGauge, snapshot.FluteLength));
                            ApplyTool(tool, adjustedGauge, adjustedFlute, 0.0);
                            CheckResult collisionCheck = RunGougeCheck(
                                operations,
                                checkHolder: true,
                                stopAtFirst: !hasBaselineGouges);
                            return collisionCheck.HolderCollisions == 0
                                && (hasBaselineGouges || collisionCheck.Gouges == 0);
                        };
                        // Brackets upward from the zero-offset length in steps of one diameter
                        // that double each time. With lower 80 and diameter 10, upper starts at
                        // 90, then 100, 120, 160, and so on.
                        if (!TryFindMinimumSafe(isSafeMain,
                                maximumLengthByOffset,
                                maximumLengthByOffset + Math.Max(snapshot.Diameter, _tolerance),
                                Math.Max(snapshot.Diameter, _tolerance),
                                out minimumHangLength))
                        {
                            result.Information = "夹持器偏置为 0 且增加刀长后，仍未找到无碰撞的刀长。";
                            return result;
                        }
                    }
                }
                else
                {
                    // With a holder this is height + shank - offset; without one it is the height
                    // alone.
                    double originalCompleteHangLength = snapshot.ToolLength;
                    double originalHolderOffset = snapshot.HasHolder ? snapshot.HolderOffset : 0.0;
                    // The shank and offset only enter the length when a holder exists, matching
                    // ToolSnapshot.ToolLength.
                    double shankContribution = snapshot.HasHolder ? snapshot.ShankLength : 0.0;

                    // Search from the shortest possible hang length upwards,
                    // starting the bracket at the current total length, while
                    // preserving the shank (if any) and the holder offset.
                    double minimumToolLengthAtFixedOffset = Math.Max(
                        _tolerance,
                        minimumToolHeight + shankContribution - originalHolderOffset);
                    // The current total length serves as the first upper bracket. Example: minimum
                    // height 2, shank 20 and offset 5 give lower 17; an original length of 75
                    // gives [17, 75].
                    double fixedOffsetUpper = Math.Max(minimumToolLengthAtFixedOffset,
                                                       originalCompleteHangLength);

                    // Inverts the hang-length formula with the offset held fixed. Length 72 with
                    // shank 20 and offset 5 gives height 72 - 20 + 5 = 57.
                    Func<double, bool> isSafeFixedOffset = toolLength =>
                    {
                        double boundedToolLength = Math.Max(
                            minimumToolLengthAtFixedOffset,
                            toolLength);
                        double adjustedGauge = Math.Max(
                            minimumToolHeight,
                            boundedToolLength - shankContribution + originalHolderOffset);
                        double adjustedFlute = Math.Max(_tolerance,
                            Math.Min(adjustedGauge, snapshot.FluteLength));
                        ApplyTool(tool, adjustedGauge, adjustedFlute, originalHolderOffset);
                        CheckResult collisionCheck = RunGougeCheck(
                            operations,
                            checkHolder: true,
                            stopAtFirst: !hasBaselineGouges);
                        return collisionCheck.HolderCollisions == 0
                            && (hasBaselineGouges || collisionCheck.Gouges == 0);
                    };

                    // If even the original length fails, the bracket grows in doubling steps of
                    // one diameter, up to MaximumBracketIterations times.
                    if (!TryFindMinimumSafe(isSafeFixedOffset,
                            minimumToolLengthAtFixedOffset,
                            fixedOffsetUpper,
                            Math.Max(snapshot.Diameter, _tolerance),
                            out minimumHangLength))
                    {
                        result.Information = "在允许的搜索范围内未找到无夹持器碰撞的刀长。";
                        return result;
                    }
                }

                // This value existed before the configured allowance was added.
                result.CollisionLimitToolLength = minimumHangLength;
                // Example: a collision limit of 72.3 with the default allowance of 0.1 requests
                // 72.4.
                double requestedToolLength = minimumHangLength
                    + Math.Max(0.0, _options.ToolLengthAllowance);
                double finalHeight;
                double finalOffset;
                // Converts the requested hang length into the height and offset actually written;
                // see CalculateFinalTool for the three cases.
                CalculateFinalTool(snapshot, requestedToolLength,
                    minimumToolHeight, out finalHeight, out finalOffset);

                // Same formulas as ToolSnapshot.EffectiveLength and ToolLength, applied to the
                // final height and offset.
                double finalEffective = snapshot.HasHolder
                    ? Math.Max(0.0, finalHeight - finalOffset)
                    : Math.Max(0.0, finalHeight);
                double finalCompleteLength = snapshot.HasHolder
                    ? Math.Max(0.0, finalHeight + snapshot.ShankLength - finalOffset)
                    : Math.Max(0.0, finalHeight);

                // Stays 0 when neither flute branch runs, for example when baseline gouges exist.
                double minimalFluteLength = 0.0;
                // Default working flute: the original flute capped at the final height.
                double collisionWorkingFluteLength = Math.Max(
                    _tolerance,
                    Math.Min(finalHeight, snapshot.FluteLength));
                // With a shank and no holder, the hang length equals the height. The minimal flute
                // is taken as the found hang length without a further search, and the working
                // flute may end up shorter than the original.
                if (snapshot.HasShank && !hasBaselineGouges && !snapshot.HasHolder)
                {
                    minimalFluteLength = minimumHangLength;
                    collisionWorkingFluteLength = Math.Min(
                        finalHeight,
                        minimalFluteLength + Math.Max(0.0, _options.FluteLengthAllowance));
                    result.FluteLengthAvailable = true;
                }
                else if (snapshot.HasShank && !hasBaselineGouges)
                {
                    // 在 [公差, 最终刀具高度] 内搜索无碰撞、无过切的最小刃长。
                    Func<double, bool> isSafeMinimumFluteLength = fluteLength =>
                    {
                        double adjustedFlute = Math.Max(_tolerance,
                            Math.Min(finalHeight, fluteLength));
                        ApplyTool(tool, finalHeight, adjustedFlute, finalOffset);
                        CheckResult collisionCheck = RunGougeCheck(
                            operations,
                            checkHolder: true,
                            stopAtFirst: true);
                        return collisionCheck.HolderCollisions == 0
                            && collisionCheck.Gouges == 0;
                    };
                    // The current flute length, capped at the final height, is the first upper
                    // bracket; the final height is the hard ceiling.
                    double currentFeasibleFluteLength = Math.Max(
                        _tolerance,
                        Math.Min(finalHeight, snapshot.FluteLength));
                    // Bracketing never passes finalHeight, so the search fails rather than
                    // proposing a flute longer than the tool.
                    bool minimumFluteLengthFound = TryFindMinimumSafeWithinUpper(
                        isSafeMinimumFluteLength,
                        _tolerance,
                        currentFeasibleFluteLength,
                        finalHeight,
                        Math.Max(snapshot.Diameter, _tolerance),
                        out minimalFluteLength);
                    if (!minimumFluteLengthFound)
                    {
                        result.Information = "在最终安全刀长内未找到无刀柄碰撞的刃长。";
                        return result;
                    }
                    // The working flute is never shorter than the original (capped at height).
                    // Example: original 30, minimum 22 and allowance 1 give max(30, 23) = 30, so
                    // only MinFluteLength reports the reduction.
                    collisionWorkingFluteLength = Math.Min(
                        finalHeight,
                        Math.Max(snapshot.FluteLength,
                            minimalFluteLength + Math.Max(0.0, _options.FluteLengthAllowance)));
                    result.FluteLengthAvailable = true;
                }

                result.MinToolLength = finalCompleteLength;
                result.MinFluteLength = minimalFluteLength;

                // Bisection may end on a failing midpoint, which leaves that trial on the tool. So
                // the final dimensions are written again before the full, non-stopping
                // verification.
                ApplyTool(tool, finalHeight, collisionWorkingFluteLength, finalOffset);
                CheckResult finalVerification = RunGougeCheck(operations, checkHolder: true, stopAtFirst: false);
                result.NumberGouges = finalVerification.Gouges;
                result.NumberHolderCollisions = finalVerification.HolderCollisions;
                result.AppliedToolHeight = finalHeight;
                result.AppliedEffectiveToolLength = finalEffective;
                result.AppliedToolLength = finalCompleteLength;
                result.AppliedFluteLength = collisionWorkingFluteLength;
                result.AppliedHolderOffset = finalOffset;

                // Any holder collision at the final dimensions fails the result, and the finally
                // block then restores the tool.
                if (finalVerification.HolderCollisions > 0)
                {
                    result.Information = $"最终验证失败：夹持器碰撞 {finalVerification.HolderCollisions}。";
                    return result;
                }
                // The original NX gouge state is the baseline. Increasing a
                // tool cannot legitimately be used to hide newly created
                // gouging motions that are not present on the original tool.
                if (!hasBaselineGouges && finalVerification.Gouges > 0)
                {
                    result.Information = $"最终验证失败：调整刀具后出现 {finalVerification.Gouges} 个刀具过切运动。";
                    return result;
                }

                // The snapshot is restored in finally unless ApplyChanges is set.
                result.Passed = true;
                result.Applied = _options.ApplyChanges;
                string verificationPrefix = _options.ApplyChanges ? "计算完成，已修改实际刀具。" : "计算完成，刀具参数已恢复。";
                result.Information = finalVerification.Gouges > 0
                    ? $"{verificationPrefix} 另发现 {finalVerification.Gouges} 个刀具过切运动；调整刀长不能消除，请单独检查刀路。"
                    : verificationPrefix;
                return result;
            }
            catch (Exception ex)
            {
                result.Information = "最短刀长碰撞计算异常：" + ex.Message + ex.StackTrace;
                return result;
            }
            finally
            {
                // Restores on failure, on exception, and on a passing run without ApplyChanges.
                if (snapshot != null && (!result.Passed || !_options.ApplyChanges))
                {
                    try
                    {
                        // Exceptions from the restore are ignored so they do not replace the
                        // result or exception already in flight.
                        ApplyTool(tool, snapshot.Height, snapshot.FluteLength, snapshot.HolderOffset);
                    }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// Reads every value once through a temporary builder, which is destroyed in finally even
        /// when reading throws.
        /// </summary>
        private ToolSnapshot ReadTool(Tool tool)
        {
            MillingToolBuilder builder = null;
            try
            {
                builder = PostBill.CreateCompatibleMillingToolBuilder(_ufs, tool);
                if (builder == null) throw new NotSupportedException("该刀具不是受支持的参数化铣削刀具。");

                // MinimumToolHeight starts at the tolerance and is raised only if the corner
                // radius can be read below.
                var snapshot = new ToolSnapshot
                {
                    Height = builder.TlHeightBuilder.Value,
                    FluteLength = builder.TlFluteLnBuilder.Value,
                    HolderOffset = builder.HolderSectionBuilder.TlHolderOffsetBuilder.Value,
                    Diameter = builder.TlDiameterBuilder.Value,
                    MinimumToolHeight = _tolerance,
                    ShankLength = PostBill.ReadToolShankTotalLength(_ufs, tool, builder)
                };

                // Only the MillToolBuilder form gives access to the corner radius, which then
                // becomes the smallest allowed height.
                if (builder is MillToolBuilder millBuilder)
                {
                    try
                    {
                        snapshot.MinimumToolHeight = Math.Max(
                            _tolerance,
                            millBuilder.TlCor1RadBuilder.Value);
                    }
                    catch (Exception)
                    {
                        // Some tool/builder variants do not expose the corner
                        // radius in the legacy mill builder. Tolerance remains
                        // the safe lower bound in that case.
                    }
                }
                // A shank shorter than the tolerance counts as absent.
                snapshot.HasShank = snapshot.ShankLength > _tolerance;

                try
                {
                    // The holder counts as present when NX reports at least one holder section.
                    _ufs.Cutter.AskHolderData(tool.Tag, out int segmentCount, out UFCutter.HolderSection[] _);
                    snapshot.HasHolder = segmentCount > 0;
                }
                catch (Exception) { snapshot.HasHolder = false; }

                // A read failure leaves 0, which ResolveMaximumHolderOffset treats as no extra
                // limit.
                try { _ufs.Param.AskDoubleValue(tool.Tag, 1065, out snapshot.HolderMaximumOffset); }
                catch (Exception) { snapshot.HolderMaximumOffset = 0.0; }

                return snapshot;
            }
            finally
            {
                builder?.Destroy();
            }
        }

        /// <summary>
        /// Writes to and commits the real tool. Values are clamped so height and flute stay at
        /// least the tolerance, flute never exceeds height, and the offset is never negative.
        /// </summary>
        private void ApplyTool(Tool tool, double height, double fluteLength, double holderOffset)
        {
            MillingToolBuilder builder = null;
            try
            {
                builder = PostBill.CreateCompatibleMillingToolBuilder(_ufs, tool);
                if (builder == null) throw new NotSupportedException("该刀具不是受支持的参数化铣削刀具。");
                builder.TlHeightBuilder.Value = Math.Max(_tolerance, height);
                builder.TlFluteLnBuilder.Value = Math.Max(_tolerance, Math.Min(height, fluteLength));
                builder.HolderSectionBuilder.TlHolderOffsetBuilder.Value = Math.Max(0.0, holderOffset);
                builder.Commit();
            }
            finally
            {
                builder?.Destroy();
            }
        }

        /// <summary>
        /// Gouge and holder-collision counts summed over the checked operations.
        /// </summary>
        private sealed class CheckResult
        {
            public int Gouges;
            public int HolderCollisions;
        }

        /// <summary>
        /// Runs one gouge check per operation with the complete tool model and a user-defined stock
        /// from ResolveStock. With stopAtFirst, NX stops at one event and the loop breaks on the
        /// first nonzero total, so the counts are then only a lower bound.
        /// </summary>
        private CheckResult RunGougeCheck(IEnumerable<Operation> operations, bool checkHolder, bool stopAtFirst)
        {
            CheckResult total = new CheckResult();
            foreach (Operation operation in operations)
            {
                GougeCheckBuilder builder = null;
                try
                {
                    operation.ResetGougeChecking();
                    builder = _camSetup.CreateGougeCheckBuilder(new CAMObject[] { operation });
                    builder.CheckToolAndHolder = checkHolder;
                    builder.ToolShape = GougeCheckBuilder.ToolShapeType.CompleteModel;
                    builder.GougeCheckStockOptions = GougeCheckBuilder.GougeCheckStock.UserDefined;
                    builder.GougeCheckStockUserDefinedValue = ResolveStock(operation);
                    builder.PauseOnFirstGougeOrCollision = false;
                    builder.StopWhenLimitReached = stopAtFirst;
                    if (stopAtFirst) builder.StopWhenLimitReachedMaximumLimit = 1;
                    builder.Commit();

                    // Counts are read from the operation after Commit and added to the running
                    // total.
                    GougeCheckResults results = operation.GougeCheckResults;
                    total.Gouges += results.NumberGouges;
                    total.HolderCollisions += results.NumberHolderCollisions;
                    if (stopAtFirst && (total.Gouges > 0 || total.HolderCollisions > 0)) break;
                }
                finally
                {
                    builder?.Destroy();
                }
            }
            return total;
        }

        /// <summary>
        /// In the non-UserDefined modes, reads two stock values from the operation and returns the
        /// smaller. Example: 0.5 and 0.2 give 0.2. If neither can be read, UserDefinedStock is
        /// used.
        /// </summary>
        private double ResolveStock(Operation operation)
        {
            if (_options.StockMode == GougeCheckStockModeEnum.UserDefined) return _options.UserDefinedStock;

            // Use the smaller of the two stock values; fall back to the
            // user-defined stock when neither can be read.
            double radialStock = 0.0;
            double axialStock = 0.0;
            bool hasRadialStock = false;
            bool hasAxialStock = false;
            try
            {
                _ufs.Param.AskDoubleValue(operation.Tag, 265, out radialStock);
                hasRadialStock = true;
            }
            catch (Exception) { }
            try
            {
                _ufs.Param.AskDoubleValue(operation.Tag, 264, out axialStock);
                hasAxialStock = true;
            }
            catch (Exception) { }
            if (hasRadialStock && hasAxialStock) return Math.Min(radialStock, axialStock);
            if (hasRadialStock) return radialStock;
            if (hasAxialStock) return axialStock;
            return _options.UserDefinedStock;
        }

        /// <summary>
        /// Assumes the predicate fails below some length and passes above it. Returns lower if it
        /// passes; otherwise it grows upper by a doubling step until a pass, then bisects. Example:
        /// lower 80, initialUpper 90, step 10 gives trials at 90, 100, 120 and 160. Returns false
        /// after MaximumBracketIterations failures.
        /// </summary>
        private bool TryFindMinimumSafe(Func<double, bool> isSafe, double lower,
            double initialUpper, double initialStep, out double value)
        {
            if (isSafe(lower))
            {
                value = lower;
                return true;
            }

            // Keeps the bracket at least one tolerance wide even when initialUpper is at or below
            // lower.
            double upper = Math.Max(lower + _tolerance, initialUpper);
            bool safe = isSafe(upper);
            double step = Math.Max(initialStep, _tolerance);
            for (int i = 0; !safe && i < _options.MaximumBracketIterations; i++)
            {
                upper += step;
                step *= 2.0;
                safe = isSafe(upper);
            }
            if (!safe)
            {
                value = 0.0;
                return false;
            }

            value = BinarySearchFirstSafe(isSafe, lower, upper);
            return true;
        }

        /// <summary>
        /// Same bracketing as TryFindMinimumSafe, but upper is clamped to maximumUpper. The loop
        /// also ends once that ceiling has been tried. Example: upper 30, ceiling 35, step 10 tries
        /// 30, then 35, then stops.
        /// </summary>
        private bool TryFindMinimumSafeWithinUpper(Func<double, bool> isSafe, double lower,
            double initialUpper, double maximumUpper, double initialStep, out double value)
        {
            if (isSafe(lower))
            {
                value = lower;
                return true;
            }

            double upper = Math.Min(maximumUpper, Math.Max(lower + _tolerance, initialUpper));
            bool safe = isSafe(upper);
            double step = Math.Max(initialStep, _tolerance);
            for (int i = 0; !safe && upper < maximumUpper && i < _options.MaximumBracketIterations; i++)
            {
                upper = Math.Min(maximumUpper, upper + step);
                step *= 2.0;
                safe = isSafe(upper);
            }
            if (!safe)
            {
                value = 0.0;
                return false;
            }

            value = BinarySearchFirstSafe(isSafe, lower, upper);
            return true;
        }

        /// <summary>
        /// Requires the given upper end to pass first and never brackets beyond it. A pass at lower
        /// returns lower without bisecting.
        /// </summary>
        private bool TryFindMinimumWithinSafeUpper(Func<double, bool> isSafe, double lower,
            double safeUpper, out double value)
        {
            if (!isSafe(safeUpper))
            {
                value = 0.0;
                return false;
            }
            if (isSafe(lower))
            {
                value = lower;
                return true;
            }

            value = BinarySearchFirstSafe(isSafe, lower, safeUpper);
            return true;
        }

        /// <summary>
        /// Each caller passes an upper end that has already passed, so the returned value is either
        /// that end or a midpoint that passed. Example: [65, 80] tries 72.5 first, then narrows
        /// until the width is at most the tolerance or the iteration cap is hit.
        /// </summary>
        private double BinarySearchFirstSafe(
            Func<double, bool> isSafe,
            double unsafeLower,
            double safeUpper)
        {
            double lower = unsafeLower;
            double upper = safeUpper;
            for (int iteration = 0;
                 iteration < _options.MaximumBinaryIterations && upper - lower > _tolerance;
                 iteration++)
            {
                double middle = (lower + upper) * 0.5;
                if (isSafe(middle)) upper = middle;
                else lower = middle;
            }
            return upper;
        }

        /// <summary>
        /// Offset ceiling: the shank length (or the current offset when there is no shank), further
        /// limited by the tool parameter when it is above tolerance, but never below the current
        /// offset. Example: shank 20, parameter 15 and current offset 5 give 15.
        /// </summary>
        private double ResolveMaximumHolderOffset(ToolSnapshot snapshot)
        {
            if (snapshot == null || !snapshot.HasHolder) return 0.0;

            double shankBound = snapshot.HasShank
                ? Math.Max(0.0, snapshot.ShankLength)
                : Math.Max(0.0, snapshot.HolderOffset);
            double controllerBound = snapshot.HolderMaximumOffset > _tolerance
                ? snapshot.HolderMaximumOffset
                : 0.0;
            double configuredBound = controllerBound > _tolerance
                ? Math.Min(shankBound, controllerBound)
                : shankBound;
            return Math.Max(Math.Max(0.0, snapshot.HolderOffset), configuredBound);
        }

        /// <summary>
        /// Three cases. Without a holder, height = requested length. In offset mode, a request of
        /// at most height + shank keeps the height and moves the offset. Otherwise the offset is
        /// fixed and the height absorbs the difference.
        /// </summary>
        private void CalculateFinalTool(ToolSnapshot snapshot, double requestedToolLength,
            double minimumToolHeight, out double finalHeight, out double finalOffset)
        {
            if (!snapshot.HasHolder)
            {
                finalOffset = 0.0;
                finalHeight = Math.Max(minimumToolHeight, requestedToolLength);
                return;
            }
            if (_options.HolderOffsetMode == ToolHolderOffsetModeEnum.BasedOnMinimumToolLength)
            {
                double calibratedLengthAtZeroOffset = snapshot.Height + snapshot.ShankLength;
                // Example: height 60 and shank 20 give 80. A request of 72.4 keeps height 60 with
                // offset 7.6, subject to the offset ceiling.
                if (requestedToolLength <= calibratedLengthAtZeroOffset)
                {
                    finalHeight = snapshot.Height;
                    finalOffset = Math.Min(
                        ResolveMaximumHolderOffset(snapshot),
                        Math.Max(0.0, calibratedLengthAtZeroOffset - requestedToolLength));
                }
                else
                {
                    // Example: a request of 85 with shank 20 gives offset 0 and height 65.
                    finalOffset = 0.0;
                    finalHeight = Math.Max(
                        minimumToolHeight,
                        requestedToolLength - snapshot.ShankLength);
                }
            }
            else
            {
                // Example: offset 5, shank 20 and request 72.4 give height 72.4 - 20 + 5 = 57.4.
                finalOffset = snapshot.HolderOffset;
                finalHeight = Math.Max(minimumToolHeight,
                    requestedToolLength - snapshot.ShankLength + finalOffset);
            }
        }

        /// <summary>
        /// Writes the same attribute set to every operation of the result. A null result writes
        /// nothing.
        /// </summary>
        public static void WriteAttributes(Result result)
        {
            if (result == null) return;
            double visibleMinimumToolLength = 0.0;
            // Stays 0 for non-applicable results and for early returns where MinToolLength was
            // never set.
            if (result.IsApplicable && result.MinToolLength > 0.0)
            {
                // With a holder, converts the complete length back to the height at the original
                // offset. Example: 72.4 - 20 + 5 = 57.4.
                visibleMinimumToolLength = result.HasHolder
                    ? Math.Max(0.0,
                        result.MinToolLength
                        - result.ShankLength
                        + result.OriginalHolderOffset)
                    : result.MinToolLength;
            }
            foreach (Operation operation in result.Operations)
            {
                PropertyTool.SetAttribute(operation, "ToolLengthAlgorithmVersion", MinimumToolLengthAlgorithmVersion);
                PropertyTool.SetAttribute(operation, "MinToolLength", visibleMinimumToolLength);
                PropertyTool.SetAttribute(operation, "CalculatedMinToolLength", result.MinToolLength);
                PropertyTool.SetAttribute(operation, "MinToolLengthCollisionLimit", result.CollisionLimitToolLength);
                PropertyTool.SetAttribute(operation, "MinFluteLength", result.MinFluteLength);
                PropertyTool.SetAttribute(operation, "MinFluteLengthAvailable", result.FluteLengthAvailable);
                PropertyTool.SetAttribute(operation, "OriginalToolLength", result.OriginalToolLength);
                PropertyTool.SetAttribute(operation, "AppliedToolLength", result.AppliedToolLength);
                PropertyTool.SetAttribute(operation, "AppliedEffectiveToolLength", result.AppliedEffectiveToolLength);
                PropertyTool.SetAttribute(operation, "AppliedFluteLength", result.AppliedFluteLength);
                PropertyTool.SetAttribute(operation, "ToolLengthAdded", result.ToolLengthAdded);
                PropertyTool.SetAttribute(operation, "ToolFluteLengthAdded", result.FluteLengthAdded);
                PropertyTool.SetAttribute(operation, "ToolLengthChangesApplied", result.Applied);
                PropertyTool.SetAttribute(operation, "ToolLengthCheckApplicable", result.IsApplicable);
                PropertyTool.SetAttribute(operation, "ToolLengthCheckPassed", result.Passed);
                // A null Information is written as an empty string.
                PropertyTool.SetAttribute(operation, "ToolLengthCheckInfo", result.Information ?? string.Empty);
            }
        }

        /// <summary>
        /// Values read once before any trial change; AnalyzeTool restores the tool from them and
        /// derives its Original* values from them.
        /// </summary>
        private sealed class ToolSnapshot
        {
            public double Height;
            public double FluteLength;
            public double HolderOffset;
            public double HolderMaximumOffset;
            public double Diameter;
            public double MinimumToolHeight;
            public double ShankLength;
            public bool HasHolder;
            public bool HasShank;
            /// <summary>
            /// Example: height 60 and offset 5 with a holder give 55; without a holder the height
            /// alone is used.
            /// </summary>
            public double EffectiveLength => HasHolder ? Math.Max(0.0, Height - HolderOffset) : Math.Max(0.0, Height);
            /// <summary>
            /// Example: height 60, shank 20 and offset 5 give 75 with a holder, floored at zero.
            /// </summary>
            public double ToolLength => HasHolder ? Math.Max(0.0, Height + ShankLength - HolderOffset) : Math.Max(0.0, Height);
        }
    }
}
