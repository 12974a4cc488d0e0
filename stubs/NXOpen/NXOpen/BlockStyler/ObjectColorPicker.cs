// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Linq;

namespace NXOpen.BlockStyler
{
    public partial class ObjectColorPicker : UIBlock
    {
        /// <summary>Unset, the picker holds colour 1, as the host's does.</summary>
        public ObjectColorPicker() { properties.Set("Value", new[] { 1 }); }

        public int[] GetValue() { return properties.Get<int[]>("Value") ?? new[] { 1 }; }

        public void SetValue(int[] value) { properties.Set("Value", value); }

        internal override void TakeAnswer(string answer) { SetValue(answer.Split(new[] { (char)44 }).Select(s => int.Parse(s.Trim())).ToArray()); }
    }
}
