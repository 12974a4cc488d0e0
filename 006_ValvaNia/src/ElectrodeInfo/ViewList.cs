using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ValvaNia.ElectrodeInfo
{
    public class ViewList:ListView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.Windows.Forms.ListView" /> class.
        /// </summary>
        public ViewList()
        {
            // Double buffering reduces flicker when many rows redraw at once.
            this.DoubleBuffered = true;
        }
    }


    
}
