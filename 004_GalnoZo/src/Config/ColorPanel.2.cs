/*
 * Shows a color as the panel background with an "R,G,B" label docked on the right, and mirrors it
 * to a Color property reached through the first binding. When the binding context changes,
 * SetValue loads that property into PanelColor. Every PanelColor assignment then writes back
 * through GetValue, so loading also writes the same value back once.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GalnoZo.Config
{
    public class ColorPanel : Panel
    {
        private Label TextLabel;
        public Color PanelColor
        {
            get
            {
                return _color;
            }
            set
            {
                // Background, label and write-back all run even when the value is unchanged.
                if (_color != value)
                    _color = value;

                this.BackColor = _color;
                TextLabel.Text = string.Format("{0},{1},{2}", this.BackColor.R, this.BackColor.G, this.BackColor.B);
                
                // Writes PanelColor itself; the color argument is not read.
                GetValue(_color);
            }
        }
        Color _color;
        public ColorPanel()
        {
            // GreenYellow is shown as "173,255,47" until a binding sets PanelColor; _color stays
            // at its default until then.
            this.BackColor = Color.GreenYellow;
            TextLabel = new Label();
            TextLabel.Size = new System.Drawing.Size(100, 30);
            this.Controls.Add(TextLabel);
            TextLabel.Dock = DockStyle.Right;
            TextLabel.Text = string.Format("{0},{1},{2}", this.BackColor.R, this.BackColor.G, this.BackColor.B);
            TextLabel.Padding = new Padding(1, 5, 0 , 0);
            TextLabel.AutoSize = true;
        }

        protected override void OnBindingContextChanged(EventArgs e)
        {
            SetValue();
            base.OnBindingContextChanged(e);
        }

        void SetValue()
        {
            if (DataBindings.Count < 1)
            {
                return;
            }
            var binding = DataBindings[0];
            var obj = ((BindingSource)binding.DataSource).DataSource;
            if (obj != null)
            {
                var property = binding.BindingMemberInfo.BindingMember;
                // The bound property must be of type Color.
                var val = (Color)obj.GetType().GetProperty(property).GetValue(obj);
                PanelColor = val;
            }
        }

        void GetValue(Color color)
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
                obj.GetType().GetProperty(property).SetValue(obj, PanelColor);
            }
        }

    }
}
