/*
 * Datum face kinds numbered like DatumFaceEnum for values 0 to 10. Here the three check faces take
 * 21, 22 and 23 instead of 11 to 13, so values do not convert between the two enums by number.
 */
namespace GalnoZo
{
    public enum NxToolDatumFaceEnum
    {
        DatumPlan = 0,
        DatumFace = 1,
        DatumFaceCount = 2,
        DatumChamfer = 3,
        DatumFront = 4,
        DatumBack = 5,
        DatumLeft = 6,
        DatumRight = 7,
        ZDirPlan = 8,
        CylinderFace = 9,
        MinusZDirPlan = 10,
        /// <summary>
        /// 检测基准面.
        /// </summary>
        CheckDatumPlan = 21,
        /// <summary>
        /// 检测辅助基准
        /// </summary>
        CheckDatumFace = 22,
        /// <summary>
        /// 顶部不允许有间隙的平面.
        /// </summary>
        CheckNotGapFace=23,
     
    }
}
