// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen
{
    /// <summary>The units of a part by name (MilliMeter, SquareMilliMeter ...), made on first use.</summary>
    public partial class UnitCollection : TaggedObjectCollection
    {
        private readonly Dictionary<string, Unit> units = new Dictionary<string, Unit>();

        public Unit FindObject(string name)
        {
            Unit unit;
            if (!units.TryGetValue(name, out unit)) units[name] = unit = new Unit { Name = name };
            return unit;
        }
    }
}
