// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Point : SmartObject
    {
        public Point3d Coordinates { get; set; }

        /// <summary>The point expression the point was made from (null when none): a model update
        /// (UFModl.Update) places the point where the expression now says.</summary>
        internal Expression Source { get; set; }

        /// <summary>The coordinates, taken again from the source expression when there is one.</summary>
        internal Point3d Placed()
        {
            if (Source != null) Coordinates = Parse(Source.RightHandSide);
            return Coordinates;
        }

        /// <summary>The coordinates a point expression's text gives, "Point(x,y,z)"; 0,0,0 when none.</summary>
        internal static Point3d Parse(string text)
        {
            System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(text ?? string.Empty, @"\(\s*([-+0-9.eE]+)\s*,\s*([-+0-9.eE]+)\s*,\s*([-+0-9.eE]+)\s*\)");
            System.Globalization.CultureInfo c = System.Globalization.CultureInfo.InvariantCulture;
            return m.Success ? new Point3d(double.Parse(m.Groups[1].Value, c), double.Parse(m.Groups[2].Value, c), double.Parse(m.Groups[3].Value, c)) : new Point3d();
        }
    }
}
