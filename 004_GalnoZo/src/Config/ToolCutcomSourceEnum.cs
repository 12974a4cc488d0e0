/*
 * Selects which cutter compensation register number is used: the one stored on the tool, or the
 * one set in the NX operation.
 */
using DormeTia;

namespace GalnoZo.Config
{
    public enum ToolCutcomSourceEnum
    {
        [MultilingualAttribute("Tool cutcom register", "刀具中的刀补号", "Tool cutcom register", "工具の補正番号")]
        Tool,

        [MultilingualAttribute("NX operation cutcom register", "NX刀轨操作参数中的刀补号", "NX operation cutcom register", "NXオペレーションの補正番号")]
        ToolpathOutput,
    }
}
