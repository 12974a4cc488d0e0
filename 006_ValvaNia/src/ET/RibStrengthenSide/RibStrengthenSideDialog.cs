using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.CodeDom.Compiler;
using System.Text;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Utilities;
using NXOpen.Features;
using NXOpen.Positioning;
using NXOpen.UF;
using ValvaNia.Base;
using PelvaLio.Properties;

using ValvaNia.Utils;


namespace ValvaNia.ET.RibStrengthenSide
{
    /// <summary>
    ///  创建肋板外侧补强
    /// </summary>
    public class RibStrengthenSideDialog : DialogBase
    {


        /// <summary>
        /// 数据
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public RibStrengthenSideData Data { get; set; }

        /// <summary>
        /// 包裹体
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public RibStrengthenDwgHelper DwgBase { get; set; }

        #region Block样式
        //BEGIN Explicit Block Definitions
        NXOpen.BlockStyler.Enumeration enum0;// Block type: Enumeration
        NXOpen.BlockStyler.Group group;// Block type: Group
        NXOpen.BlockStyler.DoubleBlock doubleOffset;// Block type: Double
        NXOpen.BlockStyler.DoubleBlock doubleAngle;// Block type: Double
        NXOpen.BlockStyler.DoubleBlock baL;// Block type: Double
        NXOpen.BlockStyler.DoubleBlock baW;// Block type: Double
        NXOpen.BlockStyler.DoubleBlock baDia;// Block type: Double
        NXOpen.BlockStyler.DoubleBlock doubleRadiusInner;// Block type: Double
        NXOpen.BlockStyler.Toggle toggleRadius;// Block type: Toggle
        NXOpen.BlockStyler.DoubleBlock doubleRadius;// Block type: Double
        NXOpen.BlockStyler.Toggle toggleExtend;// Block type: Toggle
        //END Explicit Block Definitions

        #endregion

        protected override byte[] DlxResource { get { return Resources.RibStrengthenSideDialog; } }

        protected override System.Resources.ResourceManager DlxLableResource { get { return RibStrengthenSideRes.ResourceManager; } }

        public RibStrengthenSideDialog()
        {
            Data = new RibStrengthenSideData();
        }

        // Callback Name: apply_cb 点击：OK
        public override int apply_cb()
        {
            this.DwgBase.OKButton();
            return 0;
        }

        public override void dialogShown_cb()
        {
            //在对话框里执行需要准备工作，位置绑定、更新数据等
            //用户可见 shown with the dialog
            try
            {
                CreateType_cb();
                InputParameter_cb();


                //若第一次加载对话框成功，即创建包裹体并显示
                this.DwgBase = new RibStrengthenDwgHelper(this.Data);
                this.DwgBase.CreateBox();


            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }


        // Callback Name: update_cb 变动触发事件回调方法
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                if (block == this.enum0)
                {
                    CreateType_cb();
                }
                else if (block == this.doubleOffset)
                {
                    double offset = this.doubleOffset.GetProperties().GetDouble("Value");
                    double minOffset = Data.GetMaxNegativeOffset();
                    if (offset < minOffset)
                    {
                        offset = minOffset;
                        this.doubleOffset.GetProperties().SetDouble("Value", offset);
                        NXOpen.UI.GetUI().NXMessageBox.Show("提示", NXMessageBox.DialogType.Warning, $"Offset 不能小于 {minOffset}（超出原体范围）");
                    }
                    Data.Offset = offset;
                }
                else if (block == this.doubleAngle)
                {
                    Data.Angle = this.doubleAngle.GetProperties().GetDouble("Value");
                }
                else if (block == this.baL)
                {
                    Data.Length = this.baL.GetProperties().GetDouble("Value");
                }
                else if (block == this.baW)
                {
                    Data.Width = this.baW.GetProperties().GetDouble("Value");
                }
                else if (block == this.baDia)
                {
                    Data.Diam = this.baDia.GetProperties().GetDouble("Value");
                }
                else if (block == this.doubleRadiusInner)
                {
                    Data.RadiusInner = this.doubleRadiusInner.GetProperties().GetDouble("Value");
                    if (Data.IsExtend)
                    {
                        Data.Offset = Data.RadiusInner;
                        this.doubleOffset.GetProperties().SetDouble("Value", Data.Offset);
                    }
                }
                else if (block == this.toggleRadius)
                {
                    Data.IsRadius = this.toggleRadius.GetProperties().GetLogical("Value");
                }
                else if (block == this.doubleRadius)
                {
                    Data.Radius = this.doubleRadius.GetProperties().GetDouble("Value");
                }
                else if (block == this.toggleExtend)
                {
                    Data.IsExtend = this.toggleExtend.GetProperties().GetLogical("Value");

                    if (Data.IsExtend)
                    {
                        this.Data.OriginalOffset = this.Data.Offset;
                        this.Data.Offset = this.Data.RadiusInner;
                        this.doubleOffset.GetProperties().SetDouble("Value", this.Data.Offset);
                    }
                    else
                    {
                        this.Data.Offset = this.Data.OriginalOffset;
                        this.doubleOffset.GetProperties().SetDouble("Value", this.Data.Offset);
                    }


                }

                this.DwgBase.CreateBox();


            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// 类型发生变化的时候，执行方法
        /// </summary>
        private void CreateType_cb()
        {
            Data.CreateType = (RibStrengthenSideData.CreateTypeEnum)this.enum0.GetProperties().GetEnum("Value");

            if (Data.CreateType == RibStrengthenSideData.CreateTypeEnum.Rectangle)//长方体
            {
                this.baL.Show = true;

                this.baW.Show = true;

                this.doubleRadius.Show = true;

                this.toggleRadius.Show = true;

                this.baDia.Show = false;

            }
            else
            {
                this.baDia.Show = true;
                this.baL.Show = false;

                this.baW.Show = false;

                this.doubleRadius.Show = false;

                this.toggleRadius.Show = false;
            }


        }

        /// <summary>
        /// 查看数据
        /// </summary>
        private void InputParameter_cb()
        {
            double _l = this.baL.GetProperties().GetDouble("Value");
            double _w = this.baW.GetProperties().GetDouble("Value");
            double _dia = this.baDia.GetProperties().GetDouble("Value");

            Data.OriginalOffset = this.doubleOffset.GetProperties().GetDouble("Value");
            Data.Offset = Data.OriginalOffset;
            Data.Angle = this.doubleAngle.GetProperties().GetDouble("Value");

            Data.IsRadius = this.toggleRadius.GetProperties().GetLogical("Value");

            Data.IsExtend = this.toggleExtend.GetProperties().GetLogical("Value");

            if (_l < 1)
            {
                this.baL.GetProperties().SetDouble("Value", Data.Length);
            }
            else
            {
                Data.Length = _l;
            }
            if (_w < 1)
            {
                this.baW.GetProperties().SetDouble("Value", Data.Width);
            }
            else
            {
                Data.Width = _w;
            }
            if (_dia < 1)
            {
                this.baDia.GetProperties().SetDouble("Value", Data.Diam);
            }
            else
            {
                Data.Diam = _dia;
            }

            double _ri = this.doubleRadiusInner.GetProperties().GetDouble("Value");
            if (_ri < 0.1)
            {
                this.doubleRadiusInner.GetProperties().SetDouble("Value", Data.RadiusInner);
            }
            else
            {
                Data.RadiusInner = _ri;
            }

            Data.IsRadius = this.toggleRadius.GetProperties().GetLogical("Value");

            double _r = this.doubleRadius.GetProperties().GetDouble("Value");
            if (_r < 0.1)
            {
                this.doubleRadius.GetProperties().SetDouble("Value", Data.Radius);
            }
            else
            {
                Data.Radius = _r;
            }
        }

        public override void initialize_cb()
        {
            try
            {
                //BEGIN Explicit Block Type Accessors
                enum0 = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enum0");
                group = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group");
                doubleOffset = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleOffset");
                doubleAngle = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleAngle");
                baL = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("baL");
                baW = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("baW");
                baDia = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("baDia");
                doubleRadiusInner = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleRadiusInner");
                toggleRadius = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleRadius");
                doubleRadius = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleRadius");
                toggleExtend = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleExtend");

            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

    };

    [DebuggerNonUserCode()]
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    internal class RibStrengthenSideRes
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal RibStrengthenSideRes()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ValvaNia.ET.RibStrengthenSide.RibStrengthenSideRes", typeof(RibStrengthenSideRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string Automatically_extend_at_the_fillet
        {
            get
            {
                return ResourceManager.GetString("Automatically_extend_at_the_fillet", resourceCulture);
            }
        }

        internal static string Define_Size
        {
            get
            {
                return ResourceManager.GetString("Define_Size", resourceCulture);
            }
        }

        internal static string Diameter
        {
            get
            {
                return ResourceManager.GetString("Diameter", resourceCulture);
            }
        }

        internal static string Draft_Angle
        {
            get
            {
                return ResourceManager.GetString("Draft_Angle", resourceCulture);
            }
        }

        internal static string Edge_Chamfering
        {
            get
            {
                return ResourceManager.GetString("Edge_Chamfering", resourceCulture);
            }
        }

        internal static string Extended_Offset
        {
            get
            {
                return ResourceManager.GetString("Extended_Offset", resourceCulture);
            }
        }

        internal static string Filleting
        {
            get
            {
                return ResourceManager.GetString("Filleting", resourceCulture);
            }
        }

        internal static string Flank_Chamfering
        {
            get
            {
                return ResourceManager.GetString("Flank_Chamfering", resourceCulture);
            }
        }

        internal static string Length
        {
            get
            {
                return ResourceManager.GetString("Length", resourceCulture);
            }
        }

        internal static string Parameter
        {
            get
            {
                return ResourceManager.GetString("Parameter", resourceCulture);
            }
        }

        internal static string Please_open_a_file
        {
            get
            {
                return ResourceManager.GetString("Please_open_a_file", resourceCulture);
            }
        }

        internal static string Please_Select
        {
            get
            {
                return ResourceManager.GetString("Please_Select", resourceCulture);
            }
        }

        internal static string prompt
        {
            get
            {
                return ResourceManager.GetString("prompt", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The offset exceeds the original body range. The maximum allowable value is.
        /// </summary>
        internal static string The_offset_exceeds_the_original_body_range_The_maximum_allowable_value_is
        {
            get
            {
                return ResourceManager.GetString("The_offset_exceeds_the_original_body_range_The_maximum_allowable_value_is", resourceCulture);
            }
        }

        internal static string R_angle_on_both_sides
        {
            get
            {
                return ResourceManager.GetString("R_angle_on_both_sides", resourceCulture);
            }
        }

        internal static string Reinforcement_Dimension
        {
            get
            {
                return ResourceManager.GetString("Reinforcement_Dimension", resourceCulture);
            }
        }

        internal static string Reinforcing_Feature
        {
            get
            {
                return ResourceManager.GetString("Reinforcing_Feature", resourceCulture);
            }
        }

        internal static string Select_Face
        {
            get
            {
                return ResourceManager.GetString("Select_Face", resourceCulture);
            }
        }

        internal static string Select_Solid
        {
            get
            {
                return ResourceManager.GetString("Select_Solid", resourceCulture);
            }
        }

        internal static string Set_the_top_face_to_transparent
        {
            get
            {
                return ResourceManager.GetString("Set_the_top_face_to_transparent", resourceCulture);
            }
        }

        internal static string Side_Stiffeners
        {
            get
            {
                return ResourceManager.GetString("Side_Stiffeners", resourceCulture);
            }
        }

        internal static string Width
        {
            get
            {
                return ResourceManager.GetString("Width", resourceCulture);
            }
        }
    }
}
