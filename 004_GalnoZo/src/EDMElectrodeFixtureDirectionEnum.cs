namespace GalnoZo
{
    /// <summary>
    /// Values are explicit, 0 to 2. TopClamping is the default value.
    /// </summary>
    public enum EDMElectrodeFixtureDirectionEnum
    {
        /// <summary>
        /// 上放置
        /// </summary>
        TopClamping=0,
        /// <summary>
        /// 侧放置.
        /// </summary>
        SideClamping =1,
        /// <summary>
        /// 斜放置
        /// </summary>
        SlantClamping=2
    }
}
