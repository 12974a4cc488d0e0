// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen.Utilities;

namespace NXOpen.BlockStyler
{
    /// <summary>What the selection blocks share (the stand-in's own base): the selected objects.
    /// An answer is a comma-separated list of tags (numbers) or object names; each object found
    /// goes through the dialog's filter callback.</summary>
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
            List<TaggedObject> found = new List<TaggedObject>();
            foreach (string item in answer.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0))
            {
                uint tag;
                TaggedObject obj = uint.TryParse(item, out tag)
                    ? NXObjectManager.Get((Tag)tag)
                    : NXObjectManager.All().OfType<NXObject>().FirstOrDefault(o => o.Name == item || o.JournalIdentifier == item);
                if (obj == null) throw new NXException("No object " + item + " to select in " + Name);
                if (Dialog == null || Dialog.Accepts(this, obj)) found.Add(obj);
            }
            SetSelectedObjects(found.ToArray());
        }
    }
}
