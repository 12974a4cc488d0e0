using System;
using System.Collections.Generic;
using System.Globalization;
using NXOpen;
using NXOpen.Assemblies;

namespace ValvaNia.MouldDesign
{
    /// <summary>
    /// The part list of a mould: the work part, its mould number and one item per distinct part.
    /// </summary>
    public class PartListData
    {
        public Part WorkPart { get; set; }

        public string MouldId { get; set; } = string.Empty;

        public List<PartListItem> Items { get; } = new List<PartListItem>();
    }

    /// <summary>
    /// One row of the part list: a part (with the first component showing it), how many times it
    /// occurs and its part attributes as editable columns.
    /// </summary>
    public class PartListItem
    {
        public PartListItem(Part part, Component component, int count, PartPropertyInfo property)
        {
            Part = part;
            Component = component;
            Property = property ?? new PartPropertyInfo();
            Id = string.IsNullOrWhiteSpace(Property.Id) ? (component != null ? component.DisplayName : part?.Leaf ?? string.Empty) : Property.Id;
            PartName = Property.Description ?? string.Empty;
            EnglishName = Property.EnglishName ?? string.Empty;
            Specification = Property.Catalog ?? string.Empty;
            Material = Property.Materials ?? string.Empty;
            HeatTreatment = Property.Heat ?? string.Empty;
            MaterialCategory = Property.MouldType ?? string.Empty;
            Supplier = Property.Supplier ?? string.Empty;
            Remark = Property.Remark ?? string.Empty;
            // The quantity set on the part wins; without one the number of occurrences is used.
            Quantity = decimal.TryParse(Property.Quantity, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal quantity) && quantity > 0 ? quantity : count;
        }

        public Part Part { get; }

        public Component Component { get; }

        /// <summary>The part attributes the row was read from; Save writes the row back into them.</summary>
        public PartPropertyInfo Property { get; }

        public string Id { get; set; }

        public string PartName { get; set; }

        public string EnglishName { get; set; }

        public string Specification { get; set; }

        public string Material { get; set; }

        public string HeatTreatment { get; set; }

        public string MaterialCategory { get; set; }

        public string Supplier { get; set; }

        public decimal Quantity { get; set; }

        public string Remark { get; set; }

        /// <summary>Copies the row into the part attributes (quantity as an integer text when whole).</summary>
        public void WriteToProperty()
        {
            Property.Id = Id ?? string.Empty;
            Property.Description = PartName ?? string.Empty;
            Property.EnglishName = EnglishName ?? string.Empty;
            Property.Catalog = Specification ?? string.Empty;
            Property.Materials = Material ?? string.Empty;
            Property.Heat = HeatTreatment ?? string.Empty;
            Property.MouldType = MaterialCategory ?? string.Empty;
            Property.Supplier = Supplier ?? string.Empty;
            Property.Remark = Remark ?? string.Empty;
            Property.Quantity = Quantity.ToString("0.###", CultureInfo.InvariantCulture);
        }
    }
}
