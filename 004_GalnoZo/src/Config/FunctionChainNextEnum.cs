using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 后续功能链顺序的枚举
    /// </summary>
    public enum FunctionChainNextEnum
    {
        /// <summary>
        /// 无
        /// </summary>
        [MultilingualAttribute("None", "无", "None", "なし")]
        None = 0,
        /// <summary>
        /// 电极接触面分析
        /// </summary>
        [MultilingualAttribute("Mt_Electrode_Contact_Surface_Analyze", "电极接触面分析", "Mt_Electrode_Contact_Surface_Analyze", "電極接触面分析")]
        Mt_Electrode_Contact_Surface_Analyze = 1,
        /// <summary>
        /// 电极物料
        /// </summary>
        [MultilingualAttribute("Mt_Electrode_Material", "电极物料", "Mt_Electrode_Material", "電極物料")]
        Mt_Electrode_Material = 2,
        /// <summary>
        /// 电极图纸
        /// </summary>
        [MultilingualAttribute("Mt_Electrode_Drawing", "电极图纸", "Mt_Electrode_Drawing", "電極図面")]
        Mt_Electrode_Drawing = 3,
        /// <summary>
        /// 电极导出
        /// </summary>
        [MultilingualAttribute("Mt_Electrode_Export", "电极导出", "Mt_Electrode_Export", "電極エクスポート")]
        Mt_Electrode_Export = 4,
        /// <summary>
        /// 电极检测数据
        /// </summary>
        [MultilingualAttribute("Mt_Electrode_Check_Data", "电极检测数据", "Mt_Electrode_Check_Data", "電極検査データ")]
        Mt_Electrode_Check_Data = 5,
        /// <summary>
        /// 批量检测数据
        /// </summary>
        [MultilingualAttribute("Mt_Batch_Check_Point", "批量检测数据", "Mt_Batch_Check_Point", "一括検査ポイント")]
        Mt_Batch_Check_Point = 6,
        /// <summary>
        /// 批量后处理
        /// </summary>
        [MultilingualAttribute("Mt_Batch_Post_Process", "批量后处理", "Mt_Batch_Post_Process", "一括後処理")]
        Mt_Batch_Post_Process = 7
    }
}
