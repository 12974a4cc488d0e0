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
        private System.Collections.Generic.List<RadioButton> radions;

        private object value;

        public RadioGroupByEnum()
        {
            radions = new System.Collections.Generic.List<RadioButton>();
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
            Binding b = this.DataBindings[0];
            BindingSource d = b.DataSource as BindingSource;
            var v = d.DataSource;
            string p = b.BindingMemberInfo.BindingMember;
            if (v != null)
            {
                value = d.DataSource.GetType().GetProperty(p).GetValue(d.DataSource);
                OnEnumChanged(value);
            }
            base.OnBindingContextChanged(e);
        }


        private void OnEnumChanged(object value)
        {
            foreach (var r in radions)
            {
                Controls.Remove(r);
                r.Dispose();
            }
            radions.Clear();

            Type mType = value.GetType();
            Array values = Enum.GetValues(mType);
            foreach (var v in values)
            {
                var dispName = mType.GetField(v.ToString()).GetItemDispName();// 获取默认显示名称
                RadioButton radioButton = new RadioButton();
                radioButton.Text = dispName;
                radioButton.Tag = v;
                radioButton.AutoSize = true;
                // Matched by member name, so a value with no named member starts with no button
                // checked.
                radioButton.Checked = (v.ToString() == value.ToString());
                Controls.Add(radioButton);
                radions.Add(radioButton);
            }
        }

        /// <summary>
        /// Writes the checked button's value back during Validating, after the base handler; with
        /// none checked, the value loaded at binding is written back.
        /// </summary>
        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            foreach (var q in radions)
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
                Binding b = this.DataBindings[0];
                BindingSource d = b.DataSource as BindingSource;
                string p = b.BindingMemberInfo.BindingMember;
                if (d.DataSource != null)
                {
                    d.DataSource.GetType().GetProperty(p).SetValue(d.DataSource, value);
                }
            }
        }

        protected override void OnValidated(EventArgs e)
        {

            base.OnValidated(e);
        }
    }
}
