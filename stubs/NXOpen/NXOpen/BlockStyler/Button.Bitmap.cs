// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.BlockStyler
{
    public partial class Button
    {
        public string Bitmap { get { return properties.GetString("Bitmap") ?? string.Empty; } set { properties.SetString("Bitmap", value); } }
    }
}
