using System.Drawing;
using System.IO;

namespace GalnoZo.Properties
{
    /// <summary>
    /// 资源: the windows' icon, read from the icon file embedded beside this class (a blank
    /// placeholder).
    /// </summary>
    public static class Resources
    {
        private static Icon lanrelorOrange;

        /// <summary>
        /// 窗口图标
        /// </summary>
        public static Icon lanrelor_orange
        {
            get
            {
                if (lanrelorOrange == null)
                {
                    using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("GalnoZo.Properties.lanrelor_orange.ico"))
                    {
                        lanrelorOrange = new Icon(stream);
                    }
                }
                return lanrelorOrange;
            }
        }
    }
}
