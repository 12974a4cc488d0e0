/*
 * Wraps a list of ProgramDataItem entries, created empty in the constructor so Add works at once.
 */
using System.Collections.Generic;

namespace GalnoZo.CAM
{
    public class ProgramData
    {
        public List<ProgramDataItem> Items { get; set; }
        public ProgramData()
        {
            Items = new List<ProgramDataItem>();
        }
    }
}
