/*
 * Holds one tree column's layout: the property it shows, its heading, visibility, width and
 * position, plus the position and visibility to restore as default. Only the five properties
 * marked DataMember belong to the data contract; DefaultIndex and DefaultVisible are not part of
 * it. Both constructors set Visible and DefaultVisible to true, but only the four-argument one
 * sets DefaultIndex from the given index.
 */
using DormeTia.Customer;

using NXOpen;
using NXOpen.BlockStyler;

using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace ValvaNia.Base
{
    // 欄位資訊類別
    [DataContract]
    public class ColumnInfo
    {
        /// <summary>
        /// Backing fields are hidden from the debugger's variable view; the matching properties
        /// show the same values.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]

        private string propertyNameValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]

        private string displayTextValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]

        private bool visibleValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]

        private int widthValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]

        private int indexValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]

        private int defaultIndexValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]

        private bool defaultVisibleValue;

        [DataMember]
        public string PropertyName
        {
            get
            {
                return propertyNameValue;
            }
            set
            {
                propertyNameValue = value;
            }
        }

        [DataMember]
        public string DisplayText
        {
            get
            {
                return displayTextValue;
            }
            set
            {
                displayTextValue = value;
            }
        }

        /// <summary>
        /// Visible is the current state, while DefaultVisible keeps the value to fall back to.
        /// </summary>
        [DataMember]
        public bool Visible
        {
            get
            {
                return visibleValue;
            }
            set
            {
                visibleValue = value;
            }
        }

        [DataMember]
        public int Width
        {
            get
            {
                return widthValue;
            }
            set
            {
                widthValue = value;
            }
        }

        [DataMember]
        public int Index
        {
            get
            {
                return indexValue;
            }
            set
            {
                indexValue = value;
            }
        }

        // 原始索引（用於restore default）
        public int DefaultIndex
        {
            get
            {
                return defaultIndexValue;
            }
            set
            {
                defaultIndexValue = value;
            }
        }

        // 原始可見性
        public bool DefaultVisible
        {
            get
            {
                return defaultVisibleValue;
            }
            set
            {
                defaultVisibleValue = value;
            }
        }

        public ColumnInfo(string propertyName, string displayText, int width, int index)
        {
            this.visibleValue = true;

            // Zeroed here, but overwritten with the index argument further down in this
            // constructor.
            this.defaultIndexValue = 0;

            this.defaultVisibleValue = true;

            PropertyName = propertyName;
            DisplayText = displayText;
            Width = width;
            Index = index;
            // DefaultIndex takes the starting index, so a column created at index 3 restores to
            // position 3 even after Index has changed.
            DefaultIndex = index;
            DefaultVisible = true;
        }

        /// <summary>
        /// Leaves PropertyName and DisplayText null and Width, Index and DefaultIndex at 0.
        /// </summary>
        public ColumnInfo()
        {
            this.visibleValue = true;

            this.defaultIndexValue = 0;

            this.defaultVisibleValue = true;
        }
    }
}
