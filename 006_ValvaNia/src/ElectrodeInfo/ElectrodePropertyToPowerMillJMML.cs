/*
 * Writes JMML text files for an electrode part from a fixed line template. Main picks a model
 * path: either a freshly exported copy-layer X_T file or the part's own path. It then decides from
 * the rough, semi-finish and fine materials how many files to write. Stages that share a material
 * go into one file. For each file, ReplaceTypeTemplate first zeroes the counts and gaps of the
 * excluded stages and fills <Materials>, then the base ReplaceTemplate resolves the remaining
 * placeholders. WeiteFileJmml saves the result in a "jmml" folder beside the part, in GB2312
 * encoding. Any exception becomes a -1 RunResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen;
using NXOpen.UF;
using GalnoZo;
using GalnoZo.Config;
using System.IO;
using ValvaNia.Utils;
using DormeTia;
using Document = NXOpen.Assemblies.Component;
using System.Text.RegularExpressions;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// 用于生成机明JMML文件
    /// </summary>
    public class ElectrodePropertyToPowerMillJMML : ElectrodePropertyToPowerMill
    {
        /// <summary>
        /// Kept for ExportCopyLayerXt, which searches this part's bodies; the base class only keeps
        /// its full path.
        /// </summary>
        private readonly Part electrodePart;
        /// <summary>
        /// Each line is one output line; every &lt;Name&gt; is a placeholder, and ELECTRODE_RSF
        /// lists count and gap for rough, semi-finish and fine in that order.
        /// </summary>
        List<string> JmmlTemplateInfos = new List<string>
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
			"[END]"
		};

        public ElectrodePropertyToPowerMillJMML(Part electrodePart, ElectrodeAttribute electrodeAttribute)
            : base(electrodePart.FullPath, electrodeAttribute)
        {
            this.electrodePart = electrodePart;
        }

        /// <summary>
        /// Returns RunResult(1, empty) after every required file is written, or RunResult(-1,
        /// message and stack trace) if any step throws, including a failed X_T export.
        /// </summary>
        public override GalnoZo.RunResult Main()
        {
            var rgeMaterials = this.ElectrodeProperty.Rough_Materials;
            var sfMaterials = this.ElectrodeProperty.Semi_Finish_Materials;
            var fgeMaterials = this.ElectrodeProperty.Fine_Materials;
            var jmmlDatas = new List<string>();
            var reDatas = new List<string>();
            var fileString = string.Empty;
            try
            {
                // The chosen path fills <PartPath>; with the X_T option on, it is the exported
                // file's path rather than the part file's path.
                var xtFullName = ConfigData.Config.DefaultElectrodeBaseConfig.JmmlUsesX_TFiles
                    ? ExportCopyLayerXt()
                    : this.ElectrodeFullFileName;
                // With splitting off, or when the stage materials do not fit a split case, one
                // file is written with all stages and is named after the attribute's Materials.
                if (ConfigData.Config.DefaultElectrodeBaseConfig.JmmlSplitMatrial)
                {
                    //同时含有粗中精电极
                    if (!string.IsNullOrEmpty(rgeMaterials) && !string.IsNullOrEmpty(sfMaterials) &&
                        !string.IsNullOrEmpty(fgeMaterials))
                    {
                        //粗中精电极材料一样
                        if (rgeMaterials == sfMaterials && rgeMaterials == fgeMaterials)
                        {
                            // All three materials are equal, so the full template goes into one
                            // file named after that material.
                            fileString = ReplaceTemplate(this.JmmlTemplateInfos, xtFullName);
                            WeiteFileJmml(fileString, rgeMaterials);
                        }
                        //粗精电极材料一样，中电极材料不同
                        else if (rgeMaterials == fgeMaterials)
                        {
                            // Rough and fine share a material, so they go into one file named
                            // after it, and semi-finish gets its own file.
                            reDatas = ReplaceTypeTemplate(this.JmmlTemplateInfos, OutInfoTypeEnum.RF);
                            fileString = ReplaceTemplate(reDatas, xtFullName);
                            WeiteFileJmml(fileString, rgeMaterials);

                            reDatas = ReplaceTypeTemplate(this.JmmlTemplateInfos, OutInfoTypeEnum.S);
                            fileString = ReplaceTemplate(reDatas, xtFullName);
                            WeiteFileJmml(fileString, sfMaterials);
                        }
                        else if (rgeMaterials == sfMaterials)
                        {
                            // Rough and semi-finish share one file and fine gets another.
                            reDatas = ReplaceTypeTemplate(this.JmmlTemplateInfos, OutInfoTypeEnum.RS);
                            fileString = ReplaceTemplate(reDatas, xtFullName);
                            WeiteFileJmml(fileString, rgeMaterials);

                            reDatas = ReplaceTypeTemplate(this.JmmlTemplateInfos, OutInfoTypeEnum.F);
                            fileString = ReplaceTemplate(reDatas, xtFullName);
                            WeiteFileJmml(fileString, fgeMaterials);
                        }
                        else if (sfMaterials == fgeMaterials)
                        {
                            // Semi-finish and fine share a material; the SF file is named after
                            // the fine material, which here equals the semi-finish one.
                            reDatas = ReplaceTypeTemplate(this.JmmlTemplateInfos, OutInfoTypeEnum.R);
                            fileString = ReplaceTemplate(reDatas, xtFullName);
                            WeiteFileJmml(fileString, rgeMaterials);

                            reDatas = ReplaceTypeTemplate(this.JmmlTemplateInfos, OutInfoTypeEnum.SF);
                            fileString = ReplaceTemplate(reDatas, xtFullName);
                            WeiteFileJmml(fileString, fgeMaterials);
                        }
                        //粗中精电极材料各不相同
                        else
                        {
                            // Three different materials give three files, one per stage, each with
                            // the other stages' counts and gaps set to "0".
                            reDatas = ReplaceTypeTemplate(this.JmmlTemplateInfos, OutInfoTypeEnum.R);
                            fileString = ReplaceTemplate(reDatas, xtFullName);
                            WeiteFileJmml(fileString, rgeMaterials);

                            reDatas = ReplaceTypeTemplate(this.JmmlTemplateInfos, OutInfoTypeEnum.S);
                            fileString = ReplaceTemplate(reDatas, xtFullName);
                            WeiteFileJmml(fileString, sfMaterials);

                            reDatas = ReplaceTypeTemplate(this.JmmlTemplateInfos, OutInfoTypeEnum.F);
                            fileString = ReplaceTemplate(reDatas, xtFullName);
                            WeiteFileJmml(fileString, fgeMaterials);
                        }
                    }
                    else if (!string.IsNullOrEmpty(rgeMaterials) && !string.IsNullOrEmpty(fgeMaterials))
                    {
                        // This branch is reached when semi-finish is empty but rough and fine are
                        // set; a matching pair gives one file and different materials give one
                        // file each.
                        if (rgeMaterials == fgeMaterials)
                        {
                            fileString = ReplaceTemplate(this.JmmlTemplateInfos, xtFullName);
                            WeiteFileJmml(fileString, rgeMaterials);
                        }
                        else
                        {
                            reDatas = ReplaceTypeTemplate(this.JmmlTemplateInfos, OutInfoTypeEnum.R);
                            fileString = ReplaceTemplate(reDatas, xtFullName);
                            WeiteFileJmml(fileString, rgeMaterials);

                            reDatas = ReplaceTypeTemplate(this.JmmlTemplateInfos, OutInfoTypeEnum.F);
                            fileString = ReplaceTemplate(reDatas, xtFullName);
                            WeiteFileJmml(fileString, fgeMaterials);
                        }
                    }
                    else
                    {
                        // Reached when rough or fine is empty; one full-template file is written,
                        // named after Materials.
                        fileString = ReplaceTemplate(this.JmmlTemplateInfos, xtFullName);
                        WeiteFileJmml(fileString, this.ElectrodeProperty.Materials);
                    }
                }
                else
                {
                    fileString = ReplaceTemplate(this.JmmlTemplateInfos, xtFullName);
                    WeiteFileJmml(fileString, this.ElectrodeProperty.Materials);
                }
            }
            catch (Exception e)
            {
                return new GalnoZo.RunResult(-1, e.Message + e.StackTrace);
            }

            return new GalnoZo.RunResult(1, string.Empty);
        }

        /// <summary>
        /// Exports the electrode's copy-layer body to "&lt;Electorde_ID&gt;.x_t" and returns that
        /// path. The body is the first one carrying a "CuttingBody" property, or else the first
        /// electrode body that is not on layer 1. If neither exists, it throws, which Main turns
        /// into a -1 result.
        /// </summary>
        private string ExportCopyLayerXt()
        {
            var body = this.electrodePart.Bodies.ToArray()
                           .FirstOrDefault(item => PropertyTool.CheckPropertyExist(item, "CuttingBody")) ??
                       this.electrodePart.Bodies.ToArray()
                           .FirstOrDefault(item => item.Layer != 1 && ValvaNia.Utils.PropertyTool.IsElectrode(item));

            if (body == null)
            {
                throw new InvalidOperationException("机明 X_T 导出失败：电极 Part 中没有复制层电极体。");
            }

            var xtFullName = LocalFileManager.GetElectrodeExportCAMFilePath(
                this.ElectrodeFullFileName,
                this.ElectrodeProperty.Electorde_ID + ".x_t");
            // The temporary file sits in the target directory under a GUID name, so Replace and
            // Move stay within one folder and the final name appears only once the export has
            // finished.
            var tempFullName = Path.Combine(
                Path.GetDirectoryName(xtFullName),
                Guid.NewGuid().ToString("N") + ".x_t");
            try
            {
                UFSession.GetUFSession()
                         .Ps.ExportData(new[] { body.Tag }, tempFullName);
                if (File.Exists(xtFullName))
                {
                    // File.Replace with no backup path overwrites the existing X_T with the new
                    // export.
                    File.Replace(tempFullName, xtFullName, null);
                }
                else
                {
                    File.Move(tempFullName, xtFullName);
                }
            }
            finally
            {
                // Removes the temporary file if the export or the swap threw; after a successful
                // Replace or Move it is already gone, and File.Delete does not throw for a missing
                // file.
                File.Delete(tempFullName);
            }

            return xtFullName;
        }

        /// <summary>
        /// 替换模板
        /// </summary>
        /// <param name="outTemplates">筛选后的模板</param>
        /// <returns></returns>
        private List<string> ReplaceTypeTemplate(List<string> outTemplates, OutInfoTypeEnum outInfoType)
        {
            // Returns a copy of the template lines for one stage selection. Counts and gaps of
            // excluded stages become "0", and <Materials> becomes the selected stage's material.
            // Every other placeholder is left for ReplaceTemplate. A zeroed gap is then plain
            // text, so no gap offset is added to it. For RS, the RSF line ends in ",0,0".
            List<string> resDatas = new List<string>();
            foreach (string template in outTemplates)
            {
                string reString = template;
                if (Regex.IsMatch(reString, regexProperty))
                {
                    foreach (Match match in Regex.Matches(reString, regexProperty))
                    {
                        string macthText = match.Value;
                        if (string.IsNullOrEmpty(macthText))
                            continue;

                        string matchValue = match.Result("${pro}");
                        switch (outInfoType)
                        {
                            // All hands back the original list as soon as the first placeholder is
                            // seen, leaving every placeholder for ReplaceTemplate.
                            case OutInfoTypeEnum.All:
                                return outTemplates;
                            case OutInfoTypeEnum.R:
                                if (matchValue.Equals("Semi_Finish_Count", StringComparison.OrdinalIgnoreCase)
                                    || matchValue.Equals("Semi_Finish_Gap", StringComparison.OrdinalIgnoreCase)
                                    || matchValue.Equals("Fine_Count", StringComparison.OrdinalIgnoreCase)
                                    || matchValue.Equals("Fine_Gap", StringComparison.OrdinalIgnoreCase))
                                {
                                    reString = reString.Replace(macthText, "0");
                                }

                                if (matchValue.Equals("Materials", StringComparison.OrdinalIgnoreCase))
                                {
                                    reString = reString.Replace(macthText, this.ElectrodeProperty.Rough_Materials);
                                }

                                break;
                            case OutInfoTypeEnum.S:
                                if (matchValue.Equals("Rough_Count", StringComparison.OrdinalIgnoreCase)
                                    || matchValue.Equals("Rough_Gap", StringComparison.OrdinalIgnoreCase)
                                    || matchValue.Equals("Fine_Count", StringComparison.OrdinalIgnoreCase)
                                    || matchValue.Equals("Fine_Gap", StringComparison.OrdinalIgnoreCase))
                                {
                                    reString = reString.Replace(macthText, "0");
                                }

                                if (matchValue.Equals("Materials", StringComparison.OrdinalIgnoreCase))
                                {
                                    reString = reString.Replace(macthText, this.ElectrodeProperty.Semi_Finish_Materials);
                                }

                                break;
                            case OutInfoTypeEnum.F:
                                if (matchValue.Equals("Rough_Count", StringComparison.OrdinalIgnoreCase)
                                    || matchValue.Equals("Rough_Gap", StringComparison.OrdinalIgnoreCase)
                                    || matchValue.Equals("Semi_Finish_Count", StringComparison.OrdinalIgnoreCase)
                                    || matchValue.Equals("Semi_Finish_Gap", StringComparison.OrdinalIgnoreCase))
                                {
                                    reString = reString.Replace(macthText, "0");
                                }

                                if (matchValue.Equals("Materials", StringComparison.OrdinalIgnoreCase))
                                {
                                    reString = reString.Replace(macthText, this.ElectrodeProperty.Fine_Materials);
                                }

                                break;
                            case OutInfoTypeEnum.RS:
                                if (matchValue.Equals("Fine_Count", StringComparison.OrdinalIgnoreCase)
                                    || matchValue.Equals("Fine_Gap", StringComparison.OrdinalIgnoreCase))
                                {
                                    reString = reString.Replace(macthText, "0");
                                }

                                if (matchValue.Equals("Materials", StringComparison.OrdinalIgnoreCase))
                                {
                                    reString = reString.Replace(macthText, this.ElectrodeProperty.Rough_Materials);
                                }

                                break;
                            case OutInfoTypeEnum.SF:
                                if (matchValue.Equals("Rough_Count", StringComparison.OrdinalIgnoreCase)
                                    || matchValue.Equals("Rough_Gap", StringComparison.OrdinalIgnoreCase))
                                {
                                    reString = reString.Replace(macthText, "0");
                                }

                                if (matchValue.Equals("Materials", StringComparison.OrdinalIgnoreCase))
                                {
                                    reString = reString.Replace(macthText, this.ElectrodeProperty.Fine_Materials);
                                }

                                break;
                            // RF keeps rough and fine values and names the material after rough,
                            // which Main calls only when rough and fine materials are equal.
                            case OutInfoTypeEnum.RF:
                                if (matchValue.Equals("Semi_Finish_Count", StringComparison.OrdinalIgnoreCase)
                                    || matchValue.Equals("Semi_Finish_Gap", StringComparison.OrdinalIgnoreCase))
                                {
                                    reString = reString.Replace(macthText, "0");
                                }

                                if (matchValue.Equals("Materials", StringComparison.OrdinalIgnoreCase))
                                {
                                    reString = reString.Replace(macthText, this.ElectrodeProperty.Rough_Materials);
                                }

                                break;
                        }
                    }
                }

                resDatas.Add(reString);
            }

            return resDatas;
        }

        /// <summary>
        /// Writes the text to "&lt;Materials&gt;&lt;Electorde_ID&gt;.jmml" inside a "jmml"
        /// subfolder of the part's directory, creating the folder if needed and overwriting any
        /// file of the same name.
        /// </summary>
        private void WeiteFileJmml(string filestr, string Materials)
        {
            FileInfo fileInfo = new FileInfo(ElectrodeFullFileName);
            string jmmlFullFileName =
                Path.Combine(fileInfo.DirectoryName, "jmml");
            if (!Directory.Exists(jmmlFullFileName))
            {
                Directory.CreateDirectory(jmmlFullFileName);
            }

            // A null or empty material just leaves the electrode ID as the file name, because
            // string concatenation treats null as empty.
            string jmmlFile = Path.Combine(jmmlFullFileName,
                Materials + this.ElectrodeProperty.Electorde_ID + ".jmml");
            File.WriteAllText(jmmlFile, filestr, System.Text.Encoding.GetEncoding("GB2312"));
        }
    }
}
