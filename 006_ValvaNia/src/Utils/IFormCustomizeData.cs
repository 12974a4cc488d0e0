/*
 * Describes a saved window layout: form size and location, plus list and grid column settings
 * keyed by string.
 */
using System.Collections.Generic;
using System.Drawing;

namespace ValvaNia.Utils
{
    public interface IFormCustomizeData
    {
        Size FormSize { get; set; }
        Point FormLocation { get; set; }
        Dictionary<string, ListViewCustomizeData> ListViewSettings { get; set; }
        Dictionary<string, DataGridViewCustomizeData> DataGridViewSettings { get; set; }
    }
}
