/*
 * Holds one row of EL_SystemConfig: an ItemValue string grouped by ConfigType and ItemType.
 */
namespace DorlaRen
{
    public class El_SystemConfig
    {
        public const string SqlText = "select id,ConfigType,ItemType,ItemValue From EL_SystemConfig";
        public const string TableName = "EL_SystemConfig";
        /// <summary>
        /// Lower-case name, matching the lower-case column in SqlText.
        /// </summary>
        public int id { get; set; }
        public string ConfigType { get; set; } = string.Empty;
        public string ItemType { get; set; } = string.Empty;
        public string ItemValue { get; set; } = string.Empty;
        public El_SystemConfig() { }
    }
}
