// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using NXOpen.Utilities;

namespace NXOpen.UF
{
    /// <summary>Links bodies between parts: the link is a feature with a copy of the body in the work part.</summary>
    public partial class UFWave
    {
        public void CreateLinkedBody(Tag body, Tag xform, Tag workPart, bool associative, out Tag linkedFeature)
        {
            Part part = (NXObjectManager.Get(workPart) as Part) ?? Session.GetSession().Parts.Work;
            Features.Feature feature = new Features.Feature { OwningPart = part, FeatureType = "LINKED_BODY" };
            if (NXObjectManager.Get(body) is Body original)
            {
                Body copy = part.Bodies.Add();
                copy.Name = original.Name;
                copy.Layer = original.Layer;
                feature.bodies.Add(copy);
            }
            linkedFeature = feature.Tag;
        }
    }
}
