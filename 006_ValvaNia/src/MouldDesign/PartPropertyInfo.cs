namespace ValvaNia.MouldDesign
{
    /// <summary>
    /// The mould part attributes kept on a part (each property one user attribute, read and
    /// written through PropertyTool): identity, description, specification, quantity, material,
    /// heat treatment, supplier, drawing flag, craft and design data.
    /// </summary>
    public class PartPropertyInfo
    {
        /// <summary>Part number (the component's name).</summary>
        public string Id { get; set; } = string.Empty;

        /// <summary>Last segment of the part number after '-' or '_'.</summary>
        public string SerialId { get; set; } = string.Empty;

        public string Description { get; set; } = string.Empty;

        /// <summary>English name of the part (part list).</summary>
        public string EnglishName { get; set; } = string.Empty;

        /// <summary>Specification (size) text.</summary>
        public string Catalog { get; set; } = string.Empty;

        public string Quantity { get; set; } = string.Empty;

        public string Materials { get; set; } = string.Empty;

        /// <summary>Material category of the part.</summary>
        public string MouldType { get; set; } = string.Empty;

        public string Supplier { get; set; } = string.Empty;

        /// <summary>Heat treatment.</summary>
        public string Heat { get; set; } = string.Empty;

        public string Remark { get; set; } = string.Empty;

        /// <summary>"Yes" when the part gets a drawing.</summary>
        public string IsDrawing { get; set; } = string.Empty;

        /// <summary>Craft (process) list.</summary>
        public string EleMakeCraft { get; set; } = string.Empty;

        public string CraftTemplateName { get; set; } = string.Empty;

        public string Designer { get; set; } = string.Empty;

        public string DesignDate { get; set; } = string.Empty;
    }
}
