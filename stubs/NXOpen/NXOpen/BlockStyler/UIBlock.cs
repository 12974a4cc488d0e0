// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Globalization;

namespace NXOpen.BlockStyler
{
    /// <summary>One block of a block dialog, made by CreateDialog from the layout file.</summary>
    public partial class UIBlock : TaggedObject
    {
        internal readonly PropertyList properties = new PropertyList();

        public UIBlock()
        {
            properties.Set("Enable", true);
            properties.Set("Show", true);
        }

        /// <summary>The block's id in the layout (BlockID).</summary>
        public string Name { get { return properties.GetString("BlockID"); } internal set { properties.Set("BlockID", value); } }

        /// <summary>The block's type name, e.g. Toggle.</summary>
        public string Type { get { return GetType().Name; } }

        public BlockDialog Dialog { get; internal set; }

        public PropertyList GetProperties() { return properties; }

        public bool Enable { get { return properties.GetLogical("Enable"); } set { properties.SetLogical("Enable", value); } }

        public bool Show { get { return properties.GetLogical("Show"); } set { properties.SetLogical("Show", value); } }

        public string Label { get { return properties.GetString("Label"); } set { properties.SetString("Label", value); } }

        public void Focus() { }

        /// <summary>Takes the user's answer (text from the answers file) as this block's value.</summary>
        internal virtual void TakeAnswer(string answer)
        {
            properties.Set("Value", answer);
        }

        internal static bool ParseBool(string text)
        {
            text = text.Trim();
            return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase) || text.Equals("yes", StringComparison.OrdinalIgnoreCase);
        }

        internal static double ParseDouble(string text)
        {
            return double.Parse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
