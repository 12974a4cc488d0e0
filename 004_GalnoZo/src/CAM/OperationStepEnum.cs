using DormeTia;
using System.Runtime.Serialization;

namespace GalnoZo.CAM
{
    /// <summary>
    /// 操作步骤
    /// </summary>
    public enum OperationStepEnum
    {
        /// <summary>
        /// 开粗
        /// </summary>
        [MultilingualAttribute("Roughing", "开粗", "荒加工")]
        [EnumMember]
        Roughing = 0,
        /// <summary>
        /// 二粗
        /// </summary>
        [MultilingualAttribute("RestRoughing", "二粗", "二次荒加工")]
        [EnumMember]
        RestRoughing = 1,
        /// <summary>
        /// 基准
        /// </summary>
        [MultilingualAttribute("Datum", "基准", "基準")]
        [EnumMember]
        Datum = 2,
        /// <summary>
        /// 中光
        /// </summary>
        [MultilingualAttribute("SemiFinishing", "中光", "半仕上げ")]
        [EnumMember]
        SemiFinishing = 3,
        /// <summary>
        /// 光刀
        /// </summary>
        [MultilingualAttribute("Finishing", "光刀", "仕上げ")]
        [EnumMember]
        Finishing = 4,
        /// <summary>
        /// 刻字
        /// </summary>
        [MultilingualAttribute("TextEngraving", "刻字", "テキスト彫刻")]
        [EnumMember]
        TextEngraving = 5,
        /// <summary>
        /// 未分类
        /// </summary>
        [MultilingualAttribute("Unclassified ", "未分类", "未分類")]
        [EnumMember]
        Unclassified = 6,
        /// <summary>
        /// 参考 (reference-tool step: its operations keep their tool and stock)
        /// </summary>
        [MultilingualAttribute("Reference", "参考", "参照")]
        [EnumMember]
        Reference = 7,
        // 8 on: steps the V2 electrode programming code names (appended, stored numbers keep
        // their meaning).
        [MultilingualAttribute("Boss", "凸台", "ボス")]
        [EnumMember]
        Boss = 8,
        [MultilingualAttribute("FineFinishing", "精光", "精密仕上げ")]
        [EnumMember]
        FineFinish = 9,
        [MultilingualAttribute("Corner Clearing P999", "清根 P999", "隅取り P999")]
        [EnumMember]
        P999 = 10,
    }
}
