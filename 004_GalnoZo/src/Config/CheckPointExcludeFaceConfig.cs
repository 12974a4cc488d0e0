/*
 * Holds the thresholds and colors that decide which faces are left out when check points are
 * generated: size and angle limits, edge and datum distances, a probe clearance, a face-count cap
 * per body, and one or two colors that mark excluded faces. Every value is a plain auto-property
 * with a default. The DormeTia attributes carry category names, labels in four languages and
 * numeric bounds as metadata, but nothing in the class enforces those bounds.
 * IsExclusionSurfaceColor is the only logic, and it compares a face color with the configured
 * exclusion colors.
 */
using DormeTia;
using System;


namespace GalnoZo.Config
{
    /// <summary>
    /// Marked serializable and used as the base of ElectrodeCheckPointTemplate, so every value here
    /// is also stored as part of each electrode check point template.
    /// </summary>
    [Serializable]
    public class CheckPointExcludeFaceConfig
    {

        /// <summary>
        /// 圆的面的最小半径
        /// </summary>
        [DormeTia.ConfigType("Exclusion surface", "排除面", "Exclusion surface", "除外面")]
        [DormeTia.MultilingualAttribute("Minimum radius of a circle", "圆面的最小半径", "Minimum radius of a circle", "円形面の最小半径")]
        [DormeTia.IntegerDoubleRange(0, 100, 3, false, 1.0)]
        public double MinRadiusCircularFace { get; set; } = 0.5;


        /// <summary>
        /// 垂直面最小角度
        /// </summary>
        [DormeTia.ConfigType("Exclusion surface", "排除面", "Exclusion surface", "除外面")]
        [DormeTia.MultilingualAttribute("Minimum angle of vertical face", "垂直面最小角度", "Minimum angle of vertical face", "垂直面の最小角度")]
        [DormeTia.IntegerDoubleRange(0, 100, 3, false, 1.0)]
        public double MinAngleOfVerticalFace { get; set; } = -2;


        /// <summary>
        /// 面的最小面积mm²
        /// </summary>
        [DormeTia.ConfigType("Exclusion surface", "排除面", "Exclusion surface", "除外面")]
        [DormeTia.MultilingualAttribute("Minimum area of face mm²", "面的最小面积mm²", "Minimum area of face mm²", "ポリゴンの最小面積 mm²")]
        [DormeTia.IntegerDoubleRange(0, 100, 3, false, 1.0)]
        public double MinAreaOfFace { get; set; } = 3;

        /// <summary>
        /// MinDistanceFromPointToEdge has no summary. It defaults to 0.5 and carries the same 0 to
        /// 100 range metadata as the radius and area limits above. Like them, it accepts any double
        /// when assigned in code.
        /// </summary>
        [DormeTia.ConfigType("Exclusion surface", "排除面", "Exclusion surface", "除外面")]
        [DormeTia.MultilingualAttribute("Minimum distance from point to edge", "点到边的最小距离", "Minimum distance from point to edge", "点から辺までの最小距離")]
        [DormeTia.IntegerDoubleRange(0, 100, 3, false, 1.0)]
        public double MinDistanceFromPointToEdge { get; set; } = 0.5;

        /// <summary>
        /// 形体面到基准面最小距离
        /// </summary>
        [DormeTia.ConfigType("Exclusion surface", "排除面", "Exclusion surface", "除外面")]
        [DormeTia.MultilingualAttribute("Minimum distance from shape point to datum plane", "形体面到基准面最小距离", "Minimum distance from shape point to datum plane", "形体面から基準面までの最小距離")]
        [DormeTia.IntegerDoubleRange(0, 100, 3, false, 1.0)]
        public double MinDistanceFromShapePointToDatumPlane { get; set; } = 0;

        /// <summary>
        /// 探针安全距离
        /// </summary>
        [DormeTia.ConfigType("Exclusion surface", "排除面", "Exclusion surface", "除外面")]
        [DormeTia.MultilingualAttribute("Probe safety distance", "测针打点安全距离", "Probe safety distance", "プローブ安全距離")]
        [DormeTia.IntegerDoubleRange(0, 10, 3, false, 1.0)]
        public double ProbeSafetyDistance { get; set; } = 0.2;

        /// <summary>
        /// 排除面的颜色
        /// </summary>
        [DormeTia.ConfigType("Exclusion surface", "排除面", "Exclusion surface", "除外面")]
        [DormeTia.MultilingualAttribute("Color of exclusion surface", "排除面的颜色", "Color of exclusion surface", "排除面の色")]
        [DormeTia.IntegerDoubleRange(0, 216, 0, true, 1)]
        [DormeTia.MtNXColorID]
        public int ColorOfExclusionSurface { get; set; } = 145;

        /// <summary>
        /// 排除面的颜色2
        /// <para>非0为启用，量测点生成时，采用2个排除面颜色进行检查排除</para>
        /// </summary>
        [DormeTia.ConfigType("Exclusion surface", "排除面", "Exclusion surface", "除外面")]
        [DormeTia.MultilingualAttribute("Color of exclusion surface 2 (0 to disable)", "排除面的颜色2（0表示不启用）", "Color of exclusion surface 2 (0 to disable)", "排除面の色2（0で無効）")]
        [DormeTia.IntegerDoubleRange(0, 216, 0, true, 1)]
        [DormeTia.MtNXColorID]
        public int ColorOfExclusionSurface2 { get; set; } = 0;



        /// <summary>
        /// 实体的最大面数，大于该值则忽略该实体
        /// </summary>
        [DormeTia.ConfigType("Exclusion surface", "排除面", "Exclusion surface", "除外面")]
        [DormeTia.MultilingualAttribute("Maximum number of faces for entities", "实体的面最大数量", "Maximum number of faces for entities", "エンティティの面の最大数")]
        [DormeTia.IntegerDoubleRange(0, 99999, 0, true, 1)]
        public int MaxNumberOfFacesForEntities { get; set; } = 5000;


        /// <summary>
        /// 指定颜色是否为排除面的颜色
        /// </summary>
        public bool IsExclusionSurfaceColor(int color)
        {
            // The second color counts only when it is above zero, so 0 or any negative value
            // switches it off. With the defaults 145 and 0, color 145 returns true and color 0
            // returns false. If ColorOfExclusionSurface itself were set to 0, color 0 would still
            // match through the first comparison.
            return color == ColorOfExclusionSurface || (ColorOfExclusionSurface2 > 0 && color == ColorOfExclusionSurface2);
        }
    }
}
