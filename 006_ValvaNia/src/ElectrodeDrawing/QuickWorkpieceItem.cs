/*
 * Holds one workpiece entry, made of its name, body naming data, drawing data and the sheets it
 * was gathered from, and derives the layers in use from them. WorkpieceLayers and ElectrodeLayers
 * are recomputed on every read, keep only layers 1 to 256 and drop duplicates; ElectrodeLayers
 * looks only at Body objects among each sheet's electrode objects. DisplayText fills a resource
 * format string with the name, the workpiece layers in ascending order joined by commas (3, 1, 3
 * becomes "1,3") and the number of source sheets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ValvaNia.ElectrodeInputOut;
using ValvaNia.Entity;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;

namespace ValvaNia.ElectrodeDrawing
{
    internal sealed class QuickWorkpieceItem
    {
        public string Name { get; set; }

        public ValvaNia.ElectrodeInputOut.PartBodyNamingData PartData { get; } =
            new ValvaNia.ElectrodeInputOut.PartBodyNamingData();

        public ElectrodeDrawingData DrawingData { get; set; }

        public List<SheetData> SourceSheets { get; } = new List<SheetData>();

        public IEnumerable<int> WorkpieceLayers =>
            PartData.Bodys
                .Select(body => body.Layer)
                .Where(IsValidLayer)
                .Distinct();

        public IEnumerable<int> ElectrodeLayers =>
            SourceSheets
                .SelectMany(sheet => sheet.ElectrodeNxObjects)
                .OfType<Body>()
                .Select(body => body.Layer)
                .Where(IsValidLayer)
                .Distinct();

        public string DisplayText
        {
            get
            {
                string workpieceText = string.Join(",", WorkpieceLayers.OrderBy(layer => layer));
                return string.Format(ElectrodeDrawingRes.Quick_workpiece_item_format,
                    Name,
                    workpieceText,
                    SourceSheets.Count);
            }
        }

        private static bool IsValidLayer(int layer)
        {
            return layer >= 1 && layer <= 256;
        }
    }
}
