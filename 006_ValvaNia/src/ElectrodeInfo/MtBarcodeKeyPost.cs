using System;
using System.Text;
using System.Windows.Forms;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// Reads a barcode scanner that types like a keyboard into a form: the characters typed are
    /// collected, and the Enter that ends a scan raises BarcodeIdChanged with the collected text.
    /// </summary>
    public class MtBarcodeKeyPost
    {
        /// <summary>The value of one scan.</summary>
        public class KeyValueEventArgs : EventArgs
        {
            public KeyValueEventArgs(string value)
            {
                Value = value;
            }

            public string Value { get; }
        }

        private readonly StringBuilder buffer = new StringBuilder();

        /// <summary>
        /// True: the keys still go on to the focused control as well; false: the form keeps them.
        /// </summary>
        public bool IsNeedPost { get; set; }

        /// <summary>Raised when a scan ends with Enter.</summary>
        public event EventHandler<KeyValueEventArgs> BarcodeIdChanged;

        public MtBarcodeKeyPost(Form form)
        {
            form.KeyPreview = true;
            form.KeyPress += Form_KeyPress;
        }

        private void Form_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r' || e.KeyChar == '\n')
            {
                string value = buffer.ToString();
                buffer.Clear();
                if (value.Length > 0)
                {
                    BarcodeIdChanged?.Invoke(this, new KeyValueEventArgs(value));
                }
            }
            else if (!char.IsControl(e.KeyChar))
            {
                buffer.Append(e.KeyChar);
            }
            if (!IsNeedPost)
            {
                e.Handled = true;
            }
        }
    }
}
