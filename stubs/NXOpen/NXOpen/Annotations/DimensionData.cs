// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>The attachments and preferences a dimension is made from.</summary>
    public partial class DimensionData : TaggedObject
    {
        internal readonly System.Collections.Generic.Dictionary<int, Associativity[]> associativities = new System.Collections.Generic.Dictionary<int, Associativity[]>();

        internal DimensionPreferences Preferences { get; private set; }

        public void SetAssociativity(int index, Associativity[] associativity) { associativities[index] = associativity ?? new Associativity[0]; }

        public Associativity[] GetAssociativity(int index) { Associativity[] a; return associativities.TryGetValue(index, out a) ? a : new Associativity[0]; }

        public void SetDimensionPreferences(DimensionPreferences dimensionPreferences) { Preferences = dimensionPreferences?.Copy(); }

        public void Dispose() { }
    }
}
