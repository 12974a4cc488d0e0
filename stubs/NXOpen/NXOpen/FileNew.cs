// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>The settings of a new part file, used by the builders that make one.</summary>
    public partial class FileNew : Builder
    {
        public bool UseBlankTemplate { get; set; }

        public string TemplateFileName { get; set; } = string.Empty;

        public string ApplicationName { get; set; } = string.Empty;

        public BasePart.Units Units { get; set; } = BasePart.Units.Millimeters;

        public string RelationType { get; set; } = string.Empty;

        public string UsesMasterModel { get; set; } = string.Empty;

        public FileNewTemplateType TemplateType { get; set; }

        public string TemplatePresentationName { get; set; } = string.Empty;

        public string ItemType { get; set; } = string.Empty;

        public string Specialization { get; set; } = string.Empty;

        public bool CanCreateAltrep { get; private set; }

        public void SetCanCreateAltrep(bool canCreate) { CanCreateAltrep = canCreate; }

        public string NewFileName { get; set; } = string.Empty;

        public string MasterFileName { get; set; } = string.Empty;

        public bool MakeDisplayedPart { get; set; } = true;

        public DisplayPartOption DisplayPartOption { get; set; }

        /// <summary>Makes the new part in memory under NewFileName; it becomes the display part when MakeDisplayedPart is set.</summary>
        public override NXObject Commit()
        {
            PartCollection parts = Session.GetSession().Parts;
            Part part = parts.Add(NewFileName);
            part.PartUnits = Units;
            if (MakeDisplayedPart) parts.SetDisplay(part, false, false, out _);
            committedObject = part;
            return part;
        }
    }
}
