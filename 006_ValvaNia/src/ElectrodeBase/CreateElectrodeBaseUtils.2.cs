/*
 * Walks an assembly tree recursively and collects the occurrence tags of solid bodies that are
 * visible and belong to each component's active reference set. Each component's prototype part is
 * made the work part while its bodies are read, and the work part is not restored here. The tags
 * returned refer to bodies as they appear in the assembly, not to the prototype bodies, and the
 * list includes every nested level in depth-first order.
 */
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using System;
using System.Collections.Generic;
namespace ValvaNia.ElectrodeBase
{
    public class CreateElectrodeBaseUtils
    {
        public static List<Tag> GetSteelComponentsDataTags(Component[] Components)
        {
           
            //获取所有子级的第一级部件及实体，Child.FirstLevelBody，其中如果遇到光阑过滤内容
            List<Tag> body_tags = new List<Tag>();
            UFSession ufs = UFSession.GetUFSession();
            foreach (Component component in Components)
            {
                //1.过滤
                //1.1光阑和原部件为空的所有内容
                if (component.IsBlanked || component.Prototype.OwningPart == null) continue;
                Part childPart = component.Prototype as Part;
                ReferenceSet[] referenceSets = childPart.GetAllReferenceSets();

                List<NXObject> objs = new List<NXObject>();
                foreach (ReferenceSet referenceSet in referenceSets)
                {
                    // With "Entire Part" every reference set's members are collected, and the
                    // membership check below does not apply.
                    if (referenceSet.Name == component.ReferenceSet || component.ReferenceSet == "Entire Part")
                        objs.AddRange(referenceSet.AskMembersInReferenceSet());
                }
                // The work part switches to each child part in turn, so after the call the work
                // part is the last part visited.
                PubTools.SetWorkPart(childPart);
                Body[] bodys = childPart.Bodies.ToArray();
                int layernum;
                foreach (Body body in bodys)
                {
                    // A layer option of -1 makes the body's own layer decide visibility; any other
                    // value uses the component's layer for all its bodies.
                    if (component.GetLayerOption() == -1)
                        layernum = body.Layer;
                    else
                        layernum = component.Layer;
                    if (NXOpen.Session.GetSession().Parts.Display.Layers.GetState(layernum) == Layer.State.Hidden)
                    {
                        continue;
                    }
                    //过滤曲面和实体
                    if (body.IsBlanked || body.IsSheetBody || !objs.Contains(body) && objs.Count > 0 && component.ReferenceSet != "Entire Part")
                    {
                        continue;
                    }
                    // Maps the prototype body to its occurrence under this component, so callers
                    // receive assembly-level tags.
                    Tag bodyTag = ufs.Assem.FindOccurrence(component.Tag, body.Tag);
                    body_tags.Add(bodyTag);
                }
                // Recurses into the children, appending their bodies after this component's own.
                body_tags.AddRange(GetSteelComponentsDataTags(component.GetChildren()));
            }
            return body_tags;
        }
    }
}
