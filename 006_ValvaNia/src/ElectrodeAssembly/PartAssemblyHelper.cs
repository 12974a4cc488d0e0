/*
 * Builds a real assembly from a tree of PartComponent nodes and provides the NX commands that open
 * the dialogs which fill that tree. PartAssemblyManage.Main and
 * SimpleAssemblyEntry.MainInsertSubCompent check the session, prepare a PartAssemblyData whose
 * root stands for the work part, show a dialog, and then hand the edited data to
 * PartAssemblyHelper.Assemblys. The helper walks the tree depth-first. For each node it creates or
 * reuses a component file next to the work part, nests it under its parent's component, places it
 * on a layer and writes part attributes. Each node's ComponentTag is set before its children are
 * built, because the children read it through ParentComponent to find where they belong.
 */
using GalnoZo.Config;
using DormeTia;
using ValvaNia.MouldDesign;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace ValvaNia.ElectrodeAssembly
{
    /// <summary>
    /// Gives localized strings for this command from an embedded resource set.
    /// </summary>
    internal static class PartAssemblyRes
    {
        /// <summary>
        /// Looks the key up for the current UI culture and returns the key itself when no entry
        /// exists, so a missing resource shows its key rather than null.
        /// </summary>
        internal static string Get(string key)
        {
            return ResourceManager.GetString(key, System.Globalization.CultureInfo.CurrentUICulture) ?? key;
        }

        /// <summary>
        /// The resource base name has to match the embedded resource in this assembly, or every
        /// lookup falls back to the key.
        /// </summary>
        internal static readonly System.Resources.ResourceManager ResourceManager = new System.Resources.ResourceManager("ValvaNia.ElectrodeAssembly.PartAssemblyRes", typeof(PartAssemblyRes).Assembly);
    }

    /// <summary>
    /// 零件装配构造类
    /// </summary>
    public class PartAssemblyHelper
    {
        /// <summary>
        /// 对话框数据
        /// </summary>
        public PartAssemblyData Data { get; set; }

        /// <summary>
        /// 零件装配
        /// </summary>
        public void Assemblys()
        {
            // Nothing is built when there is no data, no root or no children.
            if (Data == null || Data.RootComponent == null || Data.RootComponent.Childrens.Count == 0) return;
            var stopwatch = Stopwatch.StartNew();
            try
            {
                // The root node is the work part itself and gets no component. Only its children
                // and their descendants become components.
                foreach (PartComponent child in Data.RootComponent.Childrens)
                {
                    if (child == null)
                    {
                        continue;
                    }

                    // The first failed subtree stops the whole run. The return passes through the
                    // finally block and skips the listing window at the end.
                    if (!CreateComponentTree(child))
                    {
                        return;
                    }
                }
                Data.InfoStrs.Add("创建零件装配");
                // The elapsed time is shown in seconds with up to three decimals. For example,
                // 1234 ms is shown as 1.234 and 1500 ms as 1.5.
                Data.InfoStrs.Add($"{Data.ComponentCount} 个组件，用时 {stopwatch.ElapsedMilliseconds / 1000.0:0.###} 秒");
            }
            catch (Exception e)
            {
                // After an exception the method still goes on to the listing window. InfoStrs then
                // holds only entries added before this run, because the two summary lines are
                // added only on success.
                UI.GetUI().NXMessageBox.Show("创建零件装配", NXMessageBox.DialogType.Error, e.ToString());
            }
            finally
            {
                stopwatch.Stop();
            }

            if (Data.InfoStrs.Count > 0)
            {
                PubTools.ShowListingWindow(string.Join(Environment.NewLine, Data.InfoStrs.ToArray()));
            }
        }

        /// <summary>
        /// Creates the component for one node, then recurses into its children. It returns false as
        /// soon as any node in the subtree fails.
        /// </summary>
        private bool CreateComponentTree(PartComponent data)
        {
            // The source layer is read before CreateComponent hands the bodies to the
            // new-component builder and moves the extra bodies to another layer.
            var sourceLayer = GetSourceLayer(data);
            Tag componentTag = CreateComponent(data);
            if (componentTag == Tag.Null)
            {
                return false;
            }

            // The tag is stored before the recursion so that each child can resolve its parent
            // component in CreateComponent.
            data.ComponentTag = componentTag;
            if (!(NXObjectManager.Get(componentTag) is Component component))
            {
                return false;
            }

            // A single-layer node's component is moved to the layer of its first body. A result of
            // 0 means multi-layer, no objects, or a first object that is not a body, and the
            // component is left where it is.
            if (sourceLayer > 0)
            {
                Session.GetSession().Parts.Work.Layers.MoveDisplayableObjects(sourceLayer, new DisplayableObject[] { component });
            }
            if (component.Prototype is Part childPart)
            {
                WritePartProperties(data, childPart);
                // The mould id attribute of the current work part is copied onto the new child
                // part.
                CopyMouldId(Session.GetSession().Parts.Work, childPart);
            }

            foreach (PartComponent child in data.Childrens)
            {
                if (child == null)
                {
                    continue;
                }

                if (!CreateComponentTree(child))
                {
                    return false;
                }
            }
            // The count goes up after the children are done, once for every node in the tree.
            // Reused components are counted too. For example, a root with two children that each
            // have one child gives 4.
            Data.ComponentCount++;
            return true;
        }

        /// <summary>
        /// 创建一个子组件
        /// </summary>
        /// <param name="data">组件数据</param>
        /// <returns>子组件Tag</returns>
        private Tag CreateComponent(PartComponent data)
        {
            // These hold the WCS as it was before any change, so it can be restored in the finally
            // block.
            Point3d wcsOrigin = new Point3d();
            Matrix3x3 wcsMatrix = new Matrix3x3();
            var changedWcs = false;

            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                // A component whose display name already matches, ignoring case, anywhere under
                // the work part's root is reused. In that case no file is created, no WCS is moved
                // and nothing is restructured.
                var existingComponent = GetComponentByName(workPart.ComponentAssembly.RootComponent, data.ComponentName);
                if (existingComponent != null)
                {
                    return existingComponent.Tag;
                }

                var designConfig = GetMouldDesignConfig();
                // The WCS is moved only when the config asks for it and the node has objects. It
                // is saved first so the finally block can put it back whether creation succeeds or
                // fails.
                if (designConfig.PartAssemblyMoveWcs && data.TaggedObjects != null && data.TaggedObjects.Length > 0)
                {
                    wcsOrigin = workPart.WCS.Origin;
                    wcsMatrix = workPart.WCS.CoordinateSystem.Orientation.Element;
                    SetWcsAtTopCenter(data.TaggedObjects);
                    changedWcs = true;
                }

                // The new part file goes into the directory of the work part. A work part without
                // a saved path throws here, and the catch below turns that into an error box and
                // Tag.Null.
                FileInfo file = new FileInfo(workPart.FullPath);
                if (string.IsNullOrWhiteSpace(file.DirectoryName))
                {
                    throw new InvalidOperationException("当前工作部件尚未保存，无法确定子零件保存目录。");
                }

                FileNew newPart = Session.GetSession().Parts.FileNew();
                newPart.TemplateFileName = "model-plain-1-mm-template.prt";
                newPart.UseBlankTemplate = false;
                newPart.MakeDisplayedPart = false;
                newPart.ApplicationName = "ModelTemplate";
                newPart.Units = Part.Units.Millimeters;
                newPart.TemplateType = FileNewTemplateType.Item;
                // The new file is named after the component. For example, component "Core01"
                // becomes Core01.prt in the work part's folder.
                newPart.NewFileName = Path.Combine(file.DirectoryName, data.ComponentName + ".prt");

                CreateNewComponentBuilder builder = workPart.AssemblyManager.CreateNewComponentBuilder();
                try
                {
                    // The reference set name comes from the mould design config.
                    builder.ReferenceSet = CreateNewComponentBuilder.ComponentReferenceSetType.Other;
                    builder.ReferenceSetName = designConfig.PartAssemblyReferenceSetName;
                    builder.NewComponentName = data.ComponentName;
                    // The component origin is taken from the WCS, so when the WCS was moved to the
                    // top center of the bodies, that point becomes the new part's origin.
                    builder.ComponentOrigin = CreateNewComponentBuilder.ComponentOriginType.Wcs;

                    if (data.TaggedObjects != null)
                    {
                        // Every body after the first is moved to the configured layer before the
                        // bodies are added. The first body keeps its layer, which GetSourceLayer
                        // relies on.
                        MoveAdditionalBodies(data.TaggedObjects, designConfig.PartAssemblyMoveLayer);
                        foreach (TaggedObject obj in data.TaggedObjects)
                        {
                            // Only objects that resolve to a Body are added to the new component.
                            // Other tagged objects are ignored here.
                            if (NXObjectManager.Get(obj.Tag) is Body body)
                            {
                                builder.ObjectForNewComponent.Add(body);
                            }
                        }
                    }

                    builder.NewFile = newPart;
                    NXObject committedObject = builder.Commit();
                    // A null commit result makes the caller stop building the tree.
                    if (committedObject == null)
                    {
                        return Tag.Null;
                    }

                    // The builder works on the work part's assembly, so a node with an already
                    // created parent is moved under that parent's component. The component is then
                    // looked up again by name under the parent, and the committed tag is returned
                    // only when that lookup finds nothing.
                    if (data.ParentComponent != null && data.ParentComponent.ComponentTag != Tag.Null)
                    {
                        Component child = NXObjectManager.Get(committedObject.Tag) as Component;
                        Component parent = NXObjectManager.Get(data.ParentComponent.ComponentTag) as Component;
                        SetAssemblyRelation(child, parent);
                        Component moved = GetComponentByName(parent, data.ComponentName);
                        if (moved != null)
                        {
                            return moved.Tag;
                        }
                    }

                    return committedObject.Tag;
                }
                finally
                {
                    // The builder is destroyed on every path, including early returns and
                    // exceptions from Commit.
                    builder.Destroy();
                }
            }
            catch (Exception e)
            {
                // The error is shown here and Tag.Null is returned, so the caller aborts the tree
                // without a second message.
                UI.GetUI().NXMessageBox.Show("创建零件装配", NXMessageBox.DialogType.Error, e.ToString());
                return Tag.Null;
            }
            finally
            {
                if (changedWcs)
                {
                    // The WCS is restored only when this call changed it, and this happens even
                    // after an exception.
                    Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(wcsOrigin, wcsMatrix);
                }
            }
        }

        /// <summary>
        /// Returns the layer of the first body, or 0 for multi-layer nodes, nodes without objects,
        /// or nodes whose first object is not a Body.
        /// </summary>
        private static int GetSourceLayer(PartComponent data)
        {
            if (data.MultiLayer || data.TaggedObjects == null || data.TaggedObjects.Length == 0)
            {
                return 0;
            }

            return data.TaggedObjects[0] is Body body ? body.Layer : 0;
        }

        private static void MoveAdditionalBodies(TaggedObject[] taggedObjects, int targetLayer)
        {
            // Layers outside 1 to 256 turn the move off. For example, a configured layer of 0
            // leaves every body where it is.
            if (taggedObjects == null || targetLayer <= 0 || targetLayer > 256)
            {
                return;
            }

            // The loop starts at index 1, so the first object keeps its layer.
            for (var i = 1; i < taggedObjects.Length; i++)
            {
                if (taggedObjects[i] is Body body)
                {
                    body.Layer = targetLayer;
                }
            }
        }

        /// <summary>
        /// Moves the WCS origin to the center of the top face of the combined bounding box of the
        /// objects, keeping the current orientation.
        /// </summary>
        private static void SetWcsAtTopCenter(IEnumerable<TaggedObject> taggedObjects)
        {
            Part workPart = Session.GetSession().Parts.Work;
            Tag wcsTag = workPart.WCS.CoordinateSystem.Tag;
            List<DetailedBox> boxes = new List<DetailedBox>();
            List<DisplayableObject> displayableObjects = new List<DisplayableObject>();
            foreach (TaggedObject taggedObject in taggedObjects)
            {
                // Each box is measured against the current WCS, so the merged box limits are WCS
                // coordinates.
                boxes.Add(new DetailedBox(taggedObject.Tag, wcsTag));
                if (taggedObject is DisplayableObject displayable)
                {
                    displayableObjects.Add(displayable);
                }
            }

            if (boxes.Count == 0)
            {
                return;
            }

            // The objects are unblanked before measuring, so they are visible after the command
            // even if they were blanked.
            Session.GetSession().DisplayManager.UnblankObjects(displayableObjects.ToArray());
            DetailedBox mergedBox = CalcTools.MergerDetailedBox(boxes.ToArray());
            // For example, with WcsMinX 10, WcsLength 40, WcsMinY 0, WcsWidth 20 and WcsMaxZ 15,
            // the point is (30, 10, 15) in WCS coordinates.
            double[] mapPoint = new double[]
            {
                mergedBox.WcsMinX + mergedBox.WcsLength / 2,
                mergedBox.WcsMinY + mergedBox.WcsWidth / 2,
                mergedBox.WcsMaxZ
            };
            double[] modelPoint = new double[3];
            // The point is converted from the WCS frame it was computed in to the model
            // coordinates that SetOriginAndMatrix expects.
            NXOpen.UF.UFSession.GetUFSession().Csys.MapPoint(3, mapPoint, 1, modelPoint);
            workPart.WCS.SetOriginAndMatrix(new Point3d(modelPoint[0], modelPoint[1], modelPoint[2]), workPart.WCS.CoordinateSystem.Orientation.Element);
        }

        /// <summary>
        /// Fills the node's PartAssemblyComponents attribute set and a PartPropertyInfo set and
        /// writes both onto the new part. The node's own ObjectProperty instance is changed in
        /// place.
        /// </summary>
        private static void WritePartProperties(PartComponent data, Part targetPart)
        {
            PartAssemblyComponents property = data.ObjectProperty ?? new PartAssemblyComponents();
            property.Object_Type = ObjectTypeEnum.PartAssemblyComponents;
            // An existing Part_ID is kept. Only an empty one falls back to the component name.
            property.Part_ID = string.IsNullOrWhiteSpace(property.Part_ID) ? data.ComponentName : property.Part_ID;
            property.Object_Name = string.IsNullOrWhiteSpace(data.Description) ? data.ComponentName : data.Description;
            // The quantity is the number of tagged objects of the node, or 0 when there are none.
            property.Number_Of_Parts = data.TaggedObjects == null ? 0 : data.TaggedObjects.Length;
            property.DateModified = DateTime.Now;
            // The creation date is set only once, while DateModified is refreshed on every write.
            if (property.CreateAt == default)
            {
                property.CreateAt = DateTime.Now;
            }

            PropertyTool.SetProperty(property, targetPart);

            // The second attribute set is derived from the first. Its Id, quantity and design date
            // come from the values just written above.
            PartPropertyInfo info = new PartPropertyInfo
            {
                Id = property.Part_ID,
                SerialId = GetSerialId(property.Part_ID),
                EnglishName = data.EnglishName ?? string.Empty,
                Description = data.Description ?? string.Empty,
                Catalog = property.Specs ?? string.Empty,
                Quantity = property.Number_Of_Parts.ToString(),
                Materials = property.Materials ?? string.Empty,
                Designer = property.Designer ?? string.Empty,
                DesignDate = property.CreateAt.ToShortDateString()
            };
            PropertyTool.SetProperty(info, targetPart);
        }

        /// <summary>
        /// Returns the last piece of the id split on '-' and '_'. For example, "M123-A_05" gives
        /// "05". An id that is null, empty or only separators gives an empty string.
        /// </summary>
        private static string GetSerialId(string id)
        {
            return (id ?? string.Empty).Split(new[] { '-', '_' }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault() ?? string.Empty;
        }

        /// <summary>
        /// Copies the source part's MouldId attribute to the target only when the attribute exists.
        /// </summary>
        private static void CopyMouldId(Part source, Part target)
        {
            object mouldId = PropertyTool.GetAttribute(source, "MouldId");
            if (mouldId != null)
            {
                PropertyTool.SetMouldId(target, mouldId.ToString());
            }
        }

        /// <summary>
        /// Uses the first mould design config, or a default-constructed one when none is
        /// configured, so callers never get null.
        /// </summary>
        private static GalnoZo.Config.MouldDesignConfig GetMouldDesignConfig()
        {
            GalnoZo.Config.MouldDesignConfig config = ConfigData.Config.MouldDesignConfigs.FirstOrDefault();
            return config ?? new GalnoZo.Config.MouldDesignConfig();
        }

        /// <summary>
        /// Searches depth-first in pre-order and compares display names ignoring case. The first
        /// match is returned, so with duplicate names the shallower or earlier branch wins.
        /// </summary>
        private static Component GetComponentByName(Component root, string componentName)
        {
            if (root == null)
            {
                return null;
            }

            foreach (Component child in root.GetChildren())
            {
                if (string.Equals(child.DisplayName, componentName, StringComparison.OrdinalIgnoreCase))
                {
                    return child;
                }

                Component result = GetComponentByName(child, componentName);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Moves the child component under the parent through the work part's assembly. The call
        /// does nothing when either component is null or the parent's prototype is not a loaded
        /// Part.
        /// </summary>
        private static void SetAssemblyRelation(Component child, Component parent)
        {
            if (child == null || parent == null) return;
            if (!(parent.Prototype is Part part)) return;
            Component[] newComponents;
            ErrorList errorList;
            Session.GetSession().Parts.Work.ComponentAssembly.RestructureComponents(new[] { child }, parent, true, out newComponents, out errorList);
            // The error list returned by the restructure is disposed without being read.
            if (errorList != null)
            {
                errorList.Dispose();
            }
        }

        /// <summary>
        /// 获取组件下所有子组件
        /// </summary>
        /// <param name="root">组件</param>
        /// <returns>所有子组件集合</returns>
        public static List<Component> GetAllAssemblies(Component root)
        {
            // The name set makes the result unique by display name, ignoring case.
            List<Component> result = new List<Component>();
            HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            AddAssemblies(root, result, names);
            return result;
        }

        private static void AddAssemblies(Component root, ICollection<Component> result, ISet<string> names)
        {
            if (root == null)
            {
                return;
            }

            foreach (Component child in root.GetChildren())
            {
                // Children without a loaded prototype are skipped together with their whole
                // subtree, because the continue comes before the recursion.
                if (child.Prototype == null || child.Prototype.OwningPart == null)
                {
                    continue;
                }

                // A repeated display name is not added again, but its children are still visited.
                if (names.Add(child.DisplayName))
                {
                    result.Add(child);
                }
                AddAssemblies(child, result, names);
            }
        }
    }

    /// <summary>
    /// 组件主类
    /// </summary>
    public static class PartAssemblyManage
    {
        /// <summary>
        /// 程序主入口
        /// </summary>
        public static void Main()
        {
            // Runs the dialog-based assembly command on the work part. It requires an open, saved
            // work part and the module value 40.
            Part workPart = Session.GetSession().Parts.Work;
            if (workPart == null)
            {
                UI.GetUI().NXMessageBox.Show(ValvaNia.Utils.ToolsRes.Prompt, NXMessageBox.DialogType.Information, ValvaNia.Utils.ToolsRes.Please_open_a_file);
                return;
            }

            if (string.IsNullOrWhiteSpace(workPart.FullPath))
            {
                UI.GetUI().NXMessageBox.Show(PartAssemblyRes.Get("AssemblyTitle"), NXMessageBox.DialogType.Warning, PartAssemblyRes.Get("SaveWorkPartFirst"));
                return;
            }

            NXOpen.UF.UFSession.GetUFSession().UF.AskApplicationModule(out int app);
            // Any module value other than 40 shows the switch-to-modeling prompt and stops the
            // command.
            if (app != 40)
            {
                UI.GetUI().NXMessageBox.Show(ValvaNia.Utils.ToolsRes.Prompt, NXMessageBox.DialogType.Information, ValvaNia.Utils.ToolsRes.Please_switch_to_modeling);
                return;
            }

            PartAssemblyDialog dialog = null;
            try
            {
                dialog = new PartAssemblyDialog { Data = InitData(workPart) };
                // Components that already exist are blanked while the dialog is open. The finally
                // block unblanks every one of them on every exit path, including components that
                // were blanked before the command ran.
                SetExistingComponentsVisible(false);
                var response = dialog.Show(NXOpen.BlockStyler.BlockDialog.DialogMode.Edit);
                if (response != Selection.Response.Ok)
                {
                    return;
                }

                // When automatic assembly is chosen, the automatic builder works on the same data
                // object before the helper builds components from it.
                if (dialog.Data.IsAutoAssembly)
                {
                    AutomaticPartAssemblyBuilder autoDialog = new AutomaticPartAssemblyBuilder(dialog.Data);
                    autoDialog.Start();
                }
                PartAssemblyHelper helper = new PartAssemblyHelper { Data = dialog.Data };
                helper.Assemblys();
            }
            catch (Exception e)
            {
                UI.GetUI().NXMessageBox.Show(PartAssemblyRes.Get("AssemblyTitle"), NXMessageBox.DialogType.Error, e.ToString());
            }
            finally
            {
                SetExistingComponentsVisible(true);
                if (dialog != null)
                {
                    dialog.Dispose();
                }
            }
        }

        /// <summary>
        /// Builds the dialog data for the work part. The root node gets the work part's own bodies,
        /// their distinct layers and its stored part attributes.
        /// </summary>
        internal static PartAssemblyData InitData(Part workPart)
        {
            List<TaggedObject> taggedObjects = new List<TaggedObject>();
            List<int> layers = new List<int>();
            foreach (Body body in workPart.Bodies)
            {
                // Bodies that belong to a component are skipped, so only bodies owned directly by
                // the work part are offered.
                if (body.OwningComponent != null)
                {
                    continue;
                }

                taggedObjects.Add(body);
                // Layers are kept distinct, in the order they are first seen.
                if (!layers.Contains(body.Layer))
                {
                    layers.Add(body.Layer);
                }
            }

            string mouldId = SimpleAssemblyEntry.GetMouldId(workPart);
            PartAssemblyComponents property = PropertyTool.GetProperty<PartAssemblyComponents>(workPart) ?? new PartAssemblyComponents();
            // The mould id is always refreshed from the work part, overwriting any stored value.
            property.Mould_ID = mouldId;
            property.Designer = GetDefaultDesigner(property.Designer);
            if (property.CreateAt == default)
            {
                property.CreateAt = DateTime.Now;
            }
            property.DateModified = DateTime.Now;

            PartAssemblyData result = new PartAssemblyData
            {
                MouldId = mouldId,
                RootComponent = new PartComponent
                {
                    IsRootComponent = true,
                    ComponentName = workPart.JournalIdentifier,
                    TaggedObjects = taggedObjects.ToArray(),
                    BodyLayers = layers,
                    ObjectProperty = property,
                    Depict = GetStringAttribute(workPart, "Depict"),
                    Description = GetStringAttribute(workPart, "Description")
                },
                AutoAssemblyTemplate = GetAssemblyTemplates().FirstOrDefault()
            };
            return result;
        }

        /// <summary>
        /// Falls back to the templates from ConfigData.InitPartAssemblyTemplates when there is no
        /// config or its template list is null or empty. Otherwise the configured list is returned
        /// without null entries.
        /// </summary>
        internal static List<PartAssemblyTemplate> GetAssemblyTemplates()
        {
            MouldDesignConfig designConfig = ConfigData.Config.MouldDesignConfigs.FirstOrDefault();
            if (designConfig == null || designConfig.PartAssemblyTemplates == null || designConfig.PartAssemblyTemplates.Count == 0)
            {
                return ConfigData.InitPartAssemblyTemplates();
            }

            return designConfig.PartAssemblyTemplates.Where(item => item != null).ToList();
        }

        /// <summary>
        /// Tells whether any node in the tree, other than those named currentName, has a name
        /// containing name, ignoring case.
        /// </summary>
        internal static bool ComponentTreeContainsName(PartComponent root, string name, string currentName)
        {
            if (root == null || string.IsNullOrWhiteSpace(name))
            {
                return false;
            }

            // The node named currentName is skipped but its children are still checked. For
            // example, with name "core" and currentName "Core01", a child "CORE_02" still returns
            // true.
            if (!string.Equals(root.ComponentName, currentName, StringComparison.OrdinalIgnoreCase) &&
                (string.Equals(root.ComponentName, name, StringComparison.OrdinalIgnoreCase) || root.ComponentName.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0))
            {
                return true;
            }

            return root.Childrens.Any(child => ComponentTreeContainsName(child, name, currentName));
        }

        /// <summary>
        /// Reports a clash when name occurs, ignoring case, inside a .prt file name in the work
        /// part's folder or inside the identifier of any loaded part. For example, "A1" matches
        /// "MA1B.prt".
        /// </summary>
        internal static bool PartFileOrLoadedPartExists(string name)
        {
            Part workPart = Session.GetSession().Parts.Work;
            if (workPart == null || string.IsNullOrWhiteSpace(name))
            {
                return false;
            }

            string directory = Path.GetDirectoryName(workPart.FullPath);
            if (!string.IsNullOrEmpty(directory) && Directory.Exists(directory))
            {
                foreach (string file in Directory.GetFiles(directory, "*.prt"))
                {
                    if (Path.GetFileNameWithoutExtension(file).IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        return true;
                    }
                }
            }

            foreach (Part part in Session.GetSession().Parts)
            {
                if (part.JournalIdentifier.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Blanks or unblanks every component under the work part's root that GetAllAssemblies
        /// returns, which excludes unloaded components and their subtrees.
        /// </summary>
        private static void SetExistingComponentsVisible(bool visible)
        {
            Part workPart = Session.GetSession().Parts.Work;
            if (workPart == null || workPart.ComponentAssembly.RootComponent == null)
            {
                return;
            }

            List<Component> components = PartAssemblyHelper.GetAllAssemblies(workPart.ComponentAssembly.RootComponent);
            foreach (Component component in components)
            {
                if (visible)
                {
                    component.Unblank();
                }
                else
                {
                    component.Blank();
                }
            }
        }

        /// <summary>
        /// Keeps a non-blank designer. Otherwise it takes the first entry of the configured
        /// designer list split on ';' or ','. For example, "D1;D2" gives "D1".
        /// </summary>
        private static string GetDefaultDesigner(string current)
        {
            if (!string.IsNullOrWhiteSpace(current))
            {
                return current;
            }

            try
            {
                return ConfigData.Config.DefaultDesignInterface.DesignerBaseInformation
                    .Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .FirstOrDefault() ?? string.Empty;
            }
            catch (Exception)
            {
                // Any failure while reading the configured designer list, such as a missing config
                // object, gives an empty designer instead of an error.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the attribute as text, or an empty string when it is absent.
        /// </summary>
        private static string GetStringAttribute(NXObject obj, string name)
        {
            object value = PropertyTool.GetAttribute(obj, name);
            return value == null ? string.Empty : value.ToString();
        }
    }

    /// <summary>
    /// 单个子组件类，包含对象属性、组件名称、是否根组件和子组件集合属性
    /// </summary>
    public class PartComponent
    {
        /// <summary>
        /// 组件名称
        /// </summary>
        public string ComponentName { get; set; }

        /// <summary>
        /// 组件包含的对象
        /// </summary>
        public TaggedObject[] TaggedObjects { get; set; }

        /// <summary>
        /// 是否为根组件
        /// </summary>
        public bool IsRootComponent { get; set; }

        /// <summary>
        /// 父组件，根组件时为null
        /// </summary>
        public PartComponent ParentComponent { get; set; }

        /// <summary>
        /// 组件Tag
        /// </summary>
        public Tag ComponentTag { get; set; }

        /// <summary>
        /// 多个图层时为true
        /// </summary>
        public bool MultiLayer { get; set; }

        /// <summary>
        /// 英文名称
        /// </summary>
        public string EnglishName { get; set; } = string.Empty;

        /// <summary>
        /// 描述
        /// </summary>
        public string Depict { get; set; } = string.Empty;

        /// <summary>
        /// 中文名称
        /// </summary>
        public string Description { get; set; } = string.Empty;

        /// <summary>
        /// 对象中所有图层
        /// </summary>
        public List<int> BodyLayers { get; set; } = new List<int>();

        /// <summary>
        /// 子组件集合
        /// </summary>
        public List<PartComponent> Childrens { get; set; } = new List<PartComponent>();

        /// <summary>
        /// 组件的属性信息
        /// </summary>
        public PartAssemblyComponents ObjectProperty { get; set; } = new PartAssemblyComponents();
    }

    /// <summary>
    /// 快速实现零件装配的入口类
    /// </summary>
    public static class SimpleAssemblyEntry
    {
        /// <summary>
        /// 主方法
        /// </summary>
        public static void MainInsertSubCompent()
        {
            // Runs the simpler sub-part command. Unlike Main, it does not check the work part's
            // path here, so an unsaved work part is only reported when CreateComponent throws.
            if (Session.GetSession().Parts.Work == null)
            {
                UI.GetUI().NXMessageBox.Show(ValvaNia.Utils.ToolsRes.Prompt, NXMessageBox.DialogType.Information, ValvaNia.Utils.ToolsRes.Please_open_a_file);
                return;
            }
            NXOpen.UF.UFSession.GetUFSession().UF.AskApplicationModule(out int app);
            if (app != 40)
            {
                UI.GetUI().NXMessageBox.Show(ValvaNia.Utils.ToolsRes.Prompt, NXMessageBox.DialogType.Information, ValvaNia.Utils.ToolsRes.Please_switch_to_modeling);
                return;
            }

            SubNewPartDialog dialog = null;
            try
            {
                dialog = new SubNewPartDialog();
                dialog.Data = InitData();
                var response = dialog.Show(NXOpen.BlockStyler.BlockDialog.DialogMode.Edit);
                // Components are built only when the dialog is confirmed with OK.
                if (response == Selection.Response.Ok)
                {
                    PartAssemblyHelper helper = new PartAssemblyHelper { Data = dialog.Data };
                    helper.Assemblys();
                }
            }
            catch (Exception e)
            {
                UI.GetUI().NXMessageBox.Show(ValvaNia.Utils.ToolsRes.Error, NXMessageBox.DialogType.Error, e.ToString());
            }
            finally
            {
                dialog?.Dispose();
            }
        }

        /// <summary>
        /// The root node here has no tagged objects and keeps the default flags. Its children are
        /// expected to come from the dialog.
        /// </summary>
        private static PartAssemblyData InitData()
        {
            Part workPart = Session.GetSession().Parts.Work;
            string moldNumber = GetMouldId(workPart);
            PartAssemblyData data = new PartAssemblyData
            {
                MouldId = moldNumber,
                RootComponent = new PartComponent
                {
                    ComponentName = workPart.JournalIdentifier,
                    ObjectProperty = PropertyTool.GetProperty<PartAssemblyComponents>(workPart) ?? new PartAssemblyComponents()
                }
            };
            return data;
        }

        /// <summary>
        /// 获取模号
        /// </summary>
        /// <param name="part">零件对象</param>
        /// <returns></returns>
        public static string GetMouldId(Part part)
        {
            // Returns the MouldId attribute when it is set. Otherwise it derives the id from the
            // part identifier.
            if (part == null)
                return string.Empty;
            object attr = PropertyTool.GetAttribute(part.Tag, "MouldId");
            if (attr != null && !string.IsNullOrEmpty(attr.ToString()))
            {
                return attr.ToString();
            }
            var systemConfig = ConfigData.Config;
            if (string.IsNullOrEmpty(systemConfig?.RegularExpressionForMoldNumber))
            {
                // Without a configured pattern, the whole part identifier serves as the mould id.
                return part.JournalIdentifier;
            }

            // 如果为空 使用正则匹配出模号
            Match match = Regex.Match(part.JournalIdentifier, systemConfig.RegularExpressionForMoldNumber);
            // A failed match yields an empty string. For example, the pattern ^[A-Z]+\d+ on
            // "MD2301-core" gives "MD2301".
            return match.Value;
        }
    }
}
