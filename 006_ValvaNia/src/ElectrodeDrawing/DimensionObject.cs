/*
 * Describes one drawing dimension to be created: its kind, position, text, placement point,
 * tolerance and ordinate dogleg option, plus up to two DimensionPoint ends whose WCS coordinates
 * it reports. The constructor sets defaults, so a new object is a non-coordinate dimension with no
 * tolerance and dogleg creation enabled.
 */
using NXOpen;
using NXOpen.Annotations;
using NXOpen.UF;

namespace ValvaNia.ElectrodeDrawing
{
    public class DimensionObject
    {
        /// <summary>
        /// 尺寸是不是原点
        /// </summary>
        public bool IsOrigin { get; set; }
        /// <summary>
        /// 是否坐标
        /// </summary>
        public bool IsCoordinate { get; set; }

        public string DimText { get; set; }
        /// <summary>
        /// 尺寸在前
        /// </summary>
        public bool IsBeforeText { get; set; }
        /// <summary>
        /// 线性尺寸和坐标尺寸的对象1
        /// </summary>
        public DimensionPoint Object1 { get; set; }
        /// <summary>
        /// 线性尺寸和坐标尺寸的对象2
        /// </summary>
        public DimensionPoint Object2 { get; set; }
        public DimensionTypeEnum DimensionType { get; set; }
        public DimensionPositionEnum DimensionPosition { get; set; }
        /// <summary>
        /// 尺寸标注地点
        /// </summary>
        public Point3d DimensionLocation { get; set; }
        /// <summary>
        /// 公差类型
        /// </summary>
        public ToleranceType ToleranceType { get; set; }
        /// <summary>
        /// 纵座标曲折线创建选项
        /// </summary>
        public OrdinateDoglegCreationOption DoglegCreationOption { get; set; }

        /// <summary>
        /// Reports only Object1's WCS coordinates, for example "X:1,Y:2,Z:3"; Object2 is ignored,
        /// and without Object1 it falls back to the type name.
        /// </summary>
        public override string ToString()
        {
            if (Object1 != null)
            {
                return string.Format("X:{0},Y:{1},Z:{2}", Object1.X, Object1.Y, Object1.Z);
            }
            else
            {
                return base.ToString();
            }
        }
        /// <summary>
        /// Members not set here keep the C# defaults: null references, false flags and zero or
        /// first enum values.
        /// </summary>
        public DimensionObject()
        {
            IsCoordinate = false;
            ToleranceType = NXOpen.Annotations.ToleranceType.None;
            DoglegCreationOption = NXOpen.Annotations.OrdinateDoglegCreationOption.Yes;
        }
    }
}
