/*
 * Shows one radio button per value of the enum held by the bound property, with the current value
 * checked. The buttons are rebuilt on each binding-context change from the value's runtime type.
 * Validating writes the checked button's enum value back through the first binding's
 * BindingSource.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace GalnoZo.Config
{
    public class RadioGroupByEnum : FlowLayoutPanel
    {
        List<RadioButton> radions;
        /// <summary>
        /// Holds the last value read from or chosen in the group.
        /// </summary>
        object value;
        public RadioGroupByEnum()
        {
            radions = new List<RadioButton>();
        }
        protected override void OnBindingContextChanged(EventArgs e)
        {
            if (DataBindings.Count < 1)
            {
                return;
            }

            var binding = DataBindings[0];
            // The binding's DataSource must be a BindingSource; its inner object holds the
            // property.
            var obj = ((BindingSource)binding.DataSource).DataSource;
            var property = binding.BindingMemberInfo.BindingMember;
            if (obj != null)
            {
                value = obj.GetType().GetProperty(property).GetValue(obj);
                OnEnumChanged(value);
            }

            base.OnBindingContextChanged(e);
        }
        void OnEnumChanged(object value)
        {
            // Old buttons are removed and disposed before the rebuild, so repeated binding changes
            // do not stack buttons.
            foreach (var old in radions)
            {
                this.Controls.Remove(old);
                old.Dispose();
            }
            radions.Clear();
            // The enum type comes from the value itself, so no type has to be configured.
            var type = value.GetType();
            var array = Enum.GetValues(type);
            foreach (var v in array)
            {
                var text = PubClass.GetItemDispName(type.GetField(v.ToString()));
                RadioButton t = new RadioButton();
                t.Text = text;
                t.Tag = v;
                t.AutoSize = true;
                // Checks are matched by name: the button whose value prints like the current value
                // is checked.
                t.Checked = (v.ToString() == value.ToString());
                this.Controls.Add(t);
                radions.Add(t);
            }
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            // If no button is checked, the last value is kept.
            foreach (var item in radions)
            {
                if (item.Checked)
                {
                    value = item.Tag;
                }
            }

            if (DataBindings.Count < 1)
            {
                return;
            }
            var binding = DataBindings[0];
            var obj = ((BindingSource)binding.DataSource).DataSource;
            var property = binding.BindingMemberInfo.BindingMember;
            if (obj != null)
            {
                // The boxed enum is written as is, matching the property's own enum type.
                obj.GetType().GetProperty(property).SetValue(obj, value);
            }
        }
        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated(e);
        }
    }
}
