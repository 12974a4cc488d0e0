/*
 * Connects a Block Styler dialog layout to typed fields and routes its callbacks, taking the
 * layout from an embedded byte resource and its labels from the ElectrodeProgramRes resource
 * manager. initialize_cb looks up every block by its string ID and stores it in a field. update_cb
 * later compares the block passed in against those fields by reference to pick a branch. The
 * fields are the only shared state, so initialize_cb has to run before update_cb can match
 * anything; until then each field is null and no branch is taken. Any exception in either callback
 * is shown in an NX error message box instead of being rethrown.
 */
using System;
using System.Resources;
using ValvaNia.Base;
using NXOpen.BlockStyler;

namespace ValvaNia.CAM
{
	public class ElectrodeProgramDialog : DialogBase
	{
		/// <summary>
		/// Each block field is assigned once in initialize_cb, cast from the block whose ID string
		/// is given there, and stays null if that lookup step is never reached.
		/// </summary>
		private TabControl tabControl;

		private Group tabPage1;

		private Button buttonAnalyze;

		private Button buttonAuto;

		private StringBlock stringToolLibrary;

		private Button buttonPrevious;

		private Button buttonNext;

		private Button buttonApply;

		private Button buttonShowMore;

		private ScrolledWindow windowLeft;

		private Tree treeProgram;

		private ScrolledWindow windowRight;

		private TabControl tabControl1;

		private Group tabPage2;

		private Tree treeManufacturingScheme;

		private DrawingArea drawingArea0;

		private Group tabPage4;

		private Table table2;

		private Label label013;

		private Label label012;

		private Toggle useRough;

		private StringBlock stringRoughMaterials;

		private DoubleBlock roughGap;

		private Toggle useSemiFinish;

		private StringBlock stringSemiFinishMaterials;

		private DoubleBlock semiFinishGap;

		private Toggle useFine;

		private StringBlock stringFinishMaterials;

		private DoubleBlock finishGap;

		private DoubleBlock doubleDatumPlaneSafetyDistance;

		private DoubleBlock doubleTopResidualHeight;

		private Enumeration enumProcessingMethod;

		private Group tabPage3;

		private Toggle toggleShopDocumentation;

		private StringBlock stringTemplate;

		private Table table1;

		private Toggle toggleGougeCheck;

		private Toggle toggleToolCollisionCheck;

		private Tree treeMachine;

		private Group tabPage;

		private Button buttonOpen;

		private Tree treeWorkpiece;

		/// <summary>
		/// Supplies the dialog as raw bytes from the embedded resource named
		/// ElectrodeProgramDialog.
		/// </summary>
		protected override byte[] DlxResource => global::PelvaLio.Properties.Resources.ElectrodeProgramDialog;

		/// <summary>
		/// ElectrodeProgramRes.ResourceManager builds its ResourceManager for
		/// ValvaNia.CAM.ElectrodeProgramRes on first access and returns the same instance
		/// afterwards.
		/// </summary>
		protected override ResourceManager DlxLableResource => ElectrodeProgramRes.ResourceManager;

		/// <summary>
		/// Returns 0 without reading any block value.
		/// </summary>
		public override int apply_cb()
		{
			return 0;
		}

		public override void dialogShown_cb()
		{
		}

		public override void initialize_cb()
		{
			try
			{
				// The ID strings must match the layout's block IDs exactly, and each cast must fit
				// that block's type; a wrong type throws InvalidCastException, which stops the
				// sequence so every later field stays null.
				tabControl = (TabControl)theDialog.TopBlock.FindBlock("tabControl");
				tabPage1 = (Group)theDialog.TopBlock.FindBlock("tabPage1");
				buttonAnalyze = (Button)theDialog.TopBlock.FindBlock("buttonAnalyze");
				buttonAuto = (Button)theDialog.TopBlock.FindBlock("buttonAuto");
				stringToolLibrary = (StringBlock)theDialog.TopBlock.FindBlock("stringToolLibrary");
				buttonPrevious = (Button)theDialog.TopBlock.FindBlock("buttonPrevious");
				buttonNext = (Button)theDialog.TopBlock.FindBlock("buttonNext");
				buttonApply = (Button)theDialog.TopBlock.FindBlock("buttonApply");
				buttonShowMore = (Button)theDialog.TopBlock.FindBlock("buttonShowMore");
				// Block IDs do not always follow the field names: this ID is capitalised as
				// WindowLeft, and RoughGap, SemiFinishGap, FinishGap and the underscore-separated
				// datum and top-height IDs differ from their fields in the same way.
				windowLeft = (ScrolledWindow)theDialog.TopBlock.FindBlock("WindowLeft");
				treeProgram = (Tree)theDialog.TopBlock.FindBlock("treeProgram");
				windowRight = (ScrolledWindow)theDialog.TopBlock.FindBlock("WindowRight");
				tabControl1 = (TabControl)theDialog.TopBlock.FindBlock("tabControl1");
				tabPage2 = (Group)theDialog.TopBlock.FindBlock("tabPage2");
				treeManufacturingScheme = (Tree)theDialog.TopBlock.FindBlock("treeManufacturingScheme");
				drawingArea0 = (DrawingArea)theDialog.TopBlock.FindBlock("drawingArea0");
				tabPage4 = (Group)theDialog.TopBlock.FindBlock("tabPage4");
				table2 = (Table)theDialog.TopBlock.FindBlock("table2");
				label013 = (Label)theDialog.TopBlock.FindBlock("label013");
				label012 = (Label)theDialog.TopBlock.FindBlock("label012");
				useRough = (Toggle)theDialog.TopBlock.FindBlock("useRough");
				stringRoughMaterials = (StringBlock)theDialog.TopBlock.FindBlock("stringRoughMaterials");
				roughGap = (DoubleBlock)theDialog.TopBlock.FindBlock("RoughGap");
				useSemiFinish = (Toggle)theDialog.TopBlock.FindBlock("useSemiFinish");
				stringSemiFinishMaterials = (StringBlock)theDialog.TopBlock.FindBlock("stringSemiFinishMaterials");
				semiFinishGap = (DoubleBlock)theDialog.TopBlock.FindBlock("SemiFinishGap");
				useFine = (Toggle)theDialog.TopBlock.FindBlock("useFine");
				stringFinishMaterials = (StringBlock)theDialog.TopBlock.FindBlock("stringFinishMaterials");
				finishGap = (DoubleBlock)theDialog.TopBlock.FindBlock("FinishGap");
				doubleDatumPlaneSafetyDistance = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleDatum_Plane_Safety_Distance");
				doubleTopResidualHeight = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleTop_Residual_Height");
				enumProcessingMethod = (Enumeration)theDialog.TopBlock.FindBlock("enumProcessingMethod");
				tabPage3 = (Group)theDialog.TopBlock.FindBlock("tabPage3");
				toggleShopDocumentation = (Toggle)theDialog.TopBlock.FindBlock("toggleShopDocumentation");
				stringTemplate = (StringBlock)theDialog.TopBlock.FindBlock("stringTemplate");
				table1 = (Table)theDialog.TopBlock.FindBlock("table1");
				toggleGougeCheck = (Toggle)theDialog.TopBlock.FindBlock("toggleGougeCheck");
				toggleToolCollisionCheck = (Toggle)theDialog.TopBlock.FindBlock("toggleToolCollisionCheck");
				treeMachine = (Tree)theDialog.TopBlock.FindBlock("treeMachine");
				tabPage = (Group)theDialog.TopBlock.FindBlock("tabPage");
				buttonOpen = (Button)theDialog.TopBlock.FindBlock("buttonOpen");
				treeWorkpiece = (Tree)theDialog.TopBlock.FindBlock("treeWorkpiece");
			}
			catch (Exception ex)
			{
				// The exception text, stack trace included, is shown to the user, and
				// initialize_cb itself then returns normally.
				DialogBase.theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
			}
		}

		/// <summary>
		/// Checks the changed block against the fields in a fixed order with reference equality, so
		/// the first field that is the same object decides the branch; containers such as tabPage1,
		/// the trees and the tables are not listed.
		/// </summary>
		public override int update_cb(UIBlock block)
		{
			try
			{
				if (block == buttonAnalyze)
				{
				}
				else if (block == buttonAuto)
				{
				}
				else if (block == stringToolLibrary)
				{
				}
				else if (block == buttonPrevious)
				{
				}
				else if (block == buttonNext)
				{
				}
				else if (block == buttonApply)
				{
				}
				else if (block == buttonShowMore)
				{
				}
				else if (block == drawingArea0)
				{
				}
				else if (block == label013)
				{
				}
				else if (block == label012)
				{
				}
				else if (block == useRough)
				{
				}
				else if (block == stringRoughMaterials)
				{
				}
				else if (block == roughGap)
				{
				}
				else if (block == useSemiFinish)
				{
				}
				else if (block == stringSemiFinishMaterials)
				{
				}
				else if (block == semiFinishGap)
				{
				}
				else if (block == useFine)
				{
				}
				else if (block == stringFinishMaterials)
				{
				}
				else if (block == finishGap)
				{
				}
				else if (block == doubleDatumPlaneSafetyDistance)
				{
				}
				else if (block == doubleTopResidualHeight)
				{
				}
				else if (block == enumProcessingMethod)
				{
				}
				else if (block == toggleShopDocumentation)
				{
				}
				else if (block == stringTemplate)
				{
				}
				else if (block == toggleGougeCheck)
				{
				}
				else if (block == toggleToolCollisionCheck)
				{
				}
				else if (block == buttonOpen)
				{
				}
			}
			catch (Exception ex)
			{
				// Errors are reported but not propagated, and the method then still returns 0.
				DialogBase.theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
			}
			return 0;
		}
	}
}
