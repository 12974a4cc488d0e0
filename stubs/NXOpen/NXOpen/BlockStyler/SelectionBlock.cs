// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen.Utilities;

namespace NXOpen.BlockStyler
{
    /// <summary>What the selection blocks share (the stand-in's own base): the selected objects.
    /// An answer is a comma-separated list of tags (numbers) or object names (a face also as
    /// BODY/n); the objects the block's selection filter and the dialog's filter callback let
    /// through are selected.</summary>
    public partial class SelectionBlock : UIBlock
    {
        public TaggedObject[] GetSelectedObjects() { return properties.GetTaggedObjectVector("SelectedObjects"); }

        public void SetSelectedObjects(TaggedObject[] objects) { properties.SetTaggedObjectVector("SelectedObjects", objects ?? new TaggedObject[0]); }

        public void SetSelectionFilter(Selection.SelectionAction action, Selection.MaskTriple[] maskTriples)
        {
            properties.Set("SelectionFilter", maskTriples);
        }

        internal override void TakeAnswer(string answer)
        {
            Selection.MaskTriple[] masks = properties.Get<Selection.MaskTriple[]>("SelectionFilter");
            SetSelectedObjects(Selection.FindAll(answer)
                .Where(o => masks == null || masks.Length == 0 || masks.Any(m => Selection.Fits(o, m.Type, m.Subtype, m.SolidBodySubtype)))
                .Where(o => Dialog == null || Dialog.Accepts(this, o)).ToArray());
        }

        /// <summary>Numbers "x,y,z" as a point or vector; null when the text is not three numbers.</summary>
        internal static double[] Coordinates(string text)
        {
            string[] items = text.Split(',');
            double[] c = new double[3];
            if (items.Length != 3) return null;
            for (int i = 0; i < 3; i++)
                if (!double.TryParse(items[i].Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out c[i])) return null;
            return c;
        }
    }
}
