/*
 * Holds the row data for one subgroup inside a program group: the operations collected from it,
 * the bill it was created under and its local NC file names.
 */
using DormeTia;
using ValvaNia.PostProcess.Entitys;
using NXOpen.CAM;
using System.Collections.Generic;


namespace ValvaNia.PostProcess
{
    /// <summary>
    /// PostPart下某个程式组（如R210，包含多个程式）下，程式的扩展数据
    /// </summary>
    public class PostNXObject : Entitys.NxSheetTableRowData
    {
        public bool Updateed { get; set; }

        public bool HoleWorking { get; set; } = false;

        public List<CAMObject> NXObjects { get; set; }

        public CAMObject NXNcGroup { get; set; }

        public PostBill Owner { get; set; }

        public List<string> LocalNcFiles { get; set; } = null;

        public PostNXObject(PostBill owner)
        {
            this.Owner = owner;
            this.NXObjects = new List<CAMObject>();
            // The null initializer on LocalNcFiles is replaced here, so every constructed instance
            // starts with an empty list.
            this.LocalNcFiles = new List<string>();
        }
    }
}
