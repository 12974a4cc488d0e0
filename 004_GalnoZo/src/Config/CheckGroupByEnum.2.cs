/*
 * Shows one checkbox per value of an enum type and keeps an int bit mask on the bound object in
 * step with them. Setting EnumItem builds the boxes, with each Tag holding its enum value. A
 * binding-context change reads the bound int into _CheckValue and ticks the boxes, and validation
 * folds the boxes back into bits and writes the int. Both directions unwrap the binding's
 * BindingSource to reach the real object. The enum's underlying type must be int for the casts to
 * hold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GalnoZo.Config
{
    public class CheckGroupByEnum : FlowLayoutPanel
    {
        /// <summary>
        /// Order matches Enum.GetValues with zero skipped under HideZero; CheckBoxSetValue indexes
        /// into it by that same order.
        /// </summary>
        List<CheckBox> checkedListBoxs;
        /// <summary>
        /// Read both when boxes are built and when they are ticked, so both loops skip the same
        /// items only if it holds the same value at both times.
        /// </summary>
        public bool HideZero = false;
        public Type EnumItem
        {
            get
            {
                return enumItem;
            }
            set
            {
                // Assigning the same type again does not rebuild the boxes.
                if (enumItem != value)
                {
                    enumItem = value;
                    OnEnumChanged();
                }
            }
        }
        public int CheckValue
        {
            get
            {
                return _CheckValue;
            }
        }
        int _CheckValue;
        Type enumItem;

        void OnEnumChanged()
        {
            checkedListBoxs.Clear();
            Array array = Enum.GetValues(enumItem);
            foreach (var v in array)
            {
                int value = (int)v;
                if (HideZero)
                {
                    if (value == 0)
                    {
                        continue;
                    }
                    else
                    {

                    }
                }
                // The caption comes from the enum field's FieldInfo via PubClass.GetItemDispName.
                var text = PubClass.GetItemDispName(enumItem.GetField(v.ToString()));
                CheckBox t = new CheckBox();
                t.Text = text;
                t.Tag = v;
                t.AutoSize = true;
                this.Controls.Add(t);
                checkedListBoxs.Add(t);
            }
            System.Diagnostics.Debug.WriteLine("");
        }

        public CheckGroupByEnum()
        {
            checkedListBoxs = new List<CheckBox>();
        }
        /// <summary>
        /// Ticking runs before the base handler, from the bound value as it stands at that moment.
        /// </summary>
        protected override void OnBindingContextChanged(EventArgs e)
        {
            CheckBoxSetValue();
            base.OnBindingContextChanged(e);
        }

        void CheckBoxGetValue()
        {
            if (DataBindings.Count < 1)
            {
                return;
            }
            foreach (var item in checkedListBoxs)
            {
                if (item.Checked)
                {
                    // OR sets this box's bits: 0b0101 | 0b0010 gives 0b0111.
                    _CheckValue = _CheckValue | (int)item.Tag;
                }
                else
                {
                    // XOR is applied only when every bit of the tag is already set, so it clears
                    // them and never turns bits on: 0b0111 ^ 0b0010 gives 0b0101.
                    if (_CheckValue == (_CheckValue | (int)item.Tag))
                    {
                        _CheckValue = _CheckValue ^ (int)item.Tag;
                    }
                }
            }

            var binding = DataBindings[0];
            // The binding's DataSource must be a BindingSource; its DataSource is the object whose
            // property is written.
            var obj = ((BindingSource)binding.DataSource).DataSource;
            var property = binding.BindingMemberInfo.BindingMember;
            if (obj != null)
            {
                obj.GetType().GetProperty(property).SetValue(obj, _CheckValue);
            }
        }

        void CheckBoxSetValue()
        {
            if (DataBindings.Count < 1)
            {
                return;
            }
            var binding = DataBindings[0];
            var obj = ((BindingSource)binding.DataSource).DataSource;
            var property = binding.BindingMemberInfo.BindingMember;
            if (obj != null)
            {
                // The bound property must hold an int for this cast.
                _CheckValue = (int)obj.GetType().GetProperty(property).GetValue(obj);
            }
            // Without an enum type, the value is stored but no box is touched.
            if (enumItem == null)
            {
                return;
            }
            var array = Enum.GetValues(enumItem);
            int index = 0;
            foreach (var v in array)
            {
                int value = (int)v;
                if (HideZero)
                {
                    if (value == 0)
                    {
                        continue;
                    }
                    else
                    {

                    }
                }
                // A box is ticked when all its bits are in the mask: value 0b0110 with mask 0b0111
                // gives 0b0111 == 0b0111, so it is ticked; a zero value is always ticked.
                checkedListBoxs[index].Checked = _CheckValue == (value | _CheckValue);
                index++;
            }
        }

        protected override void OnValidated(EventArgs e)
        {
            // The boxes are folded into the mask and written before the base Validated handlers
            // run.
            CheckBoxGetValue();
            base.OnValidated(e);
        }
    }
}
