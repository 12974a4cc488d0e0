using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GalnoZo.Config
{
    public class ColorPanel : Panel
    {
        private Color _color;

        /// <summary>
        /// The setter always repaints, relabels and writes back to the data source, even when the
        /// colour is unchanged.
        /// </summary>
        public Color PanelColor
        {
            get
            {
                return _color;
            }

            set
            {
                if (_color != value)
                {
                    _color = value;
                }
                this.BackColor = _color;
                // The label shows R,G,B only, e.g. "255,0,0" for red; alpha is not shown.
                this.TextLabel.Text = string.Format("{0},{1},{2}", this.BackColor.R, this.BackColor.G, this.BackColor.B);
                GetValue(_color);
            }
        }

        private Label TextLabel;
        public ColorPanel()
        {
            this.BackColor = Color.GreenYellow;
            TextLabel = new Label();
            TextLabel.Size = new Size(100, 30);
            this.Controls.Add(TextLabel);
            TextLabel.Dock = DockStyle.Right;
            TextLabel.Text = string.Format("{0},{1},{2}", this.BackColor.R, this.BackColor.G, this.BackColor.B);
            TextLabel.Padding = new Padding(1, 5, 0, 0);           
            TextLabel.AutoSize = true;
        }
        protected override void OnBindingContextChanged(EventArgs e)
        {
            SetValue();
            base.OnBindingContextChanged(e);
        }

        /// <summary>
        /// Loading from the data source goes through PanelColor, so the same colour is written
        /// straight back.
        /// </summary>
        private void SetValue()
        {
            if (this.DataBindings.Count < 1)
            {
                return;
            }
            var binding = this.DataBindings[0];
            // The binding's DataSource must be a BindingSource; its DataSource object is read and
            // written by reflection.
            var boundObject = (binding.DataSource as BindingSource).DataSource;
            if (boundObject != null)
            {
                var boundMember = binding.BindingMemberInfo.BindingMember;
                PanelColor = (Color)(boundObject.GetType().GetProperty(boundMember).GetValue(boundObject));
            }
        }

        private void GetValue(Color color)
        {
            if (this.DataBindings.Count < 1)
            {
                return;
            }
            var binding = this.DataBindings[0];
            var boundObject = (binding.DataSource as BindingSource).DataSource;
            var boundMember = binding.BindingMemberInfo.BindingMember;
            if (boundObject != null)
            {
                boundObject.GetType().GetProperty(boundMember).SetValue(boundObject, this.PanelColor);

            }
        }
    }
}
