/*
 * Drives a Block Styler dialog that gathers part details for a new electrode or program component
 * and keeps them in the shared Data object. Every block change lands in update_cb, which copies
 * that block's value into Data, recomputes the preview file name and then calls RefreshControls to
 * push all of Data back into the blocks. Picking a component loads its prototype part's attributes
 * into Data through ReadPartInformation. Switching the object type rebuilds the selection filter
 * and clears the current pick, and filter_cb further screens what the user may select.
 */
#pragma warning disable
using System;
using System.Collections.Generic;
using System.Resources;
using GalnoZo.Config;
using ValvaNia.Base;
using ValvaNia.Utils;
using NXOpen;
using BlockStyler = NXOpen.BlockStyler;
namespace ValvaNia.ElectrodeAssembly
{

	internal class CreateComponentDialog : ValvaNia.Base.DialogBase
	{

		public ValvaNia.ElectrodeAssembly.CreateComponentData Data { get; set; }

		/// <summary>
		/// Layout bytes for the dialog come from the PelvaLio project resources, while block labels
		/// are looked up through CreateComponentRes.
		/// </summary>
		protected override byte[] DlxResource => PelvaLio.Properties.Resources.CreateComponentDialog;

		protected override System.Resources.ResourceManager DlxLableResource => CreateComponentRes.ResourceManager;

		/// <summary>
		/// Apply performs no work; values reach Data one block at a time in update_cb.
		/// </summary>
		public override int apply_cb() => 0;

		public override int filter_cb(NXOpen.BlockStyler.UIBlock block, NXOpen.TaggedObject selectedObject)

		{
			// The exact-type test means only objects whose runtime type is Component itself take
			// this branch. Such a component is turned away with 0 when its lower-cased display
			// name is in ExcludComponents, so that list has to hold lower-case names, or when it
			// has child components, which leaves only leaf components selectable.
			if (selectedObject.GetType() == typeof(NXOpen.Assemblies.Component))
			{
				NXOpen.Assemblies.Component component = (NXOpen.Assemblies.Component)selectedObject;
				if (this.Data.ExcludComponents.Contains(component.DisplayName.ToLower()) || component.GetChildren().Length != 0)
				{
					return 0;
				}
			}
			else if (selectedObject is NXOpen.Body && this.Data.ObjectType != SelectObjectTypeEnum.Component)
			{
				NXOpen.Body body = (NXOpen.Body)selectedObject;
				// Outside Component mode a body that belongs to a component occurrence is refused,
				// so only bodies with no owning component go on to the base filter.
				if (body.OwningComponent != null)
				{
					return 0;
				}
			}
			return base.filter_cb(block, selectedObject);
		}

		/// <summary>
		/// Rewrites every block from Data, so the dialog mirrors Data after each update_cb and
		/// after a component pick, replacing whatever the blocks held.
		/// </summary>
		private void RefreshControls()

		{
			// The title switches on IsElectrode between the program-component and component
			// captions.
			if (!this.Data.IsElectrode)
			{
				this.theDialog.TopBlock.Label = CreateComponentRes.Create_Program_Component;
			}
			else
			{
				this.theDialog.TopBlock.Label = CreateComponentRes.Create_Component;
			}
			this.enumObjectType.GetProperties().SetEnum("Value", (int)this.Data.ObjectType);
			this.stringPartNumber.GetProperties().SetString("Value", this.Data.PartNumber);
			this.stringMouldNumber.GetProperties().SetString("Value", this.Data.MouldID);
			this.stringPartName.GetProperties().SetString("Value", this.Data.PartName);
			this.stringPartMaterial.GetProperties().SetString("Value", this.Data.PartMaterial);
			this.stringDesigners.GetProperties().SetString("Value", this.Data.Designers);
			this.integerPartQuantity.GetProperties().SetInteger("Value", this.Data.PartQuantity);
			this.stringCustomerInformation.GetProperties().SetString("Value", this.Data.CustomerInformation);
			this.labelComponentNamePreview.GetProperties().SetString("Label", this.Data.PreviewFileName);
			// Each suggestion list comes from a config string split on commas and semicolons with
			// empty entries dropped, e.g. "Steel,Copper;;Brass" gives the three items Steel,
			// Copper and Brass.
			string[] listItems = GalnoZo.Config.ConfigData.Config.DefaultDesignInterface.PartNameBaseInformation.Split(new string[]
			{
				",",
				";"
			}, StringSplitOptions.RemoveEmptyEntries);
			this.stringPartName.GetProperties().SetStrings("ListItems", listItems);
			listItems = GalnoZo.Config.ConfigData.Config.DefaultDesignInterface.PartsMaterialBaseInformation.Split(new string[]
			{
				",",
				";"
			}, StringSplitOptions.RemoveEmptyEntries);
			this.stringPartMaterial.GetProperties().SetStrings("ListItems", listItems);
			listItems = GalnoZo.Config.ConfigData.Config.DefaultDesignInterface.DesignerBaseInformation.Split(new string[]
			{
				",",
				";"
			}, StringSplitOptions.RemoveEmptyEntries);
			this.stringDesigners.GetProperties().SetStrings("ListItems", listItems);
			listItems = GalnoZo.Config.ConfigData.Config.DefaultDesignInterface.CustomerBaseInformation.Split(new string[]
			{
				",",
				";"
			}, StringSplitOptions.RemoveEmptyEntries);
			this.stringCustomerInformation.GetProperties().SetStrings("ListItems", listItems);
		}

		/// <summary>
		/// UpdateSelectionFilter also empties the selection block, so the dialog opens with nothing
		/// picked whatever Data.SelectObjects holds.
		/// </summary>
		public override void dialogShown_cb()
		{
			this.RefreshControls();
			this.UpdateSelectionFilter();
		}

		public override void initialize_cb()
		{
			try
			{
				// Each handle is found by its ID in the dialog layout; if a lookup or cast throws,
				// the error is shown in a message box and the handles after it stay null.
				this.group0 = (NXOpen.BlockStyler.Group)this.theDialog.TopBlock.FindBlock("group0");
				this.enumObjectType = (NXOpen.BlockStyler.Enumeration)this.theDialog.TopBlock.FindBlock("enumObjectType");
				this.buttonUndo = (NXOpen.BlockStyler.Button)this.theDialog.TopBlock.FindBlock("buttonUndo");
				this.selectionObject = (NXOpen.BlockStyler.SelectObject)this.theDialog.TopBlock.FindBlock("selection_Object");
				this.group = (NXOpen.BlockStyler.Group)this.theDialog.TopBlock.FindBlock("group");
				this.stringMouldNumber = (NXOpen.BlockStyler.StringBlock)this.theDialog.TopBlock.FindBlock("stringMouldNumber");
				this.stringPartNumber = (NXOpen.BlockStyler.StringBlock)this.theDialog.TopBlock.FindBlock("stringPartNumber");
				this.stringPartName = (NXOpen.BlockStyler.StringBlock)this.theDialog.TopBlock.FindBlock("stringPartName");
				this.stringPartMaterial = (NXOpen.BlockStyler.StringBlock)this.theDialog.TopBlock.FindBlock("stringPartMaterial");
				this.integerPartQuantity = (NXOpen.BlockStyler.IntegerBlock)this.theDialog.TopBlock.FindBlock("integerPartQuantity");
				this.stringDesigners = (NXOpen.BlockStyler.StringBlock)this.theDialog.TopBlock.FindBlock("stringDesigners");
				this.stringCustomerInformation = (NXOpen.BlockStyler.StringBlock)this.theDialog.TopBlock.FindBlock("stringCustomerInformation");
				this.labelComponentName = (NXOpen.BlockStyler.Label)this.theDialog.TopBlock.FindBlock("labelComponentName");
				this.labelComponentNamePreview = (NXOpen.BlockStyler.Label)this.theDialog.TopBlock.FindBlock("labelComponentNamePreview");
			}
			catch (Exception ex)
			{
				DialogBase.theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
			}
		}

		public override int update_cb(NXOpen.BlockStyler.UIBlock block)

		{
			try
			{
				// Changing the object type stores it and rebuilds the selection filter, which also
				// clears any current pick.
				if (block == this.enumObjectType)
				{
					NXOpen.BlockStyler.PropertyList properties = this.enumObjectType.GetProperties();
					this.Data.ObjectType = (SelectObjectTypeEnum)properties.GetEnum("Value");
					this.UpdateSelectionFilter();
				}
				else if (block == this.selectionObject)
				{
					// The selected objects are copied into Data before the property list is
					// disposed, then the first of them drives the attribute read.
					NXOpen.BlockStyler.PropertyList properties = this.selectionObject.GetProperties();
					this.Data.SelectObjects = properties.GetTaggedObjectVector("SelectedObjects");
					properties.Dispose();
					this.OnSelectionChanged(this.Data);
				}
				else if (block == this.buttonUndo)
				{
					// Reset empties the selection block only; Data.SelectObjects and the fields
					// read from an earlier pick are left as they are.
					this.selectionObject.GetProperties().SetTaggedObjectVector("SelectedObjects", new NXOpen.TaggedObject[0]);
				}
				else if (block == this.stringPartNumber)
				{
					// The text and integer blocks each copy their current value straight into the
					// matching Data field.
					this.Data.PartNumber = this.stringPartNumber.GetProperties().GetString("Value");
				}
				else if (block == this.stringMouldNumber)
				{
					this.Data.MouldID = this.stringMouldNumber.GetProperties().GetString("Value");
				}
				else if (block == this.stringPartName)
				{
					this.Data.PartName = this.stringPartName.GetProperties().GetString("Value");
				}
				else if (block == this.stringPartMaterial)
				{
					this.Data.PartMaterial = this.stringPartMaterial.GetProperties().GetString("Value");
				}
				else if (block == this.stringDesigners)
				{
					this.Data.Designers = this.stringDesigners.GetProperties().GetString("Value");
				}
				else if (block == this.integerPartQuantity)
				{
					this.Data.PartQuantity = this.integerPartQuantity.GetProperties().GetInteger("Value");
				}
				else if (block == this.stringCustomerInformation)
				{
					this.Data.CustomerInformation = this.stringCustomerInformation.GetProperties().GetString("Value");
				}
			}
			catch (Exception ex)
			{
				DialogBase.theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
			}
			// These run even when a branch above threw, so the preview name and all blocks are
			// resynced from Data after every change.
			this.UpdatePreviewName(this.Data);
			this.RefreshControls();
			return 0;
		}

		private void OnSelectionChanged(ValvaNia.ElectrodeAssembly.CreateComponentData data)
		{
			// Only the first selected object is used, and only when it is a component whose
			// prototype part is loaded; a body selection leaves Data's part fields untouched.
			if (data != null && data.SelectObjects != null && data.SelectObjects.Length >= 1)
			{
				NXOpen.Assemblies.Component component = data.SelectObjects[0] as NXOpen.Assemblies.Component;
				if (component != null && component.Prototype != null)
				{
					this.ReadPartInformation(data, component.Prototype);
					this.RefreshControls();
				}
			}
		}

		private void ReadPartInformation(ValvaNia.ElectrodeAssembly.CreateComponentData data, NXOpen.NXObject source)
		{
			SystemConfig config = ConfigData.Config;
			DesignInformationInterface defaultDesignInterface = config.DefaultDesignInterface;
			if (defaultDesignInterface != null)
			{
				// The design interface's property values are turned into a dynamic MouldProperty
				// object that PropertyTool fills from the source object; each configured attribute
				// name is then read back from that object.
				List<string> objectPropertyValue = ReflectionTool.GetObjectPropertyValue(config.DefaultDesignInterface);
				object mouldProperty = ReflectionTool.GetDynamic("MouldProperty", objectPropertyValue);
				PropertyTool.ReadPropertyToObject(mouldProperty, source);
				object propertyValueByName = ReflectionTool.GetPropertyValueByName(mouldProperty, defaultDesignInterface.MouldIDAttributeName);
				// A null lookup leaves the existing Data value in place, so fields typed earlier
				// survive a pick of a part lacking that attribute.
				if (propertyValueByName != null)
				{
					data.MouldID = Convert.ToString(propertyValueByName);
				}
				propertyValueByName = ReflectionTool.GetPropertyValueByName(mouldProperty, defaultDesignInterface.PartNoAttributeName);
				if (propertyValueByName != null)
				{
					data.PartNumber = Convert.ToString(propertyValueByName);
				}
				propertyValueByName = ReflectionTool.GetPropertyValueByName(mouldProperty, defaultDesignInterface.PartNameAttributeName);
				if (propertyValueByName != null)
				{
					data.PartName = Convert.ToString(propertyValueByName);
				}
				propertyValueByName = ReflectionTool.GetPropertyValueByName(mouldProperty, defaultDesignInterface.PartMaterialAttributeName);
				if (propertyValueByName != null)
				{
					data.PartMaterial = Convert.ToString(propertyValueByName);
				}
				propertyValueByName = ReflectionTool.GetPropertyValueByName(mouldProperty, defaultDesignInterface.DesignerAttributeName);
				if (propertyValueByName != null)
				{
					data.Designers = Convert.ToString(propertyValueByName);
				}
				propertyValueByName = ReflectionTool.GetPropertyValueByName(mouldProperty, defaultDesignInterface.CustomerAttributeName);
				if (propertyValueByName != null)
				{
					data.CustomerInformation = Convert.ToString(propertyValueByName);
				}
			}
			// Only a null MouldID falls back to the part name; an empty string read from an
			// attribute is kept.
			if (data.MouldID == null)
			{
				data.MouldID = source.Name;
			}
			// The preview is recomputed here because RefreshControls, called next by
			// OnSelectionChanged, shows PreviewFileName as it stands.
			this.UpdatePreviewName(data);		
		}

		/// <summary>
		/// Fills the {MouldID} and {PartID} placeholders of the electrode or program naming rule.
		/// With rule "{MouldID}-{PartID}-E", MouldID "M100" and PartNumber "P7" the preview is
		/// "M100-P7-E"; a null value replaces its placeholder with nothing, giving "M100--E" when
		/// PartNumber is null.
		/// </summary>
		private void UpdatePreviewName(ValvaNia.ElectrodeAssembly.CreateComponentData data)
		{
			SystemConfig config = ConfigData.Config;
			if (data.IsElectrode)
			{
				string electrodeComponentNameRule = config.ElectrodeComponentNameRule;
				electrodeComponentNameRule = electrodeComponentNameRule.Replace("{MouldID}", data.MouldID);
				electrodeComponentNameRule = electrodeComponentNameRule.Replace("{PartID}", data.PartNumber);
				data.PreviewFileName = electrodeComponentNameRule;
			}
			else
			{
				string programComponentNameRule = config.ProgramComponentNameRule;
				programComponentNameRule = programComponentNameRule.Replace("{MouldID}", data.MouldID);
				programComponentNameRule = programComponentNameRule.Replace("{PartID}", data.PartNumber);
				data.PreviewFileName = programComponentNameRule;
			}
		}

		public void UpdateSelectionFilter()
		{
			// Both branches install a single mask with ClearAndEnableSpecific, replacing any
			// earlier filter, and clear the selection so objects picked under the old type are not
			// kept.
			if (this.Data.ObjectType == SelectObjectTypeEnum.Component)
			{
				NXOpen.Selection.SelectionAction action = NXOpen.Selection.SelectionAction.ClearAndEnableSpecific;
				NXOpen.Selection.MaskTriple[] filterTriples = new NXOpen.Selection.MaskTriple[]
				{
					new NXOpen.Selection.MaskTriple(NXOpen.UF.UFConstants.UF_component_type, 0, 32)
				};
				this.selectionObject.SetSelectionFilter(action, filterTriples);
				this.selectionObject.PointOverlay = false;
				this.selectionObject.GetProperties().SetTaggedObjectVector("SelectedObjects", new NXOpen.TaggedObject[0]);
			}
			else
			{
				// Body mode accepts solid bodies only, so filter_cb only has to screen bodies by
				// their owner in this mode.
				NXOpen.Selection.SelectionAction action = NXOpen.Selection.SelectionAction.ClearAndEnableSpecific;
				NXOpen.Selection.MaskTriple[] filterTriples = new NXOpen.Selection.MaskTriple[]
				{
					new NXOpen.Selection.MaskTriple(NXOpen.UF.UFConstants.UF_solid_type, 0, NXOpen.UF.UFConstants.UF_UI_SEL_FEATURE_SOLID_BODY)
				};
				this.selectionObject.SetSelectionFilter(action, filterTriples);
				this.selectionObject.PointOverlay = false;
				this.selectionObject.GetProperties().SetTaggedObjectVector("SelectedObjects", new NXOpen.TaggedObject[0]);
			}
		}

		/// <summary>
		/// Data has to be assigned before the dialog is shown, since the callbacks read it without
		/// a null check.
		/// </summary>
		public CreateComponentDialog()
		{
		}

		/// <summary>
		/// The block handles below are filled by initialize_cb; their layout IDs must match the
		/// strings passed to FindBlock there.
		/// </summary>
		private BlockStyler.Group group0;

		private BlockStyler.Enumeration enumObjectType;

		private BlockStyler.Button buttonUndo;

		private BlockStyler.SelectObject selectionObject;

		private BlockStyler.Group group;

		private BlockStyler.StringBlock stringMouldNumber;

		private BlockStyler.StringBlock stringPartNumber;

		private BlockStyler.StringBlock stringPartName;

		private BlockStyler.StringBlock stringPartMaterial;

		private BlockStyler.IntegerBlock integerPartQuantity;

		private BlockStyler.StringBlock stringDesigners;

		private BlockStyler.StringBlock stringCustomerInformation;

		private BlockStyler.Label labelComponentName;

		private BlockStyler.Label labelComponentNamePreview;
	}
}
