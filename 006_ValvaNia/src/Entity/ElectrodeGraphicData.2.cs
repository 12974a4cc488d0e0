/*
 * Carries NX tags, points and flags for one electrode's base body, clamping body, cut planes and
 * center as plain settable properties. Only BaseSideFaces and BaseDatumFaces start as empty lists.
 * ExtrudBodys and the arrays start null, and the Tag and Point3d properties keep default values
 * until assigned.
 */
using System.Collections.Generic;
using NXOpen;


namespace ValvaNia.Entity
{
    public class ElectrodeGraphicData
    {
        /// <summary>
        /// 基本形状的tag
        /// </summary>
        public Tag Base_body_tag { get; set; }
        public Tag Base_Back_tag { get; set; }
        public Tag Base_Plane_tag { get; set; }

        public Tag Clamping_body_tag { get; set; }
        public Tag Clamping_BackFace_tag { get; set; }
        public List<Tag> ExtrudBodys { get; set; }//外挤壁面

        public Tag BaseCenterPoint { get; set; }
        public Tag CutPlaneX { get; set; }
        public Tag CutPlaneY { get; set; }
        public Tag CutPlaneZ { get; set; }

        public List<Tag> BaseSideFaces { get; set; } = new List<Tag>();   //基准体的侧壁面
        public List<Tag> BaseDatumFaces { get; set; } = new List<Tag>();   //基准体的基准面

        public NXOpen.Point3d BaseAbsPoint { get; set; }   //基准体下角
        public Point3d BaseLeftBottomAbsPoint { get; set; }

        /// <summary>
        /// Array and Point3d pairs such as ClampAbsp and ClampAbsp3d are separate properties, so
        /// setting one leaves the other unchanged.
        /// </summary>
        public double[] ClampWcsp { get; set; }
        public double[] ClampAbsp { get; set; }
        public Point3d ClampAbsp3d { get; set; }

        public double[] EleCenterPoint { get; set; }
        public Point3d EleCenterPoint3d { get; set; }
        /// <summary>
        /// Y方向尺寸是否比X方向的大
        /// </summary>
        public bool BoxYAxisIsBig { get; set; }
    }
}
