/*
 * Defines the serializable snapshot of a grid's column layout that MtDataGridView writes and reads
 * through CustomerData, one ColumnMetaInfo per column.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalnoZo.Base
{
    [DataContract]
    public class MtDataGridViewCustomizeData
    {
        [DataMember]
        public List<ColumnMetaInfo> ColumnMetas { get; set; }

        public MtDataGridViewCustomizeData()
        {
            // Starts with an empty list so a newly built instance has no null list.
            ColumnMetas = new List<ColumnMetaInfo>();
        }
    }

    [DataContract]
    public class ColumnMetaInfo
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string HeaderText { get; set; }

        [DataMember]
        public string DataPropertyName { get; set; }

        [DataMember]
        public int Width { get; set; }

        [DataMember]
        public int DisplayIndex { get; set; }

        [DataMember]
        public bool Visible { get; set; }

        [DataMember]
        public bool ReadOnly { get; set; }

        public ColumnMetaInfo() { }

        /// <summary>
        /// Copies the column's current state. The grid restores only Width, Visible and display
        /// order, matching entries by DataPropertyName.
        /// </summary>
        public ColumnMetaInfo(System.Windows.Forms.DataGridViewColumn column)
        {
            this.Name = column.Name;
            this.HeaderText = column.HeaderText;
            this.DataPropertyName = column.DataPropertyName;
            this.Width = column.Width;
            this.DisplayIndex = column.DisplayIndex;
            this.Visible = column.Visible;
            this.ReadOnly = column.ReadOnly;
        }
    }
}
