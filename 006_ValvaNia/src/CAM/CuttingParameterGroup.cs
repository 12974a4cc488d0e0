using System.Collections.Generic;

namespace ValvaNia.CAM
{
    /// <summary>
    /// The cutting parameters of one kind (rough cut, semi-finish ...) as the cutting parameters
    /// dialog lists them: the kind's shown name, its stored value, and its parameter sets.
    /// </summary>
    public class CuttingParameterGroup
    {
        public string TypeName { get; set; }

        public string TypeValue { get; set; }

        public List<CuttingParameterItem> Items { get; set; } = new List<CuttingParameterItem>();
    }
}
