// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    public partial class Annotation
    {
        private LetteringPreferences lettering;

        /// <summary>The style a drafting note builder committed (null until one did).</summary>
        internal StyleBuilder style;

        /// <summary>The annotation's lettering (the part's lettering when it has none of its own).</summary>
        public LetteringPreferences GetLetteringPreferences()
        {
            if (lettering != null) return lettering;
            return (OwningPart as Part)?.Annotations.Preferences.GetLetteringPreferences() ?? new LetteringPreferences();
        }

        public void SetLetteringPreferences(LetteringPreferences letteringPreferences) { lettering = letteringPreferences; }

        /// <summary>How the annotation's origin is attached, and the origin itself.</summary>
        public AssociativeOriginData GetAssociativeOrigin(out Point3d origin)
        {
            origin = AnnotationOrigin;
            AssociativeOriginData data = AssociativeOrigin;
            if (data.View == null) data.View = View;
            return data;
        }
    }
}
