/*
 * Wraps the column settings list as one data contract record; the constructor starts with an empty
 * list, so a new record holds null only if the setter is given null.
 */
using DormeTia.Customer;

using NXOpen;
using NXOpen.BlockStyler;

using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace ValvaNia.Base
{
    [DataContract]
    public class ColumnSetupData
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]

        private List<ColumnInfo> columnInfos;

        [DataMember]
        public List<ColumnInfo> ColumnInfos
        {
            get
            {
                return columnInfos;
            }
            set
            {
                columnInfos = value;
            }
        }

        public ColumnSetupData()
        {
            ColumnInfos = new List<ColumnInfo>();
        }
    }
}
