/*
 * Builds a case-insensitive alternation from the rough, semi-finish and finish group names in the
 * electrode program template config. It uses that pattern to cut stage suffixes such as "-Rough2"
 * off the end of operation names, either once or until none remain. Both strip methods return the
 * input unchanged when it is blank or when no pattern can be built.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using GalnoZo.Config;

namespace ValvaNia.CAM
{
    internal static class CamOperationAttributeNamesV2
    {
        public const string StepType = "StepType";
        public const string OperationName = "OperationName";
        public const string CuttingParameterName = "CuttingParameterName";
        public const string SelectionStrategy = "SelectionStrategy";
        public const string MachiningMethod = "MachiningMethod";
        public const string SchemeDefaultTool = "MtSchemeDefaultTool";
        public const string SchemeToolLibrary = "MtSchemeToolLibrary";
        public const string PendingCompletion = "MtPendingCompletion";
        public const string SchemePartSideStock = "MtSchemePartSideStock";
        public const string SchemePartFloorStock = "MtSchemePartFloorStock";

        /// <summary>
        /// Returns a regex matching any stage suffix defined in the template config.
        /// </summary>
        public static string BuildStageSuffixPattern()
        {
            try
            {
                var tmpl = ConfigData.Config?.DefaultElectrodeProgramTemplate;
                if (tmpl == null) return null;
                var names = new[] { tmpl.RoughOperationGroupName, tmpl.SemiFinishOperationGroupName, tmpl.FinishOperationGroupName };
                // Blank names are dropped and the rest are regex-escaped, so names "Rough", "" and
                // "Finish" give "Rough|Finish"; if every name is blank the join is empty and null
                // is returned.
                var escaped = string.Join("|", names.Where(s => !string.IsNullOrWhiteSpace(s)).Select(Regex.Escape));
                return string.IsNullOrWhiteSpace(escaped) ? null : escaped;
            }
            catch (Exception) { return null; }
        }

        public static string StripStageSuffix(string operationName)
        {
            if (string.IsNullOrWhiteSpace(operationName)) return operationName;
            var pattern = BuildStageSuffixPattern();
            if (string.IsNullOrWhiteSpace(pattern)) return operationName;
            // Only one suffix anchored at the end is removed, with optional trailing digits:
            // "Cavity-Rough-Finish1" becomes "Cavity-Rough".
            return Regex.Replace(operationName, "-(?:" + pattern + ")\\d*$", string.Empty, RegexOptions.IgnoreCase);
        }

        public static string StripAllStageSuffixes(string operationName)
        {
            if (string.IsNullOrWhiteSpace(operationName)) return operationName;
            var pattern = BuildStageSuffixPattern();
            if (string.IsNullOrWhiteSpace(pattern)) return operationName;

            var current = operationName;
            string previous;
            // Repeats until a pass changes nothing, so "Cavity-Rough-Finish1" becomes
            // "Cavity-Rough" and then "Cavity".
            do
            {
                previous = current;
                current = Regex.Replace(current, "-(?:" + pattern + ")\\d*$", string.Empty,
                    RegexOptions.IgnoreCase);
            } while (!string.Equals(current, previous, StringComparison.Ordinal));
            return current;
        }
    }
}
