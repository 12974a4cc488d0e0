/*
 * Keeps a separator-joined string on the bound object in step with which items of this
 * CheckedListBox are checked. On validation it reads each checked item's ValueMember property by
 * reflection, joins the values with Separator and writes the string into the first data binding's
 * property. When ValueMember changes while a DataSource is set, it reads that bound string back,
 * splits it on Separator and checks every item whose ValueMember value matches. The same Separator
 * is used both ways, so it must not change between loading and saving.
 */
using DormeTia;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GalnoZo.Config
{
    /// <summary>
    /// 修改CheckBoxList
    /// 当存在多级子列表时，ValueMember必须用父列表ValueMember   
    /// </summary>
    public class CheckBoxList : CheckedListBox
    {
        /// <summary>
        /// Used to join on save and to split on load; with the default, items whose values are 3
        /// and 7 produce "3,7".
        /// </summary>
        public string Separator { get; set; } = ",";

        protected override void OnValidated(System.EventArgs e)
        {
            var str = string.Empty;
            var valueMember = ValueMember;
            if (valueMember != null)
            {
                var values = new List<string>();
                foreach (var obj in CheckedItems)
                {
                    var typeObj = (obj.GetType());
                    // The property is looked up on each item's runtime type, so the items may be
                    // of different classes as long as each has a property with the ValueMember
                    // name.
                    var pro = typeObj.GetProperty(valueMember);
                    var val = pro.GetValue(obj);
                    values.Add(val.ToString());
                }
                str = string.Join(Separator, values.ToArray());
            }

            if (!(str is null))
            {
                // Only the first binding is used, and the string goes straight to
                // binding.DataSource rather than to a BindingSource's inner object; with no
                // ValueMember, str stays empty and "" is written.
                if (DataBindings.Count > 0)
                {
                    var binding = DataBindings[0];
                    var obj = binding.DataSource;
                    var property = binding.BindingMemberInfo.BindingMember;
                    if (obj != null)
                    {
                        obj.GetType().GetProperty(property).SetValue(obj, str);
                    }
                }
            }
            // The base call comes after the write-back, so Validated handlers already see the
            // updated property.
            base.OnValidated(e);
        }

        protected override void OnValueMemberChanged(System.EventArgs e)
        {
            // The base runs first; pre-checking then follows the new ValueMember.
            base.OnValueMemberChanged(e);
            //显示默认勾选
            var valueMember = ValueMember;
            if (valueMember is null)
            {
                return;
            }

            if (DataSource != null)
            {
                var lstIds = new List<int>();
                if (DataBindings.Count > 0)
                {
                    var binding = DataBindings[0];
                    var obj = binding.DataSource;
                    var property = binding.BindingMemberInfo.BindingMember;
                    var propertyType = obj.GetType().GetProperty(property).PropertyType;
                    var defaultValue = obj.GetType().GetProperty(property).GetValue(obj);
                    // Only string properties are pre-checked; the int branch leaves every box as
                    // it is.
                    if (propertyType == typeof(string))
                    {
                        string strValue = defaultValue as string;
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            // RemoveEmptyEntries drops blanks, so "3,,7" yields ["3","7"];
                            // matching below is an exact string compare on ToString(), so "03"
                            // does not match 3.
                            var ids = strValue.Split(new string[] { Separator }, System.StringSplitOptions.RemoveEmptyEntries);
                            foreach (var obIt in Items)
                            {
                                var objType = (obIt.GetType());
                                var pro = objType.GetProperty(valueMember);
                                var val = pro.GetValue(obIt);
                                if (System.Array.IndexOf(ids, val.ToString()) > -1)
                                {
                                    lstIds.Add(Items.IndexOf(obIt));
                                }
                            }

                            // Indexes are gathered first and checked afterwards; boxes are only
                            // ever set, so boxes that were already checked stay checked.
                            foreach (var chId in lstIds)
                            {
                                SetItemChecked(chId, true);
                            }
                        }
                    }
                    else if (propertyType == typeof(int))
                    {

                    }
                }
            }
        }
    }
}
