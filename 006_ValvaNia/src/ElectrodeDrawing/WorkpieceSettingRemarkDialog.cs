/*
 * Shows a Block Styler dialog that edits the X, Y and Z workpiece-setting remark types held in a
 * WorkpieceSettingRemarkData object. SettingShow assigns the data, shows the dialog in Create mode
 * and disposes it when Show returns. initialize_cb finds the three enumeration blocks and fills
 * the X and Y lists from the display names of the X/Y enum. dialogShown_cb then selects the
 * current values, and update_cb writes each change straight back into Data, so the caller's object
 * holds the choices without an apply step.
 */
using System;
using NXOpen;
using NXOpen.BlockStyler;
using ValvaNia.Base;
using System.Collections.Generic;
using System.Linq;
using ValvaNia.Entity;
using GalnoZo;

namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// 工件设定备注入口
    /// </summary>
    public static class WorkpieceSettingRemark
    {
        /// <summary>
        /// 显示工件设定备注
        /// </summary>
        public static void SettingShow(WorkpieceSettingRemarkData data)
        {
            // Data must be set before Show, because dialogShown_cb reads it to select the current
            // values; the using block disposes the dialog once Show returns.
            using (var dialog = new WorkpieceSettingRemarkDialog())
            {
                dialog.Data = data;
                dialog.Show(BlockDialog.DialogMode.Create);
            }
        }
    }
    /// <summary>
    /// 工件设定备注交互窗口逻辑实现类
    /// </summary>
    /// <remarks>
    /// 用于配置工件设定备注数据后交互后给其他Nx插件提供接口
    /// </remarks>
    public class WorkpieceSettingRemarkDialog : DialogBase
    {
        /// <summary>
        /// Handles to the three list blocks, set in initialize_cb and compared by reference in
        /// update_cb to tell which list changed.
        /// </summary>
        private Enumeration enumRemarkX;
        private Enumeration enumRemarkY;
        private Enumeration enumRemarkZ;

        public WorkpieceSettingRemarkData Data { get; set; }
        /// <summary>
        /// The layout bytes and the label texts are supplied to DialogBase from resources.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.WorkpieceSettingRemarkDialog;

        protected override System.Resources.ResourceManager DlxLableResource => WorkpieceSettingRemarkRes.ResourceManager;

        public override void initialize_cb()
        {
            try
            {
                // The block names must match those in the layout resource. Any failure here or in
                // initEnum is shown in a message box instead of leaving the callback.
                enumRemarkX = (Enumeration)theDialog.TopBlock.FindBlock("enumRemarkX");
                enumRemarkY = (Enumeration)theDialog.TopBlock.FindBlock("enumRemarkY");
                enumRemarkZ = (Enumeration)theDialog.TopBlock.FindBlock("enumRemarkZ");
                initEnum();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        private void initEnum()
        {
            var members = new List<string>();
            var enumType = typeof(WorkpieceSettingXYTypeEnum);
            // Enum.GetValues returns members in order of their numeric values, so list position n
            // shows the member with value n only while the values run 0, 1, 2 without gaps;
            // LoadData and update_cb cast between value and position on that basis.
            foreach (var enumItem in Enum.GetValues(enumType))
            {
                var dispName = PubClass.GetItemDispName(enumType.GetField(enumItem.ToString()));
                members.Add(dispName);
            }
            enumRemarkX.GetProperties().SetEnumMembers("Value", members.ToArray());
            enumRemarkY.GetProperties().SetEnumMembers("Value", members.ToArray());
           
            members.Clear();
            enumType = typeof(WorkpieceSettingZTypeEnum);
            foreach (var enumItem in Enum.GetValues(enumType))
            {
                var dispName = PubClass.GetItemDispName(enumType.GetField(enumItem.ToString()));
                members.Add( dispName + "=0.00");
            }
        }

        /// <summary>
        /// Returns 0 without further work, since update_cb has already written each change into
        /// Data.
        /// </summary>
        public override int apply_cb()
        {
            return 0;
        }

        public override void dialogShown_cb()
        {
            LoadData();
        }
        /// <summary>
        /// 加载界面数据
        /// </summary>
        private void LoadData()
        {
            // X and Y select their entries by casting the enum value straight to the list
            // position.
            enumRemarkX.GetProperties().SetEnum("Value", (int)Data.WorkpieceSettingXType);
            enumRemarkY.GetProperties().SetEnum("Value", (int)Data.WorkpieceSettingYType);
            int zType;
            // Z uses an explicit map, Auto 0, Reference 1 and LiftfromBase 2, so it does not
            // depend on the enum's numeric values; any other value selects position 0.
            switch (Data.WorkpieceSettingZType)
            {
                case WorkpieceSettingZTypeEnum.Reference:
                    zType = 1;
                    break;
                case WorkpieceSettingZTypeEnum.LiftfromBase:
                    zType = 2;
                    break;
                case WorkpieceSettingZTypeEnum.Auto:
                default:
                    zType = 0;
                    break;
            }
            enumRemarkZ.GetProperties().SetEnum("Value", zType);
        }

        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == enumRemarkX)
                {
                    Data.WorkpieceSettingXType = (WorkpieceSettingXYTypeEnum)(enumRemarkX.GetProperties().GetEnum("Value"));
                }
                else if (block == enumRemarkY)
                {
                    Data.WorkpieceSettingYType = (WorkpieceSettingXYTypeEnum)(enumRemarkY.GetProperties().GetEnum("Value"));
                }
                else if (block == enumRemarkZ)
                {
                    // Reverse of the map in LoadData; an unexpected position falls back to Auto.
                    var zType = enumRemarkZ.GetProperties().GetEnum("Value");
                    switch (zType)
                    {
                        case 1:
                            Data.WorkpieceSettingZType = WorkpieceSettingZTypeEnum.Reference;
                            break;
                        case 2:
                            Data.WorkpieceSettingZType = WorkpieceSettingZTypeEnum.LiftfromBase;
                            break;
                        case 0:
                        default:
                            Data.WorkpieceSettingZType = WorkpieceSettingZTypeEnum.Auto;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
    }
}
