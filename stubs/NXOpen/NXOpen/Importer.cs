// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>Imports a file into the work part.</summary>
    public partial class Importer : Builder
    {
        public string FileName { get; set; } = string.Empty;
    }
}
