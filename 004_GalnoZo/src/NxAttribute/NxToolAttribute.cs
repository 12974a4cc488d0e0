namespace GalnoZo
{
    /// <summary>
    /// Electrode attributes of the tool layout (marked by an IsElectrode attribute), one user attribute per property, named after it; PropertyTool reads and writes them by reflection.
    /// </summary>
    public class NxToolAttribute
    {
        /// <summary>
        /// PropertyTool matches each property to an attribute by name through reflection, so
        /// renaming a property changes which attribute it reads and writes.
        /// </summary>
        public string Id { get; set; }

        public string Catalog { get; set; }

        public string Materials { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Counts, gaps and sizes are strings here, unlike the numeric types of the UP layout, so
        /// any parsing of these values is left to the code that uses them.
        /// </summary>
        public string Quantity { get; set; }

        public string ElectrodeFineSize { get; set; }

        public string RoughCount { get; set; }

        public string SemiFinishCount { get; set; }

        public string FineCount { get; set; }

        public string RoughGap { get; set; }

        public string SemiFinishGap { get; set; }

        public string FineGap { get; set; }

        public string RoughMaterials { get; set; }

        public string SemiFinishMaterials { get; set; }

        public string FineMaterials { get; set; }

        public string Rmax { get; set; }

        public string OrbitPattern { get; set; }

        public string BottomOrbit { get; set; }

        public string ElectrodeType { get; set; }

        public string NcRemark { get; set; }

        public string EdmRemark { get; set; }

        public string Remark { get; set; }

        public string EleMakeCraft { get; set; }

        public string ClampingBlockName { get; set; }

        public string GapOffsetBody { get; set; }

        public string ManualEDM { get; set; }

        public string ManualCheckPoint { get; set; }

        public string CustomerMouldId { get; set; }

        public string ToolingName { get; set; }

        public string ToleranceTypeName { get; set; }

        public string Depict { get; set; }
    }
}
