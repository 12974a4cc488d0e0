/*
 * Fills placeholder templates with an electrode's attribute values to produce text output. A
 * subclass supplies Main and the template lines and passes them to ReplaceTemplate.
 * ReplaceTemplate finds each <Name> placeholder and fills PartPath with the part file name and NUM
 * or NUMBER with 1. Every other name is filled with the matching public property of the attribute,
 * read by reflection in GetFildValue, and gap values are adjusted by configured offsets. A name
 * that has no property or has an empty value becomes "0".
 */
using DormeTia.ElectrodeAttBo.Bean;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using GalnoZo;
using PelvaLio.FormModule;
using DormeTia;
using GalnoZo.Config;
using GalnoZo.Box;
using DormeTia.Config;

namespace ValvaNia.ElectrodeInfo
{
    public abstract class ElectrodePropertyToPowerMill
    {
        /// <summary>
        /// Stage groups for one output; the JMML subclass keeps the counts and gaps of the named
        /// stages and zeros the rest.
        /// </summary>
        public enum OutInfoTypeEnum : int
        {
            R,
            S,
            F,
            RS,
            SF,
            All,
            RF,
        }

        /// <summary>
        /// Matches "&lt;", one or more word characters and "&gt;", capturing the name as "pro":
        /// "&lt;Rough_Gap&gt;" yields Rough_Gap, but "&lt;Part Path&gt;" does not match and stays
        /// in the text.
        /// </summary>
        protected const string regexProperty = @"\<(?<pro>\w+)\>";

        protected string ElectrodeFullFileName { get; set; }

        protected ElectrodeAttribute ElectrodeProperty { get; set; }

        public ElectrodePropertyToPowerMill(string fullFileName, ElectrodeAttribute electrodeAttribute)
        {
            ElectrodeFullFileName = fullFileName;
            ElectrodeProperty = electrodeAttribute;
        }

        public abstract RunResult Main();

        protected string ReplaceTemplate(List<string> outTemplates)
        {
            List<string> tempTemplates = new List<string>();

            foreach (var template in outTemplates)
            {
                var tempTemplate = template;
                // Matches come from the line as it was before any substitution, so a filled-in
                // value that itself contains "<Name>" is not expanded.
                if (Regex.IsMatch(tempTemplate, regexProperty))
                {
                    foreach (Match m in Regex.Matches(tempTemplate, regexProperty))
                    {
                        string oldValue = m.Value;

                        if (string.IsNullOrEmpty(oldValue))
                        {
                            continue;
                        }

                        string getValue = m.Result("${pro}");


                        // PartPath, NUM and NUMBER are compared case-insensitively, but every
                        // other name needs an exact property name, so "<rough_gap>" becomes "0".
                        if (getValue.Equals("PartPath", StringComparison.OrdinalIgnoreCase))
                        {
                            // Replace swaps every copy of the placeholder in the line, so a
                            // repeated name is filled on its first match.
                            tempTemplate = tempTemplate.Replace(oldValue, this.ElectrodeFullFileName);
                        }
                        else if (getValue.Equals("NUMBER", StringComparison.OrdinalIgnoreCase) || getValue.Equals("NUM", StringComparison.OrdinalIgnoreCase))
                        {
                            tempTemplate = tempTemplate.Replace(oldValue, "1");
                        }
                        else
                        {
                            string setValue = GetFildValue(getValue);
                            if (!string.IsNullOrEmpty(setValue))
                            {
                                switch (getValue)
                                {
                                    case "Rough_Gap":
                                        if (this.ElectrodeProperty.Gap_Offset_Body)
                                        {
                                            setValue = ConfigData.Config.DefaultElectrodeBaseConfig.OutRGapOffset.ToString();
                                        }
                                        else
                                        {
                                            setValue = (Convert.ToDouble(setValue) + Convert.ToDouble(ConfigData.Config.DefaultElectrodeBaseConfig.OutRGapOffset)).ToString();
                                        }
                                        break;
                                    case "Semi_Finish_Gap":
                                        if (this.ElectrodeProperty.Gap_Offset_Body)
                                        {
                                            setValue = ConfigData.Config.DefaultElectrodeBaseConfig.OutSGapOffset.ToString();
                                        }
                                        else
                                        {
                                            setValue = (Convert.ToDouble(setValue) + Convert.ToDouble(ConfigData.Config.DefaultElectrodeBaseConfig.OutSGapOffset)).ToString();
                                        }
                                        break;
                                    case "Fine_Gap":
                                        if (this.ElectrodeProperty.Gap_Offset_Body)
                                        {
                                            setValue = ConfigData.Config.DefaultElectrodeBaseConfig.OutFGapOffset.ToString();
                                        }
                                        else
                                        {
                                            setValue = (Convert.ToDouble(setValue) + Convert.ToDouble(ConfigData.Config.DefaultElectrodeBaseConfig.OutFGapOffset)).ToString();
                                        }
                                        break;
                                    default:
                                        break;
                                }
                                tempTemplate = tempTemplate.Replace(oldValue, setValue);
                            }
                            else
                            {
                                tempTemplate = tempTemplate.Replace(oldValue, "0");
                            }

                        }


                    }
                }

                tempTemplates.Add(tempTemplate);
            }


            return string.Join(Environment.NewLine, tempTemplates.ToArray());
        }

        /// <summary>
        /// 通过属性名匹配属性值
        /// </summary>
        /// <param name="eleFildName"></param>
        /// <returns></returns>
        private string GetFildValue(string eleFildName)
        {
            System.Reflection.PropertyInfo[] tagetField = this.ElectrodeProperty.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);

            foreach (var fild in tagetField)
            {
                if (fild.Name == eleFildName)
                {
                    var data = fild.GetValue(this.ElectrodeProperty);

                    if (data != null)
                    {
                        if (data.GetType() != typeof(string))
                        {
                            return data.ToString();
                        }
                        else
                        {
                            return (string)data;
                        }
                    }
                }
            }

            return string.Empty;
        }
    }
}
