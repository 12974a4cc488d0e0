/*
 * Defines the Block Styler dialog that edits an electrode's fixture and discharge direction.
 * initialize_cb binds each block from the layout and fills the fixture, long pole and EDM head
 * lists from configuration. Each time the dialog is shown, dialogShown_cb redraws the previews and
 * copies Data into the blocks. update_cb writes a changed block back into Data and asks
 * EDMDirectionHelper to redraw. Data and EDMDirectionHelper must be set before the dialog is
 * shown, because these callbacks dereference both. apply_cb marks the helper as applied, and
 * Cancel_cb clears its previews.
 */
using PelvaLio;
using GalnoZo;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Base;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using static GalnoZo.PubClass;

namespace ValvaNia.ElectrodeBase
{
	public class EditElectrodeEDMDirectionDialog: DialogBase
	{
		private StringBlock stringEleID;
			
		private Toggle toggleModifyNCpoint;
			
		private SpecifyPoint pointFixtureCenterPoint;
			
		private Table table3;
			
		private Toggle toggleClampingBlockGen;
			
		private Toggle toggleClampingBlockShow;
			
		private DoubleBlock ClampL;
			
		private DoubleBlock ClampW;
			
		private DoubleBlock ClampH;
			
		private StringBlock stringClamping;
			
		private StringBlock stringEDMHead;
			
		private StringBlock stringClampLengthen;
			
		private Separator separator0;
			
		private Table table;
			
		private Label label01;
			
		private Label labelObjectType;
			
		private IntegerBlock integerWorkstation;
			
		private Toggle toggleEditDischargeDir;
			
		private Table tableSideDirection;
			
		private Toggle toggleSideDirectionEDM;
			
		private Label label0;
			
		private DoubleBlock doubleSideDistance;
			
		private Enumeration enumSideDirectionEDM;
			
		private SpecifyVector vectorDirection;
		
		/// <summary>
		/// Supplies the dialog layout bytes from an embedded resource; the label resource manager
		/// below supplies the block texts.
		/// </summary>
		protected override byte[] DlxResource => PelvaLio.Properties.Resources.EditElectrodeEDMDirectionDialog;

		protected override System.Resources.ResourceManager DlxLableResource => EditElectrodeEDMDirectionRes.ResourceManager;
		/// <summary>
		/// Initialize the dialog object. This override implementation obtains a runtime
		/// reference to each of the blocks defined in the *.dlx file.
		/// </summary>
		public override void initialize_cb()
		{
			try
			{
				// Each FindBlock name must match a block id in the layout. The casts throw if a
				// block is missing or has another type, and the catch below reports that.
				stringEleID = (StringBlock)theDialog.TopBlock.FindBlock("stringEleID");
				toggleModifyNCpoint = (Toggle)theDialog.TopBlock.FindBlock("toggleModifyNCpoint");
				pointFixtureCenterPoint = (SpecifyPoint)theDialog.TopBlock.FindBlock("pointFixtureCenterPoint");
				table3 = (Table)theDialog.TopBlock.FindBlock("table3");
				toggleClampingBlockGen = (Toggle)theDialog.TopBlock.FindBlock("toggleClampingBlockGen");
				toggleClampingBlockShow = (Toggle)theDialog.TopBlock.FindBlock("toggleClampingBlockShow");
				ClampL = (DoubleBlock)theDialog.TopBlock.FindBlock("ClampL");
				ClampW = (DoubleBlock)theDialog.TopBlock.FindBlock("ClampW");
				ClampH = (DoubleBlock)theDialog.TopBlock.FindBlock("ClampH");
				stringClamping = (StringBlock)theDialog.TopBlock.FindBlock("stringClamping");
				stringEDMHead = (StringBlock)theDialog.TopBlock.FindBlock("stringEDMHead");
				stringClampLengthen = (StringBlock)theDialog.TopBlock.FindBlock("stringClampLengthen");
				separator0 = (Separator)theDialog.TopBlock.FindBlock("separator0");
				table = (Table)theDialog.TopBlock.FindBlock("table");
				label01 = (Label)theDialog.TopBlock.FindBlock("label01");
				labelObjectType = (Label)theDialog.TopBlock.FindBlock("labelObjectType");
				integerWorkstation = (IntegerBlock)theDialog.TopBlock.FindBlock("integerWorkstation");
				toggleEditDischargeDir = (Toggle)theDialog.TopBlock.FindBlock("toggleEditDischargeDir");
				tableSideDirection = (Table)theDialog.TopBlock.FindBlock("tableSideDirection");
				toggleSideDirectionEDM = (Toggle)theDialog.TopBlock.FindBlock("toggleSideDirectionEDM");
				label0 = (Label)theDialog.TopBlock.FindBlock("label0");
				doubleSideDistance = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleSideDistance");
				enumSideDirectionEDM = (Enumeration)theDialog.TopBlock.FindBlock("enumSideDirectionEDM");
				vectorDirection = (SpecifyVector)theDialog.TopBlock.FindBlock("vectorDirection");
				// Setup runs only after every block is bound, because it writes to the clamping,
				// long pole and EDM head string blocks.
				Setup();
			}
			catch (Exception ex)
			{
				DialogBase.theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
			}
		}

		/// <summary>
		/// Every list starts with "None" and is followed by the template names in configuration
		/// order. For example, fixtures F1 and F2 give None, F1, F2. When DefaultFixtureTemplate is
		/// null, none of the three lists is changed.
		/// </summary>
		void Setup()
		{
			SystemConfig configs = ConfigData.Config;
			ElectrodeBaseConfig fixtureConfig = configs.DefaultElectrodeBaseConfig;
			List<string> strList = new List<string>();
			if (fixtureConfig.DefaultFixtureTemplate != null)
			{
				strList.Clear();
				strList.Add("None");
				foreach (ElectrodeFixtureTypeTemplate item in fixtureConfig.DefaultFixtureTemplate.ElectrodeFixtures)
				{
					strList.Add(item.Name);
				}
				stringClamping.GetProperties().SetStrings("ListItems", strList.ToArray());

				strList.Clear();
				strList.Add("None");
				foreach (LongPoleTypeTemplate item in fixtureConfig.DefaultFixtureTemplate.LongPoles)
				{
					strList.Add(item.Name);
				}
				stringClampLengthen.GetProperties().SetStrings("ListItems", strList.ToArray());

				strList.Clear();
				strList.Add("None");
				foreach (EDMHeadTypeTemplate item in fixtureConfig.DefaultFixtureTemplate.EDM_Heads)
				{
					strList.Add(item.Name);
				}
				stringEDMHead.GetProperties().SetStrings("ListItems", strList.ToArray());
			}
		}

		public EditElectrodeEDMDirectionData Data { get; set; }

		public EditElectrodeEDMDirectionHelper EDMDirectionHelper { get; set; }
		/// <summary>
		/// This callback is invoked when the dialog's OK button is pressed.
		/// </summary>
		/// <returns> The returned integer indicates what the 
		///   DialogState should be after this callback.  </returns>
		public override int apply_cb()
		{
			// Setting IsApplyed makes the helper's later ClearAllTags calls return without
			// deleting anything, so the objects kept for Apply survive.
			EDMDirectionHelper.IsApplyed = true;
			return 0;
		}

		/// <summary>
		/// This callback is invoked when the dialog's Cancel button is pressed.
		/// </summary>
		/// <returns> The returned integer indicates what the 
		///   DialogState should be after this callback.  </returns>
		public override int Cancel_cb()
		{
			// ClearAllTags runs before IsApplyed is reset. If an earlier apply_cb set the flag,
			// that clearing is skipped.
			EDMDirectionHelper.ClearAllTags();
            EDMDirectionHelper.IsApplyed = false;
			return base.Cancel_cb();
		}

		/// <summary>
		/// This callback is invoked each time the dialog is shown.
		/// </summary>
		public override void dialogShown_cb()
		{
			// The fixture and discharge previews are drawn from the current Data before Update
			// pushes the same values into the blocks.
			EDMDirectionHelper.PreviewFixture();
            EDMDirectionHelper.PreviewEDMDirection();
            Update();
		}

		void Update()
        {
            // Copies every value the dialog shows from Data into its block, then sets which blocks
            // are enabled.
            stringEleID.GetProperties().SetString("Value", Data.ElectrodeData.Attribute.Electorde_ID);

			toggleEditDischargeDir.GetProperties().SetLogical("Value", Data.IsEDMDirection);
			enumSideDirectionEDM.GetProperties().SetEnum("Value", (int)Data.SideDirectionType);
			toggleSideDirectionEDM.GetProperties().SetLogical("Value", Data.IsPreviewDischargeRetractDirection);
			doubleSideDistance.GetProperties().SetDouble("Value", Data.ProcessingRetractDistance);
			vectorDirection.GetProperties().SetVector("Vector", Data.Zvector3d);

			toggleClampingBlockGen.GetProperties().SetLogical("Value", Data.FixtureData.IsFixtureGenerate);
			toggleClampingBlockShow.GetProperties().SetLogical("Value", Data.FixtureData.IsFixturePreview);
			// The clamp dimension blocks are filled from FixtureData before the fixture, long pole
			// and EDM head names are set.
			ClampBlockUpdate();
			stringClamping.GetProperties().SetString("Value", Data.FixtureName);
			stringClampLengthen.GetProperties().SetString("Value", Data.LongPoleName);
			stringEDMHead.GetProperties().SetString("Value", Data.EDMHeadName);

			var type = Data.ElectrodeData.Attribute.Object_Type;
			// Reflection reads the display name of the Object_Type property and of the enum field
			// matching its value. The label becomes "<property name>：<type name>".
			PropertyInfo propertyInfo = typeof(ElectrodeAttribute).GetProperties().Where(e => e.Name == "Object_Type").FirstOrDefault();
			Type seType = typeof(ObjectTypeEnum);
			string objectType = PubClass.GetItemDispName(propertyInfo);
			objectType += "：";
			objectType += PubClass.GetItemDispName(seType.GetField(type.ToString()));
			// The workstation shows 0 unless the object is a multi-body electrode. In that case it
			// shows the WorkpiecePosition stored on the electrode object.
			int workPiecePostion = 0;
			if (type == ObjectTypeEnum.MultiBodiesElectrode)
			{
				MultiBodyElectrodeAttribute multiBodyElectrodeAttribute = PropertyTool.GetProperty<MultiBodyElectrodeAttribute>(Data.ElectrodeNxObject);
				workPiecePostion = multiBodyElectrodeAttribute.WorkpiecePosition;
			}
			labelObjectType.GetProperties().SetString("Label", objectType);
			integerWorkstation.GetProperties().SetInteger("Value", workPiecePostion);

			// A Point is created in the work part at Data.FixturePoint so that the point block has
			// a selected object to display.
			Point point = Session.GetSession().Parts.Work.Points.CreatePoint(Data.FixturePoint);
			pointFixtureCenterPoint.SetSelectedObjects(new TaggedObject[] { point });
			// Discharge direction editing is available only when Data.CheckSameZVec returns true.
			toggleEditDischargeDir.Enable = Data.CheckSameZVec();

			toggleModifyNCpoint.GetProperties().SetLogical("Value", Data.FixtureData.IsModifyFixtureCenterPoint);
			// Enable states are set after the values. EDMDirectionUpdate may also switch the
			// retract preview on.
			FixturePointUpdate();
			EDMDirectionUpdate();
			SideDirectionUpdate();
		}

		void ClampBlockUpdate()
        {
			ClampL.GetProperties().SetDouble("Value", Data.FixtureData.Length);
			ClampW.GetProperties().SetDouble("Value", Data.FixtureData.Width);
			ClampH.GetProperties().SetDouble("Value", Data.FixtureData.Height);
		}

		/// <summary>
		/// Turning direction editing on forces the retract preview on in both Data and the toggle,
		/// then redraws it. Turning it off only disables the side-type choice and leaves the
		/// preview flag unchanged.
		/// </summary>
		void EDMDirectionUpdate()
		{
			enumSideDirectionEDM.Enable = Data.IsEDMDirection;
			if (Data.IsEDMDirection && !Data.IsPreviewDischargeRetractDirection)
			{
				Data.IsPreviewDischargeRetractDirection = true;
				toggleSideDirectionEDM.GetProperties().SetLogical("Value", true);
				EDMDirectionHelper.PreviewEDMDirection();
			}
		}
		void SideDirectionUpdate()
		{
			// The vector block is editable only while direction editing is on and the side type is
			// ThreeAxis.
			vectorDirection.Enable = Data.IsEDMDirection && Data.SideDirectionType == EDMSideDirectionEnum.ThreeAxis;
		}
		void FixturePointUpdate()
        {
			pointFixtureCenterPoint.Enable = Data.FixtureData.IsModifyFixtureCenterPoint;
		}

		/// <summary>
		/// This callback is invoked when the state of a value in a dialog block is updated.
		/// </summary>
		/// <param name="block">Block that was updated.</param>
		/// The returned integer indicates what the
		/// DialogState should be after this callback.
		public override int update_cb(NXOpen.BlockStyler.UIBlock block)
		{
			// Each branch copies exactly one block's value into Data and refreshes what depends on
			// it. Any exception is shown as a message, and the callback still returns 0.
			try
			{
				if (block == toggleModifyNCpoint)
				{
					Data.FixtureData.IsModifyFixtureCenterPoint = toggleModifyNCpoint.GetProperties().GetLogical("Value");
					FixturePointUpdate();
				}
				else if (block == pointFixtureCenterPoint)
				{
					// Only the first selected object is used. If the selection is empty, Data
					// keeps its old point. The cast assumes the selection is a Point.
					TaggedObject taggedObject = pointFixtureCenterPoint.GetProperties().GetTaggedObjectVector("SelectedObjects").FirstOrDefault();
					if (taggedObject != null)
					{
						Data.FixturePoint = ((Point)taggedObject).Coordinates;
                        // The centre point is recomputed before the fixture preview is redrawn, so
                        // the preview uses the new point.
                        Data.UpdateFixtureCenterPoint();
                        EDMDirectionHelper.PreviewFixture();
                    }
				}
				else if (block == toggleClampingBlockGen)
				{
				}
				else if (block == toggleClampingBlockShow)
				{
					Data.FixtureData.IsFixturePreview = toggleClampingBlockShow.GetProperties().GetLogical("Value");
					EDMDirectionHelper.PreviewFixture();
				}
				else if (block == ClampL)
				{
					Data.FixtureData.Length = ClampL.GetProperties().GetDouble("Value");
					EDMDirectionHelper.PreviewFixture();
				}
				else if (block == ClampW)
				{
					Data.FixtureData.Width = ClampW.GetProperties().GetDouble("Value");
					EDMDirectionHelper.PreviewFixture();
				}
				else if (block == ClampH)
				{
					Data.FixtureData.Height = ClampH.GetProperties().GetDouble("Value");
					EDMDirectionHelper.PreviewFixture();
				}
				else if (block == stringClamping)
				{
					Data.FixtureName = stringClamping.GetProperties().GetString("Value");
					EDMDirectionHelper.PreviewFixture();
					// The dimension blocks are refreshed after the fixture name changes, so they
					// show the dimensions FixtureData holds for the new name.
					ClampBlockUpdate();
				}
				else if (block == stringClampLengthen)
				{
					Data.LongPoleName = stringClampLengthen.GetProperties().GetString("Value");
					EDMDirectionHelper.PreviewFixture();
				}
				else if (block == stringEDMHead)
				{
					Data.EDMHeadName = stringEDMHead.GetProperties().GetString("Value");
					EDMDirectionHelper.PreviewFixture();
				}
				else if (block == toggleEditDischargeDir)
				{
					// Both enable rules depend on IsEDMDirection, so both are rerun after it
					// changes.
					Data.IsEDMDirection = toggleEditDischargeDir.GetProperties().GetLogical("Value");
					EDMDirectionUpdate();
					SideDirectionUpdate();
				}
				else if (block == toggleSideDirectionEDM)
                {
					Data.IsPreviewDischargeRetractDirection = toggleSideDirectionEDM.GetProperties().GetLogical("Value");
					EDMDirectionHelper.PreviewEDMDirection();
				}
				else if (block == doubleSideDistance)
				{
					Data.ProcessingRetractDistance = doubleSideDistance.GetProperties().GetDouble("Value");
					EDMDirectionHelper.PreviewEDMDirection();
				}
				else if (block == enumSideDirectionEDM)
				{
					// The distance block is rewritten from Data after the side type changes,
					// keeping the block in step with the retract distance Data now holds before
					// the preview is redrawn.
					Data.SideDirectionType = (EDMSideDirectionEnum)enumSideDirectionEDM.GetProperties().GetEnum("Value");
					SideDirectionUpdate();
                    doubleSideDistance.GetProperties().SetDouble("Value", Data.ProcessingRetractDistance);
                    EDMDirectionHelper.PreviewEDMDirection();
				}
				else if (block == vectorDirection)
				{
					// The vector taken from the block is used as the new Z direction for the
					// preview.
					Data.Zvector3d = vectorDirection.GetProperties().GetVector("Vector");
					EDMDirectionHelper.PreviewEDMDirection();
				}
			}
			catch (Exception ex)
			{
				DialogBase.theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
			}
			return 0;
		}
	}
}
