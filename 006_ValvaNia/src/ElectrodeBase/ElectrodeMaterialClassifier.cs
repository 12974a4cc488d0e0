namespace ValvaNia
{
    /// <summary>
    /// Kind of an electrode material text.
    /// </summary>
    public enum ElectrodeMaterialKind
    {
        /// <summary>
        /// Blank, or neither copper nor graphite.
        /// </summary>
        None,
        Copper,
        Graphite
    }

    /// <summary>
    /// Tells copper from graphite electrode materials by their text (as the materials are typed in
    /// the electrode attributes, e.g. "石墨", "GR", "铜", "CU").
    /// </summary>
    public static class ElectrodeMaterialClassifier
    {
        private static readonly string[] GraphiteMarks = { "石墨", "GR", "GF" };
        private static readonly string[] CopperMarks = { "铜", "CU" };

        /// <summary>
        /// Graphite is tested first, as a substring of the upper-cased text ("Cu-GF" is graphite);
        /// then copper; anything else, or a blank text, is None.
        /// </summary>
        public static ElectrodeMaterialKind Classify(string material)
        {
            if (string.IsNullOrWhiteSpace(material)) return ElectrodeMaterialKind.None;
            var upperMaterial = material.ToUpper();
            foreach (var mark in GraphiteMarks)
            {
                if (upperMaterial.Contains(mark)) return ElectrodeMaterialKind.Graphite;
            }
            foreach (var mark in CopperMarks)
            {
                if (upperMaterial.Contains(mark)) return ElectrodeMaterialKind.Copper;
            }
            return ElectrodeMaterialKind.None;
        }

        /// <summary>
        /// True when the material is graphite.
        /// </summary>
        public static bool IsGraphite(string material)
        {
            return Classify(material) == ElectrodeMaterialKind.Graphite;
        }
    }
}
