// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.UF
{
    /// <summary>Boundaries of operations, kept per object and geometry type; each boundary keeps its data and items.</summary>
    public partial class UFCambnd
    {
        public struct AppData { public int has_stock; public double stock; public int has_tolerances; public double[] tolerances; public int has_feedrate; public CamFeedrateUnit feedrate_unit; public double feedrate_value; public int has_blank_distance; public double blank_distance; public int has_tool_position; public int tool_position; }
        public struct BoundaryData { public CamBoundaryType boundary_type; public int plane_type; public double[] origin; public double[] matrix; public CamMaterialSide material_side; public int ignore_holes; public int ignore_islands; public int ignore_chamfers; public AppData[] app_data; }
        private sealed class Bnd : TaggedObject { public BoundaryData Data; public List<Tag> Items = new List<Tag>(); }
        private readonly Dictionary<KeyValuePair<Tag, CamGeomType>, List<Bnd>> boundaries = new Dictionary<KeyValuePair<Tag, CamGeomType>, List<Bnd>>();
        private List<Bnd> Of(Tag obj, CamGeomType type) { var key = new KeyValuePair<Tag, CamGeomType>(obj, type); List<Bnd> list; if (!boundaries.TryGetValue(key, out list)) boundaries[key] = list = new List<Bnd>(); return list; }
        public void AppendBndFromCurve(Tag obj, CamGeomType type, int count, Tag[] curves, ref BoundaryData data, AppData[] appData) { var b = new Bnd { Data = data }; for (int i = 0; i < count; i++) b.Items.Add(curves[i]); Of(obj, type).Add(b); }
        public void AppendBndFromFace(Tag obj, CamGeomType type, Tag face, ref BoundaryData data) { var b = new Bnd { Data = data }; b.Items.Add(face); Of(obj, type).Add(b); }
        public void AskBoundaries(Tag obj, CamGeomType type, out int count, out Tag[] bnds) { bnds = Of(obj, type).Select(b => b.Tag).ToArray(); count = bnds.Length; }
        public void DeleteBoundary(Tag obj, CamGeomType type, Tag bnd) { Of(obj, type).RemoveAll(b => b.Tag == bnd); }
        public void DeleteBoundaries(Tag obj, CamGeomType type) { Of(obj, type).Clear(); }
        private Bnd Find(Tag bnd) { return boundaries.Values.SelectMany(l => l).FirstOrDefault(b => b.Tag == bnd); }
        public void AskBoundaryData(Tag bnd, out BoundaryData data) { Bnd b = Find(bnd); data = b != null ? b.Data : default(BoundaryData); }
        public void AskBoundaryItems(Tag bnd, out int count, out Tag[] items) { Bnd b = Find(bnd); items = b != null ? b.Items.ToArray() : new Tag[0]; count = items.Length; }
        public void AskItemEntity(Tag item, out Tag entity) { entity = item; }
        /// <summary>The app data of a boundary (that of its first item; default when none was given).</summary>
        public void AskBoundaryAppData(Tag bnd, out AppData appData) { Bnd b = Find(bnd); appData = b != null && b.Data.app_data != null && b.Data.app_data.Length > 0 ? b.Data.app_data[0] : default(AppData); }
        public void AskBoundaries(Tag obj, CamGeomType type, out int count, out IntPtr[] bnds) { Tag[] tags; AskBoundaries(obj, type, out count, out tags); bnds = tags.Select(t => (IntPtr)(long)(uint)t).ToArray(); }
        public void DeleteBoundary(Tag obj, CamGeomType type, IntPtr bnd) { DeleteBoundary(obj, type, (Tag)(uint)(long)bnd); }
        public void AskBoundaryData(IntPtr bnd, out BoundaryData data) { AskBoundaryData((Tag)(uint)(long)bnd, out data); }
        public void AskBoundaryItems(IntPtr bnd, out int count, out IntPtr[] items) { Tag[] tags; AskBoundaryItems((Tag)(uint)(long)bnd, out count, out tags); items = tags.Select(t => (IntPtr)(long)(uint)t).ToArray(); }
        public void AskBoundaryAppData(IntPtr bnd, out AppData appData) { AskBoundaryAppData((Tag)(uint)(long)bnd, out appData); }
        public void AskItemEntity(IntPtr item, out Tag entity) { entity = (Tag)(uint)(long)item; }
    }
}
