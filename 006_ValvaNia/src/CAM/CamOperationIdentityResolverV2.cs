/*
 * Stores an operation's Tag and name on a scheme row and later finds that operation in the current
 * CAM setup again. Resolution tries the stored Tag, then the stored operation name, then a stable
 * name taken from the row or from the operation name with its stage suffixes stripped. Every
 * successful match is written back to the row through Remember, so the next lookup can go straight
 * to the Tag.
 */
using System;
using System.Linq;
using NXOpen;
using NXOpen.CAM;

namespace ValvaNia.CAM
{
    // Operation rows carry Tag first; stable names are only a compatibility fallback.
    internal static class CamOperationIdentityResolverV2
    {
        public static void Remember(OperationItemData item, Operation operation)
        {
            if (item == null || operation == null) return;
            item.OperationTag = operation.Tag;
            item.OperationName = operation.Name;
        }

        /// <summary>
        /// Returns null with a reason when the row or setup is missing, reading the operations
        /// fails, no stable name exists, or the stable-name search finds zero or several
        /// candidates; name comparisons ignore case.
        /// </summary>
        public static Operation Resolve(CAMSetup camSetup, OperationItemData item, out string reason)
        {
            reason = string.Empty;
            if (item == null)
            {
                reason = "方案工序为空";
                return null;
            }
            if (camSetup == null)
            {
                reason = "当前工作部件没有有效的 CAM Setup";
                return null;
            }

            Operation[] candidates;
            try
            {
                candidates = camSetup.CAMOperationCollection.ToArray()
                    .Where(operation => operation != null && operation.Tag != Tag.Null)
                    .ToArray();
            }
            catch (Exception ex)
            {
                reason = "读取当前 CAM 工序失败：" + ex.Message;
                return null;
            }

            // A stale Tag that matches nothing falls through to the name lookups instead of
            // failing.
            if (item.OperationTag != Tag.Null)
            {
                var tagMatch = candidates.FirstOrDefault(operation => operation.Tag == item.OperationTag);
                if (tagMatch != null) { Remember(item, tagMatch); return tagMatch; }
            }

            var requestedName = item.OperationName?.Trim();
            if (!string.IsNullOrWhiteSpace(requestedName))
            {
                var nameMatch = candidates.FirstOrDefault(operation =>
                    string.Equals(operation.Name, requestedName, StringComparison.OrdinalIgnoreCase));
                if (nameMatch != null) { Remember(item, nameMatch); return nameMatch; }
            }

            // item.Name wins over the stripped operation name; for a row with no Name and
            // OperationName "Cavity-Rough-Finish1", the stable name is "Cavity" when Rough and
            // Finish are configured stage names.
            var stableName = !string.IsNullOrWhiteSpace(item.Name)
                ? item.Name.Trim()
                : CamOperationAttributeNamesV2.StripAllStageSuffixes(requestedName)?.Trim();
            if (string.IsNullOrWhiteSpace(stableName))
            {
                reason = "方案行没有可用于定位工序的名称";
                return null;
            }

            // An operation matches if its OperationName attribute equals the stable name, or if
            // its own name does once stage suffixes are stripped.
            var matches = candidates.Where(operation => HasStableName(operation, stableName)).ToList();
            if (matches.Count > 1)
            {
                // A rough operation and its compatible finish variant may legitimately share one
                // stable name.  StepType is an NX-side discriminator, never an independent answer.
                var expectedStep = item.OperationStep.ToString();
                var stepMatches = matches.Where(operation =>
                    HasStringAttribute(operation, CamOperationAttributeNamesV2.StepType, expectedStep)).ToList();
                // The StepType narrowing is used only when it leaves exactly one candidate;
                // otherwise all candidates remain and the lookup fails as ambiguous.
                if (stepMatches.Count == 1) matches = stepMatches;
            }
            if (matches.Count == 1)
            {
                Remember(item, matches[0]);
                return matches[0];
            }
            reason = matches.Count == 0
                ? string.Format("当前 CAM Setup 中找不到工序“{0}”", requestedName ?? stableName)
                : string.Format("工序“{0}”存在多个候选对象，无法安全定位", stableName);
            return null;
        }

        private static bool HasStableName(Operation operation, string stableName)
        {
            if (operation == null) return false;
            if (HasStringAttribute(operation, CamOperationAttributeNamesV2.OperationName, stableName))
                return true;
            return string.Equals(
                CamOperationAttributeNamesV2.StripAllStageSuffixes(operation.Name),
                stableName,
                StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A missing attribute, a different value or any exception while reading the attribute all
        /// count as no match.
        /// </summary>
        private static bool HasStringAttribute(
            Operation operation,
            string attributeName,
            string expectedValue)
        {
            try
            {
                return operation.HasUserAttribute(attributeName,
                           NXObject.AttributeType.String, -1)
                       && string.Equals(
                           operation.GetUserAttribute(attributeName,
                               NXObject.AttributeType.String,
                               -1).StringValue,
                           expectedValue,
                           StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
