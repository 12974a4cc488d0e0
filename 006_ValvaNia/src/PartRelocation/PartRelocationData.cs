/*
 * Holds the choices and geometry for relocating a part: how the reference is picked, where the WCS
 * sits, boxes, an axis, matrices, a point, body tags and face arrays. Apart from creating BodyTags
 * in the constructor, it has no logic.
 */
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Features;
using System.Collections.Generic;
using GalnoZo;


namespace ValvaNia.PartRelocation
{
    public class PartRelocationData
    {
        public PartRelocationData()
        {
            // BodyTags starts as an empty list so callers can add to it straight away; the face
            // arrays stay null until they are assigned.
            BodyTags = new List<Tag>();
        }

        /// <summary>
        /// 选取方式
        /// </summary>
        public enum SelectTypeEnum
        {
            /// <summary>
            /// 点坐标
            /// </summary>
            Position = 0,

            /// <summary>
            /// 圆柱面
            /// </summary>
            Cylinderface = 1,

            /// <summary>
            /// Each choice has an explicit number, so a SelectType read or compared as an integer
            /// keeps its meaning.
            /// </summary>
            Manual = 2,


        }
        /// <summary>
        /// This property has no initializer, so it holds the enum's zero value until it is set.
        /// </summary>
        public WCSPositionEnum WcsPositionState { get; set; }
        /// <summary>
        /// Unless set, the corner TopLeft is used.
        /// </summary>
        public WCSPointPositionEnum WCSPointPosition { get; set; } = WCSPointPositionEnum.TopLeft;


        /// <summary>
        /// 选取方式
        /// </summary>
        public SelectTypeEnum SelectType { get; set; }
        public DetailedBox box { get; set; }

        public DetailedBox Allbox { get; set; }

        public WCS.Axis WcsAxis { get; set; }

        public Matrix3x3 m3x3 { get; set; }

        public List<Tag> BodyTags { get; set; }

        public Matrix3x3 m3 { get; set; }

        public Point3d p3 { get; set; }

        public TaggedObject[] Dface { get; set; }

        public TaggedObject[] Cylinderface { get; set; }
    }
}
