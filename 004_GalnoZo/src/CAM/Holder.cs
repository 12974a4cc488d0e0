/*
 * Defines a serializable tool holder as an Offset plus an ordered list of HolderSection steps.
 * Each section has a lower and upper diameter, a length, a taper angle and a corner radius.
 * Multilingual attributes carry English, Chinese and Japanese labels for each property.
 */
using DormeTia;
using System;
using System.Collections.Generic;

namespace GalnoZo.CAM
{
    [Serializable]
    public class Holder
    {
        [Multilingual("HolderName", "夹持器名称", "ホルダ名")]
        [ShowOnColumn(false, 200)]
        public string HolderName { get; set; }

        [Multilingual("(OS)Offset", "(OS)偏置", "(OS)オフセット")]
        public double Offset { get; set; }
        public List<HolderSection> HolderSections { get; set; }
        public Holder()
        {
            // The list is created empty here so callers can Add sections at once. HolderName stays
            // null until it is set.
            HolderSections = new List<HolderSection>();
        }
    }

    [Serializable]
    public class HolderSection
    {
        [Multilingual("Step", "步进", "ステップ")]
        [ShowOnColumn(false, 0, 100)]
        public int StepID { get; set; }

        [Multilingual("(LD)LowerDiameter", "(LD)下直径", "(LD)下直径")]
        [ShowOnColumn(false, 1, 100)]
        public double LowerDiameter { get; set; }
        [Multilingual("(L)Length", "(L)长度", "(L)長さ")]
        [ShowOnColumn(false, 2, 100)]
        public double Length { get; set; }

        [Multilingual("(UD)UpperDiameter", "(UD)上直径", "(DU)上直径")]
        [ShowOnColumn(false, 3, 100)]
        public double UpperDiameter { get; set; }
        [Multilingual("(B)TaperAngle", "(B)锥角", "(B)円錐角")]
        [ShowOnColumn(false, 4, 100)]
        public double TaperAngle { get; set; }
        [Multilingual("(R1)CornerRadius", "(R1)拐角半径", "(R1)角部半径")]
        [ShowOnColumn(false, 5, 100)]
        public double CornerRadius { get; set; }

        [Multilingual("(HN)HolderName", "(HN)夹持器名称", "(HN)ホルダ名")]
        public string HolderName { get; set; }
        public object Clone()
        {
            // Copying is left entirely to PubClass.Clone. The result comes back typed as object
            // and must be cast by the caller.
            return GalnoZo.PubClass.Clone( this);
        }
    }
}
