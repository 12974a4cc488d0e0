// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>How an attribute value is formatted in a note.</summary>
    public partial class DatumFormatInfo : TaggedObject
    {
        public enum UserFormat { No_f, Yes_f }
    }
}
