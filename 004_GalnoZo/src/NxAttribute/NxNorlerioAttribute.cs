namespace GalnoZo
{
    /// <summary>
    /// Electrode attributes of the Norlerio layout (marked by IQ_ELE_AREA or ELE_BLANK_SIZE_F, or by ELE_BLANK_SIZE with 电极名称 and CNC电极尺寸), one user attribute per property, named after it.
    /// </summary>
    public class NxNorlerioAttribute
    {
        /// <summary>
        /// The property name is the attribute title, so renaming a property, Chinese characters
        /// included, points it at a different attribute.
        /// </summary>
        public string 电极名称 { get; set; }

        public string CNC电极尺寸 { get; set; }

        /// <summary>
        /// ELE_BLANK_SIZE marks this layout only together with 电极名称 and CNC电极尺寸.
        /// </summary>
        public string ELE_BLANK_SIZE { get; set; }

        public string ELE_BLANK_SIZE_F { get; set; }

        public string ELE_BLANK_SIZE_M { get; set; }

        public string ELE_BLANK_SIZE_R { get; set; }

        public string 备料尺寸 { get; set; }

        public string ELE_R_COUNT { get; set; }

        public string ELE_S_COUNT { get; set; }

        public string ELE_F_COUNT { get; set; }

        public string ELE_R_SG { get; set; }

        public string ELE_S_SG { get; set; }

        public string ELE_F_SG { get; set; }

        public string 电极材料粗 { get; set; }

        public string 电极材料中 { get; set; }

        public string 电极材料精 { get; set; }

        public string ELE_MATERIAL { get; set; }

        public string 电极材料 { get; set; }

        public string 设计人 { get; set; }

        public string 备注 { get; set; }

        public string STOCK_REMARK { get; set; }

        public string 夹具名称 { get; set; }

        public string 纹面 { get; set; }

        public string 摇动方式 { get; set; }

        public string ELE_USE { get; set; }

        public string 电极类型 { get; set; }

        public string 形状 { get; set; }

        /// <summary>
        /// This property and the two fixture offsets are doubles, and every other property is a
        /// string.
        /// </summary>
        public double 电打面积 { get; set; }

        public string 扣体 { get; set; }

        public double FIXTURE_OFFSET_L { get; set; }

        public double FIXTURE_OFFSET_W { get; set; }
    }
}
