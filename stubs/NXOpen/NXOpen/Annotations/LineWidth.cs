// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>Annotation line widths, numbered as the add-in's settings store them (0: none set).</summary>
    public enum LineWidth { Undefined = 0, Normal = 1, Thick = 2, Thin = 3, One = 6 }
}
