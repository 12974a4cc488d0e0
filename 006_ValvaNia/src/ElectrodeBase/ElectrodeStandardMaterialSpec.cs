/*
 * Picks a standard stock size for an electrode blank from the configured specification table. The
 * table is loaded once from the default electrode base config and sorted. Each lookup filters it
 * by material and widens the allowed size increment step by step until a spec fits, then returns a
 * clone oriented like the request. The last length, width, material and result are cached, and
 * missing-material warnings are shown once per material until FirstFindReset clears both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Documents;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Office2016.Excel;
using DocumentFormat.OpenXml.Spreadsheet;
using ValvaNia.Utils;
using GalnoZo.Config;

namespace ValvaNia.ElectrodeBase
{
    public class ElectrodeStandardMaterialSpec
    {
        private List<StandardMaterialSpec> materialStandardSpecs { get; set; }
        private double _LastLength { get; set; }

        private double _LaseWidth { get; set; }

        private string _LastMaterial { get; set; }

        private StandardMaterialSpec _LastStandardMaterialSpec { get; set; }

        private GalnoZo.Config.ElectrodeBaseConfig config = GalnoZo.Config.ConfigData.Config.DefaultElectrodeBaseConfig;
        /// <summary>
        /// Materials already warned about, compared case-insensitively; a null material is stored
        /// under one shared key.
        /// </summary>
        private readonly HashSet<string> _PromptedMissingMaterials =
            new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public ElectrodeStandardMaterialSpec()
        {
            materialStandardSpecs = new List<StandardMaterialSpec>();
            initData();
        }

        private void initData()
        {
            foreach (StandardMaterialSpecConfig specConfig in config.StandardMaterialSpecs)
            {
                if (string.IsNullOrEmpty(specConfig.Spec))
                {
                    continue;
                }
                materialStandardSpecs.Add(new StandardMaterialSpec(specConfig.Spec, specConfig.MaterialReg, specConfig.IsInventory));
            }
            if (materialStandardSpecs.Count > 0)
            {
                materialStandardSpecs.Sort(new MaterialStandardSpecComparer());
            }
        }

        /// <summary>
        /// 还原数据
        /// </summary>
        public void FirstFindReset()
        {
            // Call before a new series of lookups: it clears the cache, so the next call searches
            // again, and lets missing-material warnings appear again.
            _LastLength = 0;
            _LaseWidth = 0;
            _LastMaterial = null;
            _LastStandardMaterialSpec = null;
            _PromptedMissingMaterials.Clear();
        }

        /// <summary>
        /// 获取标准规格料
        /// </summary>
        /// <param name="length">长度</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <param name="material">材料</param>
        /// <returns></returns>
        public StandardMaterialSpec GetStandardSpec(double length, double width, double height, string material,
            bool showMissingMaterialPrompt = true)
        {
            material = string.IsNullOrWhiteSpace(material) ? null : material.Trim();
            // When the GR or normal config switch for this material is off, null is returned
            // without a message.
            if (!IsStandardMaterialSpecEnabled(material))
            {
                return null;
            }
            // Height is checked against the configured maximum after rounding to two decimals, and
            // it is not part of the cache key below.
            if (Math.Round(height, 2) > config.StandardMaterialMaxHeight)
            {
                string heightWarning = string.Format(ToolsRes.Electrode_height_exceeding_the_maximum_height_of_standard_materials,
                    length, config.StandardMaterialMaxHeight);
                PubTools.MessageShow(ToolsRes.Prompt, heightWarning, NXOpen.UF.UiMessageDialogType.UiMessageWarning, MessageBoxButton.OK);
                return null;
            }
            // The same length, width and material as the previous call return the cached result,
            // including a cached null, with no prompts.
            if (_LastLength == length && _LaseWidth == width && string.Equals(_LastMaterial, material, StringComparison.OrdinalIgnoreCase))
            {
                return _LastStandardMaterialSpec;
            }
            var specs = GetMaterialSpecs(material);
            if (specs == null || specs.Count == 0)
            {
                if (showMissingMaterialPrompt)
                {
                    ShowMissingMaterialPrompt(material);
                }
                return null;
            }

            // This reorders only the list built by GetMaterialSpecs, not the master table.
            specs.Sort(new MaterialStandardSpecComparer());

            int specIncremental = config.MaterialSizeIncremental;

            double longSide = Math.Max(length, width);
            double shortSide = Math.Min(length, width);

            if (specIncremental < 5)
            {
                specIncremental = 5;
            }
            // isWidth records that the request is wider than it is long, so the matched spec is
            // turned to match.
            bool isWidth = width > length;
            StandardMaterialSpec standardSpec;
            while (true)
            {
                standardSpec = FindStandardSpec(specs, longSide, shortSide, specIncremental, isWidth);

                string incrementPrompt = string.Format(ToolsRes.The_standard_specification_for_increment_was_not_found_Would_you_like_to_increase_the_increment_by_5_and_continue_searching, specIncremental);
                if (standardSpec != null)
                {
                    break;
                }
                // With prompting switched off, the increment grows silently while it is below 15,
                // going from 5 to 10 to 15. From 15 on, or at every miss when prompting is on, the
                // user is asked whether to add 5 more; No ends the search with null.
                if ((!config.IsPromptNoStangardMaterialSpec && specIncremental < 15) ||
                    PubTools.MessageShow(ToolsRes.Prompt, incrementPrompt, NXOpen.UF.UiMessageDialogType.UiMessageQuestion, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    specIncremental += 5;
                }
                else
                {
                    break;
                }
            }
            if (standardSpec == null)
            {
                PubTools.MessageShow(ToolsRes.Prompt, ToolsRes.No_suitable_standard_specifications_found, NXOpen.UF.UiMessageDialogType.UiMessageWarning, MessageBoxButton.OK);
            }
            // The result is cached even when it is null, so repeating the request neither searches
            // nor prompts again.
            _LastLength = length;
            _LaseWidth = width;
            _LastMaterial = material;
            _LastStandardMaterialSpec = standardSpec;
            return standardSpec;
        }

        /// <summary>
        /// 检查材料对应的标准规格料库是否可用，用于开始前提示。
        /// </summary>
        /// <param name="material">电极材料</param>
        /// <returns>true: 可继续；false: 标准规格料库无匹配，已提示。</returns>
        public bool ValidateMaterialSpecs(string material)
        {
            material = string.IsNullOrWhiteSpace(material) ? null : material.Trim();
            if (string.IsNullOrEmpty(material) || !IsStandardMaterialSpecEnabled(material))
            {
                return true;
            }

            // GetMaterialSpecs falls back to the general specs, so false only comes when neither a
            // matching nor a general spec exists.
            if (GetMaterialSpecs(material).Count > 0)
            {
                return true;
            }

            ShowMissingMaterialPrompt(material);
            return false;
        }

        private void ShowMissingMaterialPrompt(string material)
        {
            string key = material ?? string.Empty;
            if (!_PromptedMissingMaterials.Add(key))
            {
                return;
            }

            PubTools.MessageShow(ToolsRes.Prompt,
                ToolsRes.No_suitable_standard_specifications_found + "_" + material,
                NXOpen.UF.UiMessageDialogType.UiMessageWarning, MessageBoxButton.OK);
        }

        private bool IsStandardMaterialSpecEnabled(string material)
        {
            return CreateElectrodeBase.CheckElectrodeGR(material)
                ? config.IsUseStangardMaterialSpecGR
                : config.IsUseStangardMaterialSpec;
        }

        /// <summary>
        /// 优先匹配当前材料对应的规格料库；匹配不到且规格料表没有材料归属时，回退到旧的通用规格料。
        /// </summary>
        private List<StandardMaterialSpec> GetMaterialSpecs(string material)
        {
            List<StandardMaterialSpec> materialMatchedSpecs = new List<StandardMaterialSpec>();
            List<StandardMaterialSpec> generalSpecs = new List<StandardMaterialSpec>();

            foreach (StandardMaterialSpec spec in materialStandardSpecs)
            {
                // A blank MaterialReg marks a general spec shared by all materials.
                string specMaterialReg = string.IsNullOrWhiteSpace(spec.MaterialReg)
                    ? null
                    : spec.MaterialReg.Trim();

                if (specMaterialReg == null)
                {
                    generalSpecs.Add(spec);
                    continue;
                }

                if (IsMaterialMatch(material, specMaterialReg))
                {
                    materialMatchedSpecs.Add(spec);
                }
            }

            // General specs are used only when no material-specific spec matched.
            return materialMatchedSpecs.Count > 0 ? materialMatchedSpecs : generalSpecs;
        }

        private bool IsMaterialMatch(string material, string materialReg)
        {
            if (string.IsNullOrEmpty(material))
            {
                return false;
            }

            // An exact case-insensitive match is tried first. Otherwise the value is a regular
            // expression that may match anywhere in the material, so "CU" matches "cu-w", and an
            // invalid pattern counts as no match.
            if (string.Equals(materialReg, material, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            try
            {
                return Regex.IsMatch(material, materialReg,
                    RegexOptions.IgnoreCase);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// 查询符合长宽的标准件
        /// </summary>
        /// <param name="specs"></param>
        /// <param name="length"></param>
        /// <param name="width"></param>
        /// <param name="specIncremental">材料尺寸放大增量</param>
        /// <returns></returns>
        private StandardMaterialSpec FindStandardSpec(List<StandardMaterialSpec> specs, double length, double width, int specIncremental, bool isWidth)
        {
            foreach (StandardMaterialSpec sp in specs)
            {
                // The first spec in sorted order that covers both sides with at most
                // specIncremental extra on each wins. For 52 x 31 with increment 5, 55 x 35 fits
                // (3 and 4 over) but 60 x 35 does not (8 over).
                if (sp.Length >= length && sp.Width >= width
                    && (Math.Round(sp.Length - length, 2)) <= specIncremental
                    && (Math.Round(sp.Width - width, 2)) <= specIncremental)
                {
                    // A clone is returned so that reorienting it leaves the table entry unchanged;
                    // with isWidth, the shorter side goes to Length and the longer side to Width.
                    StandardMaterialSpec matchedSpec = sp.GetClone();
                    if (isWidth)
                    {
                        matchedSpec.Length = Math.Min(sp.Length, sp.Width);
                        matchedSpec.Width = Math.Max(sp.Length, sp.Width);
                    }
                    return matchedSpec;
                }
            }
            return null;
        }
    }
}
