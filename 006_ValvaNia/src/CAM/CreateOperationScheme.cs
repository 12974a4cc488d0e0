/*
 * Holds the three switches for creating a CAM operation: whether a tool path may be generated, and
 * whether gouge and tool collision checks are on. The constructor sets all three, so the false
 * initializers only matter until it runs.
 */
namespace ValvaNia.CAM
{
    public class CreateOperationScheme
    {
        public CreateOperationScheme(bool allowGeneration, bool gougeCheck, bool toolCollisionCheck)
        {
            AllowGeneration = allowGeneration;
            GougeCheck = gougeCheck;
            ToolCollisionCheck = toolCollisionCheck;
        }

        /// <summary>
        /// 允许生成刀轨?
        /// </summary>
        public bool AllowGeneration { get; set; } = false;
        /// <summary>
        /// 是否开启过切检查
        /// </summary>
        public bool GougeCheck { get; set; } = false;
        /// <summary>
        /// 是否开启碰撞检查
        /// </summary>
        public bool ToolCollisionCheck { get; set; } = false;
    }
}
