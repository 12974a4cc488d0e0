/*
 * Holds one configuration entry: an integer id plus a ConfigType, ItemType and ItemValue triple,
 * with columns read through SqlText from EL_SystemConfig.
 */
namespace DorlaRen
{
    /// <summary>
    /// 系统配置实体
    /// </summary>
    public class El_SystemConfig
    {

        public const string TableName = "EL_SystemConfig";

        public const string SqlText = "select id,ConfigType,ItemType,ItemValue From EL_SystemConfig";

        public int id
        {
            set;

            get;

        }

        public string ConfigType
        {

            set;

            get;

        } = string.Empty;


        public string ItemType
        {


            set;

            get;

        } = string.Empty;


        /// <summary>
        /// Stored as text and starts empty rather than null.
        /// </summary>
        public string ItemValue
        {


            set;

            get;

        } = string.Empty;

    }
}
