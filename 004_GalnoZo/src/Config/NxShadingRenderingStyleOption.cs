using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// Four labels per member: English, Chinese, English, Japanese. Values run from FullyShaded = 0
    /// to Wireframe = 2 in declaration order.
    /// </summary>
    public enum NxShadingRenderingStyleOption
    {
        //日文 完全着色
        //中文 完全着色
        //英文 Fully shaded
        [MultilingualAttribute("Fully shaded", "完全着色", "Fully shaded", "完全着色")]
        FullyShaded,

        //日文 局所的な着色
        //中文 局部着色
        //英文 Partially shaded
        [MultilingualAttribute("Partially shaded", "局部着色", "Partially shaded", "局所的な着色")]
        PartiallyShaded,

        //日文 ワイヤーフレーム
        //中文 线框    
        //英文 Wireframe
        [MultilingualAttribute("Wireframe", "线框", "Wireframe", "ワイヤーフレーム")]
        Wireframe
    }
}
