// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.UF
{
    /// <summary>CAM geometry items of operations and groups (part, blank, check, cut area ...), kept per object and type.</summary>
    public partial class UFCamgeom
    {
        public struct AppData { public bool has_stock; public double stock; public bool has_tolerances; public double[] tolerances; public bool has_feedrate; public CamFeedrateUnit feedrate_unit; public double feedrate_value; public bool has_offset; public double offset; }
        public enum CustomPointType { RegionStart, CutRegionStart, PreDrill }
        public struct CustomPoint { public double[] point; public double[] vector; public Tag point_tag; }
        internal readonly Dictionary<KeyValuePair<Tag, CamGeomType>, List<Tag>> items = new Dictionary<KeyValuePair<Tag, CamGeomType>, List<Tag>>();
        internal readonly Dictionary<KeyValuePair<Tag, CustomPointType>, List<CustomPoint>> points = new Dictionary<KeyValuePair<Tag, CustomPointType>, List<CustomPoint>>();
        public void AppendItems(Tag obj, CamGeomType type, int count, Tag[] entities, AppData[] appData) { var key = new KeyValuePair<Tag, CamGeomType>(obj, type); List<Tag> list; if (!items.TryGetValue(key, out list)) items[key] = list = new List<Tag>(); for (int i = 0; i < count; i++) list.Add(entities[i]); }
        public void AskItems(Tag obj, CamGeomType type, out int count, out Tag[] entities) { List<Tag> list; entities = items.TryGetValue(new KeyValuePair<Tag, CamGeomType>(obj, type), out list) ? list.ToArray() : new Tag[0]; count = entities.Length; }
        public void DeleteGeometry(Tag obj, CamGeomType type) { items.Remove(new KeyValuePair<Tag, CamGeomType>(obj, type)); }
        public void AppendCustomPoints(Tag obj, CustomPointType type, int count, CustomPoint[] pts) { var key = new KeyValuePair<Tag, CustomPointType>(obj, type); List<CustomPoint> list; if (!points.TryGetValue(key, out list)) points[key] = list = new List<CustomPoint>(); for (int i = 0; i < count; i++) list.Add(pts[i]); }
    }
}
