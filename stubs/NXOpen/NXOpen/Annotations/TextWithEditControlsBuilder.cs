// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>The lines of text of an annotation, with attribute references kept as text.</summary>
    public partial class TextWithEditControlsBuilder : TaggedObject
    {
        private string[] text = new string[0];
        public double CustomSymbolScale { get; set; } = 1.0;
        public void SetText(string[] lines) { text = lines ?? new string[0]; }
        public string[] GetText() { return text; }
        /// <summary>Adds a reference to the object's attribute to the last line, as the host's
        /// &lt;W@title&gt; style text (the value is shown when the note is drawn).</summary>
        public void AddAttributeReference(NXObject obj, string title, bool expression, Annotation.DisplayOption displayOption, DatumFormatInfo.UserFormat format)
        {
            string reference = "<W@" + title + ">";
            if (text.Length == 0) text = new[] { reference };
            else { string[] copy = (string[])text.Clone(); copy[copy.Length - 1] += reference; text = copy; }
        }
    }
}
