/*
 * Bundles a list, the type of its items, a DataGridView and a caller-supplied object into one
 * value; the constructor sets all four, and each stays settable afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GalnoZo.Config
{
    public class ControlData
    {
        public object CallData { get; set; }
        public Type ItemType { get; set; }
        public IList Items { get; set; }
        public DataGridView DataGrid { get; set; }

        public ControlData(IList items, Type itemType, DataGridView dataGrid, object callData)
        {
            ItemType = itemType;
            Items = items;
            DataGrid = dataGrid;
            CallData = callData;
        }
    }
}
