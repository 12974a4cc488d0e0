// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    /// <summary>Named values of the function library that the add-in compares with.</summary>
    public static class UF
    {
        /// <summary>The application modules as UFUf.AskApplicationModule numbers them.</summary>
        public enum ApplicationModuleType
        {
            NONE = 0,
            DRAFTING = 1,
            MANUFACTURING = 16,
            MODELING = 40
        }
    }
}
