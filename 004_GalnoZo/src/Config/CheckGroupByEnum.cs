using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;

namespace GalnoZo.Config
{
    /// <summary>
    /// One check box per member of a flags enum, combined into one int value bound through a
    /// BindingSource.
    /// </summary>
    public class CheckGroupByEnum : FlowLayoutPanel
    {
        private Type enumItem;

        /// <summary>
        /// Boxes are built when the type is assigned, so set HideZero first; CheckBoxSetValue skips
        /// zero the same way to keep indexes aligned.
        /// </summary>
        public Type EnumItem
        {
            get
            {
                return enumItem;
            }

            set
            {
                if (enumItem != value)
                {
                    enumItem = value;
                    OnEnumChanged();
                }
            }
        }

        private int _CheckValue;

        public int CheckValue
        {
            get
            {
                return _CheckValue;
            }
        }

        private List<CheckBox> checkBoxes;

        /// <summary>
        /// 是否隐藏值为0的枚举项
        /// </summary>
        public bool HideZero = false;
        public CheckGroupByEnum()
        {
            checkBoxes = new List<CheckBox>();
        }

        private void OnEnumChanged()
        {
            checkBoxes.Clear();
            Array values = Enum.GetValues(enumItem);
            foreach (var v in values)
            {
                // Unboxing to int requires the enum's underlying type to be int; other types throw
                // InvalidCastException.
                int value = (int)v;
                if (HideZero == true && value == 0)
                {
                    //隐藏值O选项
                }
                else
                {
                    var dispName = enumItem.GetField(v.ToString()).GetItemDispName();// 获取默认显示名称
                    CheckBox checkBox = new CheckBox();
                    checkBox.Text = dispName;
                    checkBox.Tag = v;
                    checkBox.AutoSize = true;
                    Controls.Add(checkBox);
                    checkBoxes.Add(checkBox);
                }
            }
            Debug.WriteLine("");
        }

        /// <summary>
        /// 绑定后设置 显示属性
        /// </summary>
        /// <param name="e"></param>
        protected override void OnBindingContextChanged(EventArgs e)
        {
            CheckBoxSetValue();
            base.OnBindingContextChanged(e);
        }

        /// <summary>
        ///  USER ======》 UI ==》 DATA
        /// </summary>
        private void CheckBoxGetValue()
        {
            if (this.DataBindings.Count < 1)
            {
                return;
            }

            {
                // Starts from the current value, so bits covered by no box survive. With 5 and an
                // unchecked box for 4, 5|4 is 5, so 5^4 leaves 1; an unchecked 2 leaves 5 alone.
                for (int i = 0; i < checkBoxes.Count; i++)
                {
                    int v = (int)(checkBoxes[i].Tag);
                    if (checkBoxes[i].Checked)
                    {
                        _CheckValue |= v;
                    }
                    else
                    {
                        if (_CheckValue == (_CheckValue | v))
                        {
                            _CheckValue ^= v;
                        }
                    }
                }
            }
            var binding = this.DataBindings[0];
            // The binding's DataSource must be a BindingSource; the property is read and written
            // on its DataSource object directly.
            var boundObject = (binding.DataSource as BindingSource).DataSource;
            var boundMember = binding.BindingMemberInfo.BindingMember;
            if (boundObject != null)
            {
                boundObject.GetType().GetProperty(boundMember).SetValue(boundObject, _CheckValue);

            }
        }

        /// <summary>
        /// DATA ====》 UI ===============> USER
        /// </summary>
        private void CheckBoxSetValue()
        {
            if (this.DataBindings.Count < 1)
            {
                return;
            }
            {
                var binding = this.DataBindings[0];
                var boundObject = (binding.DataSource as BindingSource).DataSource;
                var boundMember = binding.BindingMemberInfo.BindingMember;
                if (boundObject != null)
                {
                    _CheckValue = (int)(boundObject.GetType().GetProperty(boundMember).GetValue(boundObject));
                }
            }
            if (enumItem == null)
                return;
            Array values = Enum.GetValues(enumItem);
            int index = 0;
            foreach (var v in values)
            {
                int value = (int)v;
                if (HideZero == true && value == 0)
                {
                    //隐藏值O选项
                }
                else
                {
                    // A box is checked when all its bits are set: value 6 checks 2 (6|2 is 6) but
                    // not 1 (6|1 is 7). A shown zero member is always checked.
                    checkBoxes[index].Checked = (_CheckValue == (value | _CheckValue));
                    index = index + 1;
                }
            }
        }

        protected override void OnValidated(EventArgs e)
        {
            CheckBoxGetValue();
            base.OnValidated(e);
        }
    }
}
