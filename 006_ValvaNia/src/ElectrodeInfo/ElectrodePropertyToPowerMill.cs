/*
 * Base for generators that fill line templates from an electrode's attributes and write them out
 * as files for machining software. A derived class stores the part path and attribute through the
 * constructor and implements Main. ReplaceTemplate replaces each <Name> placeholder in each line.
 * <PartPath> takes the given path, <NUMBER>/<NUM> take "1", and any other name takes the
 * attribute's public property of that name, read by reflection. Gap values get a configured
 * per-stage offset. Derived classes may pre-process the lines first; placeholders they already
 * replaced are no longer matched here.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GalnoZo;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Utils;
using NXOpen;
using Document = NXOpen.Assemblies.Component;
using PATH = System.IO.Path;
using System.Text.RegularExpressions;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// 为各种加工中心生成文件
    /// 
    /// </summary>
    public abstract class ElectrodePropertyToPowerMill
    {
        /// <summary>
        /// Chooses which stages a derived template keeps; R, S and F are the rough, semi-finish and
        /// fine stages and the combined values keep each stage they name.
        /// </summary>
        public enum OutInfoTypeEnum
        {
            R = 0, //织粗
            S = 1, //织中
            F = 2, //织精
            RS = 3, //织粗中
            SF = 4, //织中精
            All = 5, //织所有
            RF = 6, //织粗精
        }
        
        /// <summary>
        /// 构造基础信息
        /// </summary>
        /// <param name="fullFileName">模型完整名</param>
        /// <param name="electrodeAttribute">模型属性</param>
        public ElectrodePropertyToPowerMill(string fullFileName, ElectrodeAttribute electrodeAttribute)
        {
            ElectrodeFullFileName = fullFileName;
            ElectrodeProperty = electrodeAttribute;
        }

        /// <summary>
        /// 输出文件，入口
        /// </summary>
        public abstract RunResult Main();

        #region 基础属性

        protected string ElectrodeFullFileName { get; set; }
        protected ElectrodeAttribute ElectrodeProperty { get; set; }

        /// <summary>
        /// 属性名正则表达式
        /// </summary>
        protected const string regexProperty = @"\<(?<pro>\w+)\>";

        #endregion

        #region 替换模板

        /// <summary>
        /// 替换模板
        /// </summary>
        /// <param name="outTemplates">筛选后的模板</param>
        /// <returns></returns>
        protected string ReplaceTemplate(List<string> outTemplates, string modelPath)
        {
            List<string> resDatas = new List<string>();
            foreach (string template in outTemplates)
            {
                string reString = string.Empty;
                string propertyString = string.Empty;
                reString = template;
                if (Regex.IsMatch(reString, regexProperty))
                {
                    foreach (Match match in Regex.Matches(reString, regexProperty))
                    {
                        string macthText = match.Value;
                        if (string.IsNullOrEmpty(macthText))
                            continue;
                        string matchValue = match.Result("${pro}");
                        if (matchValue.Equals("PartPath", StringComparison.OrdinalIgnoreCase))
                        {
                            // string.Replace swaps every copy of the placeholder in the line at
                            // once, so later matches of the same name find nothing left to
                            // replace.
                            reString = reString.Replace(macthText, modelPath);
                        }
                        else if (matchValue.Equals("NUMBER", StringComparison.OrdinalIgnoreCase) ||
                                 matchValue.Equals("NUM", StringComparison.OrdinalIgnoreCase))
                        {
                            reString = reString.Replace(macthText, "1");
                        }
                        else
                        {
                            // An unknown name, a null value or an empty string all give an empty
                            // result, which the else branch below writes as "0".
                            propertyString = GetPropertyValue(matchValue);
                            if (!string.IsNullOrEmpty(propertyString))
                            {
                                // The switch is case-sensitive, but GetPropertyValue also matches
                                // names exactly, so a differently cased gap placeholder has
                                // already become "0".
                                switch (matchValue)
                                {
                                    case "Rough_Gap":
                                        // With Gap_Offset_Body set, the configured offset replaces
                                        // the gap outright; otherwise it is added, so a gap of 0.2
                                        // with an offset of 0.05 is written as 0.25.
                                        if (this.ElectrodeProperty.Gap_Offset_Body)
                                        {
                                            propertyString = ConfigData.Config.DefaultElectrodeBaseConfig.OutRGapOffset
                                                .ToString();
                                            break;
                                        }

                                        propertyString =
                                            (Convert.ToDouble(propertyString) + Convert.ToDouble(ConfigData.Config
                                                .DefaultElectrodeBaseConfig.OutRGapOffset))
                                            .ToString();
                                        break;
                                    case "Semi_Finish_Gap":
                                        if (this.ElectrodeProperty.Gap_Offset_Body)
                                        {
                                            propertyString = ConfigData.Config.DefaultElectrodeBaseConfig.OutSGapOffset
                                                .ToString();
                                            break;
                                        }

                                        propertyString =
                                            (Convert.ToDouble(propertyString) + Convert.ToDouble(ConfigData.Config
                                                .DefaultElectrodeBaseConfig.OutSGapOffset))
                                            .ToString();
                                        break;
                                    case "Fine_Gap":
                                        if (this.ElectrodeProperty.Gap_Offset_Body)
                                        {
                                            propertyString = ConfigData.Config.DefaultElectrodeBaseConfig.OutFGapOffset
                                                .ToString();
                                            break;
                                        }

                                        propertyString =
                                            (Convert.ToDouble(propertyString) + Convert.ToDouble(ConfigData.Config
                                                .DefaultElectrodeBaseConfig.OutFGapOffset))
                                            .ToString();
                                        break;
                                }

                                reString = reString.Replace(macthText, propertyString);
                            }
                            else
                            {
                                reString = reString.Replace(macthText, "0");
                            }
                        }
                    }
                }

                resDatas.Add(reString);
            }

            return string.Join(Environment.NewLine, resDatas.ToArray());
        }

        /// <summary>
        /// Returns the attribute's public instance property named exactly title, as a string via
        /// ToString for non-strings; a missing property or a null value gives an empty string.
        /// </summary>
        private string GetPropertyValue(string title)
        {
            PropertyInfo[] myPropertyInfo;
            myPropertyInfo = this.ElectrodeProperty.GetType()
                .GetProperties(BindingFlags.Public | BindingFlags.Instance);
            for (int i = 0; i < myPropertyInfo.Length; i++)
            {
                if (myPropertyInfo[i].Name == title)
                {
                    object _tempPropertyValue = myPropertyInfo[i].GetValue(this.ElectrodeProperty);
                    if (_tempPropertyValue != null)
                    {
                        if (_tempPropertyValue.GetType() != typeof(string))
                        {
                            return _tempPropertyValue.ToString();
                        }
                        else
                        {
                            return (string) _tempPropertyValue;
                        }
                    }
                }
            }

            return string.Empty;
        }

        #endregion
    }
}
