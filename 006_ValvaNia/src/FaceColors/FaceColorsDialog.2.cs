/*
 * Drives the Block Styler dialog that paints selected faces or whole bodies with one of up to 32
 * named colors. initialize_cb binds the blocks by name. dialogShown_cb builds a 32-slot
 * FaceColorsData and syncs it with the pickers and toggles, and update_cb reacts to each block
 * event. Picking faces or bodies colors them at once through FaceColorsData.SetFaceColor and then
 * clears the selection, so each pick is applied once. Turning a toggle on clears the others, and
 * apply_cb does no work of its own.
 */
using ValvaNia.Base;
using System;
using ValvaNia.Utils;
using System.Linq;
using System.Resources;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;


namespace ValvaNia.FaceColors
{
    public class FaceColorsDialog : Base.DialogBase
    {
        private NXOpen.BlockStyler.FaceCollector faceSelect;

        private NXOpen.BlockStyler.SelectObject bodySelect;

        private NXOpen.BlockStyler.ObjectColorPicker[] colorPickers;

        private NXOpen.BlockStyler.Toggle[] toggles;

        private NXOpen.BlockStyler.Toggle toggleEntireAss;

        private NXOpen.BlockStyler.Button buttonGetConfig;
        private NXOpen.BlockStyler.Button buttonCancelFace;

        /// <summary>
        /// The constructor's instance has no slot array. dialogShown_cb replaces it with a sized
        /// one.
        /// </summary>
        public FaceColorsData Data;

        protected override byte[] DlxResource
        {
            get
            {
                return PelvaLio.Properties.Resources.SolidColorsDialog;
            }
        }



        protected override ResourceManager DlxLableResource
        {
            get
            {
                return SolidColorsRes.ResourceManager;
            }
        }

        public override void initialize_cb()
        {
            try
            {
                this.faceSelect = (NXOpen.BlockStyler.FaceCollector)this.theDialog.TopBlock.FindBlock("face_select0");
                this.bodySelect = (NXOpen.BlockStyler.SelectObject)this.theDialog.TopBlock.FindBlock("selection0");

                // The 32 pickers and toggles are named colorPick0 to colorPick31 and toggle0 to
                // toggle31. Their indices line up with Data.FacePickS.
                this.colorPickers = new NXOpen.BlockStyler.ObjectColorPicker[32];
                this.toggles = new NXOpen.BlockStyler.Toggle[32];
                for (int i = 0; i <= 31; i++)
                {
                    string label = "colorPick" + i.ToString();
                    this.colorPickers[i] = (NXOpen.BlockStyler.ObjectColorPicker)this.theDialog.TopBlock.FindBlock(label);
                    string label2 = "toggle" + i.ToString();
                    this.toggles[i] = (NXOpen.BlockStyler.Toggle)this.theDialog.TopBlock.FindBlock(label2);
                }

                this.buttonGetConfig = (NXOpen.BlockStyler.Button)this.theDialog.TopBlock.FindBlock("btGetconfig");
                this.buttonCancelFace = (NXOpen.BlockStyler.Button)this.theDialog.TopBlock.FindBlock("buttonCancelface");
                this.toggleEntireAss = (Toggle)this.theDialog.TopBlock.FindBlock("toggISEntireAss");

            }
            catch (Exception ex)
            {
                DialogBase.theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public override int apply_cb()
        {
            
            return 0;
        }


        public override void dialogShown_cb()
        {
            try
            {
                // An argument of 31 yields 32 slots, one per picker and toggle, so loops that
                // index the slots by widget count stay in range.
                Data = new FaceColorsData(31);
                // The order matters. Picker values overwrite the color IDs that Init copied from
                // the template. SetFaceStr then shows or hides each row by its slot name, and
                // GetSelect reads the starting toggle states.
                GetColorData();
                SetFaceStr();
                GetSelect();
            }
            catch (Exception ex)
            {
                DialogBase.theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public void GetColorData()
        {
           
            for (int i = 0; i < colorPickers.Length; i++)
            {
                // Only the first integer of the picker's Value vector is kept as the color ID.
                Data.FacePickS[i].ColorID = colorPickers[i].GetProperties().GetIntegerVector("Value")[0];
            }

        }

        public void SetFaceStr()
        {

            for (int i = 0; i < toggles.Length; i++)
            {
              
                // Rows with no name, such as slots beyond the template's color list, are hidden
                // rather than removed, so indices stay aligned.
                if (string.IsNullOrEmpty(Data.FacePickS[i].Name))
                {
                    colorPickers[i].GetProperties().SetLogical("Show", false);
                    toggles[i].GetProperties().SetLogical("Show", false);
                }
                else
                {
                    colorPickers[i].GetProperties().SetLogical("Show", true);
                    toggles[i].GetProperties().SetLogical("Show", true);
                    colorPickers[i].GetProperties().SetIntegerVector("Value", new int[] { Data.FacePickS[i].ColorID });
                    toggles[i].GetProperties().SetString("Label", Data.FacePickS[i].Name);
                }
            }

            SetSelectEntireAss();
        }

        public void SetSelectEntireAss()
        {
            // The toggle's current value decides which selector is visible. Bodies are picked when
            // it is true, faces when it is false.
            Data.IsEntireAss = toggleEntireAss.GetProperties().GetLogical("Value");
            if (Data.IsEntireAss)
            {
                bodySelect.Show = true;
                faceSelect.Show = false;

                // Limits body picking to the single type and subtype pair given here.
                Selection.MaskTriple[] FC = new Selection.MaskTriple[]{

                        new Selection.MaskTriple()
                                {
                                    Type = 71, SolidBodySubtype = 33
                                }

                };
                bodySelect.SetSelectionFilter(Selection.SelectionAction.ClearAndEnableSpecific, FC);


            }
            else
            {
                // 选择面
                faceSelect.Show = true;
                bodySelect.Show = false;

            }
        }

        public void GetSelect()
        {
            for (int i = 0; i < toggles.Length; i++)
            {
                Data.FacePickS[i].IsSelectBool = toggles[i].GetProperties().GetLogical("Value");
            }
        }

        /// <summary>
        /// Makes the toggles act as a single choice. For example, with toggles 2 and 5 on, turning
        /// on toggle 7 clears slots 2 and 5 and switches their toggles off, leaving only 7
        /// selected.
        /// </summary>
        private void SelectOnly(int index)
        {
            for (int i = 0; i < Data.FacePickS.Length; i++)
            {
                Data.FacePickS[i].IsSelectBool = i == index;
            }

            for (int j = 0; j < toggles.Length; j++)
            {
                bool logical = toggles[j].GetProperties().GetLogical("Value");
                // Only toggles whose state differs from the slot are written back.
                if (logical != Data.FacePickS[j].IsSelectBool)
                {
                    toggles[j].GetProperties().SetLogical("Value", Data.FacePickS[j].IsSelectBool);
                }
            }
        }

        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                //获取signle选中的面
                if (block == this.faceSelect)
                {
                    this.Data.Facetg = faceSelect.GetProperties().GetTaggedObjectVector("SelectedObjects");
                    Data.SetFaceColor();
                    // Clearing the selection lets the next pick raise a fresh update that holds
                    // only the new faces.
                    faceSelect.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[] { });
                }
                // 获取整个选中的面
                else if (block == this.bodySelect)
                {
                    this.Data.Facetg = bodySelect.GetProperties().GetTaggedObjectVector("SelectedObjects");
                    Data.SetFaceColor();
                    bodySelect.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[] { });
                }
                else if (block.Name.Contains("colorPick"))
                {
                    for (int i = 0; i < colorPickers.Length; i++)
                    {
                        if (block == this.colorPickers[i])
                        {
                            GetColorData();
                            break;
                        }
                    }
                }
                else if (block.Name.Contains("toggle"))
                {
                    for (int k = 0; k < toggles.Length; k++)
                    {
                        if (block == this.toggles[k])
                        {
                            bool logical = this.toggles[k].GetProperties().GetLogical("Value");
                            // Turning a toggle off clears only its own slot. That leaves no slot
                            // selected, so picks paint nothing until another toggle is turned on.
                            if (logical)
                            {
                                this.SelectOnly(k);
                            }
                            else
                            {
                                Data.FacePickS[k].IsSelectBool = false;
                            }
                        }
                    }
                }
                else if (block == this.buttonGetConfig)
                {
                    // Reloads names and colors from the configuration into the existing slots.
                    // SetFaceStr then pushes the template colors into the pickers, and the toggle
                    // states are reread.
                    Data.Init();
                    SetFaceStr();
                    GetSelect();
               
                }
                else if (block == this.toggleEntireAss)
                {
                    SetSelectEntireAss();
                }
                else if (block == this.buttonCancelFace)
                {
                    // Opens a separate face selection, then gives each chosen face the color of
                    // its body.
                    Data.Canface = SelectObjtctTools.SelectObjects("选择面", "选择面", SelectObjtctTools.SelectTypeEnum.Face);
                    Data.CencelFaceColor();

                }
            }
            catch (Exception ex)
            {
                DialogBase.theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Returns 0 in every case, including after an error has been shown in the message box.
            return 0;
           
        }

        public FaceColorsDialog()
        {
            Data = new FaceColorsData();
        }

    }
}
