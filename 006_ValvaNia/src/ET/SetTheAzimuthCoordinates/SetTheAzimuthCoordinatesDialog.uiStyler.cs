/*
 * Block Styler dialog built on DialogBase that binds its blocks to a shared
 * SetTheAzimuthCoordinatesData object. The layout comes from an embedded resource and the labels
 * from a resource manager. initialize_cb finds each block by name and stores it in a field.
 * dialogShown_cb then pushes the data's values into the blocks. After that, update_cb copies each
 * changed block's value back into the data. The data property must be set before the dialog is
 * shown, because the update methods read it directly. apply_cb does no work beyond returning
 * success.
 */
using System;
using NXOpen;
using NXOpen.BlockStyler;
using ValvaNia.Base;
using NXOpen.Utilities;

namespace ValvaNia.ET.SetTheAzimuthCoordinates
{
	internal class SetTheAzimuthCoordinatesDialog : DialogBase
	{
		/// <summary>
		/// All block fields are assigned in initialize_cb. If a lookup there throws, the fields
		/// after it stay null.
		/// </summary>
		NXOpen.BlockStyler.Group groupPreview;// Block类型: Group
		Tree tree_controlComponent;

		Button buttonSelect;// Block类型: Button
		Button buttonEdit;// Block类型: Button
		Button buttonDelete;// Block类型: Button
		Button buttonRevoke;// Block类型: Button
		Button buttonShow;// Block类型: Button

		NXOpen.BlockStyler.Group groupSelectObject;// Block类型: Group
		BodyCollector bodySelectChooseBody;// Block类型: Body Collector
		Button buttonCalculator;// Block类型: Button
		Enumeration enumMode;// Block类型: Enumeration
		Toggle toggleKeepTheLastSelectedObject;// Block类型: Toggle
		Toggle toggleMoveTheObjectToAbsoluteCoordinates;// Block类型: Toggle

		NXOpen.BlockStyler.Group groupCoordinatePosition;// Block类型: Group
		SpecifyOrientation manipManipulator;// Block类型: Manipulator

		NXOpen.BlockStyler.Group groupRotateAroundAnAxis;// Block类型: Group
		DoubleBlock doubleRotationAngle;// Block类型: Double
		Enumeration enumAxial;// Block类型: Enumeration
		Button buttoncWrotate;// Block类型: Button

		/// <summary>
		/// A null value here makes UiUpdata throw and makes update_cb report an error through its
		/// catch.
		/// </summary>
		public SetTheAzimuthCoordinatesData SetTheAzimuthCoordinatesData { get; set; }


		/// <summary>
		/// Returns 0 as success. The settings are already stored in the data object as the blocks
		/// change.
		/// </summary>
		public override int apply_cb()
		{
			int errorCode = 0;
			return errorCode;
		}

		/// <summary>
		/// Supplies the bytes of the dialog layout from the compiled project resources.
		/// </summary>
		protected override byte[] DlxResource
		{
			get
			{
				return PelvaLio.Properties.Resources.SetTheAzimuthCoordinatesDialog;
			}
		}

		/// <summary>
		/// Supplies the localized label texts for the blocks.
		/// </summary>
		protected override System.Resources.ResourceManager DlxLableResource
		{
			get { return SetTheAzimuthCoordinatesRes.ResourceManager; }
		}

		/// <summary>
		/// Enum values are written as integer indices; for example, AxialEnum.ZC becomes 2.
		/// ChooseBody and Manipulator are not written, so the body collector and manipulator start
		/// from their layout defaults.
		/// </summary>
		private void UiUpdata()
		{
			doubleRotationAngle.GetProperties().SetDouble("Value", SetTheAzimuthCoordinatesData.RotationAngle);
			enumMode.GetProperties().SetEnum("Value", (int)SetTheAzimuthCoordinatesData.Mode);
			enumAxial.GetProperties().SetEnum("Value", (int)SetTheAzimuthCoordinatesData.Axial);
			toggleKeepTheLastSelectedObject.GetProperties().SetLogical("Value", SetTheAzimuthCoordinatesData.KeepTheLastSelectedObject);
			toggleMoveTheObjectToAbsoluteCoordinates.GetProperties().SetLogical("Value", SetTheAzimuthCoordinatesData.MoveTheObjectToAbsoluteCoordinates);
			doubleRotationAngle.GetProperties().SetDouble("Value", SetTheAzimuthCoordinatesData.RotationAngle);
		}

		/// <summary>
		/// Finds the changed control by comparing references with each field. Only value-bearing
		/// blocks copy their state into the data; the buttons and the manipulator change nothing
		/// here.
		/// </summary>
		public override int update_cb(NXOpen.BlockStyler.UIBlock block)
		{
			try
			{
				if (block == buttonSelect)
				{
				}
				else if (block == buttonEdit)
				{
				}
				else if (block == buttonDelete)
				{
				}
				else if (block == buttonRevoke)
				{
				}
				else if (block == buttonShow)
				{
				}
				else if (block == bodySelectChooseBody)
				{
					NXOpen.BlockStyler.PropertyList properties = bodySelectChooseBody.GetProperties();
					// Stores the full current selection, replacing the previous array rather than
					// adding to it.
					SetTheAzimuthCoordinatesData.ChooseBody = properties.GetTaggedObjectVector("SelectedObjects");
					// The property list is released once the selection has been read.
					properties.Dispose();
				}
				else if (block == buttonCalculator)
				{
				}
				else if (block == enumMode)
				{
					// The block index is cast back to the enum; for example, index 1 becomes
					// ModeEnum.Complex.
					SetTheAzimuthCoordinatesData.Mode = (SetTheAzimuthCoordinatesData.ModeEnum)enumMode.GetProperties().GetEnum("Value");
				}
				else if (block == toggleKeepTheLastSelectedObject)
				{
					SetTheAzimuthCoordinatesData.KeepTheLastSelectedObject = toggleKeepTheLastSelectedObject.GetProperties().GetLogical("Value");
				}
				else if (block == toggleMoveTheObjectToAbsoluteCoordinates)
				{
					SetTheAzimuthCoordinatesData.MoveTheObjectToAbsoluteCoordinates = toggleMoveTheObjectToAbsoluteCoordinates.GetProperties().GetLogical("Value");
				}
				else if (block == manipManipulator)
				{
				}
				else if (block == doubleRotationAngle)
				{
					SetTheAzimuthCoordinatesData.RotationAngle = doubleRotationAngle.GetProperties().GetDouble("Value");
				}
				else if (block == enumAxial)
				{
					SetTheAzimuthCoordinatesData.Axial = (SetTheAzimuthCoordinatesData.AxialEnum)enumAxial.GetProperties().GetEnum("Value");
				}
				else if (block == buttoncWrotate)
				{
				}
			}
			catch (Exception ex)
			{
				// Any failure is shown with its full exception text, and the callback still
				// returns 0.
				theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
			}
			return 0;
		}

		public override void initialize_cb()
		{
			try
			{
				// Each name must match a block name in the layout. A mismatch or a wrong cast
				// throws and skips the remaining lookups.
				groupPreview = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("groupPreview");
				tree_controlComponent = (Tree)theDialog.TopBlock.FindBlock("tree_controlComponent");
				buttonSelect = (Button)theDialog.TopBlock.FindBlock("buttonSelect");
				buttonEdit = (Button)theDialog.TopBlock.FindBlock("buttonEdit");
				buttonDelete = (Button)theDialog.TopBlock.FindBlock("buttonDelete");
				buttonRevoke = (Button)theDialog.TopBlock.FindBlock("buttonRevoke");
				buttonShow = (Button)theDialog.TopBlock.FindBlock("buttonShow");
				groupSelectObject = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("groupSelectObject");
				bodySelectChooseBody = (BodyCollector)theDialog.TopBlock.FindBlock("bodySelectChooseBody");
				buttonCalculator = (Button)theDialog.TopBlock.FindBlock("buttonCalculator");
				enumMode = (Enumeration)theDialog.TopBlock.FindBlock("enumMode");
				toggleKeepTheLastSelectedObject = (Toggle)theDialog.TopBlock.FindBlock("toggleKeepTheLastSelectedObject");
				toggleMoveTheObjectToAbsoluteCoordinates = (Toggle)theDialog.TopBlock.FindBlock("toggleMoveTheObjectToAbsoluteCoordinates");
				groupCoordinatePosition = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("groupCoordinatePosition");
				manipManipulator = (SpecifyOrientation)theDialog.TopBlock.FindBlock("manipManipulator");
				groupRotateAroundAnAxis = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("groupRotateAroundAnAxis");
				doubleRotationAngle = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleRotationAngle");
				enumAxial = (Enumeration)theDialog.TopBlock.FindBlock("enumAxial");
				buttoncWrotate = (Button)theDialog.TopBlock.FindBlock("buttoncWrotate");
			}
			catch (Exception ex)
			{
				theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
			}
		}

		/// <summary>
		/// Runs after initialize_cb, so the block fields are bound before UiUpdata writes into
		/// them.
		/// </summary>
		public override void dialogShown_cb()
		{
			UiUpdata();
		}
	}
}
