/*
 * Groups tools under a name and string Guid; the constructor makes Tools an empty list, so adding
 * tools needs no null check.
 */
using DormeTia;
using System;
using System.Collections.Generic;

namespace GalnoZo.CAM
{
    [Serializable]
    public class ToolLibrary
    {
        public string Guid { get; set; }

        [Multilingual("Name", "刀具库名称", "Name", "刀具库名称")]
        [ShowOnColumn(false, 0)]
        public string Name { get; set; }

        public List<Tool> Tools { get; set; }

        public ToolLibrary()
        {
            Tools = new List<Tool>();
        }
    }
}
