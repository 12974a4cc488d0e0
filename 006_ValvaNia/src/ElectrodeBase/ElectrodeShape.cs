/*
 * Groups the geometry found for an electrode shape as plain settable properties: the extruded body
 * tags, the detected top face with its box, the extrusion bounding box and an offset feature tag.
 */
using ValvaNia.Utils.Data;
using NXOpen;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeBase
{


    public class ElectrodeShape
    {
        /// <summary>
        /// 拉伸体
        /// </summary>
        public List<Tag> ExtrudBodys { get; set; } = new List<Tag>();

        /// <summary>
        ///  layer1 顶面检查出来的面
        /// </summary>
        public FaceData TopFaceData { get; set; }
        public DetailedBox TopFaceBox { get; set; }

        /// <summary>
        /// 拉伸体的包围盒数据
        /// </summary>
        public DetailedBox ShapeBox { get; set; }
        public Tag OffsetFeature { get; set; }
    }


}
