/*
 * Places one or two lines of engraving text as NX drafting notes in the band between a datum
 * plate's outer outline and its inner body outline, and runs a tool-and-holder gouge check on the
 * engraving operation. CreateSafeTexts is the main path. It builds up to four candidate strips
 * from WCS extents, narrows them by slicing the outer edges, and picks a strip for each line. It
 * then creates, measures and re-creates each note until it is centred and fits its strip. Two
 * lines go through a loop that forces one shared text size, and if that fails a single strip is
 * split in half. Failure paths delete notes already created before rethrowing, and candidate
 * strips are plain double arrays whose slot layout is shared by the strip methods below.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using DormeTia;
using GalnoZo.Config;
using ValvaNia.CAM.Data;
using NXOpen;
using NXOpen.Annotations;
using NXOpen.CAM;
using NXOpen.UF;
using NXOpen.Utilities;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 刻字排布服务。
    /// <para>
    /// 输入是基准台外边缘直线和形体内边缘直线构成的四个候选安装面。上间距横放、
    /// 下间距横放、左间距竖排、右间距竖排；候选优先级为高度降序，其次宽度降序。
    /// 安全距离按以下方式应用：
    /// 候选高度 = 基准台形体间距扣除距外边缘与距形体两段安全距离；候选宽度 = 配置刻字距外边缘距离
    /// 计算的安全外边界之间的间距。
    /// 字号会按宽度、高度和配置最大字号等比约束。
    /// 单行内容放入上间距或下间距；两段内容分别放入上下间距并使用同一字号；失败时尝试把
    /// 一个间距均分为两个间距来容纳两段文字。创建后测量注释范围，超出安全区域或未对中时
    /// 删除刚创建的注释并缩小或平移后重建。布局失败会抛出异常，由上层停止生成，
    /// 不盲目创建越界文字。
    /// 自动过切安全检查显式使用刀具与夹持器模式。
    /// </para>
    /// </summary>
    internal static class EngravingTextLayoutService
    {
        /// <summary>
        /// Tolerance in millimetres. Geometry comparisons convert it with ToPartUnits; the
        /// minimum-font fallback in CreateSafeTexts uses the raw number.
        /// </summary>
        private const double GeometryToleranceMillimeters = 0.01;
        /// <summary>
        /// Prefixed to every layout key, so a key built with a different algorithm string never
        /// matches a cached result.
        /// </summary>
        private const string LayoutAlgorithmVersion = "ENGRAVING_TWO_SELECTABLE_NOTES_SHARED_FONT_V7";

        /// <summary>
        /// True only for a non-null tag that NXObjectManager can resolve; any lookup exception is
        /// reported as invalid instead of propagating.
        /// </summary>
        public static bool IsValidTextTag(Tag tag)
        {
            if (tag == Tag.Null) return false;
            try { return NXObjectManager.Get(tag) != null; }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Compares the name, after CamOperationCreateGuardV2 normalisation, with PLANAR_TEXT
        /// ignoring case; a null operation or any exception gives false.
        /// </summary>
        public static bool IsPlanarTextOperation(Operation operation)
        {
            if (operation == null) return false;
            try { return string.Equals(CamOperationCreateGuardV2.NormalizeGeneratedOperationName(operation.Name), "PLANAR_TEXT", StringComparison.OrdinalIgnoreCase); }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// 计算评估布局缓存键。外部基准、内部形体、平面与文本参数均纳入签名；任一项变化时不允许复用旧结果。
        /// </summary>
        public static string GetLayoutKey(Operation operation, ElectrodeProgramData data, CreateTextNodeData textConfig, string text)
        {
            // The tool assembly signature ties the key to the operation's tool and holder, so
            // changing the tool gives a different key.
            EngravingToolAssemblyEnvelope envelope = EngravingToolAssemblyEnvelopeReader.Read(operation);
            UFSession ufs = UFSession.GetUFSession();
            double[] planBox = new double[6];
            // Absolute bounding box of the datum body; all six values enter the key, so moving or
            // resizing the plate changes it.
            ufs.Modl.AskBoundingBox(data.DatumPlan.NxTag, planBox);
            // Fields are joined with '|' in a fixed order. The text is included, so the same plate
            // with different wording never shares a key.
            StringBuilder signature = new StringBuilder(LayoutAlgorithmVersion)
                .Append('|')
                .Append(envelope.Signature)
                .Append('|').Append(data.DatumPlan.NxTag)
                .Append('|').Append(text ?? string.Empty);
            // Format writes round-trip invariant strings, so the key does not depend on the
            // machine's decimal separator.
            foreach (double value in planBox) signature.Append('|').Append(Format(value));
            // When textConfig is null, each field is signed with the literal fallback shown here,
            // for example 1.5 for size and 0.2 for margin.
            signature.Append('|').Append(Format(textConfig?.TextSize ?? 1.5))
                .Append('|').Append(Format(textConfig?.AspectRatio ?? 0.6))
                .Append('|').Append(Format(textConfig?.TextSpacingFactor ?? 0.0))
                .Append('|').Append(Format(textConfig?.LineSpacingFactor ?? 1.0))
                .Append('|').Append(Format(textConfig?.FontAngle ?? 0.0))
                .Append('|').Append(Format(textConfig?.FontMargin ?? 0.2))
                .Append('|').Append(Format(textConfig?.FontMinMargin ?? 2.5))
                .Append('|').Append(Format(textConfig?.FontMinHeight ?? 0.5))
                .Append('|').Append(Format(textConfig?.FontMaxHeight ?? 1.65))
                .Append('|').Append(textConfig?.AutoFindTwoLineEngravingSpace ?? true)
                .Append('|').Append(textConfig?.FontName ?? string.Empty)
                .Append('|').Append(BuildEdgeSignature(data));
            return signature.ToString();
        }

        /// <summary>
        /// 根据基准体相对 WCS 的形体内缩区域创建最多两行刻字。
        /// </summary>
        public static Tag[] CreateSafeTexts(Operation operation, ElectrodeProgramData data, CreateTextNodeData textConfig, string text, Point3d position, out string layoutKey)
        {
            // Both guards run before any NX object is created, so these failures never leave notes
            // behind.
            if (data?.DatumPlan == null) throw new InvalidOperationException("没有有效基准台面，无法计算安全刻字区域。");
            if (string.IsNullOrWhiteSpace(text)) throw new InvalidOperationException("刻字文本为空。");

            Part workPart = Session.GetSession().Parts.Work;
            if (workPart == null) throw new InvalidOperationException("当前没有有效工作部件。");
            // The key is computed first and handed back through the out parameter together with
            // the created notes.
            layoutKey = GetLayoutKey(operation, data, textConfig, text);
            UFSession ufs = UFSession.GetUFSession();
            ElectrodeProgramTemplate template = ConfigData.Config.DefaultElectrodeProgramTemplate;
            // Clearances come from textConfig when present and from the default template
            // otherwise. ResolveClearance rejects NaN, infinity and negative values, so the strip
            // arithmetic only insets inward.
            double outerClearance = ResolveClearance(textConfig?.FontMargin ?? template.FontMargin, "刻字距外边缘距离");
            double bodyClearance = ResolveClearance(textConfig?.FontMinMargin ?? template.FontMinMargin, "刻字距形体距离");
            double[] planBox = new double[6];
            ufs.Modl.AskBoundingBox(data.DatumPlan.NxTag, planBox);
            // The plate box is reduced to WCS X/Y extents. Its centre becomes the long-axis centre
            // of every strip until refinement replaces it.
            GetWcsExtents(ufs, planBox, out double minX, out double maxX, out double minY, out double maxY);
            double centerX = (minX + maxX) / 2.0;
            double centerY = (minY + maxY) / 2.0;
            // Splits on CRLF or LF, trims, and drops blank lines; "E01\r\n\r\n  R0.1 " becomes
            // ["E01", "R0.1"].
            string[] textLines = (text ?? string.Empty)
                .Split(new[] { "\r\n", "\n" }, StringSplitOptions.None)
                .Select(line => line == null ? string.Empty : line.Trim())
                .Where(line => !string.IsNullOrWhiteSpace(line))
                .ToArray();
            if (textLines.Length == 0) throw new InvalidOperationException("刻字文本没有有效内容。");
            // Only one or two lines pass, and each line becomes its own note.
            if (textLines.Length > 2) throw new InvalidOperationException("自动刻字最多支持电极编号和加工信息两个独立文本。");
            double configuredTextSize = textConfig?.TextSize ?? 1.5;
            double configuredAspect = textConfig?.AspectRatio ?? 0.6;
            double configuredSpacing = textConfig?.TextSpacingFactor ?? 0.0;
            double configuredLineSpacing = textConfig?.LineSpacingFactor ?? 1.0;
            double configuredFontAngle = textConfig?.FontAngle ?? 0.0;
            double configuredMaximumFont = textConfig?.FontMaxHeight ?? template.FontMaxHeight;
            // A positive maximum caps the request up front: size 2.0 with maximum 1.65 starts at
            // 1.65. A non-positive maximum means no cap.
            if (configuredMaximumFont > 0.0) configuredTextSize = Math.Min(configuredTextSize, configuredMaximumFont);
            // Without any inner-edge point there is no body distance to respect, so the method
            // stops instead of placing text by the plate box alone.
            List<double[]> candidates = BuildCandidateStrips(data, ufs, minX, maxX, minY, maxY, centerX, centerY,
                outerClearance, bodyClearance, out double maximumRawGap, out bool hasInnerBoundary);
            if (!hasInnerBoundary)
                throw new InvalidOperationException("无法识别基准台内侧形体轮廓，不能计算距形体安全距离，已停止生成刻字。");
            // Replaces each strip's length and long-axis centre with the span that lies inside the
            // outer edges at both borders of the strip.
            RefineStripsWithOuterBoundary(data, workPart, ufs, candidates, outerClearance);
            double configuredMinimumFont = textConfig?.FontMinHeight ?? template.FontMinHeight;
            // A non-positive configured minimum falls back to the tolerance number, so every
            // accepted size stays strictly positive.
            double minimumFont = configuredMinimumFont > 0.0 ? configuredMinimumFont : GeometryToleranceMillimeters;
            double geometryTolerance = ToPartUnits(workPart, GeometryToleranceMillimeters);
            double[] anchorPosition = new double[3];
            // Only the WCS Z of the given position is used later; X and Y come from strip centres.
            ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_COORDS, new[] { position.X, position.Y, position.Z }, UFConstants.UF_CSYS_ROOT_WCS_COORDS, anchorPosition);
            // A single line equal to the trimmed BaseElectrodeId (ordinal, case-sensitive) goes to
            // side 0. Any other single line goes to side 1.
            bool requiredAbove = textLines.Length == 1 && !string.IsNullOrWhiteSpace(textConfig?.BaseElectrodeId)
                && string.Equals(textLines[0], textConfig.BaseElectrodeId.Trim(), StringComparison.Ordinal);
            List<Tuple<string, double[], string>> anchoredLines = new List<Tuple<string, double[], string>>();
            List<Tag> createdTexts = new List<Tag>();
            InvalidOperationException primaryFailure = null;
            if (textLines.Length == 1)
            {
                double requiredSide = requiredAbove ? 0.0 : 1.0;
                string requiredSideName = requiredAbove ? "上侧" : "下侧";
                // SelectSideStrip may return null. The try block below checks for it, so a missing
                // strip becomes a recoverable primary failure.
                anchoredLines.Add(Tuple.Create(textLines[0], SelectSideStrip(candidates, requiredSide, geometryTolerance, minimumFont), requiredSideName));
            }
            else
            {
                // With two lines, the first always targets side 0 and the second side 1, and both
                // strips must exist for this path to succeed.
                anchoredLines.Add(Tuple.Create(textLines[0], SelectSideStrip(candidates, 0.0, geometryTolerance, minimumFont), "上侧"));
                anchoredLines.Add(Tuple.Create(textLines[1], SelectSideStrip(candidates, 1.0, geometryTolerance, minimumFont), "下侧"));
            }

            try
            {
                // A missing strip throws InvalidOperationException inside the try, which is
                // recorded as primaryFailure so the split fallback can still run.
                foreach (Tuple<string, double[], string> anchoredLine in anchoredLines)
                {
                    if (anchoredLine.Item2 == null)
                    {
                        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                            "基准台{0}没有满足刻字安全距离的区域。当前最大间距 {1:F3}，距外边缘 {2:F3}，距形体 {3:F3}（当前部件单位）。",
                            anchoredLine.Item3, maximumRawGap, outerClearance, bodyClearance));
                    }
                }
                // Two lines go through the shared-size loop so both notes end at one size. A
                // single line is placed alone, and its actual size is discarded.
                if (anchoredLines.Count == 2)
                {
                    createdTexts.AddRange(CreateTextPairWithSharedFontSize(workPart, ufs, textConfig,
                        anchoredLines[0].Item1, anchoredLines[0].Item2, anchoredLines[1].Item1, anchoredLines[1].Item2,
                        anchorPosition[2], configuredTextSize, configuredAspect, configuredSpacing,
                        configuredLineSpacing, configuredFontAngle, minimumFont, outerClearance, bodyClearance));
                }
                else
                {
                    Tuple<string, double[], string> fallbackLine = anchoredLines[0];
                    createdTexts.Add(CreateDraftingNoteInStrip(workPart, ufs, textConfig, fallbackLine.Item1, fallbackLine.Item2,
                        anchorPosition[2], configuredTextSize, configuredAspect, configuredSpacing, configuredLineSpacing,
                        configuredFontAngle, minimumFont, outerClearance, bodyClearance, out _));
                }
                return createdTexts.ToArray();
            }
            catch (InvalidOperationException ex)
            {
                // Layout failures delete whatever was created and fall through to the split
                // fallback. The exception is kept so it can be rethrown or chained.
                DeleteTextObjects(ufs, createdTexts);
                primaryFailure = ex;
            }
            catch (Exception)
            {
                // Any other exception is rethrown immediately after cleanup, without trying the
                // fallback.
                DeleteTextObjects(ufs, createdTexts);
                throw;
            }

            // The split fallback applies only to exactly two lines with
            // AutoFindTwoLineEngravingSpace on, which defaults to true. Otherwise the primary
            // failure surfaces unchanged.
            if (textLines.Length != 2 || !(textConfig?.AutoFindTwoLineEngravingSpace ?? true)) throw primaryFailure;
            // All sides are eligible here, including the vertical strips. Strips are ranked by the
            // size EstimateTwoLineFontSize predicts for both lines stacked, and ties go to the
            // lower side code.
            IEnumerable<double[]> shortestSideFallbackCandidates = candidates
                .Where(strip => strip != null && strip.Length > 5 && strip[0] > geometryTolerance && strip[1] > geometryTolerance)
                .OrderByDescending(strip => EstimateTwoLineFontSize(strip, textLines, configuredTextSize, configuredAspect, configuredSpacing, configuredLineSpacing, geometryTolerance))
                .ThenBy(strip => strip[5]);
            InvalidOperationException lastSplitFailure = null;
            foreach (double[] strip in shortestSideFallbackCandidates)
            {
                // Failed attempts have already deleted their notes, so clearing only drops stale
                // tags.
                createdTexts.Clear();
                try
                {
                    // Each half gets height (h - gap)/2, and its centre moves ±(half + gap)/2
                    // across the strip. With h = 5.3 and gap = 0.01, the halves are 2.645 tall at
                    // ±1.3275, leaving 0.01 between them.
                    double gap = geometryTolerance;
                    double splitMaximumFont = (strip[1] - gap) / 2.0;
                    // A strip too thin to give each half more than the tolerance is skipped rather
                    // than counted as a failure.
                    if (splitMaximumFont <= geometryTolerance) continue;
                    double[][] splitStrips = new double[2][];
                    for (int i = 0; i < 2; i++)
                    {
                        double[] splitStrip = (double[])strip.Clone();
                        splitStrip[1] = splitMaximumFont;
                        double offset = (i == 0 ? 1.0 : -1.0) * (splitMaximumFont + gap) / 2.0;
                        // Horizontal strips (angle 0) split along WCS Y and vertical strips along
                        // X. The first line always takes the positive-offset half.
                        if (Math.Abs(strip[4]) < 0.001) splitStrip[3] += offset; else splitStrip[2] += offset;
                        splitStrips[i] = splitStrip;
                    }
                    // Both halves keep the full strip length and go through the same shared-size
                    // loop as the two-side path.
                    createdTexts.AddRange(CreateTextPairWithSharedFontSize(workPart, ufs, textConfig,
                        textLines[0], splitStrips[0], textLines[1], splitStrips[1], anchorPosition[2], configuredTextSize,
                        configuredAspect, configuredSpacing, configuredLineSpacing, configuredFontAngle, minimumFont,
                        outerClearance, bodyClearance));
                    return createdTexts.ToArray();
                }
                catch (InvalidOperationException ex)
                {
                    // Only the last split failure is kept; its message is appended to the final
                    // error.
                    lastSplitFailure = ex;
                    DeleteTextObjects(ufs, createdTexts);
                }
                catch (Exception)
                {
                    DeleteTextObjects(ufs, createdTexts);
                    throw;
                }
            }
            // Reached when every split candidate failed or was skipped. The inner exception is the
            // last split failure, or the primary failure when no split ran.
            throw new InvalidOperationException("上下两侧和四周两行刻字区域均无法安全容纳文本。" + (lastSplitFailure ?? primaryFailure)?.Message,
                lastSplitFailure ?? primaryFailure);
        }

        /// <summary>
        /// Creates both notes at one candidate size. If CreateDraftingNoteInStrip shrinks either
        /// note, both are deleted and rebuilt at the smaller size. For example, with a 1.5 request
        /// where the second note shrinks to 1.2, the next round starts both at 1.2. Returns once
        /// the sizes agree within 1e-6, after at most ten rounds.
        /// </summary>
        private static Tag[] CreateTextPairWithSharedFontSize(Part workPart, UFSession ufs, CreateTextNodeData textConfig,
            string firstLine, double[] firstStrip, string secondLine, double[] secondStrip, double anchorWcsZ,
            double requestedTextSize, double aspect, double spacing, double lineSpacing, double configuredFontAngle,
            double minimumFont, double outerClearance, double bodyClearance)
        {
            double candidateSize = requestedTextSize;
            for (int attempt = 0; attempt < 10; attempt++)
            {
                List<Tag> tags = new List<Tag>();
                try
                {
                    tags.Add(CreateDraftingNoteInStrip(workPart, ufs, textConfig, firstLine, firstStrip, anchorWcsZ,
                        candidateSize, aspect, spacing, lineSpacing, configuredFontAngle, minimumFont,
                        outerClearance, bodyClearance, out double firstActualTextSize));
                    tags.Add(CreateDraftingNoteInStrip(workPart, ufs, textConfig, secondLine, secondStrip, anchorWcsZ,
                        candidateSize, aspect, spacing, lineSpacing, configuredFontAngle, minimumFont,
                        outerClearance, bodyClearance, out double secondActualTextSize));
                    // CreateDraftingNoteInStrip never returns a size above its request, so each
                    // round's size is no larger than the last.
                    double sharedSize = Math.Min(firstActualTextSize, secondActualTextSize);
                    if (Math.Abs(firstActualTextSize - secondActualTextSize) < 1e-6) return tags.ToArray();
                    DeleteTextObjects(ufs, tags);
                    candidateSize = sharedSize;
                }
                catch (InvalidOperationException)
                {
                    // A layout failure from either note deletes the pair and propagates; the
                    // caller decides on any fallback.
                    DeleteTextObjects(ufs, tags);
                    throw;
                }
                catch (Exception)
                {
                    DeleteTextObjects(ufs, tags);
                    throw;
                }
            }
            // Ten rounds without agreement raise a layout failure, which CreateSafeTexts handles
            // like any other InvalidOperationException.
            throw new InvalidOperationException("无法让两段刻字文字使用同一安全字号。");
        }

        /// <summary>
        /// Predicts the size that two stacked lines could use in one strip; it only orders fallback
        /// candidates and creates nothing. With length 39.6, height 5.3, gap 0.01, a 7-character
        /// longest line, aspect 0.6, spacing 0, line factor 1 and a 1.5 request, the length limit
        /// is 9.43, the height limit 2.645, and the result 1.5.
        /// </summary>
        private static double EstimateTwoLineFontSize(double[] strip, string[] lines, double requestedSize, double aspect,
            double spacing, double lineSpacing, double gap)
        {
            double maximumFont = (strip[1] - gap) / 2.0;
            if (maximumFont <= 0.0) return 0.0;
            // The longest line is measured in character widths, length × aspect × (1 + spacing),
            // floored at 0.0001 to avoid division by zero.
            double longestCharacters = lines.Max(line => line.Length * Math.Max(aspect * (1.0 + spacing), 0.0001));
            return Math.Min(requestedSize, Math.Min(strip[0] / Math.Max(longestCharacters, 0.0001), maximumFont / Math.Max(lineSpacing, 0.0001)));
        }

        /// <summary>
        /// Creates one or two notes around the given position with no strip, clearance or
        /// measurement. The configured size is used, falling back to 1.5 for non-positive, NaN or
        /// infinite values.
        /// </summary>
        public static Tag[] CreateManualTexts(CreateTextNodeData textConfig, string text, Point3d position)
        {
            Part workPart = Session.GetSession().Parts.Work;
            if (workPart == null) throw new InvalidOperationException("当前没有有效工作部件，无法创建刻字文字。");
            string[] textLines = (text ?? string.Empty)
                .Split(new[] { "\r\n", "\n" }, StringSplitOptions.None)
                .Select(line => line.Trim())
                .Where(line => !string.IsNullOrWhiteSpace(line))
                .ToArray();
            if (textLines.Length == 0 || textLines.Length > 2) throw new InvalidOperationException("刻字文字必须包含一行或两行内容。");
            double textSize = textConfig?.TextSize ?? 1.5;
            if (textSize <= 0.0 || double.IsNaN(textSize) || double.IsInfinity(textSize)) textSize = 1.5;
            double configuredMaximumFont = textConfig?.FontMaxHeight ?? 0.0;
            if (configuredMaximumFont > 0.0) textSize = Math.Min(textSize, configuredMaximumFont);
            double lineSpacingFactor = textConfig?.LineSpacingFactor ?? 1.0;
            // Line pitch is the text size times the line-spacing factor, never less than one text
            // height.
            double lineSpacing = textSize * Math.Max(lineSpacingFactor, 1.0);
            UFSession ufs = UFSession.GetUFSession();
            double[] anchorPosition = new double[3];
            ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_COORDS, new[] { position.X, position.Y, position.Z }, UFConstants.UF_CSYS_ROOT_WCS_COORDS, anchorPosition);
            List<Tag> created = new List<Tag>();
            try
            {
                // Lines are stacked along WCS Y, centred on the anchor. The offset (n - 1 - 2i) ×
                // pitch / 2 is 0 for one line, and +pitch/2 then -pitch/2 for two, so the first
                // line sits above.
                for (int i = 0; i < textLines.Length; i++)
                {
                    double[] absolutePosition = new double[3];
                    // The offset is applied in WCS and mapped back to absolute coordinates,
                    // because the note builder takes an absolute origin.
                    ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS,
                        new[] { anchorPosition[0], anchorPosition[1] + (textLines.Length - 1 - 2.0 * i) * lineSpacing / 2.0, anchorPosition[2] },
                        UFConstants.UF_CSYS_ROOT_COORDS, absolutePosition);
                    Point3d origin = new Point3d(absolutePosition[0], absolutePosition[1], absolutePosition[2]);
                    created.Add(BuildDraftingNote(workPart, textConfig, new[] { textLines[i] }, origin, textSize,
                        textConfig?.AspectRatio ?? 0.6, textConfig?.TextSpacingFactor ?? 0.0, lineSpacingFactor,
                        textConfig?.FontAngle ?? 0.0));
                }
                return created.ToArray();
            }
            catch (Exception)
            {
                // Any failure deletes the notes created so far, so the call yields all lines or
                // none.
                DeleteTextObjects(ufs, created);
                throw;
            }
        }

        /// <summary>
        /// Gouge-checks this one operation with tool and holder enabled, a rotary tool shape, and
        /// the operation's own stock as allowance. It returns false with a message on any gouge,
        /// holder collision or exception.
        /// </summary>
        public static bool TryRunToolAndHolderGougeCheck(CAMSetup camSetup, Operation operation, out string error)
        {
            error = null;
            if (camSetup == null || operation == null) { error = "刻字过切检查缺少有效 CAM 设置或工序。"; return false; }
            GougeCheckBuilder builder = null;
            try
            {
                // Resetting clears earlier results, so the counts read after Commit come from this
                // run.
                operation.ResetGougeChecking();
                builder = camSetup.CreateGougeCheckBuilder(new CAMObject[] { operation });
                builder.CheckToolAndHolder = true;
                builder.ToolShape = GougeCheckBuilder.ToolShapeType.Rotary;
                builder.GougeCheckStockOptions = GougeCheckBuilder.GougeCheckStock.UserDefined;
                builder.GougeCheckStockUserDefinedValue = ResolveOperationStock(operation);
                builder.PauseOnFirstGougeOrCollision = false;
                // The check stops once the limit of one is reached, so the counts below are only
                // tested against zero.
                builder.StopWhenLimitReached = true;
                builder.StopWhenLimitReachedMaximumLimit = 1;
                builder.Commit();
                GougeCheckResults results = operation.GougeCheckResults;
                if (results.NumberGouges > 0 || results.NumberHolderCollisions > 0)
                {
                    error = string.Format(CultureInfo.InvariantCulture, "刻字工序“{0}”安全检查失败：过切 {1} 处，刀柄/夹持器碰撞 {2} 处。",
                        operation.Name, results.NumberGouges, results.NumberHolderCollisions);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // The returned message includes the stack trace.
                error = "刻字工序刀具与夹持器过切检查异常：" + ex.Message + ex.StackTrace;
                return false;
            }
            finally { builder?.Destroy(); }
        }

        /// <summary>
        /// Builds up to four strips from the gaps between the plate's WCS extents and the inner
        /// outline's extents. Slots are [0] length along the text, [1] height across it, [2] centre
        /// X, [3] centre Y, [4] angle added to the configured angle, [5] side code, and [6] raw
        /// gap. Side 0 lies beyond the inner maximum Y, side 1 beyond minimum Y, side 2 beyond
        /// minimum X, and side 3 beyond maximum X.
        /// </summary>
        private static List<double[]> BuildCandidateStrips(ElectrodeProgramData data, UFSession ufs,
            double minimumX, double maximumX, double minimumY, double maximumY, double centerX, double centerY,
            double outerClearance, double bodyClearance, out double maximumRawGap, out bool hasInnerBoundary)
        {
            List<double[]> strips = new List<double[]>();
            maximumRawGap = 0.0;
            hasInnerBoundary = TryGetInnerBoundaryWcsExtents(data, ufs, out double innerMinimumX,
                out double innerMaximumX, out double innerMinimumY, out double innerMaximumY);
            if (hasInnerBoundary)
            {
                double topGap = innerMinimumY - minimumY, bottomGap = maximumY - innerMaximumY;
                double leftGap = innerMinimumX - minimumX, rightGap = maximumX - innerMaximumX;
                // maximumRawGap only feeds the error message shown when a side has no usable
                // strip.
                maximumRawGap = Math.Max(Math.Max(topGap, bottomGap), Math.Max(leftGap, rightGap));
                // Initial lengths are the plate span minus both outer clearances. They hold until
                // RefineStripsWithOuterBoundary slices the real outline.
                double longestSafeWidth = maximumX - minimumX - 2.0 * outerClearance;
                double shortestSafeWidth = maximumY - minimumY - 2.0 * outerClearance;
                // 候选区域按“净高度”优先排序；高度相同再按“净宽度”排序。最终选择的安全刻字区域
                // 会从原始相邻间距边缘向内缩一段距离，保证基准台边缘和形体间均有可测量余量。
                if (topGap > 0.0)
                {
                    // With plate Y 0..30, inner minimum Y 8, outer clearance 0.2 and body
                    // clearance 2.5, the boundaries are 0.2 and 5.5. That gives height 5.3 centred
                    // at 2.85, and with plate X 0..40 a length of 39.6 centred at 20.
                    double outerBoundary = minimumY + outerClearance, innerBoundary = innerMinimumY - bodyClearance;
                    // A strip is added whenever the raw gap is positive, even if the clearances
                    // leave a zero or negative height. Refinement and selection drop such strips
                    // later.
                    strips.Add(new[] { longestSafeWidth, innerBoundary - outerBoundary, centerX, (outerBoundary + innerBoundary) / 2.0, 0.0, 1.0, topGap });
                }
                if (bottomGap > 0.0)
                {
                    double innerBoundary = innerMaximumY + bodyClearance, outerBoundary = maximumY - outerClearance;
                    strips.Add(new[] { longestSafeWidth, outerBoundary - innerBoundary, centerX, (innerBoundary + outerBoundary) / 2.0, 0.0, 0.0, bottomGap });
                }
                if (leftGap > 0.0)
                {
                    double outerBoundary = minimumX + outerClearance, innerBoundary = innerMinimumX - bodyClearance;
                    // Vertical strips carry angle 90 and take the plate's Y span as length, so
                    // slot [0] always runs along the text direction.
                    strips.Add(new[] { shortestSafeWidth, innerBoundary - outerBoundary, (outerBoundary + innerBoundary) / 2.0, centerY, 90.0, 2.0, leftGap });
                }
                if (rightGap > 0.0)
                {
                    double innerBoundary = innerMaximumX + bodyClearance, outerBoundary = maximumX - outerClearance;
                    strips.Add(new[] { shortestSafeWidth, outerBoundary - innerBoundary, (innerBoundary + outerBoundary) / 2.0, centerY, 90.0, 3.0, rightGap });
                }
            }
            return strips;
        }

        /// <summary>
        /// When external edges exist, each strip's length and centre are replaced by the overlap of
        /// the outline spans at its two long borders, inset by the outer clearance. A strip with
        /// non-positive size, a failed slice or no overlap gets length 0, which SelectSideStrip
        /// rejects. Without external edges, the bounding-box values remain.
        /// </summary>
        private static void RefineStripsWithOuterBoundary(ElectrodeProgramData data, Part workPart, UFSession ufs,
            List<double[]> strips, double outerClearance)
        {
            if (data.ExternalDatumEdges == null || data.ExternalDatumEdges.Count == 0) return;
            foreach (double[] strip in strips)
            {
                if (strip[0] <= 0.0 || strip[1] <= 0.0) { strip[0] = 0.0; continue; }
                if (strip[4] == 0.0)
                {
                    // Slicing at both borders and keeping the narrower intersection keeps the band
                    // clear of slanted or stepped outline edges. Spans 1..39 and 2..38 with
                    // clearance 0.2 give 2.2..37.8, a length of 35.6 centred at 20.
                    double lower = strip[3] - strip[1] / 2.0, upper = strip[3] + strip[1] / 2.0;
                    if (TrySliceOuterBoundary(data, workPart, ufs, true, lower, out double leftLower, out double rightLower)
                        && TrySliceOuterBoundary(data, workPart, ufs, true, upper, out double leftUpper, out double rightUpper))
                    {
                        double left = Math.Max(leftLower, leftUpper) + outerClearance, right = Math.Min(rightLower, rightUpper) - outerClearance;
                        if (right > left) { strip[0] = right - left; strip[2] = (left + right) / 2.0; continue; }
                    }
                    strip[0] = 0.0;
                }
                else
                {
                    // Same procedure for vertical strips, slicing along lines of constant X and
                    // working in Y.
                    double lower = strip[2] - strip[1] / 2.0, upper = strip[2] + strip[1] / 2.0;
                    if (TrySliceOuterBoundary(data, workPart, ufs, false, lower, out double bottomLower, out double topLower)
                        && TrySliceOuterBoundary(data, workPart, ufs, false, upper, out double bottomUpper, out double topUpper))
                    {
                        double bottom = Math.Max(bottomLower, bottomUpper) + outerClearance, top = Math.Min(topLower, topUpper) - outerClearance;
                        if (top > bottom) { strip[0] = top - bottom; strip[3] = (bottom + top) / 2.0; continue; }
                    }
                    strip[0] = 0.0;
                }
            }
        }

        /// <summary>
        /// Intersects the sampled outer-edge polylines with one WCS line (constant Y when
        /// horizontalLine is true, constant X otherwise) and returns the lowest and highest
        /// crossings. Keeping only the outermost crossings treats a concave outline as its overall
        /// span. Returns false when nothing crosses or all crossings coincide.
        /// </summary>
        private static bool TrySliceOuterBoundary(ElectrodeProgramData data, Part workPart, UFSession ufs,
            bool horizontalLine, double lineCoordinate, out double rangeMinimum, out double rangeMaximum)
        {
            rangeMinimum = double.MaxValue;
            rangeMaximum = double.MinValue;
            bool found = false;
            foreach (CamEdge edge in data.ExternalDatumEdges)
            {
                List<double[]> points = GetEdgePoints(workPart, ufs, edge);
                for (int i = 1; i < points.Count; i++)
                {
                    double[] first = MapToWcs(ufs, points[i - 1]), second = MapToWcs(ufs, points[i]);
                    double lineFirst = horizontalLine ? first[1] : first[0], lineSecond = horizontalLine ? second[1] : second[0];
                    // Half-open test: a segment counts when one end is at or below the line and
                    // the other strictly above. A vertex on the line is then counted by only one
                    // of its two segments, and segments lying on the line are skipped.
                    if (!((lineFirst <= lineCoordinate && lineSecond > lineCoordinate)
                        || (lineSecond <= lineCoordinate && lineFirst > lineCoordinate)))
                        continue;
                    // The crossing test guarantees lineSecond differs from lineFirst, so this
                    // division is defined.
                    double parameter = (lineCoordinate - lineFirst) / (lineSecond - lineFirst);
                    double valueFirst = horizontalLine ? first[0] : first[1], valueSecond = horizontalLine ? second[0] : second[1];
                    double value = valueFirst + parameter * (valueSecond - valueFirst);
                    rangeMinimum = Math.Min(rangeMinimum, value);
                    rangeMaximum = Math.Max(rangeMaximum, value);
                    found = true;
                }
            }
            return found && rangeMaximum > rangeMinimum;
        }

        /// <summary>
        /// Returns the WCS bounding rectangle of all sampled points on all inner edge groups
        /// combined; null groups and null edges add nothing. Returns false when no point was found.
        /// </summary>
        private static bool TryGetInnerBoundaryWcsExtents(ElectrodeProgramData data, UFSession ufs,
            out double minimumX, out double maximumX, out double minimumY, out double maximumY)
        {
            minimumX = minimumY = double.MaxValue;
            maximumX = maximumY = double.MinValue;
            bool found = false;
            Part workPart = Session.GetSession().Parts.Work;
            foreach (List<CamEdge> edgeGroup in data.InsideDatumEdges ?? new List<List<CamEdge>>())
            {
                if (edgeGroup == null)
                    continue;

                foreach (CamEdge edge in edgeGroup)
                {
                    foreach (double[] edgePoint in GetEdgePoints(workPart, ufs, edge))
                    {
                        double[] wcsPoint = MapToWcs(ufs, edgePoint);
                        minimumX = Math.Min(minimumX, wcsPoint[0]);
                        maximumX = Math.Max(maximumX, wcsPoint[0]);
                        minimumY = Math.Min(minimumY, wcsPoint[1]);
                        maximumY = Math.Max(maximumY, wcsPoint[1]);
                        found = true;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// 使用 NX 曲线参数化采样获取边界边。曲线能力优先；端点只是采样失败后的兜底。
        /// </summary>
        private static List<double[]> GetEdgePoints(Part workPart, UFSession ufs, CamEdge edge)
        {
            List<double[]> points = new List<double[]>();
            if (edge == null) return points;
            try
            {
                double arcLengthTolerance = ToPartUnits(workPart, GeometryToleranceMillimeters);
                // Samples come back in absolute coordinates as a flat x,y,z array. The tolerance
                // is converted so inch parts sample as finely as millimetre parts.
                ufs.Modl.AskCurvePoints(edge.NxTag, arcLengthTolerance, 0.017453292519943295, arcLengthTolerance,
                    out int pointCount, out double[] curvePoints);
                // Uses the smaller of the reported count and the triplets actually present, so
                // indexing stays inside the array.
                int usableCount = Math.Min(pointCount, (curvePoints?.Length ?? 0) / 3);
                for (int i = 0; i < usableCount; i++)
                    points.Add(new[] { curvePoints[i * 3], curvePoints[i * 3 + 1], curvePoints[i * 3 + 2] });
            }
            catch (Exception ex) { Debug.WriteLine("离散刻字边界曲线失败，回退到端点：" + ex.Message + ex.StackTrace); }
            // Fewer than two samples cannot form a segment, so cloned stored endpoints are used
            // instead. The list can still hold fewer than two points if an endpoint is null.
            if (points.Count < 2)
            {
                points.Clear();
                if (edge.Point1 != null) points.Add((double[])edge.Point1.Clone());
                if (edge.Point2 != null) points.Add((double[])edge.Point2.Clone());
            }
            return points;
        }

        /// <summary>
        /// Returns the best strip on one side, or null. Only strips with length and height above
        /// tolerance qualify. Strips tall enough for the minimum font come first, then taller, then
        /// longer ones; with heights 0.4 and 3.0 and a 0.5 minimum, the 3.0 strip wins.
        /// </summary>
        private static double[] SelectSideStrip(IEnumerable<double[]> strips, double requiredSide,
            double geometryTolerance, double minimumFont)
        {
            return (strips ?? Enumerable.Empty<double[]>())
                .Where(candidate => candidate != null && candidate.Length > 5
                    && Math.Abs(candidate[5] - requiredSide) < 0.001
                    && candidate[0] > geometryTolerance && candidate[1] > geometryTolerance)
                .OrderByDescending(candidate => candidate[1] >= minimumFont)
                .ThenByDescending(candidate => candidate[1])
                .ThenByDescending(candidate => candidate[0])
                .FirstOrDefault();
        }

        /// <summary>
        /// 在已缩窄的候选安全区域内创建一条刻字，并测量实际注释组，必要时向目标区域中心修正。
        /// </summary>
        private static Tag CreateDraftingNoteInStrip(Part workPart, UFSession ufs, CreateTextNodeData textConfig,
            string textLine, double[] strip, double anchorWcsZ, double requestedTextSize, double aspect, double spacing,
            double lineSpacing, double configuredFontAngle, double minimumFont, double outerClearance, double bodyClearance,
            out double actualTextSize)
        {
            // actualTextSize stays 0 unless a note is accepted.
            actualTextSize = 0.0;
            double longAvailable = strip[0], shortAvailable = strip[1], centerX = strip[2], centerY = strip[3];
            double fontAngle = configuredFontAngle + strip[4];
            double textSize = requestedTextSize;
            if (!string.IsNullOrEmpty(textLine))
            {
                // The length bound is length / (characters × aspect × (1 + spacing)), and the
                // height bound is height / line factor. For 39.6 × 5.3 with "E123-45", aspect 0.6,
                // spacing 0 and factor 1, the bounds are 9.43 and 5.3, so a 1.5 request stays 1.5.
                double maximumSizeFromLongSide = longAvailable / Math.Max(textLine.Length * aspect * (1.0 + spacing), 0.0001);
                textSize = Math.Min(textSize, maximumSizeFromLongSide);
            }
            double maximumSizeFromShortSide = shortAvailable / Math.Max(lineSpacing, 0.0001);
            textSize = Math.Min(textSize, maximumSizeFromShortSide);
            // Fails before creating anything when even the estimated size is below the minimum.
            if (textSize < minimumFont)
                throw CreateMinimumFontException(longAvailable, shortAvailable, outerClearance, bodyClearance, minimumFont);

            double requestedX = centerX, requestedY = centerY;
            // Each attempt creates the note, measures its real WCS box, and either accepts it or
            // deletes it and retries with a corrected origin and size, for up to ten tries.
            for (int attempt = 0; attempt < 10; attempt++)
            {
                double[] absolutePosition = new double[3];
                ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS, new[] { requestedX, requestedY, anchorWcsZ },
                    UFConstants.UF_CSYS_ROOT_COORDS, absolutePosition);

                Tag tag = BuildDraftingNote(workPart, textConfig, new[] { textLine },
                    new Point3d(absolutePosition[0], absolutePosition[1], absolutePosition[2]),
                    textSize, aspect, spacing, lineSpacing, fontAngle);
                // A null tag counts as a layout failure; nothing exists to delete.
                if (tag == Tag.Null) throw new InvalidOperationException("NX 没有返回有效的刻字注释对象。");

                double minimumX, maximumX, minimumY, maximumY;
                // If measuring throws, the new note is deleted so it does not outlive the failure.
                try { GetTextGroupWcsExtents(ufs, new[] { tag }, out minimumX, out maximumX, out minimumY, out maximumY); }
                catch (Exception)
                {
                    DeleteTextObjects(ufs, new[] { tag });
                    throw;
                }
                // Measured length and height follow the strip orientation, matching slots [0] and
                // [1].
                bool textIsHorizontal = Math.Abs(strip[4]) < 0.001;
                double longDimension = textIsHorizontal ? maximumX - minimumX : maximumY - minimumY;
                double shortDimension = textIsHorizontal ? maximumY - minimumY : maximumX - minimumX;
                // The tightest ratio of available to measured size is used; a measured length of
                // 41 in 39.6 gives 0.966.
                double scaleToFit = 1.0;
                if (longDimension > longAvailable) scaleToFit = Math.Min(scaleToFit, longAvailable / longDimension);
                if (shortDimension > shortAvailable) scaleToFit = Math.Min(scaleToFit, shortAvailable / shortDimension);
                // The Y error is kept signed so it can be added directly to the next origin.
                double textCenterX = (minimumX + maximumX) / 2.0, centerError = centerY - (minimumY + maximumY) / 2.0;
                double tolerance = ToPartUnits(workPart, GeometryToleranceMillimeters);
                // Accepted only when centred within tolerance on both axes and not oversize on
                // either, which keeps the box inside the strip within tolerance.
                if (Math.Abs(centerX - textCenterX) <= tolerance && Math.Abs(centerError) <= tolerance && scaleToFit >= 1.0 - 1e-6)
                {
                    actualTextSize = textSize;
                    return tag;
                }

                DeleteTextObjects(ufs, new[] { tag });
                // The origin shifts by the measured centre error, so a box offset from its origin
                // by a constant amount lands centred on the next try.
                requestedX += centerX - textCenterX;
                requestedY += centerError;
                // Shrinking to 0.999 of the exact fit leaves room for rounding in the next
                // measurement.
                if (scaleToFit < 1.0) textSize *= scaleToFit * 0.999;
                if (textSize < minimumFont)
                    throw CreateMinimumFontException(longAvailable, shortAvailable, outerClearance, bodyClearance, minimumFont);
            }
            throw new InvalidOperationException("刻字文本在配置的外边缘/形体安全区域内无法稳定对中，已停止生成。");
        }

        /// <summary>
        /// Takes the union of the WCS extents of every non-null tag's box. It throws when no tag
        /// contributed, so the MaxValue/MinValue seeds are never returned.
        /// </summary>
        private static void GetTextGroupWcsExtents(UFSession ufs, IEnumerable<Tag> textTags,
            out double minimumX, out double maximumX, out double minimumY, out double maximumY)
        {
            minimumX = minimumY = double.MaxValue;
            maximumX = maximumY = double.MinValue;
            bool found = false;
            foreach (Tag tag in textTags ?? Enumerable.Empty<Tag>())
            {
                if (tag == Tag.Null) continue;
                double[] box = new double[6];
                ufs.Modl.AskBoundingBox(tag, box);
                GetWcsExtents(ufs, box, out double minX, out double maxX, out double minY, out double maxY);
                minimumX = Math.Min(minimumX, minX); maximumX = Math.Max(maximumX, maxX);
                minimumY = Math.Min(minimumY, minY); maximumY = Math.Max(maximumY, maxY);
                found = true;
            }
            if (!found) throw new InvalidOperationException("无法取得刻字注释组的边界。");
        }

        /// <summary>
        /// Deletes each distinct non-null tag once and ignores deletion errors, so cleanup inside
        /// catch blocks never replaces the exception being handled.
        /// </summary>
        private static void DeleteTextObjects(UFSession ufs, IEnumerable<Tag> textTags)
        {
            if (ufs == null || textTags == null) return;
            foreach (Tag tag in textTags.Where(tag => tag != Tag.Null).Distinct())
            {
                try { ufs.Obj.DeleteObject(tag); }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Builds one note on the XY plane at an absolute origin with the given lettering style and
        /// returns its tag; the builder is destroyed even if Commit throws.
        /// </summary>
        private static Tag BuildDraftingNote(Part workPart, CreateTextNodeData textConfig, string[] textLines,
            Point3d origin, double textSize, double aspect, double spacing, double lineSpacing, double fontAngle)
        {
            DraftingNoteBuilder builder = workPart.Annotations.CreateDraftingNoteBuilder(null);
            try
            {
                builder.Origin.Plane.PlaneMethod = PlaneBuilder.PlaneMethodType.XyPlane;
                builder.Text.TextBlock.SetText(textLines);
                builder.Style.LetteringStyle.GeneralTextSize = textSize;
                builder.Style.LetteringStyle.GeneralTextAspectRatio = aspect;
                builder.Style.LetteringStyle.GeneralTextCharSpaceFactor = spacing;
                builder.Style.LetteringStyle.GeneralTextLineSpaceFactor = lineSpacing;
                builder.Style.LetteringStyle.Angle = fontAngle;
                if (!string.IsNullOrWhiteSpace(textConfig?.FontName))
                {
                    try
                    {
                        // If no listed font matches the name, the enum's default value goes to
                        // AddFont. Any font error is swallowed, and the note is created with the
                        // builder's default font.
                        FontCollection.Type fontType = UGFontStytle.UGFonts
                            .Where(font => font.FontName == textConfig.FontName)
                            .Select(font => font.FontCollectionType)
                            .FirstOrDefault();
                        builder.Style.LetteringStyle.GeneralTextFont = workPart.Fonts.AddFont(textConfig.FontName, fontType);
                    }
                    catch (Exception) { }
                }
                builder.Origin.Origin.SetValue(null, null, origin);
                NXObject created = builder.Commit();
                // A negative FontColor leaves the colour NX assigned.
                if (textConfig != null && textConfig.FontColor >= 0)
                    UFSession.GetUFSession().Obj.SetColor(created.Tag, textConfig.FontColor);
                return created.Tag;
            }
            finally { builder.Destroy(); }
        }

        /// <summary>
        /// Shared by the pre-check and the in-loop shrink failure; it reports strip size and
        /// clearances in part units.
        /// </summary>
        private static InvalidOperationException CreateMinimumFontException(double availableLong, double availableShort,
            double outerClearance, double bodyClearance, double minimumFont)
        {
            return new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                "安全刻字区域无法容纳最小字号。可用区域 {0:F3} × {1:F3}，距外边缘 {2:F3}，距形体 {3:F3}，最小字号 {4:F3}（当前部件单位）。",
                availableLong, availableShort, outerClearance, bodyClearance, minimumFont));
        }

        /// <summary>
        /// Zero is accepted, which places strip borders directly on the edge or body.
        /// </summary>
        private static double ResolveClearance(double value, string parameterName)
        {
            if (double.IsNaN(value) || double.IsInfinity(value) || value < 0.0)
                throw new InvalidOperationException(parameterName + "必须是大于或等于 0 的有效数值。");
            return value;
        }

        /// <summary>
        /// Reads two double parameters into planarStock and cutterGrooveStock and swallows each
        /// read failure. Returns the smaller value when both read, the single value when one read,
        /// and 0 when neither did.
        /// </summary>
        private static double ResolveOperationStock(Operation operation)
        {
            UFSession ufs = UFSession.GetUFSession();
            double planarStock = 0.0, cutterGrooveStock = 0.0;
            bool hasPlanarStock = false, hasCutterGrooveStock = false;
            try { ufs.Param.AskDoubleValue(operation.Tag, 265, out planarStock); hasPlanarStock = true; } catch (Exception) { }
            try { ufs.Param.AskDoubleValue(operation.Tag, 264, out cutterGrooveStock); hasCutterGrooveStock = true; } catch (Exception) { }
            if (hasPlanarStock && hasCutterGrooveStock) return Math.Min(planarStock, cutterGrooveStock);
            if (hasPlanarStock) return planarStock;
            if (hasCutterGrooveStock) return cutterGrooveStock;
            return 0.0;
        }

        /// <summary>
        /// Joins with commas the tags of all outer edges, then all inner edges, in list order;
        /// reordering the lists changes the key.
        /// </summary>
        private static string BuildEdgeSignature(ElectrodeProgramData data)
        {
            IEnumerable<Tag> externalTags = (data.ExternalDatumEdges ?? new List<CamEdge>())
                .Where(edge => edge != null).Select(edge => edge.NxTag);
            IEnumerable<Tag> insideTags = (data.InsideDatumEdges ?? new List<List<CamEdge>>())
                .Where(group => group != null)
                .SelectMany(group => group)
                .Where(edge => edge != null)
                .Select(edge => edge.NxTag);
            return string.Join(",", externalTags.Concat(insideTags).Select(tag => tag.ToString()));
        }

        /// <summary>
        /// Maps all eight box corners into the WCS and takes the X/Y extremes. This encloses the
        /// box under a rotated WCS, but can be larger than the object itself.
        /// </summary>
        private static void GetWcsExtents(UFSession ufs, double[] absoluteBox, out double minimumX, out double maximumX, out double minimumY, out double maximumY)
        {
            minimumX = minimumY = double.MaxValue;
            maximumX = maximumY = double.MinValue;
            for (int corner = 0; corner < 8; corner++)
            {
                double[] point =
                {
                    (corner & 1) == 0 ? absoluteBox[0] : absoluteBox[3],
                    (corner & 2) == 0 ? absoluteBox[1] : absoluteBox[4],
                    (corner & 4) == 0 ? absoluteBox[2] : absoluteBox[5]
                };
                double[] wcs = MapToWcs(ufs, point);
                minimumX = Math.Min(minimumX, wcs[0]); maximumX = Math.Max(maximumX, wcs[0]);
                minimumY = Math.Min(minimumY, wcs[1]); maximumY = Math.Max(maximumY, wcs[1]);
            }
        }

        /// <summary>
        /// Converts one absolute point into WCS coordinates; extents and slices in this class are
        /// compared in WCS X/Y.
        /// </summary>
        private static double[] MapToWcs(UFSession ufs, double[] absolutePoint)
        {
            double[] result = new double[3];
            ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_COORDS, absolutePoint, UFConstants.UF_CSYS_ROOT_WCS_COORDS, result);
            return result;
        }

        /// <summary>
        /// Inches divide by 25.4 and any other unit is returned unchanged, so 0.01 mm becomes about
        /// 0.000394 in.
        /// </summary>
        private static double ToPartUnits(Part workPart, double millimeters)
        {
            return workPart.PartUnits == BasePart.Units.Inches ? millimeters / 25.4 : millimeters;
        }

        /// <summary>
        /// The round-trip format keeps every significant digit, so any change in a value changes
        /// the key.
        /// </summary>
        private static string Format(double value) { return value.ToString("R", CultureInfo.InvariantCulture); }
    }
}
