using System;
using System.Collections.Generic;
using System.Linq;
using DormeTia;
using GalnoZo.Config;
using NXOpen;

namespace ValvaNia.ElectrodeAssembly
{
    /// <summary>
    /// Builds the part-assembly tree from the template's automatic assembly rules. Each rule takes
    /// the root's bodies (not yet given to a component) on its layers ("10", "10,12", "10-19");
    /// they become part components named by the rule's part naming rule (&lt;MouldId&gt; replaced,
    /// the number counted up until the name is free), under a group component named by the rule's
    /// assembly group (directly under the root when it is empty). Bodies are split into parts one
    /// per body, unless CombineMultipleBodies (one part per layer), GroupByColor (one part per
    /// colour and layer) or CombineMultipleLayers (layers not split) say otherwise. Rules are
    /// tried in order; a body goes to the first rule that takes it.
    /// </summary>
    public class AutomaticPartAssemblyBuilder
    {
        private readonly PartAssemblyData _data;

        public AutomaticPartAssemblyBuilder(PartAssemblyData data)
        {
            _data = data;
        }

        public void Start()
        {
            if (_data?.RootComponent == null || _data.AutoAssemblyTemplate == null) return;
            PartComponent root = _data.RootComponent;
            var taken = new HashSet<TaggedObject>();
            CollectAssigned(root, taken, true);
            List<Body> free = (root.TaggedObjects ?? new TaggedObject[0]).OfType<Body>().Where(b => !taken.Contains(b)).ToList();

            foreach (AutomaticAssemblyRule rule in _data.AutoAssemblyTemplate.AutomaticAssemblyRules ?? new List<AutomaticAssemblyRule>())
            {
                HashSet<int> layers = ParseLayers(rule.Layers);
                List<Body> matched = free.Where(b => layers.Contains(b.Layer)).ToList();
                if (matched.Count == 0) continue;
                free.RemoveAll(matched.Contains);

                PartComponent parent = GetGroup(root, ReplaceMouldId(rule.AssemblyGroup));
                var groups = matched.GroupBy(b => new
                {
                    Layer = rule.CombineMultipleLayers ? 0 : b.Layer,
                    Color = rule.GroupByColor ? b.Color : 0,
                    Body = rule.CombineMultipleBodies || rule.GroupByColor ? Tag.Null : b.Tag,
                });
                foreach (var group in groups)
                {
                    List<Body> bodies = group.ToList();
                    List<int> bodyLayers = bodies.Select(b => b.Layer).Distinct().ToList();
                    parent.Childrens.Add(new PartComponent
                    {
                        ComponentName = GetAvailableName(ReplaceMouldId(rule.PartNamingRule)),
                        TaggedObjects = bodies.Cast<TaggedObject>().ToArray(),
                        BodyLayers = bodyLayers,
                        MultiLayer = bodyLayers.Count > 1,
                        ParentComponent = parent,
                        ObjectProperty = NewProperty(root)
                    });
                }
            }
        }

        private static void CollectAssigned(PartComponent component, HashSet<TaggedObject> result, bool isRoot)
        {
            if (!isRoot && component.TaggedObjects != null)
            {
                foreach (TaggedObject o in component.TaggedObjects) result.Add(o);
            }
            foreach (PartComponent child in component.Childrens) CollectAssigned(child, result, false);
        }

        /// <summary>The attributes of a component made under root: this mould, root's designer, made now.</summary>
        private PartAssemblyComponents NewProperty(PartComponent root)
        {
            return new PartAssemblyComponents
            {
                Mould_ID = _data.MouldId,
                Designer = root.ObjectProperty?.Designer ?? string.Empty,
                CreateAt = DateTime.Now,
                DateModified = DateTime.Now,
                Object_Type = ObjectTypeEnum.PartAssemblyComponents
            };
        }

        private PartComponent GetGroup(PartComponent root, string name)
        {
            if (string.IsNullOrWhiteSpace(name)) return root;
            PartComponent group = root.Childrens.FirstOrDefault(c => string.Equals(c.ComponentName, name, StringComparison.OrdinalIgnoreCase));
            if (group == null)
            {
                group = new PartComponent
                {
                    ComponentName = name,
                    TaggedObjects = new TaggedObject[0],
                    ParentComponent = root,
                    ObjectProperty = NewProperty(root)
                };
                root.Childrens.Add(group);
            }
            return group;
        }

        private string ReplaceMouldId(string rule)
        {
            return (rule ?? string.Empty).Replace("<MouldId>", _data.MouldId ?? string.Empty).Trim();
        }

        private string GetAvailableName(string name)
        {
            if (string.IsNullOrWhiteSpace(name)) name = (_data.MouldId ?? string.Empty) + "-01";
            string result = name;
            while (PartAssemblyManage.ComponentTreeContainsName(_data.RootComponent, result, string.Empty)
                || PartAssemblyManage.PartFileOrLoadedPartExists(result))
            {
                result = CreateGroup.CreateGroup.GetAutoIncrease(result, true, false);
            }
            return result;
        }

        /// <summary>"10", "10,12" or "10-19" (items split on ',' ';' or blanks).</summary>
        private static HashSet<int> ParseLayers(string text)
        {
            var result = new HashSet<int>();
            foreach (string item in (text ?? string.Empty).Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] range = item.Split('-');
                if (range.Length == 2 && int.TryParse(range[0], out int from) && int.TryParse(range[1], out int to))
                {
                    for (int i = Math.Min(from, to); i <= Math.Max(from, to); i++) result.Add(i);
                }
                else if (int.TryParse(item, out int layer))
                {
                    result.Add(layer);
                }
            }
            return result;
        }
    }
}
