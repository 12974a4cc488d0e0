using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace GalnoZo.Config
{
    /// <summary>
    /// 根据绑定的枚举值生成单选按钮组
    /// </summary>
    public class RadioGroupByEnum : FlowLayoutPanel
    {
        private System.Collections.Generic.List<RadioButton> radioButtons;

        private object value;

        public RadioGroupByEnum()
        {
            radioButtons = new System.Collections.Generic.List<RadioButton>();
        }


        /// <summary>
        /// Buttons come from the bound value's own enum type, so the bound property must hold a
        /// non-null enum value. Buttons in one container are mutually exclusive.
        /// </summary>
        protected override void OnBindingContextChanged(EventArgs e)
        {
            if (this.DataBindings.Count < 1)
            {
                return;
            }
            Binding binding = this.DataBindings[0];
            BindingSource bindingSource = binding.DataSource as BindingSource;
            var boundObject = bindingSource.DataSource;
            string boundMember = binding.BindingMemberInfo.BindingMember;
            if (boundObject != null)
            {
                value = bindingSource.DataSource.GetType().GetProperty(boundMember).GetValue(bindingSource.DataSource);
                OnEnumChanged(value);
            }
            base.OnBindingContextChanged(e);
        }


        private void OnEnumChanged(object value)
        {
            foreach (var r in radioButtons)
            {
                Controls.Remove(r);
                r.Dispose();
            }
            radioButtons.Clear();

            Type enumType = value.GetType();
            Array values = Enum.GetValues(enumType);
            foreach (var v in values)
            {
                var dispName = enumType.GetField(v.ToString()).GetItemDispName();// 获取默认显示名称
                RadioButton radioButton = new RadioButton();
                radioButton.Text = dispName;
                radioButton.Tag = v;
                radioButton.AutoSize = true;
                // Matched by member name, so a value with no named member starts with no button
                // checked.
                radioButton.Checked = (v.ToString() == value.ToString());
                Controls.Add(radioButton);
                radioButtons.Add(radioButton);
            }
        }

        /// <summary>
        /// Writes the checked button's value back during Validating, after the base handler; with
        /// none checked, the value loaded at binding is written back.
        /// </summary>
        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            foreach (var q in radioButtons)
            {
                if (q.Checked)
                {
                    value = q.Tag;
                }
            }

            if (this.DataBindings.Count < 1)
            {
                return;
            }

            {
                Binding binding = this.DataBindings[0];
                BindingSource bindingSource = binding.DataSource as BindingSource;
                string boundMember = binding.BindingMemberInfo.BindingMember;
                if (bindingSource.DataSource != null)
                {
                    bindingSource.DataSource.GetType().GetProperty(boundMember).SetValue(bindingSource.DataSource, value);
                }
            }
        }

        protected override void OnValidated(EventArgs e)
        {

            base.OnValidated(e);
        }
    }
}
