/*
 * Writes an electrode's attributes as JMML text files into a "jmml" folder beside the part file.
 * When the JmmlSplitMatrial setting is on, Main groups the rough, semi-finish and fine stages that
 * share a material and writes one file per group. For each group, GetSearchLine zeros the other
 * stages' counts and gaps and sets the material, and the inherited ReplaceTemplate fills what
 * remains. WriteFile then saves the text. With the setting off, or a mix of materials outside the
 * split cases, one file covers all stages under the Materials value. An exception ends the run
 * with a result of -1.
 */
using PelvaLio.FormModule;
using GalnoZo;
using GalnoZo.Box;
using GalnoZo.Config;
using GalnoZo.Event;
using DormeTia;
using DormeTia.Config;
using System;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ValvaNia.ElectrodeInfo
{
    public class ElectrodePropertyToPowerMillJMML : ElectrodePropertyToPowerMill
    {
        /// <summary>
        /// Neither GetSearchLine nor ReplaceTemplate modifies this list, so every group starts from
        /// the same lines. ELECTRODE_EDM_POINT has no placeholder and is written empty.
        /// </summary>
        private List<string> editTemplate = new List<string>
            {
                 "[START]",
                 "MOLD_TYPE=2",
                "MOLD_PATH=<PartPath>",
                 "ELECTRODE_NAME=<Electorde_ID>",
                 "ELECTRODE_EDM_POINT=",
                 "ELECTRODE_RSF=<Rough_Count>,<Rough_Gap>,<Semi_Finish_Count>,<Semi_Finish_Gap>,<Fine_Count>,<Fine_Gap>",
                 "ELECTRODE_MATERIAL=<Materials>",
                "ELECTRODE_BOM_SIZE=<Specs>",
                 "ELECTRODE_NOTE=<EDM_Remarks>",
                 "[END]",
                    };

        public ElectrodePropertyToPowerMillJMML(string fullFileName, ElectrodeAttribute electrodeAttribute) : base(fullFileName, electrodeAttribute)
        {

        }

        public override RunResult Main()
        {
            string routMaterial = this.ElectrodeProperty.Rough_Materials;
            string semi_Finish_Materials = this.ElectrodeProperty.Semi_Finish_Materials;
            string fine_Materials = this.ElectrodeProperty.Fine_Materials;

            List<string> tempLines = new List<string>();
            List<string> tempValues = new List<string>();

            string result = string.Empty;

            try
            {
                // Files are named by material text plus ID, and File.WriteAllText replaces an
                // existing file, so stages sharing a material are grouped into one write.
                if (GalnoZo.Config.ConfigData.Config.DefaultElectrodeBaseConfig.JmmlSplitMatrial)
                {
                    if (!string.IsNullOrEmpty(routMaterial) && !string.IsNullOrEmpty(semi_Finish_Materials) && !string.IsNullOrEmpty(fine_Materials))
                    {
                        // All three stages share a material: they go into one file named after it.
                        if (routMaterial == semi_Finish_Materials && routMaterial == fine_Materials)
                        {
                            // The full template is used, so <Materials> is filled from the
                            // Materials property rather than a stage material, while the file is
                            // named after the rough material.
                            result = ReplaceTemplate(editTemplate);
                            WriteFile(result, routMaterial);
                        }
                        else if (routMaterial == fine_Materials)
                        {
                            // Rough and fine share a material: rough plus fine go in one file, and
                            // semi-finish goes in another.
                            tempValues = GetSearchLine(editTemplate, OutInfoTypeEnum.RF);
                            result = ReplaceTemplate(tempValues);
                            // Example: rough "Cu", semi-finish "GP", fine "Cu" and ID "E01" write
                            // CuE01.jmml with the rough and fine values and GPE01.jmml with the
                            // semi-finish values only.
                            WriteFile(result, routMaterial);

                            tempValues = GetSearchLine(editTemplate, OutInfoTypeEnum.S);
                            result = ReplaceTemplate(tempValues);
                            WriteFile(result, semi_Finish_Materials);
                        }
                        else if (routMaterial == semi_Finish_Materials)
                        {
                            // Rough and semi-finish share a material that differs from fine, so
                            // they are written together and fine is written alone.
                            tempValues = GetSearchLine(editTemplate, OutInfoTypeEnum.RS);
                            result = ReplaceTemplate(tempValues);
                            WriteFile(result, routMaterial);

                            tempValues = GetSearchLine(editTemplate, OutInfoTypeEnum.F);
                            result = ReplaceTemplate(tempValues);
                            WriteFile(result, fine_Materials);
                        }
                        else if (semi_Finish_Materials == fine_Materials)
                        {
                            // Here rough differs from both other stages, and semi-finish shares
                            // fine's material: semi-finish is written with fine under it.
                            tempValues = GetSearchLine(editTemplate, OutInfoTypeEnum.R);
                            result = ReplaceTemplate(tempValues);
                            WriteFile(result, routMaterial);

                            tempValues = GetSearchLine(editTemplate, OutInfoTypeEnum.SF);
                            result = ReplaceTemplate(tempValues);
                            WriteFile(result, fine_Materials);
                        }
                        else
                        {
                            // Each stage has a material of its own, and a file of its own.
                            tempValues = GetSearchLine(editTemplate, OutInfoTypeEnum.R);
                            result = ReplaceTemplate(tempValues);
                            WriteFile(result, routMaterial);

                            tempValues = GetSearchLine(editTemplate, OutInfoTypeEnum.S);
                            result = ReplaceTemplate(tempValues);
                            WriteFile(result, semi_Finish_Materials);

                            tempValues = GetSearchLine(editTemplate, OutInfoTypeEnum.F);
                            result = ReplaceTemplate(tempValues);
                            WriteFile(result, fine_Materials);
                        }
                    }
                    else if (!string.IsNullOrEmpty(routMaterial) && !string.IsNullOrEmpty(fine_Materials))
                    {
                        // Reached when rough and fine are set but semi-finish is not. If rough and
                        // fine are equal, the full template writes the semi-finish count and gap
                        // with whatever values the attribute holds.
                        if (routMaterial == fine_Materials)
                        {
                            result = ReplaceTemplate(editTemplate);
                            WriteFile(result, routMaterial);
                        }
                        else
                        {
                            // Each file zeros the other stage, and semi-finish is zeroed in both.
                            tempValues = GetSearchLine(editTemplate, OutInfoTypeEnum.R);
                            result = ReplaceTemplate(tempValues);
                            WriteFile(result, routMaterial);

                            tempValues = GetSearchLine(editTemplate, OutInfoTypeEnum.F);
                            result = ReplaceTemplate(tempValues);
                            WriteFile(result, fine_Materials);
                        }
                    }
                    else
                    {
                        // Any other mix, such as only rough set, or semi-finish and fine set
                        // without rough, falls back to one file named after the Materials
                        // property.
                        result = ReplaceTemplate(editTemplate);
                        WriteFile(result, this.ElectrodeProperty.Materials);
                    }
                }
                else
                {
                    result = ReplaceTemplate(editTemplate);
                    WriteFile(result, this.ElectrodeProperty.Materials);
                }
            }
            catch (Exception ex)
            {
                // Files written before the exception stay on disk; only -1 and the message come
                // back.
                return new RunResult(-1, ex.Message);
            }


            return new RunResult(1, string.Empty);
        }

        /// <summary>
        /// Returns a copy of the template in which the gaps and counts of the excluded stages are
        /// set to "0". The Materials placeholder is replaced with the rough, semi-finish or fine
        /// material, depending on which group is written. Other placeholders are left for
        /// ReplaceTemplate.
        /// </summary>
        private List<string> GetSearchLine(List<string> lines, OutInfoTypeEnum outInfoType)
        {
            List<string> newLines = new List<string>();

            foreach (string line in lines)
            {
                string tempStr = line;

                if (Regex.IsMatch(tempStr, regexProperty))
                {
                    // Names here are compared case-insensitively. Excluded counts and gaps become
                    // "0" before ReplaceTemplate runs, so no gap offset is ever applied to them.
                    foreach (Match m in Regex.Matches(tempStr, regexProperty))
                    {
                        string oldValue = m.Value;

                        if (string.IsNullOrEmpty(oldValue))
                        {
                            continue;
                        }

                        string getValue = m.Result("${pro}");

                        switch (outInfoType)
                        {
                            // All returns the input list itself at the first placeholder found, so
                            // nothing is zeroed and Materials is left for ReplaceTemplate.
                            case OutInfoTypeEnum.All:
                                return lines;

                            case OutInfoTypeEnum.R:
                                // "<Rough_Count>,<Rough_Gap>,<Semi_Finish_Count>,<Semi_Finish_Gap>,<Fine_Count>,<Fine_Gap>"
                                // becomes "<Rough_Count>,<Rough_Gap>,0,0,0,0".
                                if (getValue.Equals("Semi_Finish_Count", StringComparison.OrdinalIgnoreCase) || getValue.Equals("Semi_Finish_Gap", StringComparison.OrdinalIgnoreCase) || getValue.Equals("Fine_Count", StringComparison.OrdinalIgnoreCase) || getValue.Equals("Fine_Gap", StringComparison.OrdinalIgnoreCase))
                                {
                                    tempStr = tempStr.Replace(oldValue, "0");
                                }
                                if (getValue.Equals("Materials", StringComparison.OrdinalIgnoreCase))
                                {
                                    tempStr = tempStr.Replace(oldValue, this.ElectrodeProperty.Rough_Materials);
                                }
                                break;

                            case OutInfoTypeEnum.S:
                                if (getValue.Equals("Rough_Count", StringComparison.OrdinalIgnoreCase) || getValue.Equals("Rough_Gap", StringComparison.OrdinalIgnoreCase) || getValue.Equals("Fine_Count", StringComparison.OrdinalIgnoreCase) || getValue.Equals("Fine_Gap", StringComparison.OrdinalIgnoreCase))
                                {
                                    tempStr = tempStr.Replace(oldValue, "0");
                                }
                                if (getValue.Equals("Materials", StringComparison.OrdinalIgnoreCase))
                                {
                                    tempStr = tempStr.Replace(oldValue, this.ElectrodeProperty.Semi_Finish_Materials);
                                }
                                break;

                            case OutInfoTypeEnum.F:
                                if (getValue.Equals("Rough_Count", StringComparison.OrdinalIgnoreCase) || getValue.Equals("Rough_Gap", StringComparison.OrdinalIgnoreCase) || getValue.Equals("Semi_Finish_Count", StringComparison.OrdinalIgnoreCase) || getValue.Equals("Semi_Finish_Gap", StringComparison.OrdinalIgnoreCase))
                                {
                                    tempStr = tempStr.Replace(oldValue, "0");
                                }
                                if (getValue.Equals("Materials", StringComparison.OrdinalIgnoreCase))
                                {
                                    tempStr = tempStr.Replace(oldValue, this.ElectrodeProperty.Fine_Materials);
                                }
                                break;

                            case OutInfoTypeEnum.RS:
                                if (getValue.Equals("Fine_Count", StringComparison.OrdinalIgnoreCase) || getValue.Equals("Fine_Gap", StringComparison.OrdinalIgnoreCase))
                                {
                                    tempStr = tempStr.Replace(oldValue, "0");
                                }
                                if (getValue.Equals("Materials", StringComparison.OrdinalIgnoreCase))
                                {
                                    tempStr = tempStr.Replace(oldValue, this.ElectrodeProperty.Rough_Materials);
                                }
                                break;

                            case OutInfoTypeEnum.SF:
                                if (getValue.Equals("Rough_Count", StringComparison.OrdinalIgnoreCase) || getValue.Equals("Rough_Gap", StringComparison.OrdinalIgnoreCase))
                                {
                                    tempStr = tempStr.Replace(oldValue, "0");
                                }
                                if (getValue.Equals("Materials", StringComparison.OrdinalIgnoreCase))
                                {
                                    // Main uses SF only when the semi-finish and fine materials
                                    // are equal, so the fine material serves both stages.
                                    tempStr = tempStr.Replace(oldValue, this.ElectrodeProperty.Fine_Materials);
                                }
                                break;

                            case OutInfoTypeEnum.RF:
                                if (getValue.Equals("Semi_Finish_Count", StringComparison.OrdinalIgnoreCase) || getValue.Equals("Semi_Finish_Gap", StringComparison.OrdinalIgnoreCase))
                                {
                                    tempStr = tempStr.Replace(oldValue, "0");
                                }
                                if (getValue.Equals("Materials", StringComparison.OrdinalIgnoreCase))
                                {
                                    // RS and RF take the rough material, which Main uses only when
                                    // it equals the other stage in the group.
                                    tempStr = tempStr.Replace(oldValue, this.ElectrodeProperty.Rough_Materials);
                                }
                                break;
                        }
                    }
                }

                // Lines without placeholders are copied unchanged, so the result keeps the
                // template's line count and order.
                newLines.Add(tempStr);
            }

            return newLines;
        }

        /// <summary>
        /// The file name is the material text directly followed by Electorde_ID, e.g. "GP" and
        /// "E02" give GPE02.jmml, and the text is encoded as GB2312.
        /// </summary>
        private void WriteFile(string result, string Material)
        {
            FileInfo fileInfo = new FileInfo(this.ElectrodeFullFileName);
            string jmmlFilePath = Path.Combine(fileInfo.DirectoryName, "jmml");
            if (!Directory.Exists(jmmlFilePath))
            {
                Directory.CreateDirectory(jmmlFilePath);
            }
            string outFilePath = Path.Combine(jmmlFilePath, Material + this.ElectrodeProperty.Electorde_ID + ".jmml");
            File.WriteAllText(outFilePath, result, System.Text.Encoding.GetEncoding("GB2312"));
        }
    }
}
