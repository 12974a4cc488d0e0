/*
 * Walks an assembly component tree recursively and collects the occurrence tags of the solid
 * bodies each visible component shows. For every component it gathers the members of the reference
 * set it uses and reads the bodies of its prototype part. It filters them by layer visibility,
 * blanking, body type and reference set, maps each kept body to its occurrence under that
 * component, then descends into the children.
 */
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.ElectrodeBase
{
    public class CreateElectrodeBaseUtils
    {
        /// <summary>
        /// 获取选中部件的所有实体ID
        /// </summary>
        /// <param name="Components"></param>
        /// <returns></returns>
        public static List<Tag> GetSteelComponentsDataTags(Component[] Components)
        {
            List<Tag> blkTags = new List<Tag>();
            UFSession ufs = UFSession.GetUFSession();

            foreach (Component com in Components)
            {
                if (com.IsBlanked || com.Prototype.OwningPart == null)
                {
                    continue;
                }
                Part part = com.Prototype as Part;
                ReferenceSet[] refers = part.GetAllReferenceSets();

                List<NXObject> referenceSetMembers = new List<NXObject>();

                foreach (ReferenceSet referenceSet in refers)
                {
                    // With "Entire Part" the members of every reference set are gathered, but the
                    // body filter below ignores membership in that case.
                    if (referenceSet.Name == com.ReferenceSet
                        || com.ReferenceSet == "Entire Part")
                        referenceSetMembers.AddRange(referenceSet.AskMembersInReferenceSet());
                }
                PubTools.SetWorkPart(part);

                foreach (Body bdy in part.Bodies.ToArray())
                {
                    //过滤隐藏的电极底座
                    int layer;
                    // A layer option of -1 takes each body's own layer, otherwise the component's
                    // layer decides; a layer hidden in the display part skips the body.
                    if (com.GetLayerOption() == -1)
                        layer = bdy.Layer;
                    else
                        layer = com.Layer;
                    if (Session.GetSession().Parts.Display.Layers.GetState(layer) == Layer.State.Hidden)
                    {
                        continue;
                    }
                    //过滤缝合主体

                    if ((bdy.IsBlanked ||
                        bdy.IsSheetBody )
                        || (!referenceSetMembers.Contains(bdy) && referenceSetMembers.Count > 0 && com.ReferenceSet != "Entire Part")
                       )
                    {
                        // Blanked and sheet bodies are skipped, as are bodies outside the
                        // reference set, but membership only counts when the set yielded members
                        // and the component isn't on "Entire Part".
                        continue;
                    }
                    // The prototype body tag is mapped to its occurrence under this component, so
                    // every returned tag is assembly-level.
                    Tag occ = ufs.Assem.FindOccurrence(com.Tag, bdy.Tag);
                    blkTags.Add(occ);
                }

                // Children are appended after the parent's own bodies; an empty child array adds
                // nothing.
                blkTags.AddRange(GetSteelComponentsDataTags(com.GetChildren()));
            }
            return blkTags;
        }
    }
}
