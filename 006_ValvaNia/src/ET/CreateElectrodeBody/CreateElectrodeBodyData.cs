/*
 * Property bag for the electrode body dialog. It holds a selection filter mode, the selected
 * objects, integer offset and display settings, a subtract flag, and paired dimensions along X, Y
 * and Z.
 */
namespace ValvaNia.ET.CreateElectrodeBody

{
    public class CreateElectrodeBodyData
    {
        #region Data定義
        public enum SelectFiltersEnum
        {
            All,
            Face,
            Edge,
            Body,
        }
        public SelectFiltersEnum SelectFilters { get; set; }

        /// <summary>
        /// Public field rather than a property, so callers can replace the array as a whole.
        /// </summary>
        public NXOpen.TaggedObject[] tagObjArray;

        /// <summary>
        /// Stored as an int, so a fractional offset cannot be held here.
        /// </summary>
        public int OffsetValue { get; set; }

        public bool BoolSubtract { get; set; }

        public int Layer { get; set;}

        public int Color { get; set; }

        public int BodyTransparent { get; set; }


        public double Dim_X1 { get; set; }
        public double Dim_X2 { get; set; }
        public double Dim_Y1 { get; set; }
        public double Dim_Y2 { get; set; }
        public double Dim_Z1 { get; set; }
        public double Dim_Z2 { get; set; }

        #endregion

        public CreateElectrodeBodyData()
        {
            // Starts empty rather than null, so readers can check Length or loop without a null
            // test.
            tagObjArray = new NXOpen.TaggedObject[0];
        }

    }
}
