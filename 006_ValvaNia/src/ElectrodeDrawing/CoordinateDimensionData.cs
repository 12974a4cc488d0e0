/*
 * Holds a single NXOpen tag in one settable property.
 */
namespace ValvaNia.ElectrodeDrawing
{
    public class CoordinateDimensionData
    {
        public NXOpen.Tag MyProperty { get; set; }
    }
}
