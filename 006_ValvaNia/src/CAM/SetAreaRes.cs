using System.Globalization;
using System.Resources;

namespace ValvaNia.CAM
{
    /// <summary>Strongly typed resources of the dialog: its texts, read from ValvaNia.CAM.SetAreaRes.resources.</summary>
    internal class SetAreaRes
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("ValvaNia.CAM.SetAreaRes", typeof(SetAreaRes).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
    }
}
