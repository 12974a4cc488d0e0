// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>Style settings of an annotation builder.</summary>
    public partial class StyleBuilder : TaggedObject
    {
        public LetteringStyleBuilder LetteringStyle { get; } = new LetteringStyleBuilder();
        public LineArrowStyleBuilder LineArrowStyle { get; } = new LineArrowStyleBuilder();
        public SymbolStyleBuilder SymbolStyle { get; } = new SymbolStyleBuilder();

        /// <summary>Gives another style this one's values.</summary>
        internal void CopyTo(StyleBuilder to)
        {
            Copy(LetteringStyle, to.LetteringStyle);
            Copy(LineArrowStyle, to.LineArrowStyle);
            Copy(SymbolStyle, to.SymbolStyle);
        }

        private static void Copy(object from, object to)
        {
            foreach (System.Reflection.PropertyInfo p in from.GetType().GetProperties())
                if (p.CanWrite) p.SetValue(to, p.GetValue(from));
        }
    }
}
