using System.ComponentModel;

namespace ValvaNia.MouldDesign
{
    /// <summary>
    /// One row of a pin hole list. A property's Description is its column title, led by a digit
    /// that fixes the column order (PartHoleListDialog.GetColumnNames strips it).
    /// </summary>
    public abstract class PinHoleBase
    {
        [Description("1No.")]
        public string Id { get; set; }

        [Description("2Diameter")]
        public double Diameter { get; set; }

        [Description("3X")]
        public double X { get; set; }

        [Description("4Y")]
        public double Y { get; set; }

        [Description("6Clearance Length")]
        public string EmptyLength { get; set; }
    }

    /// <summary>
    /// 顶针孔
    /// </summary>
    public class EjectorPinHole : PinHoleBase
    {
        [Description("5Hole Length")]
        public string HoleLength { get; set; }
    }

    /// <summary>
    /// 镶针孔
    /// </summary>
    public class InsertPinHole : PinHoleBase
    {
        [Description("5Hole Length")]
        public string HoleLength { get; set; }

        [Description("7CB Diameter")]
        public string CbDiameter { get; set; }

        [Description("8CB Depth")]
        public string CbHoleLnegth { get; set; }
    }

    /// <summary>
    /// 顶针避空孔 (with its counterbore)
    /// </summary>
    public class CbEjectorPinHole : PinHoleBase
    {
        [Description("7CB Diameter")]
        public string CbDiameter { get; set; }

        [Description("8CB Depth")]
        public string CbHoleLnegth { get; set; }
    }
}
