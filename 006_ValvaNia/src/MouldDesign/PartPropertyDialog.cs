/*
 * Shows an assembly tree built from Data.RootItem and lets the user edit the stored part
 * properties of whichever node is selected. Selecting a node makes it the current item. It
 * highlights that component, loads its stored properties, fills blank fields from the configured
 * defaults, and puts the part's first solid body into the body selection so that a bounding size
 * string can be proposed as the specification. The current item, its property object and the
 * highlighted tag are shared by all handlers. apply_cb validates the fields and writes them back
 * to the part together with the mould id.
 */
using GalnoZo.Config;
using ValvaNia.Base;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;

namespace ValvaNia.MouldDesign
{
    internal sealed class PartPropertyDialog : DialogBase
    {
        /// <summary>
        /// Must be assigned before the dialog is shown; dialogShown_cb builds nothing when it or
        /// its RootItem is null.
        /// </summary>
        public PartPropertyData Data { get; set; }

        protected override byte[] DlxResource => PelvaLio.Properties.Resources.PartPropertyDialog;

        protected override ResourceManager DlxLableResource => PartPropertyRes.ResourceManager;

        public override void initialize_cb()
        {
            // Block ids must match the ids in the dialog layout resource; a mismatch gives a null
            // field or a failed cast.
            treeControl = (Tree)theDialog.TopBlock.FindBlock("tree_control0");
            stringMouldId = (StringBlock)theDialog.TopBlock.FindBlock("stringMouldID");
            stringComponentName = (StringBlock)theDialog.TopBlock.FindBlock("stringComName");
            stringDescription = (StringBlock)theDialog.TopBlock.FindBlock("stringDescription");
            stringSpec = (StringBlock)theDialog.TopBlock.FindBlock("stringSpec");
            stringQuantity = (StringBlock)theDialog.TopBlock.FindBlock("stringQuantity");
            labelQuantity = (Label)theDialog.TopBlock.FindBlock("labelQuantity");
            stringMaterial = (StringBlock)theDialog.TopBlock.FindBlock("stringMaterial");
            stringMouldType = (StringBlock)theDialog.TopBlock.FindBlock("stringMouldType");
            stringSupplier = (StringBlock)theDialog.TopBlock.FindBlock("stringSupplier");
            stringHeat = (StringBlock)theDialog.TopBlock.FindBlock("stringHeat");
            stringRemark = (StringBlock)theDialog.TopBlock.FindBlock("stringRemark");
            toggleIsDrawing = (Toggle)theDialog.TopBlock.FindBlock("toggIsDrawing");
            enumShapeType = (Enumeration)theDialog.TopBlock.FindBlock("enumShapeType");
            selectionBody = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selection0");
            specifyCsys = (SpecifyCSYS)theDialog.TopBlock.FindBlock("coord_system0");
            listSpec = (ListBox)theDialog.TopBlock.FindBlock("list_box0");
            enumSpecSize = (Enumeration)theDialog.TopBlock.FindBlock("enumSpecSize");
            groupCraft = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group2");
            enumCraftTemplate = (Enumeration)theDialog.TopBlock.FindBlock("enumCraftTemplate");
            stringCraftList = (StringBlock)theDialog.TopBlock.FindBlock("stringCraftList");

            treeControl.SetOnSelectHandler(OnSelect);
            // Member order fixes the enum indices read in FormatSpecification: 0 is rectangle and
            // 1 is cylinder.
            enumShapeType.GetProperties().SetEnumMembers("Value", new[] { PartPropertyRes.Shape_Rectangle, PartPropertyRes.Shape_Cylinder });
            // Indices used by FormatSpecification: 0 keeps the original order, 1 sorts small to
            // large, 2 sorts large to small and 3 puts the longer plan side first.
            enumSpecSize.GetProperties().SetEnumMembers("Value", new[] { PartPropertyRes.Original_Order, PartPropertyRes.Small_To_Large, PartPropertyRes.Large_To_Small, PartPropertyRes.Length_First });
            // Only a placeholder; LoadCurrentProperty rebuilds this list for each selected part.
            enumCraftTemplate.GetProperties().SetEnumMembers("Value", new[] { PartPropertyRes.None });
            groupCraft.GetProperties().SetLogical("Enable", true);
            stringCraftList.GetProperties().SetLogical("ReadOnlyString", false);
        }

        public override void dialogShown_cb()
        {
            if (Data == null || Data.RootItem == null)
            {
                return;
            }
            // The tree needs this column before any node is created; AddTreeNode then fills the
            // column from the root down.
            treeControl.InsertColumn(1, PartPropertyRes.Component_Name, 350);
            stringMouldId.GetProperties().SetString("WideValue", Data.MouldId ?? string.Empty);
            // Nodes are only built here, so a Data assigned after the dialog is shown is not
            // displayed.
            AddTreeNode(Data.RootItem, null, true);
        }

        /// <summary>
        /// Builds the node tree recursively, depth first, and records each node in the nodes map so
        /// OnSelect can find the item behind a clicked node. Items with children get the assembly
        /// icon and leaves get the body icon. Each node is inserted as the first child of its
        /// parent, so siblings appear in the reverse of their order in Children. Only the root call
        /// expands and selects. The selection is made with the callback flag set, so OnSelect loads
        /// the root's properties as soon as the dialog opens.
        /// </summary>
        private void AddTreeNode(PartPropertyItem item, Node parent, bool isRoot)
        {
            Node node = treeControl.CreateNode(item.DisplayName);
            node.DisplayIcon = item.Children.Count > 0 ? "Assembly" : "body";
            node.SelectedIcon = node.DisplayIcon;
            treeControl.InsertNode(node, parent, null, Tree.NodeInsertOption.AlwaysFirst);
            nodes.Add(node, item);
            foreach (PartPropertyItem child in item.Children)
            {
                AddTreeNode(child, node, false);
            }
            if (isRoot)
            {
                node.Expand(Node.ExpandOption.Expand);
                treeControl.SelectNode(node, true, true);
            }
        }

        /// <summary>
        /// Deselect events and nodes missing from the map are ignored, so the current item only
        /// changes on a real selection.
        /// </summary>
        private void OnSelect(Tree tree, Node node, int columnId, bool selected)
        {
            PartPropertyItem item;
            if (!selected || !nodes.TryGetValue(node, out item))
            {
                return;
            }
            currentItem = item;
            // The property object is fetched once per selection. Later edits and merges change
            // this same instance until apply_cb stores it.
            currentProperty = PropertyTool.GetProperty<PartPropertyInfo>(item.Part);
            HighlightCurrentComponent();
            LoadCurrentProperty();
            // The old body, CSYS and size list are cleared before the new part's body is chosen,
            // so the previous part's geometry cannot feed the new specification.
            ClearCalculationSelection();
            SelectFirstSolidBody();
        }

        /// <summary>
        /// Only one component is highlighted at a time. The previous highlight is turned off before
        /// the new component is turned on, and a root item with no Component leaves nothing
        /// highlighted.
        /// </summary>
        private void HighlightCurrentComponent()
        {
            if (highlightedComponent != Tag.Null)
            {
                ufSession.Disp.SetHighlight(highlightedComponent, 0);
                highlightedComponent = Tag.Null;
            }
            if (currentItem != null && currentItem.Component != null)
            {
                highlightedComponent = currentItem.Component.Tag;
                ufSession.Disp.SetHighlight(highlightedComponent, 1);
            }
        }

        /// <summary>
        /// Fills blank stored values before showing them. A blank Id takes the display name, and a
        /// blank Quantity takes the occurrence count of this item in Data. Config defaults are
        /// applied without overwriting, so values already stored on the part always win. The result
        /// is then copied into every edit field. Only currentProperty is changed here; nothing is
        /// written to the part until apply_cb runs.
        /// </summary>
        private void LoadCurrentProperty()
        {
            if (currentItem == null || currentProperty == null)
            {
                return;
            }
            // The count is clamped to at least 1, so an item reported with 0 occurrences still
            // gets a quantity of "1".
            int occurrenceCount = Math.Max(1, Data.GetOccurrenceCount(currentItem));
            if (string.IsNullOrWhiteSpace(currentProperty.Id))
            {
                currentProperty.Id = currentItem.DisplayName;
            }
            if (string.IsNullOrWhiteSpace(currentProperty.Quantity))
            {
                currentProperty.Quantity = occurrenceCount.ToString(CultureInfo.InvariantCulture);
            }
            // The option lists use generic configs (blank regex) as well as configs whose regex
            // matches. Only a regex match is taken as the default that fills blank fields.
            List<PartPropertyDefaultConfig> applicableConfigs = GetApplicableDefaultConfigs(currentItem.DisplayName);
            SetDefaultOptionLists(applicableConfigs);
            PartPropertyDefaultConfig defaultConfig = GetPartPropertyDefaultConfigs().FirstOrDefault(item => !string.IsNullOrWhiteSpace(item.ComponentNameRegex) && IsComponentMatch(item, currentItem.DisplayName));
            ApplyConfigToProperty(currentProperty, defaultConfig, false);

            stringComponentName.GetProperties().SetString("WideValue", currentItem.DisplayName);
            stringDescription.GetProperties().SetString("WideValue", currentProperty.Description ?? string.Empty);
            stringSpec.GetProperties().SetString("WideValue", currentProperty.Catalog ?? string.Empty);
            stringQuantity.GetProperties().SetString("WideValue", currentProperty.Quantity ?? string.Empty);
            stringMaterial.GetProperties().SetString("WideValue", currentProperty.Materials ?? string.Empty);
            stringMouldType.GetProperties().SetString("WideValue", currentProperty.MouldType ?? string.Empty);
            stringSupplier.GetProperties().SetString("WideValue", currentProperty.Supplier ?? string.Empty);
            stringHeat.GetProperties().SetString("WideValue", currentProperty.Heat ?? string.Empty);
            stringRemark.GetProperties().SetString("WideValue", currentProperty.Remark ?? string.Empty);
            // The stored flag counts as set for "Yes" in any letter case; apply_cb writes back
            // exactly "Yes" or an empty string.
            toggleIsDrawing.GetProperties().SetLogical("Value", string.Equals(currentProperty.IsDrawing, "Yes", StringComparison.OrdinalIgnoreCase));
            labelQuantity.GetProperties().SetString("Label", PartPropertyRes.Component_Count + occurrenceCount.ToString(CultureInfo.InvariantCulture));
            List<string> craftTemplateNames = new List<string> { PartPropertyRes.None };
            if (!string.IsNullOrWhiteSpace(currentProperty.CraftTemplateName))
            {
                craftTemplateNames.Add(currentProperty.CraftTemplateName);
            }
            // The list is "None" plus the stored template name, if there is one. Index 0 therefore
            // means no template, and index 1 selects the stored name.
            enumCraftTemplate.GetProperties().SetEnumMembers("Value", craftTemplateNames.Distinct().ToArray());
            if (craftTemplateNames.Count > 1)
            {
                enumCraftTemplate.GetProperties().SetEnum("Value", 1);
            }
            stringCraftList.GetProperties().SetString("WideValue", currentProperty.EleMakeCraft ?? string.Empty);
        }

        private void ClearCalculationSelection()
        {
            selectionBody.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[0]);
            specifyCsys.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[0]);
            listSpec.GetProperties().SetStrings("ListItems", new string[0]);
        }

        /// <summary>
        /// Proposes a specification from the first solid body in the part's own body list. When the
        /// item sits in a component, the body is mapped to its occurrence in that component so the
        /// selection refers to the assembly instance. The prototype body is kept if the lookup
        /// returns a null tag or throws.
        /// </summary>
        private void SelectFirstSolidBody()
        {
            if (currentItem == null || currentItem.Part == null)
            {
                return;
            }
            Body solidBody = currentItem.Part.Bodies.ToArray().FirstOrDefault(item => item.IsSolidBody);
            if (solidBody == null)
            {
                return;
            }

            TaggedObject calculationBody = solidBody;
            if (currentItem.Component != null)
            {
                try
                {
                    Tag occurrenceBodyTag = ufSession.Assem.FindOccurrence(currentItem.Component.Tag, solidBody.Tag);
                    if (occurrenceBodyTag != Tag.Null)
                    {
                        calculationBody = NXOpen.Session.GetSession().GetObjectManager().GetTaggedObject(occurrenceBodyTag);
                    }
                }
                catch (Exception)
                {
                    calculationBody = solidBody;
                }
            }

            selectionBody.SetSelectedObjects(new TaggedObject[] { calculationBody });
            // An existing specification is never replaced here. The computed size goes into the
            // spec field only when that field is still blank, which happens for a part with no
            // stored Catalog.
            CalculateSpecification();
            string specification = stringSpec.GetProperties().GetString("WideValue");
            string[] specificationItems = listSpec.GetProperties().GetStrings("ListItems");
            if (string.IsNullOrWhiteSpace(specification) && specificationItems != null && specificationItems.Length > 0)
            {
                stringSpec.GetProperties().SetString("WideValue", specificationItems[0]);
            }
        }

        /// <summary>
        /// Any change to the body, CSYS, shape or sort order recomputes the size list. Choosing a
        /// list entry copies it into the spec field, and picking a description or material applies
        /// the matching config defaults. Returns 0 for every block.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            if (block == selectionBody || block == specifyCsys || block == enumShapeType || block == enumSpecSize)
            {
                CalculateSpecification();
            }
            else if (block == listSpec)
            {
                string selectedSpec = listSpec.GetProperties().GetString("SelectedItemString");
                if (!string.IsNullOrEmpty(selectedSpec))
                {
                    stringSpec.GetProperties().SetString("WideValue", selectedSpec);
                }
            }
            else if (block == stringDescription)
            {
                ApplySelectedPartNameDefaults();
            }
            else if (block == stringMaterial)
            {
                ApplySelectedMaterialDefaults();
            }
            return 0;
        }

        public override int filter_cb(UIBlock block, TaggedObject selectedObject)
        {
            if (block == selectionBody)
            {
                // Only solid bodies can be picked in the body selection (1 accepts, 0 rejects).
                // Other blocks fall back to the base filter.
                return selectedObject is Body body && body.IsSolidBody ? 1 : 0;
            }
            return base.filter_cb(block, selectedObject);
        }

        /// <summary>
        /// Recomputes the proposed size from the first Body in the body selection. An empty
        /// selection clears the list and stops, so no merge takes place. The first object picked in
        /// the CSYS block is passed to DetailedBox as its second tag, or Tag.Null when nothing is
        /// picked. The list always gets exactly one entry.
        /// </summary>
        private void CalculateSpecification()
        {
            TaggedObject[] selectedObjects = selectionBody.GetProperties().GetTaggedObjectVector("SelectedObjects");
            Body calculationBody = selectedObjects == null ? null : selectedObjects.OfType<Body>().FirstOrDefault();
            if (calculationBody == null)
            {
                listSpec.GetProperties().SetStrings("ListItems", new string[0]);
                return;
            }

            Tag previewComponentTag = Tag.Null;
            TaggedObject[] previewComponents = specifyCsys.GetProperties().GetTaggedObjectVector("SelectedObjects");
            if (previewComponents != null && previewComponents.Length > 0)
            {
                previewComponentTag = previewComponents[0].Tag;
            }
            DetailedBox box = new DetailedBox(calculationBody.Tag, previewComponentTag);
            int shapeType = enumShapeType.GetProperties().GetEnum("Value");
            int sortType = enumSpecSize.GetProperties().GetEnum("Value");
            string specification = FormatSpecification(box, shapeType, sortType);
            listSpec.GetProperties().SetStrings("ListItems", new[] { specification });
            // Properties stored on the body itself only fill values the part left blank. Of the
            // merged values, only material is pushed into its field, and only when that field is
            // still empty.
            PartPropertyInfo bodyProperty = PropertyTool.GetProperty<PartPropertyInfo>(calculationBody);
            MergeEmptyValues(currentProperty, bodyProperty);
            if (string.IsNullOrWhiteSpace(stringMaterial.GetProperties().GetString("WideValue")) && !string.IsNullOrWhiteSpace(currentProperty.Materials))
            {
                stringMaterial.GetProperties().SetString("WideValue", currentProperty.Materials);
            }
        }

        /// <summary>
        /// Worked example with WcsLength 50, WcsWidth 80 and WcsHeight 20. Cylinder gives
        /// "Ø80.00*20.00", using the larger plan side as diameter. For rectangle, order 0 gives
        /// "50.00*80.00*20.00", 1 gives "20.00*50.00*80.00", and both 2 and 3 give
        /// "80.00*50.00*20.00". Order 3 differs from 2 only when the height is not the smallest
        /// side, because height always stays last. Invariant culture keeps the decimal point a dot.
        /// </summary>
        private static string FormatSpecification(DetailedBox box, int shapeType, int sortType)
        {
            if (shapeType == 1)
            {
                double diameter = Math.Max(box.WcsLength, box.WcsWidth);
                return string.Format(CultureInfo.InvariantCulture, "Ø{0:0.00}*{1:0.00}", diameter, box.WcsHeight);
            }
            double[] dimensions = new[] { box.WcsLength, box.WcsWidth, box.WcsHeight };
            if (sortType == 1)
            {
                Array.Sort(dimensions);
            }
            else if (sortType == 2)
            {
                Array.Sort(dimensions);
                Array.Reverse(dimensions);
            }
            else if (sortType == 3)
            {
                dimensions = new[] { Math.Max(box.WcsLength, box.WcsWidth), Math.Min(box.WcsLength, box.WcsWidth), box.WcsHeight };
            }
            return string.Format(CultureInfo.InvariantCulture, "{0:0.00}*{1:0.00}*{2:0.00}", dimensions[0], dimensions[1], dimensions[2]);
        }

        /// <summary>
        /// Walks every public instance property by reflection. The "as string" cast turns
        /// non-string properties into null, so only string values are copied, and only into target
        /// values that are null, empty or whitespace.
        /// </summary>
        private static void MergeEmptyValues(PartPropertyInfo target, PartPropertyInfo source)
        {
            if (target == null || source == null)
            {
                return;
            }
            foreach (System.Reflection.PropertyInfo property in typeof(PartPropertyInfo).GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
            {
                string targetValue = property.GetValue(target, null) as string;
                string sourceValue = property.GetValue(source, null) as string;
                if (string.IsNullOrWhiteSpace(targetValue) && !string.IsNullOrWhiteSpace(sourceValue))
                {
                    property.SetValue(target, sourceValue, null);
                }
            }
        }

        /// <summary>
        /// Stores the edited fields into currentProperty and then onto the part. It returns 1 after
        /// showing a message when no part is selected, the material is blank, or the quantity is
        /// not an integer of at least 1. For example, "0", "2.5" and "abc" are all rejected.
        /// </summary>
        public override int apply_cb()
        {
            if (currentItem == null || currentProperty == null)
            {
                theUI.NXMessageBox.Show(PartPropertyRes.Part_Property, NXMessageBox.DialogType.Error, PartPropertyRes.Please_Select_A_Part);
                return 1;
            }
            string material = stringMaterial.GetProperties().GetString("WideValue").Trim();
            string quantity = stringQuantity.GetProperties().GetString("WideValue").Trim();
            if (string.IsNullOrEmpty(material))
            {
                theUI.NXMessageBox.Show(PartPropertyRes.Part_Property, NXMessageBox.DialogType.Error, PartPropertyRes.Please_Input_Material);
                return 1;
            }
            int quantityValue;
            if (!int.TryParse(quantity, NumberStyles.Integer, CultureInfo.InvariantCulture, out quantityValue) || quantityValue < 1)
            {
                theUI.NXMessageBox.Show(PartPropertyRes.Part_Property, NXMessageBox.DialogType.Error, PartPropertyRes.Please_Input_Quantity);
                return 1;
            }
            // The Id is always reset to the display name, discarding any Id edited elsewhere.
            // SerialId is the last segment after splitting on '-' and '_': "M01-CAV_003" gives
            // "003", a name with neither character gives the whole name, and a name made only of
            // separators gives "".
            currentProperty.Id = currentItem.DisplayName;
            string[] idItems = currentProperty.Id.Split(new[] { '-', '_' }, StringSplitOptions.RemoveEmptyEntries);
            currentProperty.SerialId = idItems.LastOrDefault() ?? string.Empty;
            currentProperty.Description = stringDescription.GetProperties().GetString("WideValue");
            currentProperty.Catalog = stringSpec.GetProperties().GetString("WideValue");
            currentProperty.Quantity = quantityValue.ToString(CultureInfo.InvariantCulture);
            currentProperty.Materials = material;
            currentProperty.MouldType = stringMouldType.GetProperties().GetString("WideValue");
            currentProperty.Supplier = stringSupplier.GetProperties().GetString("WideValue");
            currentProperty.Heat = stringHeat.GetProperties().GetString("WideValue");
            currentProperty.Remark = stringRemark.GetProperties().GetString("WideValue");
            currentProperty.IsDrawing = toggleIsDrawing.GetProperties().GetLogical("Value") ? "Yes" : string.Empty;
            currentProperty.EleMakeCraft = stringCraftList.GetProperties().GetString("WideValue");
            int craftTemplateIndex = enumCraftTemplate.GetProperties().GetEnum("Value");
            string[] craftTemplateNames = enumCraftTemplate.GetProperties().GetEnumMembers("Value");
            // Index 0 is "None" and stores an empty name. Any index outside the member array also
            // stores empty.
            currentProperty.CraftTemplateName = craftTemplateIndex > 0 && craftTemplateIndex < craftTemplateNames.Length ? craftTemplateNames[craftTemplateIndex] : string.Empty;
            // Design date and designer are set only once; a later apply keeps the first values.
            // The date uses the current culture's short date format.
            if (string.IsNullOrWhiteSpace(currentProperty.DesignDate))
            {
                currentProperty.DesignDate = DateTime.Now.ToShortDateString();
            }
            if (string.IsNullOrWhiteSpace(currentProperty.Designer))
            {
                currentProperty.Designer = GetDefaultDesigner();
            }
            // The mould id is saved on every applied part as well as in Data, so the field's last
            // value also applies to later parts.
            Data.MouldId = stringMouldId.GetProperties().GetString("WideValue").Trim();
            PropertyTool.SetProperty(currentProperty, currentItem.Part);
            PropertyTool.SetMouldId(currentItem.Part, Data.MouldId);
            return 0;
        }

        /// <summary>
        /// Removes the highlight that HighlightCurrentComponent left on screen; Cancel_cb takes the
        /// same path.
        /// </summary>
        public override int close_cb()
        {
            if (highlightedComponent != Tag.Null)
            {
                ufSession.Disp.SetHighlight(highlightedComponent, 0);
                highlightedComponent = Tag.Null;
            }
            return 0;
        }

        public override int Cancel_cb()
        {
            return close_cb();
        }

        /// <summary>
        /// Uses the first entry of the designer list split on ';' or ','. A missing config, a null
        /// value or any other exception gives an empty designer.
        /// </summary>
        private static string GetDefaultDesigner()
        {
            try
            {
                string designerInfo = ConfigData.Config.DefaultDesignInterface.DesignerBaseInformation;
                return designerInfo.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads the defaults from the first mould design config only. Any failure to reach the
        /// config gives an empty list, so callers never see null.
        /// </summary>
        private static List<PartPropertyDefaultConfig> GetPartPropertyDefaultConfigs()
        {
            try
            {
                MouldDesignConfig designConfig = ConfigData.Config.MouldDesignConfigs.FirstOrDefault();
                return designConfig == null ? new List<PartPropertyDefaultConfig>() : designConfig.PartPropertyDefaultConfigs ?? new List<PartPropertyDefaultConfig>();
            }
            catch (Exception)
            {
                return new List<PartPropertyDefaultConfig>();
            }
        }

        /// <summary>
        /// The match is case-insensitive and may hit anywhere in the name unless the pattern is
        /// anchored. A config with no pattern, or one whose pattern is not a valid regex, never
        /// matches.
        /// </summary>
        private static bool IsComponentMatch(PartPropertyDefaultConfig config, string componentName)
        {
            if (config == null || string.IsNullOrWhiteSpace(config.ComponentNameRegex))
            {
                return false;
            }
            try
            {
                return Regex.IsMatch(componentName ?? string.Empty, config.ComponentNameRegex, RegexOptions.IgnoreCase);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// Keeps generic configs (blank regex) as well as configs whose regex matches the name;
        /// null entries are dropped.
        /// </summary>
        private static List<PartPropertyDefaultConfig> GetApplicableDefaultConfigs(string componentName)
        {
            return GetPartPropertyDefaultConfigs()
                .Where(item => item != null && (string.IsNullOrWhiteSpace(item.ComponentNameRegex) || IsComponentMatch(item, componentName)))
                .ToList();
        }

        /// <summary>
        /// Fills the drop-down lists of the editable fields from the applicable configs. Material
        /// options also take the configured part material list, split on ';' or ','. If that config
        /// cannot be read, the exception is swallowed and only the materials from the part configs
        /// are offered.
        /// </summary>
        private void SetDefaultOptionLists(List<PartPropertyDefaultConfig> configs)
        {
            stringDescription.GetProperties().SetStrings("ListItems", GetDistinctOptions(configs.Select(item => item.PartName)).ToArray());
            List<string> materialItems = GetDistinctOptions(configs.Select(item => item.Material));
            try
            {
                string materialInfo = ConfigData.Config.DefaultElectrodeBaseConfig.PartMaterialsBaseInformation;
                materialItems = GetDistinctOptions(materialItems.Concat((materialInfo ?? string.Empty).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))).ToList();
            }
            catch (Exception)
            {
            }
            stringMaterial.GetProperties().SetStrings("ListItems", materialItems.ToArray());
            stringMouldType.GetProperties().SetStrings("ListItems", GetDistinctOptions(configs.Select(item => item.MaterialCategory)).ToArray());
            stringSupplier.GetProperties().SetStrings("ListItems", GetDistinctOptions(configs.Select(item => item.Supplier)).ToArray());
            stringHeat.GetProperties().SetStrings("ListItems", GetDistinctOptions(configs.Select(item => item.HeatTreatment)).ToArray());
            stringRemark.GetProperties().SetStrings("ListItems", GetDistinctOptions(configs.Select(item => item.Remark)).ToArray());
        }

        /// <summary>
        /// Always starts with an empty entry so a blank choice stays available. Values are trimmed
        /// and compared case-insensitively, and the first spelling seen is kept. Example: [" P20",
        /// "p20", null, "NAK80"] gives ["", "P20", "NAK80"].
        /// </summary>
        private static List<string> GetDistinctOptions(IEnumerable<string> values)
        {
            List<string> items = new List<string> { string.Empty };
            foreach (string value in values ?? Enumerable.Empty<string>())
            {
                string item = (value ?? string.Empty).Trim();
                if (!string.IsNullOrEmpty(item) && !items.Contains(item, StringComparer.OrdinalIgnoreCase))
                {
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>
        /// With overwrite false, as at every call in this class, a config value fills a field only
        /// when the stored value is blank. In either mode a blank config value never clears a
        /// field. Catalog, quantity and drawing flag are not touched.
        /// </summary>
        private static void ApplyConfigToProperty(PartPropertyInfo property, PartPropertyDefaultConfig config, bool overwrite)
        {
            if (property == null || config == null)
            {
                return;
            }
            if (overwrite || string.IsNullOrWhiteSpace(property.Description))
            {
                if (!string.IsNullOrWhiteSpace(config.PartName))
                {
                    property.Description = config.PartName;
                }
            }
            if (overwrite || string.IsNullOrWhiteSpace(property.Materials))
            {
                if (!string.IsNullOrWhiteSpace(config.Material))
                {
                    property.Materials = config.Material;
                }
            }
            if (overwrite || string.IsNullOrWhiteSpace(property.MouldType))
            {
                if (!string.IsNullOrWhiteSpace(config.MaterialCategory))
                {
                    property.MouldType = config.MaterialCategory;
                }
            }
            if (overwrite || string.IsNullOrWhiteSpace(property.Supplier))
            {
                if (!string.IsNullOrWhiteSpace(config.Supplier))
                {
                    property.Supplier = config.Supplier;
                }
            }
            if (overwrite || string.IsNullOrWhiteSpace(property.Heat))
            {
                if (!string.IsNullOrWhiteSpace(config.HeatTreatment))
                {
                    property.Heat = config.HeatTreatment;
                }
            }
            if (overwrite || string.IsNullOrWhiteSpace(property.Remark))
            {
                if (!string.IsNullOrWhiteSpace(config.Remark))
                {
                    property.Remark = config.Remark;
                }
            }
        }

        /// <summary>
        /// Among configs accepted by the selector, a config whose regex matches the current item's
        /// name wins. Otherwise the first generic config is used. Configs with a regex that does
        /// not match are never chosen, and null comes back when no item is selected.
        /// </summary>
        private PartPropertyDefaultConfig FindSelectedDefault(Func<PartPropertyDefaultConfig, bool> selector)
        {
            if (currentItem == null)
            {
                return null;
            }
            List<PartPropertyDefaultConfig> matches = GetPartPropertyDefaultConfigs().Where(item => item != null && selector(item)).ToList();
            return matches.FirstOrDefault(item => !string.IsNullOrWhiteSpace(item.ComponentNameRegex) && IsComponentMatch(item, currentItem.DisplayName)) ?? matches.FirstOrDefault(item => string.IsNullOrWhiteSpace(item.ComponentNameRegex));
        }

        /// <summary>
        /// Picking a configured part name fills material, type, supplier, heat treatment and remark
        /// from that config; blank config values leave the fields as they are. If writing these
        /// fields brings update_cb back in, the flag makes both default handlers return at once.
        /// Without it, the material write would start ApplySelectedMaterialDefaults on top of this
        /// one.
        /// </summary>
        private void ApplySelectedPartNameDefaults()
        {
            if (applyingDefaults || currentItem == null)
            {
                return;
            }
            string partName = stringDescription.GetProperties().GetString("WideValue");
            PartPropertyDefaultConfig config = FindSelectedDefault(item => string.Equals(item.PartName, partName, StringComparison.OrdinalIgnoreCase));
            if (config == null)
            {
                return;
            }
            applyingDefaults = true;
            try
            {
                SetStringWhenConfigured(stringMaterial, config.Material);
                SetStringWhenConfigured(stringMouldType, config.MaterialCategory);
                SetStringWhenConfigured(stringSupplier, config.Supplier);
                SetStringWhenConfigured(stringHeat, config.HeatTreatment);
                SetStringWhenConfigured(stringRemark, config.Remark);
            }
            finally
            {
                applyingDefaults = false;
            }
        }

        /// <summary>
        /// Like the part-name handler, but it leaves the material field alone and fills only the
        /// fields that follow from the chosen material.
        /// </summary>
        private void ApplySelectedMaterialDefaults()
        {
            if (applyingDefaults || currentItem == null)
            {
                return;
            }
            string material = stringMaterial.GetProperties().GetString("WideValue");
            PartPropertyDefaultConfig config = FindSelectedDefault(item => string.Equals(item.Material, material, StringComparison.OrdinalIgnoreCase));
            if (config == null)
            {
                return;
            }
            applyingDefaults = true;
            try
            {
                SetStringWhenConfigured(stringMouldType, config.MaterialCategory);
                SetStringWhenConfigured(stringSupplier, config.Supplier);
                SetStringWhenConfigured(stringHeat, config.HeatTreatment);
                SetStringWhenConfigured(stringRemark, config.Remark);
            }
            finally
            {
                applyingDefaults = false;
            }
        }

        private static void SetStringWhenConfigured(StringBlock block, string value)
        {
            if (block != null && !string.IsNullOrWhiteSpace(value))
            {
                block.GetProperties().SetString("WideValue", value);
            }
        }

        /// <summary>
        /// Filled only by AddTreeNode and read only by OnSelect to turn a clicked node back into
        /// its item.
        /// </summary>
        private readonly Dictionary<Node, PartPropertyItem> nodes = new Dictionary<Node, PartPropertyItem>();
        private readonly UFSession ufSession = UFSession.GetUFSession();
        /// <summary>
        /// Tag of the single component currently highlighted, or Tag.Null; it is cleared on every
        /// new selection and on close.
        /// </summary>
        private Tag highlightedComponent = Tag.Null;
        private PartPropertyItem currentItem;
        /// <summary>
        /// Property object of the selected item. It is changed in memory by loading, merging and
        /// apply_cb, and only apply_cb stores it on the part.
        /// </summary>
        private PartPropertyInfo currentProperty;
        /// <summary>
        /// Re-entry guard set only while a default handler writes fields, so one handler's writes
        /// do not start another.
        /// </summary>
        private bool applyingDefaults;

        private Tree treeControl;
        private StringBlock stringMouldId;
        private StringBlock stringComponentName;
        private StringBlock stringDescription;
        private StringBlock stringSpec;
        private StringBlock stringQuantity;
        private Label labelQuantity;
        private StringBlock stringMaterial;
        private StringBlock stringMouldType;
        private StringBlock stringSupplier;
        private StringBlock stringHeat;
        private StringBlock stringRemark;
        private Toggle toggleIsDrawing;
        private Enumeration enumShapeType;
        private NXOpen.BlockStyler.SelectObject selectionBody;
        private SpecifyCSYS specifyCsys;
        private ListBox listSpec;
        private Enumeration enumSpecSize;
        private NXOpen.BlockStyler.Group groupCraft;
        private Enumeration enumCraftTemplate;
        private StringBlock stringCraftList;
    }
}
