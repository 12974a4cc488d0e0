/*
 * Holds the row data for one program group of a part: the PostNXObject entries built from its
 * subgroups, the NX group it came from and, for electrode parts, a bill type chosen from the last
 * letter of its name.
 */
using ValvaNia.Entity;
using ValvaNia.PostProcess.Entitys;
using NXOpen.CAM;
using System.Collections.Generic;

namespace ValvaNia.PostProcess
{
    /// <summary>
    /// PostPart下程式分组（R210, 则包含R210重，R210中，R210精三个）
    /// </summary>
    public class GroupPostNXObject : NxSheetTableRowData
    {
        /// <summary>
        /// 在CNC已被更改。
        /// </summary>
        public bool Updateed { get; set; }

        public PostBillTypeEnum PostBillType { get; set; }

        public List<PostNXObject> PostNXObjects { get; set; }

        public CAMObject NXNcGroup { get; set; }

        public GroupPostNXObject()
        {
            this.PostNXObjects = new List<PostNXObject>();
        }
    }
}
