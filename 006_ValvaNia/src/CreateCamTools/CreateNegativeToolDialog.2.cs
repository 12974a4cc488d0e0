/*
 * Runs a dialog for picking tools from a tool library and setting negative gap values for them,
 * and stores the choices in `Data` for later tool creation. `initialize_cb` binds the blocks,
 * loads the libraries and fills the template list. `dialogShown_cb` then loads the chosen
 * template's tools into the list box and sets the gap controls from `Data.EleProperty`.
 * `update_cb` reacts to template changes, searches and the not-gap toggle. `apply_cb` copies every
 * control value into `Data`, and `FormCallBackHelper` checks the gaps and builds `Data._Gap`.
 */
using PelvaLio;
using GalnoZo.CAM;
using GalnoZo.Utils;
using ValvaNia.Base;
using ValvaNia.CAM;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using UIBlock = NXOpen.BlockStyler.UIBlock;

namespace ValvaNia.CreateCamTools
{
    public class CreateNegativeToolDialog : DialogBase
    {
        /// <summary>
        /// Holds the loaded tool libraries; `initialize_cb` fills it through `LoadData` before the
        /// template list is built from it.
        /// </summary>
        public ToolLibraryData ToolData { get; set; } = new ToolLibraryData();
        /// <summary>
        /// Shared result of the dialog; the code that creates the tools reads `ToolTemplate`,
        /// `Listbox`, `ToggleNotGap`, `_Gap` and `ToolInfoTemplate` from it.
        /// </summary>
        public CreateNegativeToolData Data { get; set; } = new CreateNegativeToolData();

        private Enumeration enumToolTemplate;
        private StringBlock stringSearch;
        private Button buttonSearch;
        private ListBox listBox;
        private Toggle toggleNotGap;
        private Table tableGap;
        private Label label0111;
        private Label label012;
        private Toggle useRough;
        private Label label019;
        private DoubleBlock roughGap;
        private Toggle useSemiFinish;
        private Label label020;
        private DoubleBlock semiFinishGap;
        private Toggle useFinish;
        private Label label021;
        private DoubleBlock finishGap;

        public override int apply_cb()
        {
           
            // All three gap values are copied even when their toggles are off; only
            // `FormCallBackHelper` decides which of them reach `_Gap`.
            Data.ToolTemplate = enumToolTemplate.GetProperties().GetEnumAsString("Value");

            Data.FinishGap = finishGap.GetProperties().GetDouble("Value");

            Data.RoughGap = roughGap.GetProperties().GetDouble("Value");

            Data.SemiFinishGap = semiFinishGap.GetProperties().GetDouble("Value");
         
            Data.ToggleNotGap = toggleNotGap.GetProperties().GetLogical("Value");

            // Stores the selected tool names, which are later matched by exact name against
            // `ToolInfoTemplate.Tools`.
            Data.Listbox = listBox.GetSelectedItemStrings();

            // On a rejected gap, the user sees the specific warning from `FormCallBackHelper`
            // first and then this general message, and the method returns -1 instead of 0.
            if (!FormCallBackHelper())
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Information, CreateNegativeToolRes.Gap_cannot_be_0);
               
                return -1;
            }
          
            return 0;
        }

      
        /// <summary>
        /// Returns true at once when the not-gap toggle is on and leaves `_Gap` untouched.
        /// Otherwise it clears `_Gap` and adds each gap whose toggle is checked, in the order
        /// finish, semi-finish, rough. Each added gap must be strictly below zero: -0.2 is added,
        /// while 0 shows a warning and returns false, which leaves `_Gap` partly filled.
        /// </summary>
        private bool FormCallBackHelper()
        {
            if (!Data.ToggleNotGap)
            {
                // Clearing first means a second apply does not keep gaps from an earlier call,
                // even ones whose toggle is now off.
                Data._Gap.Clear();

                if (useFinish.GetProperties().GetLogical("Value"))
                {
                    Data.FinishGap = finishGap.GetProperties().GetDouble("Value");
                    if (Data.FinishGap >= 0)
                    {
                        theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, CreateNegativeToolRes.Finish_Gap_must_be_a_negative_value);
                        return false;
                    }

                    Data._Gap.Add(Data.FinishGap);
                }

                if (useSemiFinish.GetProperties().GetLogical("Value"))
                {
                    Data.SemiFinishGap = semiFinishGap.GetProperties().GetDouble("Value");
                    if (Data.SemiFinishGap >= 0)
                    {
                        theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, CreateNegativeToolRes.Semi_Finish_Gap_must_be_a_negative_value);
                        return false;
                    }

                    Data._Gap.Add(Data.SemiFinishGap);
                }

                if (useRough.GetProperties().GetLogical("Value"))
                {
                    Data.RoughGap = roughGap.GetProperties().GetDouble("Value");
                    if (Data.RoughGap >= 0)
                    {
                        theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, CreateNegativeToolRes.Rough_Gap_must_be_a_negative_value);
                        return false;
                    }

                    Data._Gap.Add(Data.RoughGap);
                }
            }

            return true;
        }

        /// <summary>
        /// Finds the library whose name matches `Data.ToolTemplate`, ignoring case, and stores deep
        /// copies of its tools in `Data.ToolInfoTemplate`. The copies let later renaming and
        /// resizing leave the library's own tools unchanged. It then fills the list box with every
        /// tool name, or with only the names that contain `Data.Search`.
        /// </summary>
        private void update_ToolInfo()
        {

            ToolLibrary toolLibrary = ToolData.ToolLibraries.FirstOrDefault(a => a.Name.Equals(Data.ToolTemplate, StringComparison.OrdinalIgnoreCase));

            if (toolLibrary != null)
            {
                Data.ToolInfoTemplate = new ToolTemplate
                {
                    TemplateName = toolLibrary.Name,
                    Tools = toolLibrary.Tools.Select(tool => CloneTool.ToClone(tool)).ToList()
                };
            }
            else
            {
                // With no matching library the template is null, the block below is skipped, and
                // the list box keeps whatever items it showed before.
                Data.ToolInfoTemplate = null;
            }

            List<string> toolNames = new List<string>();

            if (Data.ToolInfoTemplate != null)
            {
                if (string.IsNullOrEmpty(Data.Search))
                {
                    toolNames = Data.ToolInfoTemplate.Tools.Select(a => a.ToolName).ToList();
                }
                else
                {
                    // `string.Contains` compares ordinally, so the search is case-sensitive,
                    // unlike the case-insensitive library lookup above.
                    toolNames = Data.ToolInfoTemplate.Tools.Where(a => a.ToolName.Contains(Data.Search)).Select(a => a.ToolName).ToList();
                }

                listBox.SetListItems(toolNames.ToArray());
            }
        }

        /// <summary>
        /// The enum value is read first so that the list box shows the tools of the template
        /// selected when the dialog opens. `rough_gap_Cb` then loads the gap controls from
        /// `EleProperty`, and `FormCallBackHelper` builds `_Gap` from those loaded values. Its
        /// return value is not used here.
        /// </summary>
        public override void dialogShown_cb()
        {
            try
            {
                Data.ToolTemplate = enumToolTemplate.GetProperties().GetEnumAsString("Value");
                update_ToolInfo();

                toggleNotGap.Value = Data.ToggleNotGap;

                rough_gap_Cb();

                FormCallBackHelper();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// When there are no libraries, or the list is empty, the enum keeps the members defined in
        /// the dialog layout.
        /// </summary>
        private void initialComboBox()
        {
            if (ToolData.ToolLibraries == null)
            {
                return;
            }

            string[] data = ToolData.ToolLibraries.Select(lib => lib.Name).ToArray();
            if (data.Length != 0)
            {
                enumToolTemplate.SetEnumMembers(data);
            }
        }

        /// <summary>
        /// Only three blocks change state here. A template change reloads the tool list, and the
        /// search button reads the search text and refilters the list. The not-gap toggle updates
        /// `Data` and resets the gap controls from `EleProperty`. Typing in the search field alone
        /// does not filter. Any exception is shown with its full text, and 0 is always returned.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == enumToolTemplate)
                {
                    Data.ToolTemplate = enumToolTemplate.GetProperties().GetEnumAsString("Value");
                    update_ToolInfo();
                }
                else if (block == stringSearch)
                {
                }
                else if (block == buttonSearch)
                {
                    Data.Search = stringSearch.GetProperties().GetString("Value");
                    update_ToolInfo();
                }
                else if (block == listBox)
                {
                }
                else if (block == toggleNotGap)
                {
                    Data.ToggleNotGap = toggleNotGap.GetProperties().GetLogical("Value");

                    rough_gap_Cb();

                }
                else if (block == label0111)
                {
                }
                else if (block == label012)
                {
                }
                else if (block == useRough)
                {
                }
                else if (block == label019)
                {
                }
                else if (block == roughGap)
                {
                }
                else if (block == useSemiFinish)
                {
                }
                else if (block == label020)
                {
                }
                else if (block == semiFinishGap)
                {
                }
                else if (block == useFinish)
                {
                }
                else if (block == label021)
                {
                }
                else if (block == finishGap)
                {
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            return 0;
        }


        public override void initialize_cb()
        {
            try
            {
                // Each string is a block ID from the dialog layout and must match it exactly; the
                // list box is found under "list_box0".
                enumToolTemplate = (Enumeration)theDialog.TopBlock.FindBlock("enumToolTemplate");
                stringSearch = (StringBlock)theDialog.TopBlock.FindBlock("stringSearch");
                buttonSearch = (Button)theDialog.TopBlock.FindBlock("buttonSearch");
                listBox = (ListBox)theDialog.TopBlock.FindBlock("list_box0");
                toggleNotGap = (Toggle)theDialog.TopBlock.FindBlock("toggleNotGap");
                tableGap = (Table)theDialog.TopBlock.FindBlock("tableGap");
                label0111 = (Label)theDialog.TopBlock.FindBlock("label0111");
                label012 = (Label)theDialog.TopBlock.FindBlock("label012");
                useRough = (Toggle)theDialog.TopBlock.FindBlock("useRough");
                label019 = (Label)theDialog.TopBlock.FindBlock("label019");
                roughGap = (DoubleBlock)theDialog.TopBlock.FindBlock("RoughGap");
                useSemiFinish = (Toggle)theDialog.TopBlock.FindBlock("useSemiFinish");
                label020 = (Label)theDialog.TopBlock.FindBlock("label020");
                semiFinishGap = (DoubleBlock)theDialog.TopBlock.FindBlock("SemiFinishGap");
                useFinish = (Toggle)theDialog.TopBlock.FindBlock("useFinish");
                label021 = (Label)theDialog.TopBlock.FindBlock("label021");
                finishGap = (DoubleBlock)theDialog.TopBlock.FindBlock("FinishGap");

                // Libraries must be loaded before `initialComboBox`, which builds the enum members
                // from their names. An exception here skips the remaining steps below.
                ToolData.LoadData();
                initialComboBox();

                initialPropertyList(roughGap);
                initialPropertyList(semiFinishGap);
                initialPropertyList(finishGap);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Caps the block at 0 so only zero or negative gaps can be entered; `FormCallBackHelper`
        /// also rejects zero itself.
        /// </summary>
        private void initialPropertyList(DoubleBlock block)
        {
            block.GetProperties().SetDouble("MaximumValue", 0);
        }

        #region Private properties and Variabels ----------------------------------

        /// <summary>
        /// The dialog layout is read from these embedded resource bytes, and its labels come from
        /// the resource manager below.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.CreateNegativeToolDialog;

        protected override ResourceManager DlxLableResource => CreateNegativeToolRes.ResourceManager;

        /// <summary>
        /// Disables the gap table while the not-gap toggle is on. It then sets each stage toggle
        /// and gap from `Data.EleProperty`, overwriting what the user typed. For example,
        /// `Rough_Count` 2 checks `useRough`, and `Fine_Count` 0 unchecks `useFinish`.
        /// </summary>
        private void rough_gap_Cb()
        {
            if (Data.ToggleNotGap)
            {
                tableGap.Enable = false;
            }
            else
            {
                tableGap.Enable = true;
            }



            useRough.Value = Data.EleProperty.Rough_Count > 0;
            roughGap.Value = Data.EleProperty.Rough_Gap;

            useSemiFinish.Value = Data.EleProperty.Semi_Finish_Count > 0;
            semiFinishGap.Value = Data.EleProperty.Semi_Finish_Gap;

            useFinish.Value = Data.EleProperty.Fine_Count > 0;
            finishGap.Value = Data.EleProperty.Fine_Gap;
        }

        #endregion
    }
}
