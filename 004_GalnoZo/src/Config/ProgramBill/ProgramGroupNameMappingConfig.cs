/*
 * Holds configuration records for program bills. ProgramGroupNameMappingConfig pairs a name with a
 * match label and a remark. ProgramMachiningTypeConfig pairs a machining type with stock text,
 * which is either one number or a "min-max" range. TryParseStockValue reads that text, and
 * ProgramMachiningTypeConfigSort orders entries by the parsed maximum.
 */
using DormeTia;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace GalnoZo.Config.ProgramBill
{
    [Serializable]
    public class ProgramGroupNameMappingConfig : iClone
    {
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号"), ShowOnColumn(false)]
        public int ID { get; set; }

        private string _name;
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name", "名称", "Name", "お名前"), ShowOnColumn(true)]
        public string Name
        {
            get
            {
                // A null name becomes an empty string and is stored, so Name never returns null.
                if (_name == null)
                {
                    _name = "";
                }
                return _name;
            }
            set { _name = value; }
        }
        /// <summary>
        /// 匹配标签
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Match Label", "匹配标签", "Match Label", "マッチラベル"), ShowOnColumn(true)]
        public string MatchLabel { get; set; } = string.Empty;

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Remark", "备注", "Remark", "備考"), ShowOnColumn(true)]
        public string Remark { get; set; } = string.Empty;

        public object Clone()
        {
            return PubClass.Clone<ProgramGroupNameMappingConfig>(this);
        }
    }

    [Serializable]
    [Multilingual("Program Machining Type", "程序加工类型", "Program Machining Type", "プログラム加工のタイプ")]
    public class ProgramMachiningTypeConfig : iClone
    {
        /// <summary>
        /// Matches two signed decimals with a dot separator joined by a hyphen, with optional
        /// spaces around each part. Examples are "0.1-0.3", " -0.2 - 0.5 " and ".5-1".
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex StockRangePattern =
            new System.Text.RegularExpressions.Regex(
                @"^\s*([+-]?(?:\d+(?:\.\d*)?|\.\d+))\s*-\s*([+-]?(?:\d+(?:\.\d*)?|\.\d+))\s*$",
                System.Text.RegularExpressions.RegexOptions.CultureInvariant);

        /// <summary>
        /// A range sets both outputs, while a single number sets only maximum and leaves minimum at
        /// 0. The method returns false for blank text, unparsable text, or a reversed range such as
        /// "0.5-0.1". In that last case isRange is still true and minimum = 0.5, maximum = 0.1.
        /// </summary>
        public static bool TryParseStockValue(string value, out double minimum, out double maximum, out bool isRange)
        {
            minimum = maximum = 0;
            isRange = false;

            // For blank input all outputs stay zero and isRange stays false.
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }
            var match = StockRangePattern.Match(value);
            if (match.Success)
            {
                isRange = true;
                return double.TryParse(match.Groups[1].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out minimum)
                    && double.TryParse(match.Groups[2].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out maximum)
                    && minimum <= maximum;
            }

            // The invariant culture is tried first and then the current culture, so "0,25" gives
            // 0.25 in a comma-decimal culture. "NaN" and infinities parse but are rejected.
            return (double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out maximum)
                || double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out maximum))
                    && !double.IsNaN(maximum)
                    && !double.IsInfinity(maximum);
        }

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号"), ShowOnColumn(false)]
        public int ID { get; set; }

        private string _name;
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name", "名称", "Name", "お名前"), ShowOnColumn(false)]
        public string Name
        {
            get
            {
                if (_name == null)
                {
                    _name = "";
                }
                return _name;
            }
            set { _name = value; }
        }

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Machining Type", "加工类型", "Machining Type", "加工の種類"), ShowOnColumn(true)]
        public string MachiningType { get; set; }

        /// <summary>
        /// The empty default fails TryParseStockValue and sorts as a maximum of 0.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Stock Range (min-max)", "余量范围（最小值-最大值）", "Stock Range (min-max)", "余裕範囲（最小値-最大値）"), ShowOnColumn(true)]
        public string StockValue { get; set; } = string.Empty;

        public object Clone()
        {
            // The copy is made by PubClass.Clone, typed to this class.
            return PubClass.Clone<ProgramMachiningTypeConfig>(this);
        }
    }

    public class ProgramMachiningTypeConfigSort : IComparer<ProgramMachiningTypeConfig>
    {
        /// <summary>
        /// Null entries sort first. Otherwise only the maxima are compared and the parse results
        /// are ignored, so unparsable stock counts as 0. For example, "0.1-0.3" (max 0.3) sorts
        /// after "0.2".
        /// </summary>
        public int Compare(ProgramMachiningTypeConfig x, ProgramMachiningTypeConfig y)
        {
            if (x == null)
                return (y == null) ? 0 : -1;
            if (y == null)
                return 1;
            double xMin, xMax, yMin, yMax;
            bool xIsRange, yIsRange;
            ProgramMachiningTypeConfig.TryParseStockValue(x.StockValue, out xMin, out xMax, out xIsRange);
            ProgramMachiningTypeConfig.TryParseStockValue(y.StockValue, out yMin, out yMax, out yIsRange);
            return xMax.CompareTo(yMax);
        }
    }
}
