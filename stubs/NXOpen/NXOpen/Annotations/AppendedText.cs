// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>Text put before or after a dimension's value.</summary>
    public partial class AppendedText : TaggedObject
    {
        public string[] BeforeText { get; private set; } = new string[0];

        public string[] AfterText { get; private set; } = new string[0];

        public void SetBeforeText(string[] text) { BeforeText = text ?? new string[0]; }

        public void SetAfterText(string[] text) { AfterText = text ?? new string[0]; }

        public void Dispose() { }
    }
}
