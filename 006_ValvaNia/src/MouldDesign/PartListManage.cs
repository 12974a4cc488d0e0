/*
 * Builds and shows a parts list for the current work part. It uses the selected components if
 * there are any, and otherwise every leaf component under the work part's root. Components are
 * grouped by prototype part, kept only if their MouldId attribute fits the work part's mould id,
 * and each group becomes one item whose quantity is the number of instances. Items are then sorted
 * by Id and handed to PartListForm. Any exception is shown in a message box rather than
 * propagated.
 */
using NXOpen;
using System;
using System.Collections.Generic;
using System.Linq;
using Assemblies = NXOpen.Assemblies;
using UI = NXOpen.UI;

namespace ValvaNia.MouldDesign
{
    /// <summary>
    /// 零件清单入口
    /// </summary>
    public static class PartListManage
    {
        public static void Main()
        {
            Part workPart = Session.GetSession().Parts.Work;
            if (workPart == null)
            {
                UI.GetUI().NXMessageBox.Show(PartListRes.Title, NXMessageBox.DialogType.Information, PartListRes.Please_Open_A_Part);
                return;
            }

            try
            {
                // An empty list here means every target was filtered out by mould id or had no
                // prototype part.
                PartListData data = BuildData(workPart);
                if (data.Items.Count == 0)
                {
                    UI.GetUI().NXMessageBox.Show(PartListRes.Title, NXMessageBox.DialogType.Information, PartListRes.No_Parts);
                    return;
                }

                // The using block disposes the form once the modal dialog closes.
                using (PartListForm form = new PartListForm(data))
                {
                    form.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(PartListRes.Title, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// If no components are found at all, for example in an assembly-free part, the work part
        /// itself becomes the single item with quantity 1.
        /// </summary>
        internal static PartListData BuildData(Part workPart)
        {
            PartListData data = new PartListData
            {
                WorkPart = workPart,
                MouldId = Utils.PropertyTool.GetMouldId(workPart, true)
            };

            List<Assemblies.Component> selected = GetSelectedComponents();
            List<Assemblies.Component> targets = selected.Count > 0 ? selected : GetLeafComponents(workPart);
            if (targets.Count == 0)
            {
                data.Items.Add(new PartListItem(workPart, null, 1, Utils.PropertyTool.GetProperty<PartPropertyInfo>(workPart)));
                return data;
            }

            Dictionary<Tag, List<Assemblies.Component>> groups = new Dictionary<Tag, List<Assemblies.Component>>();
            // Instances of the same part share one prototype tag, so three placements of one pin
            // give a single group and an item quantity of 3.
            foreach (Assemblies.Component component in targets)
            {
                Part part = GetPrototypePart(component);
                if (part == null || !BelongsToMould(part, data.MouldId))
                    continue;

                if (!groups.TryGetValue(part.Tag, out List<Assemblies.Component> components))
                {
                    components = new List<Assemblies.Component>();
                    groups.Add(part.Tag, components);
                }
                components.Add(component);
            }

            // The first instance in each group stands in for the whole group as the item's
            // component.
            foreach (KeyValuePair<Tag, List<Assemblies.Component>> group in groups)
            {
                Assemblies.Component component = group.Value[0];
                Part part = GetPrototypePart(component);
                data.Items.Add(new PartListItem(part, component, group.Value.Count, Utils.PropertyTool.GetProperty<PartPropertyInfo>(part)));
            }

            // Dictionary order is not a defined order, so items are sorted by Id, ignoring case,
            // and written back into the same collection.
            List<PartListItem> sorted = data.Items.OrderBy(item => item.Id, StringComparer.CurrentCultureIgnoreCase).ToList();
            data.Items.Clear();
            foreach (PartListItem item in sorted)
                data.Items.Add(item);
            return data;
        }

        /// <summary>
        /// Selected objects that are not components are skipped, and a component selected twice is
        /// kept once by tag.
        /// </summary>
        private static List<Assemblies.Component> GetSelectedComponents()
        {
            List<Assemblies.Component> components = new List<Assemblies.Component>();
            HashSet<Tag> tags = new HashSet<Tag>();
            Selection selection = UI.GetUI().SelectionManager;
            int count = selection.GetNumSelectedObjects();
            for (int i = 0; i < count; i++)
            {
                Assemblies.Component component = selection.GetSelectedTaggedObject(i) as Assemblies.Component;
                if (component != null && tags.Add(component.Tag))
                    components.Add(component);
            }
            return components;
        }

        /// <summary>
        /// Walks the tree depth first with a stack and returns only childless components, never the
        /// root itself. Children are pushed in reverse so they pop in their original order: root
        /// [A, B] with A [A1, A2] gives A1, A2, B.
        /// </summary>
        private static List<Assemblies.Component> GetLeafComponents(Part workPart)
        {
            Assemblies.Component root = workPart.ComponentAssembly == null ? null : workPart.ComponentAssembly.RootComponent;
            if (root == null)
                return new List<Assemblies.Component>();

            List<Assemblies.Component> leaves = new List<Assemblies.Component>();
            Stack<Assemblies.Component> stack = new Stack<Assemblies.Component>(Enumerable.Reverse(root.GetChildren()));

            while (stack.Count > 0)
            {
                Assemblies.Component component = stack.Pop();
                Assemblies.Component[] subChildren = component.GetChildren();
                if (subChildren == null || subChildren.Length == 0)
                {
                    leaves.Add(component);
                    continue;
                }

                for (int i = subChildren.Length - 1; i >= 0; i--)
                    stack.Push(subChildren[i]);
            }
            return leaves;
        }

        private static Part GetPrototypePart(Assemblies.Component component)
        {
            if (component == null || component.Prototype == null)
                return null;
            // Falls back to the prototype's owning part when the prototype is not a Part itself.
            return component.Prototype as Part ?? component.Prototype.OwningPart as Part;
        }

        /// <summary>
        /// No filter applies when the work part has no mould id, and a part without its own MouldId
        /// also passes. Otherwise the ids are compared trimmed and ignoring case, so " M01 "
        /// matches "m01".
        /// </summary>
        private static bool BelongsToMould(Part part, string mouldId)
        {
            if (part == null || string.IsNullOrWhiteSpace(mouldId))
                return true;
            object value = Utils.PropertyTool.GetAttribute(part.Tag, "MouldId");
            string currentMouldId = value == null ? string.Empty : value.ToString();
            return string.IsNullOrWhiteSpace(currentMouldId) || string.Equals(currentMouldId.Trim(), mouldId.Trim(), StringComparison.OrdinalIgnoreCase);
        }
    }
}
