/*
 * Holds the fourteen path strings and the SetUp string that CustomPathDialog displays and edits.
 * All of them are publicly readable, but SetUp can only be set from within the same assembly.
 */
namespace ValvaNia.ET.MtOpenCustomPath
{
    public class CustomPathData
    {
        /// <summary>
        /// Each property stays null until it is assigned.
        /// </summary>
        public string Path1 { get; set; }
        public string Path2 { get; set; }
        public string Path3 { get; set; }
        public string Path4 { get; set; }
        public string Path5 { get; set; }
        public string Path6 { get; set; }
        public string Path7 { get; set; }
        public string Path8 { get; set; }
        public string Path9 { get; set; }
        public string Path10 { get; set; }
        public string Path11 { get; set; }
        public string Path12 { get; set; }
        public string Path13 { get; set; }
        public string Path14 { get; set; }
        public string SetUp { get; internal set; }
    }
}
