// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.UF
{
    /// <summary>The cut levels of operations, kept per operation: each a Z and the depth per cut above it.</summary>
    public partial class UFCutLevels
    {
        public struct CutLevelsStruct { public int num_levels; public CutLevelSingle[] cut_levels; public int num_top_off_levels; public CutLevelSingle[] top_off_levels; }
        internal readonly Dictionary<Tag, List<CutLevelSingle>> levels = new Dictionary<Tag, List<CutLevelSingle>>();
        private List<CutLevelSingle> Of(Tag obj) { List<CutLevelSingle> list; if (!levels.TryGetValue(obj, out list)) { list = FromBuilder(obj) ?? new List<CutLevelSingle> { new CutLevelSingle(), new CutLevelSingle() }; levels[obj] = list; } return list; }
        /// <summary>The levels an operation's builder set: its top, then the bottom of each range, with the range's depth per cut;
        /// automatic ones (or none set) from its part geometry; null when neither.</summary>
        private static List<CutLevelSingle> FromBuilder(Tag obj)
        {
            object p = null;
            CAM.CAMObject op = Utilities.NXObjectManager.Get(obj) as CAM.CAMObject;
            CAM.CutLevel cut = op?.parameters.TryGetValue("CutLevel", out p) == true ? (CAM.CutLevel)p : null;
            if (cut == null || cut.ranges.Count == 0 || cut.RangeType == CAM.CutLevel.RangeTypes.Automatic)
                return op == null ? null : Automatic(op, cut != null && cut.ranges.Count > 0 ? cut.ranges[0].DepthPerCut : 0);
            var list = new List<CutLevelSingle> { new CutLevelSingle { z_level = cut.TopZc, local_cut_depth = cut.ranges[0].DepthPerCut } };
            list.AddRange(cut.ranges.Select(r => new CutLevelSingle { z_level = r.Bottom, local_cut_depth = r.DepthPerCut }));
            return list;
        }
        private void Fill(Tag obj, ref CutLevelsStruct s) { List<CutLevelSingle> list = Of(obj); s.num_levels = list.Count; s.cut_levels = list.ToArray(); s.num_top_off_levels = 0; s.top_off_levels = new CutLevelSingle[0]; }
        /// <summary>Automatic levels: the top of the operation's part geometry (the bodies' boxes), then each upward flat face below it, highest first (null without part geometry).</summary>
        private static List<CutLevelSingle> Automatic(CAM.CAMObject op, double depthPerCut)
        {
            for (CAM.NCGroup group = op.GetParent(CAM.CAMSetup.View.Geometry); group != null; group = group.GetParent())
            {
                object p;
                Body[] bodies = group.parameters.TryGetValue("PartGeometry", out p) ? ((CAM.Geometry)p).GeometryList.GetContents().SelectMany(set => set.GetItems()).OfType<Body>().Where(b => b.Box != null).ToArray() : new Body[0];
                if (bodies.Length == 0) continue;
                double top = bodies.Max(b => Math.Max(b.Box[2], b.Box[5]));
                var list = new List<CutLevelSingle> { new CutLevelSingle { z_level = top, local_cut_depth = depthPerCut } };
                list.AddRange(bodies.SelectMany(b => b.GetFaces()).Where(f => f.SolidFaceType == Face.FaceType.Planar && f.Normal != null && f.Normal[2] > 0.999 && f.Point != null && f.Point[2] < top)
                    .Select(f => f.Point[2]).Distinct().OrderByDescending(z => z).Select(z => new CutLevelSingle { z_level = z, local_cut_depth = depthPerCut }));
                return list;
            }
            return null;
        }
        public void Load(Tag obj, out CutLevelsStruct s) { s = new CutLevelsStruct(); Fill(obj, ref s); }
        /// <summary>Sets the range type; the levels kept so far stay (no geometry is read to place new ones).</summary>
        public void SetRangeType(Tag obj, ParamClvRangeType type, ref CutLevelsStruct s) { if (type == ParamClvRangeType.ParamClvRangeTypeSingle) { List<CutLevelSingle> list = Of(obj); while (list.Count > 2) list.RemoveAt(list.Count - 1); } Fill(obj, ref s); }
        /// <summary>Sets level index to Z and depth per cut; an index one past the end adds a level.</summary>
        public void EditLevelUsingZ(Tag obj, int index, double z, double depthPerCut, ref CutLevelsStruct s) { List<CutLevelSingle> list = Of(obj); var level = new CutLevelSingle { z_level = z, local_cut_depth = depthPerCut }; if (index >= list.Count) list.Add(level); else list[index] = level; Fill(obj, ref s); }
        /// <summary>Sets level index from an object (no geometry is read: the level keeps its Z and takes the object).</summary>
        public void EditLevelUsingGeom(Tag obj, int index, Tag geom, double depthPerCut, ref CutLevelsStruct s) { List<CutLevelSingle> list = Of(obj); var level = index < list.Count ? list[index] : new CutLevelSingle(); level.entity_tag = geom; level.local_cut_depth = depthPerCut; if (index >= list.Count) list.Add(level); else list[index] = level; Fill(obj, ref s); }
        /// <summary>Adds a level for each object given, after the last level.</summary>
        public void AddLevelsUsingGeom(Tag obj, int count, ref Tag geom, double depthPerCut, ref CutLevelsStruct s) { List<CutLevelSingle> list = Of(obj); double z = list.Count > 0 ? list[list.Count - 1].z_level : 0; list.Add(new CutLevelSingle { z_level = z, local_cut_depth = depthPerCut, entity_tag = geom }); Fill(obj, ref s); }
        public void DeleteLevel(Tag obj, int index, ref CutLevelsStruct s) { List<CutLevelSingle> list = Of(obj); if (index >= 0 && index < list.Count) list.RemoveAt(index); Fill(obj, ref s); }
    }
}
