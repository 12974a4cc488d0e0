using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace GalnoZo.Config
{
    /// <summary>
    /// Lets the user pick one editable column of the item type and a value for it. Read
    /// SelectedProperty and NewValue only after ShowDialog returns OK.
    /// </summary>
    public class BatchModifyForm : Form
    {
        public PropertyInfo SelectedProperty
        {
            get;
            private set;
        }

        public object NewValue
        {
            get;
            private set;
        }

        /// <summary>
        /// Index i here matches item i in cmbProperty; enumValues likewise matches cmbValue while
        /// an enum column is selected.
        /// </summary>
        private List<PropertyInfo> properties = new List<PropertyInfo>();
        private List<object> enumValues = new List<object>();
        private ComboBox cmbProperty;
        private ComboBox cmbValue;
        private TextBox txtValue;

        public BatchModifyForm(Type itemType)
        {
            this.Text = GalnoZo.Config.ConfigFormRes.Batch_Modify;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Icon = GalnoZo.Properties.Resources.lanrelor_orange;
            this.ClientSize = new System.Drawing.Size(430, 190);

            Label lblProperty = new Label();
            lblProperty.Text = GalnoZo.Config.ConfigFormRes.Column;
            lblProperty.AutoSize = true;
            lblProperty.Location = new System.Drawing.Point(14, 22);
            this.Controls.Add(lblProperty);

            cmbProperty = new ComboBox();
            cmbProperty.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbProperty.Location = new System.Drawing.Point(100, 18);
            cmbProperty.Width = 310;
            cmbProperty.SelectedIndexChanged += new EventHandler(CmbProperty_SelectedIndexChanged);
            this.Controls.Add(cmbProperty);

            Label lblValue = new Label();
            lblValue.Text = GalnoZo.Config.ConfigFormRes.Value;
            lblValue.AutoSize = true;
            lblValue.Location = new System.Drawing.Point(14, 62);
            this.Controls.Add(lblValue);

            txtValue = new TextBox();
            txtValue.Location = new System.Drawing.Point(100, 58);
            txtValue.Width = 310;
            this.Controls.Add(txtValue);

            // Shares txtValue's position; only one of the two is visible, chosen by the column
            // type.
            cmbValue = new ComboBox();
            cmbValue.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbValue.Location = new System.Drawing.Point(100, 58);
            cmbValue.Width = 310;
            cmbValue.Visible = false;
            this.Controls.Add(cmbValue);

            Button btnOK = new Button();
            btnOK.Text = GalnoZo.Config.ConfigFormRes.OK;
            btnOK.Width = 90;
            btnOK.Height = 30;
            btnOK.Location = new System.Drawing.Point(230, 120);
            // btnOK has no DialogResult, so the dialog stays open until BtnOK_Click sets one after
            // validation.
            btnOK.Click += new EventHandler(BtnOK_Click);
            this.Controls.Add(btnOK);
            this.AcceptButton = btnOK;

            Button btnCancel = new Button();
            btnCancel.Text = GalnoZo.Config.ConfigFormRes.Cancel;
            btnCancel.Width = 90;
            btnCancel.Height = 30;
            btnCancel.Location = new System.Drawing.Point(330, 120);
            btnCancel.DialogResult = DialogResult.Cancel;
            this.Controls.Add(btnCancel);
            this.CancelButton = btnCancel;

            // Filled after the handler is attached, so selecting index 0 below also shows the
            // right value editor.
            properties = GetEditableProperties(itemType);
            foreach (var p in properties)
            {
                cmbProperty.Items.Add(p.GetItemDispName());
            }
            if (cmbProperty.Items.Count > 0)
            {
                cmbProperty.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Public, writable instance properties of simple types only, skipping one named exactly
        /// "ID". Nullable types such as int? are left out because their type is Nullable.
        /// </summary>
        private List<PropertyInfo> GetEditableProperties(Type itemType)
        {
            List<PropertyInfo> result = new List<PropertyInfo>();
            foreach (var p in itemType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!p.CanWrite)
                    continue;
                if (p.Name == "ID")
                    continue;
                var t = p.PropertyType;
                if (t == typeof(string) || t == typeof(bool) || t.IsEnum
                    || t == typeof(int) || t == typeof(double) || t == typeof(decimal)
                    || t == typeof(float) || t == typeof(long))
                {
                    result.Add(p);
                }
            }
            return result;
        }

        private void CmbProperty_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbProperty.SelectedIndex < 0 || cmbProperty.SelectedIndex >= properties.Count)
                return;
            Type t = properties[cmbProperty.SelectedIndex].PropertyType;
            if (t == typeof(bool))
            {
                txtValue.Visible = false;
                cmbValue.Visible = true;
                cmbValue.Items.Clear();
                // Order matters: BtnOK_Click reads index 0 as true.
                cmbValue.Items.Add("True");
                cmbValue.Items.Add("False");
                cmbValue.SelectedIndex = 0;
            }
            else if (t.IsEnum)
            {
                txtValue.Visible = false;
                cmbValue.Visible = true;
                cmbValue.Items.Clear();
                enumValues.Clear();
                Array values = Enum.GetValues(t);
                foreach (var v in values)
                {
                    string text = t.GetField(v.ToString()).GetItemDispName();
                    // Falls back to the member name when there is no display name.
                    if (string.IsNullOrEmpty(text))
                        text = v.ToString();
                    cmbValue.Items.Add(text);
                    enumValues.Add(v);
                }
                cmbValue.SelectedIndex = 0;
            }
            else
            {
                cmbValue.Visible = false;
                txtValue.Visible = true;
                txtValue.Clear();
            }
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            if (cmbProperty.SelectedIndex < 0 || cmbProperty.SelectedIndex >= properties.Count)
            {
                MessageBox.Show(GalnoZo.Config.ConfigFormRes.Please_select_a_column, GalnoZo.Config.ConfigFormRes.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            SelectedProperty = properties[cmbProperty.SelectedIndex];
            Type t = SelectedProperty.PropertyType;
            if (t == typeof(bool))
            {
                NewValue = (cmbValue.SelectedIndex == 0);
            }
            else if (t.IsEnum)
            {
                NewValue = enumValues[cmbValue.SelectedIndex];
            }
            else
            {
                try
                {
                    // Parsing uses the current culture, so whether "1,5" or "1.5" is read as a
                    // number depends on it. Empty text or "3000000000" for int throws and keeps
                    // the dialog open; a string column accepts any trimmed text.
                    NewValue = Convert.ChangeType(txtValue.Text.Trim(), t);
                }
                catch (Exception)
                {
                    MessageBox.Show(GalnoZo.Config.ConfigFormRes.Value_validation_failed, GalnoZo.Config.ConfigFormRes.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            // Setting DialogResult closes the modal dialog.
            this.DialogResult = DialogResult.OK;
        }
    }
}
