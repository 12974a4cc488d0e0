using System;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// Electrode attributes of the Aikun (Norlerio) layout as the conversion writes them, one user
    /// attribute per property, named after it. GalnoZo.NxNorlerioAttribute reads back the string
    /// subset of the same attributes.
    /// </summary>
    public class NxAikunAttribute
    {
        /// <summary>
        /// Each property name is an attribute title, so renaming a property writes a different
        /// attribute and, for shared names, GalnoZo no longer finds it.
        /// </summary>
        public int 铣穿 { get; set; }

        public int 线割 { get; set; }

        public int X长 { get; set; }

        public int 基准象限 { get; set; }

        public int 基准台倒角 { get; set; }

        public int 基准台圆角 { get; set; }

        public double 电极长 { get; set; }

        /// <summary>
        /// Both offsets are doubles here and in NxNorlerioAttribute, so their type must change on
        /// both sides together.
        /// </summary>
        public double FIXTURE_OFFSET_W { get; set; }

        public double FIXTURE_OFFSET_L { get; set; }

        public string 形状 { get; set; }

        public double 基准台尺寸Z { get; set; }

        public double 基准台尺寸Y { get; set; }

        public double 基准台尺寸X { get; set; }

        public double 火花位中 { get; set; }

        public double 基准台中心Y { get; set; }

        public double 基准台中心X { get; set; }

        /// <summary>
        /// Also a double in NxNorlerioAttribute, which reads it back under this name.
        /// </summary>
        public double 电打面积 { get; set; }

        public double 基准台面积 { get; set; }

        public double 备料宽 { get; set; }

        public double 备料长 { get; set; }

        public string 当前电极工作层 { get; set; }

        public string ELE_BLANK_SIZE_R { get; set; }

        public string ELE_BLANK_SIZE_M { get; set; }

        public string ELE_BLANK_SIZE_F { get; set; }

        /// <summary>
        /// Written together with 电极名称 and CNC电极尺寸, this is one of the marks by which GalnoZo
        /// recognises the layout.
        /// </summary>
        public string ELE_BLANK_SIZE { get; set; }

        public string STOCK_REMARK { get; set; }

        public string 备料尺寸 { get; set; }

        public string 加长杆 { get; set; }

        public string 夹具名称 { get; set; }

        public string 电打对象 { get; set; }

        public string 摇动方式 { get; set; }

        public string 纹面 { get; set; }

        public string 电极名称 { get; set; }

        public string 设计人 { get; set; }

        public string 产品类型 { get; set; }

        public double 最小基准面积 { get; set; }

        public string 扣体 { get; set; }

        public int CONNECTOR { get; set; }

        /// <summary>
        /// NxNorlerioAttribute reads the ELE_*_COUNT and ELE_*_SG strings but not the int and
        /// double properties beside them.
        /// </summary>
        public string ELE_F_COUNT { get; set; }

        public int 件数幼 { get; set; }

        public string ELE_F_SG { get; set; }

        public double 火花位幼 { get; set; }

        public string ELE_S_COUNT { get; set; }

        public int 件数中 { get; set; }

        public string ELE_S_SG { get; set; }

        public string ELE_R_COUNT { get; set; }

        public int 件数粗 { get; set; }

        public string ELE_R_SG { get; set; }

        public double 火花位粗 { get; set; }

        public int 分材料 { get; set; }

        public string 电极材料精 { get; set; }

        public string 电极材料中 { get; set; }

        public string 电极材料粗 { get; set; }

        public string QIANGONG { get; set; }

        public string ELE_MATERIAL { get; set; }

        public string 电极材料 { get; set; }

        public string ELE_USE { get; set; }

        public string 电极类型 { get; set; }

        public string ATTR_NAME_MARK { get; set; }

        public string 图号 { get; set; }

        public double WCSZ { get; set; }

        public double WCSY { get; set; }

        public double WCSX { get; set; }

        public string WCS { get; set; }

        public string 电极号 { get; set; }

        public string MOULD_PLUS_TYPE { get; set; }

        /// <summary>
        /// Its presence alone marks the layout for GalnoZo, and NxNorlerioAttribute has no property
        /// for it.
        /// </summary>
        public int IQ_ELE_AREA { get; set; }

        public string CNC电极尺寸 { get; set; }

        public string 备注 { get; set; }

        public string EleVersionID { get; set; }

        public int 基准平面扣火花位 { get; set; }

        public int 备注列表 { get; set; }

        public int 装配 { get; set; }

        public int 急件 { get; set; }

        public int 修模 { get; set; }

        public int 新模 { get; set; }

        public int 扫描 { get; set; }

        public int 刻字 { get; set; }

        public int 抛光 { get; set; }

        public int 避空 { get; set; }

        public int ZhiJU { get; set; }

        public int 检测Igs { get; set; }

        public int 翻面 { get; set; }

        public double 基准台中心Z { get; set; }

        public int WAIFA { get; set; }

        public int NIUJIAO { get; set; }

        public int 车床 { get; set; }
    }
}
