/*
 * Holds one standard base material size parsed from text of the form "A*B", plus a material label
 * and an inventory flag. GetClone gives a separate instance, so later changes to the copy do not
 * touch the source.
 */
using System;
using System.Linq;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// 标准电极基准体规格
    /// </summary>
    public class StandardMaterialSpec
    {
        /// <summary>
        /// 规格长度
        /// </summary>
        public double Length { get; set; }
        /// <summary>
        /// 规格宽度
        /// </summary>
        public double Width { get; set; }
        /// <summary>
        /// 是否存在库存
        /// </summary>
        public bool IsInventory { get; set; }
        /// <summary>
        /// 材质翻译
        /// </summary>
        public string MaterialReg { get; set; }
        /// <summary>
        /// Excel配置数据
        /// </summary>
        private string specConfig {  get; set; }
        public StandardMaterialSpec() { }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="spec">规格</param>
        /// <param name="materialReg">材料</param>
        /// <param name="isInventory">是否有库存</param>
        public StandardMaterialSpec(string spec, string materialReg, bool isInventory)
        {
            specConfig = spec;
            MaterialReg = materialReg;
            IsInventory = isInventory;
            // Splitting on "*" drops empty parts, so "50**80" still yields two values. With fewer
            // than two parts, Length and Width stay 0, and parts after the second are ignored.
            // spec must not be null.
            var data = spec.Split(new string[] { "*" }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (data.Count < 2) return;
            // A part that cannot be parsed becomes 0. The larger value is Length, so "50*80" gives
            // Length 80 and Width 50.
            double.TryParse(data[0].Trim(), out double a);
            double.TryParse(data[1].Trim(), out double b);
            //默认长是大的
            Length = Math.Max(a, b);
            Width = Math.Min(a, b);
        }

        /// <summary>
        /// 获取克隆体
        /// </summary>
        /// <returns></returns>
        public StandardMaterialSpec GetClone()
        {
            var data = new StandardMaterialSpec();
            data.Length = this.Length;
            data.Width = this.Width;
            data.MaterialReg = this.MaterialReg;
            data.IsInventory=this.IsInventory;
            return data;
        }
    }
}
