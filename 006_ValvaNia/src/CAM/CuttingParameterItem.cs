namespace ValvaNia.CAM
{
    /// <summary>
    /// One cutting parameter set as the cutting parameters dialog edits it: the values of a
    /// tool's cutting parameter, with its enums (kind, stepover type, feed units) kept as the
    /// names the dialog's lists hold.
    /// </summary>
    public class CuttingParameterItem
    {
        public string TypeValue { get; set; }

        public string Name { get; set; }

        public int Speed { get; set; }

        public int Feed { get; set; }

        public double Depth { get; set; }

        public string StepoverTypeValue { get; set; }

        public double MaxValue { get; set; }

        public double EngageFeed { get; set; }

        public string EngageUnitTypeValue { get; set; }

        public double TransferFeed { get; set; }

        public string TransferUnitTypeValue { get; set; }
    }
}
