using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GalnoZo.Config
{
    /// <summary>
    /// Stores the checked items as one string of their ValueMember values joined by Separator;
    /// items with IDs 3 and 7 give "3,7".
    /// </summary>
    public class CheckBoxList : CheckedListBox
    {
        public String Separator { set; get; } = ",";
        protected override void OnValidated(EventArgs e)
        {
            string joinedIds = string.Empty;
            string prop = this.ValueMember;

            if (prop != null)
            {
                List<string> ids = new List<string>();
                foreach (var selectedItem in this.CheckedItems)
                {
                    // ValueMember must name a public property on every item; it is read by
                    // reflection and a null value throws.
                    object id = selectedItem.GetType().GetProperty(prop).GetValue(selectedItem);
                    ids.Add(id.ToString());
                }
                joinedIds = string.Join(Separator, ids.ToArray());
            }

            if (joinedIds != null && this.DataBindings.Count > 0)
            {
                var binding = this.DataBindings[0];
                var boundObject = binding.DataSource;
                var boundMember = binding.BindingMemberInfo.BindingMember;
                if (boundObject != null)
                {
                    // Writes straight to the binding's data source object, so BindingMember must
                    // be a writable string property on it.
                    boundObject.GetType().GetProperty(boundMember).SetValue(boundObject, joinedIds);
                }
            }

            base.OnValidated(e);
        }

        /// <summary>
        /// Restores the checks from the bound string, so set ValueMember after DataSource and
        /// DataBindings. It only checks boxes and never unchecks any.
        /// </summary>
        protected override void OnValueMemberChanged(EventArgs e)
        {
            base.OnValueMemberChanged(e);

            var prop = this.ValueMember;
            if (prop == null)
                return;
            var s = this.DataSource;
            if (s != null)
            {
                if (this.DataBindings.Count > 0)
                {
                    var binding = this.DataBindings[0];
                    var boundObject = binding.DataSource;
                    var boundMember = binding.BindingMemberInfo.BindingMember;
                    Type type = boundObject.GetType().GetProperty(boundMember).PropertyType;
                    if (type == typeof(string))
                    {
                        string joinedIds = (string)(boundObject.GetType().GetProperty(boundMember).GetValue(boundObject));
                        if (!string.IsNullOrEmpty(joinedIds))
                        {
                            // RemoveEmptyEntries drops blanks from input such as "3,,7" or a
                            // trailing separator.
                            string[] ids = joinedIds.Split(new string[] { Separator }, StringSplitOptions.RemoveEmptyEntries);
                            List<int> index = new List<int>();
                            foreach (var q in this.Items)
                            {
                                object id = q.GetType().GetProperty(prop).GetValue(q);
                                // Matches by ToString text, so 3 matches "3" but not " 3".
                                if (Array.IndexOf(ids, id.ToString()) > -1)
                                {
                                    index.Add(this.Items.IndexOf(q));
                                }
                            }
                            foreach (var j in index)
                            {
                                this.SetItemChecked(j, true);
                            }
                        }

                    }
                    else if (type == typeof(int))
                    {
                    }
                }
            }

        }
    }
}
