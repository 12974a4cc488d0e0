/*
 * Holds a stock size parsed from "length*width" text, together with its material name and
 * inventory flag, and orders sizes by length and then by width. The parser stores the larger
 * dimension as Length, so specs compare the same whichever side was written first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// 标准料规格
    /// </summary>
    public class StandardMaterialSpec
    {
        /// <summary>
        /// 材料长
        /// </summary>
        public double Length { get; set; } = 0;
        /// <summary>
        /// 材料宽
        /// </summary>
        public double Width { get; set; } = 0;
        /// <summary>
        /// 可选项 为true可选，是查库存的结果
        /// </summary>
        public bool IsInventory { get; set; } = false;
        /// <summary>
        /// 材料名 给加工复材使用
        /// </summary>
        public string MaterialReg { get; set; } = "";

        /// <summary>
        /// 单位
        /// </summary>
        private string Unit { get; set; } = "mm";

        public StandardMaterialSpec() { }

        public StandardMaterialSpec(string spec, string materialReg, bool isInventory)
        {
            // Unit keeps the raw spec text; GetClone copies the other four properties but not
            // Unit.
            Unit = spec;
            MaterialReg = materialReg;
            IsInventory = isInventory;
            // "50*120" gives Length 120 and Width 50. With fewer than two parts both stay 0, and a
            // part that fails to parse counts as 0, so "abc*40" gives Length 40 and Width 0.
            var dims = Unit.Split(new string[] { "*" }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (dims.Count < 2) return;

            double.TryParse(dims[0].Trim(), out var l1);
            double.TryParse(dims[1].Trim(), out var w1);
            Length = Math.Max(l1, w1);
            Width = Math.Min(l1, w1);
        }
        public StandardMaterialSpec GetClone()
        {
            StandardMaterialSpec s = new StandardMaterialSpec();
            s.Length = this.Length;
            s.Width=this.Width;
            s.MaterialReg = this.MaterialReg;
            s.IsInventory = this.IsInventory;
            return s;
        }
    }


    public class MaterialStandardSpecComparer : IComparer<StandardMaterialSpec>
    {
        public int Compare(StandardMaterialSpec x, StandardMaterialSpec y)
        {
            // The reference-equality test returns 0 first, so two nulls compare equal, and a null
            // sorts before any spec.
            if (x == y)
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }

            // Sorted ascending by Length with ties broken by Width: 100×50 comes before 100×60,
            // which comes before 120×40.
            int result = x.Length.CompareTo(y.Length);
            if (result == 0)
            {
                result = x.Width.CompareTo(y.Width);
            }
            return result;
        }
    }
}
