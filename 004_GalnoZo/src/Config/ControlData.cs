using System;
using System.Collections.Generic;

namespace GalnoZo.Config
{
    /// <summary>
    /// 方便绑定 选择时的参数
    /// </summary>
    public class ControlData
    {
        /// <summary>
        /// 表格数据
        /// </summary>
        public Object CallData{ get; set; }

        public Type ItemType { get; set; }

        public System.Collections.IList Items { get; set; }



        public System.Windows.Forms.DataGridView DataGrid { get; set; }

        /// <summary>
        /// Bundles what a selection handler needs: the item list, their element type, the grid
        /// showing them and any caller data.
        /// </summary>
        public ControlData(System.Collections.IList items, Type itemType, System.Windows.Forms.DataGridView dataGrid, Object callData)
        {
            this.ItemType = itemType;
            this.Items = items;
            this.DataGrid = dataGrid;
            this.CallData = callData;
        }
    }
}
