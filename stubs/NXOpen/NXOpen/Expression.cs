// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Globalization;

namespace NXOpen
{
    /// <summary>A named expression of a part: its right-hand side is kept as written, and a number reads back as Value.</summary>
    public partial class Expression : NXObject
    {
        private string rightHandSide = string.Empty;

        public string RightHandSide
        {
            get { return rightHandSide; }
            set { rightHandSide = value ?? string.Empty; }
        }

        public string Equation { get { return Name + "=" + RightHandSide; } }

        /// <summary>The right-hand side as a number; 0 when it is not a plain number.</summary>
        public double Value
        {
            get
            {
                double value;
                return double.TryParse(RightHandSide, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0.0;
            }
            set { RightHandSide = value.ToString("R", CultureInfo.InvariantCulture); }
        }

        public string Type { get; internal set; } = "Number";
    }
}
