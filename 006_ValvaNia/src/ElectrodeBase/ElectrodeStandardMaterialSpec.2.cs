/*
 * Chooses a standard stock size for an electrode from the specs in the default electrode base
 * config. The constructor loads every spec that has a non-empty Spec and sorts them with
 * MaterialStandardSpecComparer. GetStandardSpec checks the enable flag and the height limit, then
 * returns the cached result if length, width and material repeat. Otherwise it filters specs by
 * material and searches with a clearance that grows in steps of 5, asking the user when needed.
 * The result, including null, is cached until FirstFindReset clears it.
 */
using GalnoZo;
using GalnoZo.Config;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// 电极加工余量规格
    /// </summary>
    public class ElectrodeStandardMaterialSpec
    {
        /// <summary>
        /// 配置的钢料规格
        /// </summary>
        private List<StandardMaterialSpec> StandardMaterialSpecs { get; set; }
        /// <summary>
        /// Z轴加放值实体电极配置文件
        /// </summary>
        private ElectrodeBaseConfig electrodeBase;
        public ElectrodeStandardMaterialSpec()
        {
            electrodeBase = ConfigData.Config.DefaultElectrodeBaseConfig;
            StandardMaterialSpecs = new List<StandardMaterialSpec>();
            InitData();
        }
        private void InitData()
        {
            foreach (StandardMaterialSpecConfig spec in electrodeBase.StandardMaterialSpecs)
            {
                if (string.IsNullOrEmpty(spec.Spec)) continue;
                StandardMaterialSpecs.Add(new StandardMaterialSpec(spec.Spec, spec.MaterialReg, spec.IsInventory));
            }
            if (StandardMaterialSpecs.Count > 0)
            {
                // The search returns the first spec that fits, so this sort order decides which
                // spec wins when several fit.
                StandardMaterialSpecs.Sort(new MaterialStandardSpecComparer());
            }

        }

        #region 筛选配置文件中钢料数据是否有可用的规格小于过为-1
        /// <summary>
        /// 清除上次查找的结果
        /// </summary>
        public void FirstFindReset()
        {
            FirstFindLength = 0;
            FirstFindWidth = 0;
            FirstFindMaterial = null;
            FirstFindStandardMaterialSpec = null;
        }
        /// <summary>
        /// 筛选配置文件中钢料数据是否有可用的规格小于过为-1
        /// </summary>
        /// <param name="length">要查找电极的长度</param>
        /// <param name="width">要查找电极的宽度</param>
        /// <param name="height">要查找电极的高度</param>
        /// <param name="mateiral">要查找电极的材料</param>
        /// <returns>适合电极的钢料规格</returns>
        public StandardMaterialSpec GetStandardSpec(double length, double width, double height, string mateiral)
        {
            if (!electrodeBase.IsUseStangardMaterialSpec)
            {
                return null;
            }
            string prompt = string.Empty;
         
            // Height is rounded to two decimals before comparing, so 80.004 against a limit of 80
            // passes.
            if (Math.Round(height,2) > electrodeBase.StandardMaterialMaxHeight)
            {
                prompt = string.Format(
                    ToolsRes.Electrode_height_exceeding_the_maximum_height_of_standard_materials,
                    height, electrodeBase.StandardMaterialMaxHeight);
                    PubTools.MessageShow(ToolsRes.Prompt, prompt, UiMessageDialogType.UiMessageWarning, MessageBoxButton.OK);
                
                return null;
            }
            // Cache hit on length, width and material; height is ignored, and a cached
            // null is returned too.
            if (FirstFindLength == length && FirstFindWidth == width && FirstFindMaterial == mateiral)
            {
                return FirstFindStandardMaterialSpec;
            }
            List<StandardMaterialSpec> specs = GetSpecsByMaterial(mateiral);
            if (specs == null || specs.Count == 0)
            {
                PubTools.MessageShow(ToolsRes.Prompt,
                    ToolsRes.No_suitable_standard_specifications_found + "_" + mateiral,
                    UiMessageDialogType.UiMessageWarning, MessageBoxButton.OK);
                return null;
            }
            specs.Sort(new MaterialStandardSpecComparer());
            int clearence = electrodeBase.MaterialSizeIncremental;
            // Despite their names, the first variable holds the larger of length and width and the
            // second the smaller, so a spec's Length is compared with the electrode's larger side.
            double EleMinSideLength = Math.Max(length, width);
            double EleMaxSideLength = Math.Min(length, width);

            // The clearance never starts below 5; a configured 3 becomes 5.
            if (clearence < 5) { clearence = 5; }

            // When width exceeds length, the result is turned to match that orientation, with the
            // smaller side as Length.
            bool findresult = width > length;
            StandardMaterialSpec FindSpec;
            // With prompts off, the clearance grows 5, 10, 15 without asking; from 15 on, and at
            // every step when prompts are on, the user must answer Yes to add 5 more. && binds
            // before ||, which gives this grouping.
            while (true)
            {
                FindSpec = GetStandardMaterialSpec(specs, EleMinSideLength, EleMaxSideLength, clearence, findresult);
                prompt = string.Format(ToolsRes.The_standard_specification_for_increment_was_not_found_Would_you_like_to_increase_the_increment_by_5_and_continue_searching, clearence);
                //找到规格则停止查找
                if (FindSpec != null) break;
                //未开启提示且增量小于15时自动加5查找，否则询问是否加5继续查找
                if (!electrodeBase.IsPromptNoStangardMaterialSpec && clearence < 15 || PubTools.MessageShow(ToolsRes.Prompt, prompt, UiMessageDialogType.UiMessageQuestion, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    clearence += 5;
                    continue;
                }
                break;
            }
            if (FindSpec == null)
            {
                PubTools.MessageShow(ToolsRes.Prompt,
                    ToolsRes.No_suitable_standard_specifications_found,
                    UiMessageDialogType.UiMessageWarning, MessageBoxButton.OK);
            }
            // The cache is written even when no spec was found, so the same request later returns
            // null without showing the warnings again.
            FirstFindLength = length;
            FirstFindWidth = width;
            FirstFindMaterial = mateiral;
            FirstFindStandardMaterialSpec = FindSpec;
            return FindSpec;
        } 

        #endregion
        /// <summary>
        /// 获取支持这个材料的余量加料等级信息
        /// </summary>
        /// <param name="material"></param>
        /// <returns></returns>
        private List<StandardMaterialSpec> GetSpecsByMaterial(string material)
        {
            List<StandardMaterialSpec> specs = new List<StandardMaterialSpec>();
            foreach (StandardMaterialSpec spec in StandardMaterialSpecs)
            {
                // A spec matches when its pattern is empty, the material is empty, the two are
                // equal, or the pattern matches anywhere in the material, since Regex.IsMatch is
                // unanchored.
                if (string.IsNullOrEmpty(spec.MaterialReg) || string.IsNullOrEmpty(material) || spec.MaterialReg == material || Regex.IsMatch(material, spec.MaterialReg))
                {
                    specs.Add(spec);
                }
                else
                {
                    continue;
                }
            }
            return specs;
        }
        /// <summary>
        /// 根据目前数据得到可用的合适加料等级
        /// </summary>
        /// <param name="specs"></param>
        /// <param name="Length"></param>
        /// <param name="Width"></param>
        /// <param name="clearence"></param>
        /// <returns></returns>
        private StandardMaterialSpec GetStandardMaterialSpec(List<StandardMaterialSpec> specs, double Length, double Width, int clearence, bool IsExchange)
        {
            foreach (StandardMaterialSpec spec in specs)
            {
                // A spec fits when both its sides are at least the electrode's and each exceeds it
                // by at most the clearance after rounding to two decimals. For a 42×30 electrode
                // at clearance 5, 45×35 fits (excess 3 and 5), but 50×35 does not (excess 8).
                if (spec.Length >= Length && spec.Width >= Width && Math.Round(spec.Length - Length, 2) <= clearence && Math.Round(spec.Width - Width, 2) <= clearence)
                {
                    // A clone is returned, so swapping the sides does not change the stored spec.
                    StandardMaterialSpec reSpec = spec.GetClone();
                    if (IsExchange)
                    {
                        reSpec.Length = Math.Min(spec.Length, spec.Width);
                        reSpec.Width = Math.Max(spec.Length, spec.Width);
                    }
                    return reSpec;
                }
            }
            return null;
        }
        /// <summary>
        /// 上次查找的电极长度
        /// </summary>
        private double FirstFindLength { get; set; }
        /// <summary>
        /// 上次查找的电极宽度
        /// </summary>
        private double FirstFindWidth { get; set; }
        /// <summary>
        /// 上次查找的电极材料
        /// </summary>
        private string FirstFindMaterial { get; set; }
        /// <summary>
        /// 上次查找到的钢料加放值
        /// </summary>
        private StandardMaterialSpec FirstFindStandardMaterialSpec { get; set; }
    }
}
