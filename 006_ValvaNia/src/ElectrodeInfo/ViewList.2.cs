/*
 * A ListView that turns on double buffering when constructed, so redraws are painted offscreen and
 * flicker less.
 */
using DormeTia;
using ValvaNia.ElectrodeInfo;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using DormeTia.Server;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// 自定义ListView类，实现双重缓冲
    /// </summary>
    public class ViewList:ListView
    {
        public ViewList()
        {
            this.DoubleBuffered = true;
        }
    }
}
