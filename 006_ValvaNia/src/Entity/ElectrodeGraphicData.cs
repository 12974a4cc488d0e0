/*
 * Plain container of NX object tags, points and flags describing one electrode's geometry. It has
 * no logic, so the code that fills it decides which members are set, and unset tags stay at their
 * default value.
 */
using System.Collections.Generic;
using NXOpen;

namespace ValvaNia.Entity
{
    /// <summary>
    /// 电极图形元素数据类
    /// </summary>
    public class ElectrodeGraphicData
    {
        /// <summary>
        /// 电极底座实体Tag
        /// </summary>
        public Tag Base_body_tag { get; set; }

        /// <summary>
        /// 电极底座背面Tag
        /// </summary>
        public Tag Base_Back_tag { get; set; }

        public Tag Base_Plane_tag { get; set; }

        /// <summary>
        /// 电极夹紧机构实体Tag
        /// </summary>
        public Tag Clamping_body_tag { get; set; }

        /// <summary>
        /// 电极夹紧机构背面Tag
        /// </summary>
        public Tag Clamping_BackFace_tag { get; set; }

        /// <summary>
        /// 电极拉伸部分实体Tag数组
        /// </summary>
        public List<Tag> ExtrudBodys { get; set; }

        /// <summary>
        /// 电极底座侧面Tag数组
        /// </summary>
        public List<Tag> BaseSideFaces { get; set; } = new List<Tag>();

        /// <summary>
        /// Both face lists start empty, while ExtrudBodys starts null until it is assigned.
        /// </summary>
        public List<Tag> BaseDatumFaces { get; set; } = new List<Tag>();

        public Tag BaseCenterPoint { get; set; }

        public Tag CutPlaneX { get; set; }

        public Tag CutPlaneY { get; set; }

        public Tag CutPlaneZ { get; set; }

        public Point3d BaseAbsPoint { get; set; }

        public Point3d BaseLeftBottomAbsPoint { get; set; }

        /// <summary>
        /// The double arrays stay null until assigned, and the Point3d members default to the
        /// origin.
        /// </summary>
        public double[] ClampWcsp { get; set; }

        public double[] ClampAbsp { get; set; }

        public Point3d ClampAbsp3d { get; set; }

        public double[] EleCenterPoint { get; set; }

        public Point3d EleCenterPoint3d { get; set; }

        /// <summary>
        /// Defaults to false when it is not set.
        /// </summary>
        public bool BoxYAxisIsBig { get; set; }
    }
}
