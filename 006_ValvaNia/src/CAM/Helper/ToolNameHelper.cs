/*
 * Builds tool names for output. ConvertToolName inserts a decimal point after a D0 prefix.
 * BuildSparkGapToolName appends an _SG suffix with the spark gap, except when the stock type is
 * None, the gap is zero, or a negative-stock ball tool is detected. IsBallTool finds the tool in
 * the CAM configuration's current tool library using the name before conversion.
 */
using GalnoZo.CAM;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace ValvaNia.CAM.Helper
{
    /// <summary>
    /// 工具名称工具类
    /// </summary>
    public class ToolNameHelper
    {
        /// <summary>
        /// 在"D0"与其后的数字之间插入"."
        /// 例如："D07" -> "D0.7"，"D007" -> "D0.07"。
        /// </summary>
        /// <param name="toolName">原始刀具名称</param>
        /// <returns>转换后的名称</returns>
        public static string ConvertToolName(string toolName)
        {
            if (string.IsNullOrWhiteSpace(toolName))
            {
                return toolName;
            }
            // Every match is replaced and \d+ is greedy, so "D07" becomes "D0.7", "D010" becomes
            // "D0.10" and "AD05B" becomes "AD0.5B". Matching is case-sensitive, so "d07" stays as
            // it is.
            return ToolNamePattern.Replace(toolName, "$1$2.$3");
        }

        /// <summary>
        /// 使用火花间隙偏移生成刀具名称
        /// </summary>
        /// <param name="baseToolName">基础刀具名称</param>
        /// <param name="stockType">虚负余量类型</param>
        /// <param name="sparkGap">火花间隙值</param>
        /// <returns></returns>
        public static string BuildSparkGapToolName(string baseToolName, AutoCamStockTypeEnum stockType, double sparkGap)
        {
            var convertedName = ConvertToolName(baseToolName);

            if (stockType == AutoCamStockTypeEnum.None || sparkGap == 0)
            {
                return convertedName;
            }
            // 球头刀且虚负余量情况，跳过火花间隙偏移
            if (stockType == AutoCamStockTypeEnum.NegativeStock && IsBallTool(baseToolName, sparkGap))
            {
                return convertedName;
            }
            // 火花间隙取绝对值，最多保留2位小数
            var formattedGap = Math.Abs(sparkGap)
                .ToString("F2", System.Globalization.CultureInfo.InvariantCulture)
                .TrimEnd('0').TrimEnd('.');
            // Gap -0.05 gives "0.05", 0.1 gives "0.10" then "0.1", and 2 gives "2.00" then "2", so
            // "D07" with gap 0.1 becomes "D0.7_SG0.1". The comma replacement also applies to any
            // comma in the tool name.
            return $"{convertedName}_SG{formattedGap}".Replace(",", ".");
        }

        /// <summary>
        /// 判断是否为球头刀（根据球头刀规格判断）
        /// </summary>
        public static bool IsBallTool(string toolName, double sparkGap)
        {
            // The library is chosen by ElectrodeProgram.Instance.ToolLibraryName; when no matching
            // library or tool is found, the result is false.
            var camConfig = CamConfigData.Config.ToolLibrarys.FirstOrDefault(t => t.Name == ElectrodeProgram.Instance.ToolLibraryName);
            var tool = camConfig?.Tools.FirstOrDefault(t => t.ToolName == toolName);
            if (tool == null)
            {
                return false;
            }

            // 接杆刀（球头刀 BALL_MILL）或做钩刀（球面铣刀 SPHERICAL_MILL）视为球头刀
            bool isBallToolType = tool.ToolType == ToolTypeEnum.BALL_MILL || tool.ToolType == ToolTypeEnum.SPHERICAL_MILL;
            // SPHERICAL_MILL tools count as ball tools without any radius check.
            bool isLowHeightTool = tool.ToolType == ToolTypeEnum.BALL_MILL;

            if (isLowHeightTool)
            {
                var lowerRadius = tool.LowerRadius;
                // The radius is compared with the negated gap. For gap -0.05, a LowerRadius above
                // 0.05 qualifies, and 0.05 itself does not.
                bool heightGreaterThanThreshold =  lowerRadius > -sparkGap;
                return isBallToolType && heightGreaterThanThreshold;
            }
            else
            {

            // In this branch only SPHERICAL_MILL yields true; any other type leaves isBallToolType
            // false.
            return isBallToolType;

            }
        }

        // 预编译的正则表达式
        private static readonly Regex ToolNamePattern = new Regex(
            @"(D)(0)(\d+)",
            RegexOptions.Compiled // 预编译模式
        );
    }
}
