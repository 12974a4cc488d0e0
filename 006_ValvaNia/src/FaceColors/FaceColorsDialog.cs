/*
 * Drives a Block Styler dialog with 32 colour pickers, each paired with a toggle, filled from a
 * FaceColorsData palette, and applies the chosen colours to faces picked in the graphics window.
 * initialize_cb binds the blocks by name. dialogShown_cb rebuilds Data and pushes names and
 * colours into the pickers before reading them back. update_cb then keeps Data in step with each
 * block change and hands every face selection to Data.SetFaceColor. Pickers, toggles and
 * Data.FacePickS are matched by index, so Data must hold at least as many entries as there are
 * pickers before any of the index loops run.
 */
using System;
using System.Linq;
using PelvaLio;
using PelvaLio.Properties;
using ValvaNia.Base;
using ValvaNia.Entity;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.BlockStyler;
using static NXOpen.Selection;
using NXOpen.Utilities;
using static ValvaNia.Utils.SelectObjtctTools;

namespace ValvaNia.FaceColors
{
    public class FaceColorsDialog : DialogBase, System.IDisposable
    {
        /// <summary>
        /// Replaced by a palette-sized instance in dialogShown_cb; this parameterless instance is
        /// used only until the dialog is shown.
        /// </summary>
        public FaceColorsData Data = new FaceColorsData();
        /// <summary>
        /// This is the highest block index, not the number of blocks: the arrays below hold
        /// ColorCount + 1 = 32 entries, indexed 0 to 31.
        /// </summary>
        const int ColorCount = 31;
        FaceCollector face_select0;
        NXOpen.BlockStyler.SelectObject selection0;
        ObjectColorPicker[] colorPick;
        Toggle[] toggle;
        Toggle toggISEntireAss;
        Button btGetconfig, buttonCancelface;
        protected override byte[] DlxResource => Resources.SolidColorsDialog;
        protected override System.Resources.ResourceManager DlxLableResource => SolidColorsRes.ResourceManager;
        public override void initialize_cb()
        {
            try
            {
                face_select0 = (FaceCollector)theDialog.TopBlock.FindBlock("face_select0");
                selection0 = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selection0");

                // Blocks are looked up as colorPick0 to colorPick31 and toggle0 to toggle31. A
                // failed lookup or cast throws into the catch below and leaves every later block
                // unbound.
                colorPick = new ObjectColorPicker[ColorCount + 1];
                toggle = new Toggle[ColorCount + 1];

                for (int i = 0; i <= ColorCount; i++)
                {
                    var colorName = "colorPick" + i;
                    colorPick[i] = (ObjectColorPicker)theDialog.TopBlock.FindBlock(colorName);

                    var toggleName = "toggle" + i;
                    toggle[i] = (Toggle)theDialog.TopBlock.FindBlock(toggleName);
                }

                btGetconfig = (Button)theDialog.TopBlock.FindBlock("btGetconfig");
                buttonCancelface = (Button)theDialog.TopBlock.FindBlock("buttonCancelface");
                toggISEntireAss = (Toggle)theDialog.TopBlock.FindBlock("toggISEntireAss");
            }
            catch (Exception ex)
            {
                //---- Enter your exception handling code here -----
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        /// <summary>
        /// Apply does no work, because colours are already applied when a selection arrives in
        /// update_cb.
        /// </summary>
        public override int apply_cb()
        {
            return 0;
        }
        public override void dialogShown_cb()
        {
            try
            {
                // Data is rebuilt from the settings each time the dialog appears. SetFaceStr pushes
                // the configured colours into the pickers first; GetColorData then reads them back.
                Data = new FaceColorsData(ColorCount);
                SetFaceStr();
                GetColorData();
                GetSelect();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Copies the first integer of each picker's Value vector into the FacePickS entry with the
        /// same index. Every picker is read on each call, so a change on one picker refreshes the
        /// whole palette in Data.
        /// </summary>
        public void GetColorData()
        {
            for (int i = 0; i < colorPick.Length; i++)
            {
                Data.FacePickS[i].ColorID = colorPick[i].GetProperties().GetIntegerVector("Value")[0];
            }
        }
        /// <summary>
        /// An entry with a null or empty Name hides both its picker and its toggle, so only named
        /// entries are visible; named entries get their colour and toggle label. The method ends by
        /// re-applying the entire-assembly mode so the visible selection block matches that toggle.
        /// </summary>
        public void SetFaceStr()
        {
            for (int i = 0; i < toggle.Length; i++)
            {
                if (string.IsNullOrEmpty(Data.FacePickS[i].Name))
                {
                    colorPick[i].GetProperties().SetLogical("Show", false);
                    toggle[i].GetProperties().SetLogical("Show", false);

                }
                else
                {
                    colorPick[i].GetProperties().SetLogical("Show", true);
                    toggle[i].GetProperties().SetLogical("Show", true);
                    colorPick[i].GetProperties().SetIntegerVector("Value", new int[] { Data.FacePickS[i].ColorID });
                    toggle[i].GetProperties().SetString("Label", Data.FacePickS[i].Name);
                }
            }
            SetSelectEntireAss();
        }

        /// <summary>
        /// Stores the toggISEntireAss toggle in Data.IsEntireAss and shows exactly one of the two
        /// selection blocks: selection0, with its face filter reset, when the toggle is on, and
        /// face_select0 otherwise.
        /// </summary>
        public void SetSelectEntireAss()
        {
            Data.IsEntireAss = toggISEntireAss.GetProperties().GetLogical("Value");

            if (Data.IsEntireAss)
            {
                selection0.Show = true;
                face_select0.Show = false;
                selection0.SetSelectionFilter(SelectionAction.ClearAndEnableSpecific, new MaskTriple[]
                    { new MaskTriple { Type = NXOpen.UF.UFConstants.UF_face_type, SolidBodySubtype = 33 } });
            }
            else
            {
                face_select0.Show = true;
                selection0.Show = false;
            }
        }
        /// <summary>
        /// Copies each toggle's on/off state into IsSelectBool. It runs after SetFaceStr, so the
        /// flags line up with the entries that were just loaded.
        /// </summary>
        public void GetSelect()
        {
            for (int i = 0; i < toggle.Length; i++)
            {
                Data.FacePickS[i].IsSelectBool = toggle[i].GetProperties().GetLogical("Value");
            }
        }
        /// <summary>
        /// Makes index the only selected entry. Every flag is rewritten first, then only the
        /// toggles that disagree with their flag are written. Example: with toggles 2 and 5 on,
        /// switching on 7 sets only entry 7 to true and switches toggles 2 and 5 off.
        /// </summary>
        void SetSelectbool(int index)
        {
            for (int j = 0; j < Data.FacePickS.Length; j++)
            {
                Data.FacePickS[j].IsSelectBool = j == index;
            }
            for (int j = 0; j < toggle.Length; j++)
            {
                var toggleOn = toggle[j].GetProperties().GetLogical("Value");
                if (toggleOn != Data.FacePickS[j].IsSelectBool)
                {
                    toggle[j].GetProperties().SetLogical("Value", Data.FacePickS[j].IsSelectBool);
                }
            }
        }
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                // Each selection is passed to Data and then emptied, so every pick is coloured
                // once and the next pick starts from an empty list.
                if (block == face_select0)
                {
                    Data.Facetg = face_select0.GetProperties().GetTaggedObjectVector("SelectedObjects");
                    Data.SetFaceColor();
                    face_select0.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[0]);
                }
                else if (block == selection0)
                {
                    Data.Facetg = selection0.GetProperties().GetTaggedObjectVector("SelectedObjects");
                    Data.SetFaceColor();
                    selection0.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[0]);
                }
                else if (block.Name.Contains("colorPick"))
                {
                    // The name test only picks the branch; the loop confirms the block is one of
                    // the bound pickers before all colours are re-read. Blocks whose names contain
                    // colorPick or toggle never reach the branches further down.
                    for (int i = 0; i < colorPick.Length; i++)
                    {
                        if (block == colorPick[i])
                        {
                            GetColorData();
                            break;
                        }
                    }
                }
                else if (block.Name.Contains("toggle"))
                {
                    // Switching a toggle on makes it exclusive through SetSelectbool. Switching it
                    // off clears only its own entry, so all entries can end up unselected.
                    for (int i = 0; i < toggle.Length; i++)
                    {
                        if (block == toggle[i])
                        {
                            var toggleOn = toggle[i].GetProperties().GetLogical("Value");
                            if (toggleOn)
                            {
                                SetSelectbool(i);
                            }
                            else
                            {
                                Data.FacePickS[i].IsSelectBool = false;
                            }
                        }
                    }
                }
                else if (block == btGetconfig)
                {
                    // Reloads the palette configuration and then refreshes the labels, visibility
                    // and colours; the toggles' selection is read back into the new entries.
                    Data.Init();
                    SetFaceStr();
                    GetSelect();
                }
                else if (block == toggISEntireAss)
                {
                    SetSelectEntireAss();
                }
                else if (block == buttonCancelface)
                {
                    // Collects faces through SelectObjects, passing Select_Face as both text
                    // arguments, stores them in Data.Canface and then calls Data.CencelFaceColor.
                    Data.Canface = SelectObjects(SolidColorsRes.Select_Face, SolidColorsRes.Select_Face, SelectObjtctTools.SelectTypeEnum.Face);
                    Data.CencelFaceColor();
                }
            }
            catch (Exception ex)
            {
                //---- Enter your exception handling code here -----
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Returns 0 in every case, whether a branch matched, matched nothing or threw.
            return 0;
        }


    }
}
