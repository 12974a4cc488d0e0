using System;
using System.Collections.Generic;

namespace DorlaRen
{
    /// <summary>
    /// Groups lists of barcode ids and class ids with stock, person and type fields. Both lists
    /// start empty, while the strings start null.
    /// </summary>
    public class ElectrodeLocationE
    {
        public List<string> BarcodeId { get; set; } = new List<string>();

        public List<string> ClassId { get; set; } = new List<string>();

        public string Stock { get; set; }

        public string HrId { get; set; }

        public string Type { get; set; }

        public string HrName { get; set; }
    }
}
