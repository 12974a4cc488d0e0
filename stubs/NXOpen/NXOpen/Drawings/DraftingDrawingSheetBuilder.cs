// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    /// <summary>Makes or edits a drafting drawing sheet; Commit adds a new sheet to the part
    /// (or renames and resizes the one edited) and opens it.</summary>
    public partial class DraftingDrawingSheetBuilder : DrawingSheetBuilder
    {
        private readonly Part owner;
        private readonly DraftingDrawingSheet edited;

        internal DraftingDrawingSheetBuilder(Part owner, DraftingDrawingSheet edited) { this.owner = owner; this.edited = edited; }

        public override NXObject Commit()
        {
            DraftingDrawingSheet sheet = edited ?? new DraftingDrawingSheet { OwningPart = owner };
            sheet.Name = Name;
            sheet.Height = Height;
            sheet.Length = Length;
            sheet.ScaleNumerator = ScaleNumerator;
            sheet.ScaleDenominator = ScaleDenominator;
            sheet.TemplateLocation = MetricSheetTemplateLocation;
            if (edited == null) owner.DrawingSheets.sheets.Add(sheet);
            sheet.Open();
            committedObject = sheet;
            return sheet;
        }
    }
}
