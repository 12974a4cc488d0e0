/*
 * Lets the user pick one other-electrode attribute type from a three-column option list built from
 * the enum at start-up, and exposes the choice through OtherAttributeTypeToLanrelor after apply.
 * Display names come from each enum field through PubClass.GetItemDispName, and the 空壓電極 member is
 * left out of the list.
 */
namespace ValvaNia.ElectrodeBase
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using NXOpen;
    using NXOpen.BlockStyler;
    using GalnoZo;
    using ValvaNia.Utils;
    using ValvaNia.ElectrodeInputOut;
    using ValvaNia.Base;
    using PelvaLio.Properties;
    using ValvaNia.ElectrodeBase.OtherElectrodeAttributeToLanrelor;
    using System.Linq;
    using System.Resources;

    #endregion

    // ReSharper disable once InconsistentNaming
    /// <summary>
    /// 他电极属性类型选择对话框
    /// </summary>
    public class OtherElectrodeAttributeTypeDialog : DialogBase
    {
        #region Member Variables

        // -----------------UI控件区域-----------------
        private Enumeration enumElectrodeProperty;


        // -----------------用户数据区域-----------------

        /// <summary>
        /// 当前块样式加载的dlx资源
        /// </summary>
        protected override byte[] DlxResource => Resources.OtherElectrodeAttributeTypeDialog;

        /// <summary>
        /// 当前块样式加载的i18ln资源[OtherElectrodeAttributeTypeDialog.cs多语言资源macros.i18ln]
        /// </summary>
        protected override ResourceManager DlxLableResource => OtherElectrodeAttributeToLanrelorRes.ResourceManager;

        /// <summary>
        /// 属性类型
        /// </summary>
        public OtherAttributeTypeToLanrelorEnum OtherAttributeTypeToLanrelor
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// The property is only set on apply, so before that it holds the enum's default value.
        /// </summary>
        public override int apply_cb()
        {
            // The enum index maps straight onto OtherAttributeTypeToLanrelorEnum. With a member
            // skipped from the list below, later indexes will not line up unless that member is
            // the last one declared.
            OtherAttributeTypeToLanrelor = (OtherAttributeTypeToLanrelorEnum)enumElectrodeProperty.GetProperties().GetEnum("Value");

            return 0;
        }
        public override void dialogShown_cb()
        {

        }

        public override void initialize_cb()
        {
            try
            {
                enumElectrodeProperty = (Enumeration)theDialog.TopBlock.FindBlock("enumEleProperty");

                List<string> list = new List<string>();

                Type enumType = typeof(OtherAttributeTypeToLanrelorEnum);

                // Enum.GetValues returns values in ascending numeric order, so list positions
                // follow the enum's values apart from the skipped member.
                foreach (var value in Enum.GetValues(enumType))
                {
                    if ((OtherAttributeTypeToLanrelorEnum)value == OtherAttributeTypeToLanrelorEnum.空壓電極)
                        continue;

                    // The field is looked up by the value's own name, so each entry shows that
                    // field's display name rather than the identifier.
                    string displayName = PubClass.GetItemDispName(enumType.GetField(value.ToString()));


                    list.Add(displayName);
                }

                // The built list becomes the option members, replacing whatever members the dlx
                // defined, and the options are laid out in three columns.
                enumElectrodeProperty.GetProperties().SetEnumMembers("Value", list.ToArray());
                enumElectrodeProperty.GetProperties().SetInteger("NumberOfColumns", 3);
            }
            catch (Exception es)
            {
                DialogBase.theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, es.ToString());
            }
        }

        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                // Changing the option has no effect until apply reads it.
                if (block == enumElectrodeProperty)
                {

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
