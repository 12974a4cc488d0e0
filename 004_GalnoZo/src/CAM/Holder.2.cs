/*
 * Describes a tool holder as a named object with an offset and a list of sections. Each section
 * gives one step's lower and upper diameter, length, taper angle and corner radius. Both classes
 * are Serializable, and their attributes attach English, Chinese and Japanese labels and column
 * settings to the properties.
 */
using DormeTia;
using System;
using System.Collections.Generic;

namespace GalnoZo.CAM
{
    /// <summary>
    /// 夹持器
    /// </summary>
    [Serializable]
    public class Holder
    {
        /// <summary>
        /// 夹持器名称
        /// </summary>
        [MultilingualAttribute("HolderName", "夹持器名称", "ホルダ名")]
        [ShowOnColumn(false, 200)]
        public string HolderName { get; set; }

        /// <summary>
        /// (OS)Offset
        /// </summary>
        [MultilingualAttribute("(OS)Offset", "(OS)偏置", "(OS)オフセット")]
        public double Offset { get; set; }

        /// <summary>
        /// 夹持器头部分
        /// </summary>
        public List<HolderSection> HolderSections { get; set; }

        /// <summary>
        /// Only HolderSections is initialized, so callers can append at once. HolderName stays null
        /// and Offset stays 0 until they are assigned.
        /// </summary>
        public Holder()
        {
            HolderSections = new List<HolderSection>();
        }
    }

    /// <summary>
    /// 夹持器头部分
    /// </summary>
    [Serializable]
    public class HolderSection
    {
        /// <summary>
        /// The second ShowOnColumn argument runs from 0 to 5 across StepID through CornerRadius;
        /// HolderName, the last property, carries no ShowOnColumn.
        /// </summary>
        [MultilingualAttribute("Step", "步进", "ステップ")]
        [ShowOnColumn(false, 0, 100)]
        public int StepID { get; set; }

        /// <summary>
        /// (LD)LowerDiameter
        /// </summary>
        [MultilingualAttribute("(LD)LowerDiameter", "(LD)下直径", "(LD)下直径")]
        [ShowOnColumn(false, 1, 100)]
        public double LowerDiameter { get; set; }

        /// <summary>
        /// (L)Length
        /// </summary>
        [MultilingualAttribute("(L)Length", "(L)长度", "(L)長さ")]
        [ShowOnColumn(false, 2, 100)]
        public double Length { get; set; }

        /// <summary>
        /// (UD)UpperDiameter
        /// </summary>
        [MultilingualAttribute("(UD)UpperDiameter", "(UD)上直径", "(DU)上直径")]
        [ShowOnColumn(false, 3, 100)]
        public double UpperDiameter { get; set; }

        /// <summary>
        /// (B)TaperAngle
        /// </summary>
        [MultilingualAttribute("(B)TaperAngle", "(B)锥角", "(B)円錐角")]
        [ShowOnColumn(false, 4, 100)]
        public double TaperAngle { get; set; }

        /// <summary>
        /// (R1)CornerRadius
        /// </summary>
        [MultilingualAttribute("(R1)CornerRadius", "(R1)拐角半径", "(R1)角部半径")]
        [ShowOnColumn(false, 5, 100)]
        public double CornerRadius { get; set; }

        /// <summary>
        /// (HN)HolderName
        /// </summary>
        [MultilingualAttribute("(HN)HolderName", "(HN)夹持器名称", "(HN)ホルダ名")]
        public string HolderName { get; set; }

        #region IClone
        /// <summary>
        /// 对象复制
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The copy comes from PubClass.Clone and is returned as object, so callers must cast
            // it back to HolderSection.
            return PubClass.Clone(this);
        }
        #endregion

    }
}
