using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// Selects first-angle or third-angle projection for drawing sheets; the labels call these
    /// perspectives.
    /// </summary>
    public enum SheetProjectionAngle
    {
        //日文 第一の視点
        //中文 第一视角                    
        //英文 First Perspective
        [MultilingualAttribute("First Perspective", "第一视角", "First Perspective", "第一の視点")]
        First,

        //日文 第三の視点
        //中文 第三视角
        //英文 Third Perspective
        [MultilingualAttribute("Third Perspective", "第三视角", "Third Perspective", "第三の視点")]
        Third
    }
}
