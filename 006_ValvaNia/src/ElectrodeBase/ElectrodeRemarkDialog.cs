/*
 * Block Styler dialog for building a remark: the list box shows the semicolon-separated presets
 * that the electrode config holds for the chosen RemarkType. Picking an item copies it into a
 * multiline field, and apply joins that field's lines with commas into SelectRemark. The Add
 * button appends the typed text to the matching preset string, saves the configuration and reloads
 * the list. ElectrodeRemark wraps building the dialog, calling Show and reading SelectRemark back;
 * passing an earlier value fills the field when the dialog appears.
 */
using ValvaNia.Base;
using NXOpen;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.ElectrodeBase
{
    public class ElectrodeRemarkDialog : DialogBase
    {
        public string SelectRemark { get; set; }
        /// <summary>
        /// Must be set before Show, because InitUI reads it during initialize_cb to choose which
        /// preset string to list.
        /// </summary>
        public RemarkTypeEnum RemarkType { get; set; } = RemarkTypeEnum.NC;

        protected override byte[] DlxResource => PelvaLio.Properties.Resources.ElectrodeRemarkDialog;

        protected override System.Resources.ResourceManager DlxLableResource => ElectrodeRemarkRes.ResourceManager;

        /// <summary>
        /// The same config object is read for the list and appended to by the Add button before the
        /// configuration is saved.
        /// </summary>
        GalnoZo.Config.ElectrodeBaseConfig mElectrodeBaseConfig = GalnoZo.Config.ConfigData.Config.DefaultElectrodeBaseConfig;

        ScrolledWindow scrolledWindow;
        StringBlock tbRemark;
        Button btAdd;
        ListBox lbxRemark;
        Toggle toggleSingleSelect;
        Button btResetData;
        MultilineString multiline_string;

        #region UI

        /// <summary>
        /// The block names must match those in the dialog resource; any failure here is shown in an
        /// error box.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                tbRemark = (StringBlock)theDialog.TopBlock.FindBlock("tbRemark");
                btAdd = (Button)theDialog.TopBlock.FindBlock("btAdd");
                lbxRemark = (ListBox)theDialog.TopBlock.FindBlock("lbxRemark");
                toggleSingleSelect = (Toggle)theDialog.TopBlock.FindBlock("toggleSingleSelect");
                btResetData = (Button)theDialog.TopBlock.FindBlock("btResetData");
                multiline_string = (MultilineString)theDialog.TopBlock.FindBlock("multiline_string0");

                InitUI();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// NC, EDM and Craft presets are split on ';' with empty parts dropped, so "A;;B" lists A
        /// and B. PartName, Remark and CenteringMethod get an empty list, and any other value
        /// returns without touching the list box.
        /// </summary>
        void InitUI()
        {
            List<string> itemList = new List<string>();
            GalnoZo.Config.ElectrodeBaseConfig electrodeBaseConfig = GalnoZo.Config.ConfigData.Config.DefaultElectrodeBaseConfig;
            switch (RemarkType)
            {
                case RemarkTypeEnum.NC:
                    if (!string.IsNullOrEmpty(mElectrodeBaseConfig.ElectrodeNCRemark))
                        itemList = mElectrodeBaseConfig.ElectrodeNCRemark.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).ToList(); break; 
                case RemarkTypeEnum.EDM:
                    if (!string.IsNullOrEmpty(mElectrodeBaseConfig.ElectrodeEDMRemark))
                        itemList = mElectrodeBaseConfig.ElectrodeEDMRemark.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).ToList(); break;
                case RemarkTypeEnum.Craft:
                    if (!string.IsNullOrEmpty(mElectrodeBaseConfig.ElectrodeCraft))
                        itemList = mElectrodeBaseConfig.ElectrodeCraft.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).ToList(); break;
                case RemarkTypeEnum.PartName:
                case RemarkTypeEnum.Remark:
                case RemarkTypeEnum.CenteringMethod:
                    break;
                default:
                    return;
            }
            lbxRemark.GetProperties().SetStrings("ListItems", itemList.ToArray());
        }

        /// <summary>
        /// Each line becomes one comma-separated part, so the lines "a" and "b" give "a,b".
        /// </summary>
        public override int apply_cb()
        {
            List<string> valueList = multiline_string.GetProperties().GetStrings("Value").ToList();
            SelectRemark = string.Join(",", valueList.ToArray());
            return 0;
        }
        /// <summary>
        /// Splits SelectRemark on commas into separate lines, so a line that itself contained a
        /// comma comes back as two lines; the input box is cleared each time the dialog appears.
        /// </summary>
        public override void dialogShown_cb()
        {
            if (!string.IsNullOrEmpty(SelectRemark))
            {
                List<string> valueList = SelectRemark.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
                multiline_string.GetProperties().SetStrings("Value", valueList.ToArray());
            }
            else
                multiline_string.GetProperties().SetStrings("Value", new string[0]);

            tbRemark.GetProperties().SetString("WideValue", "");
        }

        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == tbRemark)
                {
                }
                else if (block == btAdd)
                {
                    // The text is appended with a leading ';' even when it is empty; empty parts
                    // are later dropped by the split in InitUI, so "" becomes ";X" and lists only
                    // X.
                    var wideValue = tbRemark.GetProperties().GetString("WideValue");
                    switch (RemarkType)
                    {
                        case RemarkTypeEnum.NC:
                            mElectrodeBaseConfig.ElectrodeNCRemark += ";" + wideValue;
                            break;
                        case RemarkTypeEnum.EDM:
                            mElectrodeBaseConfig.ElectrodeEDMRemark += ";" + wideValue;
                            break;
                        case RemarkTypeEnum.Craft:
                            mElectrodeBaseConfig.ElectrodeCraft += ";" + wideValue;
                            break;
                        case RemarkTypeEnum.PartName:
                        case RemarkTypeEnum.Remark:
                        case RemarkTypeEnum.CenteringMethod:
                        default:
                            break;
                    }
                    GalnoZo.Config.ConfigData.SaveConfig();
                    InitUI();
                }
                else if (block == lbxRemark)
                {
                    // Only the first selected string is used. It replaces the field when the field
                    // is empty or single-select is on, and otherwise it is appended unless it is
                    // already present.
                    var selectList = lbxRemark.GetProperties().GetStrings("SelectedItemStrings").ToList();
                    var valueList = multiline_string.GetProperties().GetStrings("Value").ToList();
                    var isSingleSelect = toggleSingleSelect.GetProperties().GetLogical("Value");
                    if (selectList.Count > 0)
                    {
                        if (valueList.Count == 0 || isSingleSelect)
                            multiline_string.GetProperties().SetStrings("Value", new string[] { selectList[0] });
                        else if (!valueList.Contains(selectList[0]))
                        {
                            valueList.Add(selectList[0]);
                            multiline_string.GetProperties().SetStrings("Value", valueList.ToArray());
                        }
                    }
                }
                else if (block == toggleSingleSelect)
                {
                }
                else if (block == btResetData)
                {
                    multiline_string.GetProperties().SetStrings("Value", new string[0]);
                }
                else if (block == multiline_string)
                {
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        #endregion
    }

    /// <summary>
    /// Static helpers that open the remark dialog modally and return its result.
    /// </summary>
    public class ElectrodeRemark
    {
        public static string GetRemark(RemarkTypeEnum RemarkType)
        {
            ElectrodeRemarkDialog dialog = new ElectrodeRemarkDialog();
            dialog.RemarkType = RemarkType;
            dialog.Show();
            // In this class SelectRemark is assigned only by apply_cb, so if apply never runs the
            // caller gets null here.
            return dialog.SelectRemark;
        }
        public static string GetRemark(RemarkTypeEnum RemarkType, string SelectRemark)
        {
            ElectrodeRemarkDialog dialog = new ElectrodeRemarkDialog();
            dialog.RemarkType = RemarkType;
            dialog.SelectRemark = SelectRemark;
            dialog.Show();
            // If apply never runs, the caller gets back the value that was passed in.
            return dialog.SelectRemark;
        }
    }
}
