// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Linq;

namespace NXOpen.BlockStyler
{
    public partial class LayerBlock : UIBlock
    {
        public int LayerValue { get { return properties.GetInteger("LayerValue"); } set { properties.SetInteger("LayerValue", value); } }

        /// <summary>An answer is the layer ("30"), or the layer option's word with the layer after
        /// it when given ("assign 30", "work"; original, work, assign are LayerOption 1, 2, 3).</summary>
        internal override void TakeAnswer(string answer)
        {
            string[] words = answer.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int option = Array.FindIndex(new[] { "original", "work", "assign" }, w => words.Length > 0 && string.Equals(w, words[0], StringComparison.OrdinalIgnoreCase));
            if (option >= 0) LayerOption = option + 1;
            if (option < 0 || words.Length > 1) LayerValue = int.Parse(words.Last());
        }
    }
}
