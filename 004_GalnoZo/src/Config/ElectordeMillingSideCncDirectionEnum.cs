using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 电极CNC侧铣方向
    /// </summary>
    [MultilingualAttribute("Electrode CNC side milling direction (1=+X, 2=+Y, 3=-X, 4=-Y) (Server system configuration)", "电极CNC侧铣方向(1=+X,2=+Y,3=-X,4=-Y)(服务端系统配置)", "Electrode CNC side milling direction (1=+X, 2=+Y, 3=-X, 4=-Y) (Server system configuration)", "電極CNC側面切削方向(1=+X、2=+Y、3=-X、4=-Y)(サーバー側システム設定)")]
    public enum ElectordeMillingSideCncDirectionEnum
    {
        /// <summary>
        /// +X
        /// </summary>
        [MultilingualAttribute("+X", "+X", "+X", "+X")]
        PlusX = 1,
        /// <summary>
        /// +Y
        /// </summary>
        [MultilingualAttribute("+Y", "+Y", "+Y", "+Y")]
        PlusY = 2,
        /// <summary>
        /// -X
        /// </summary>
        [MultilingualAttribute("-X", "-X", "-X", "-X")]
        MinusX = 3,
        /// <summary>
        /// -Y
        /// </summary>
        [MultilingualAttribute("-Y", "-Y", "-Y", "-Y")]
        MinusY = 4
    }
}
