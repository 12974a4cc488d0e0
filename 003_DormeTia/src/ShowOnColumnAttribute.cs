namespace DormeTia
{
    /// <summary>
    /// 是否可以在ListView上显示
    /// </summary>
    public class ShowOnColumnAttribute : System.Attribute
    {

        /// <summary>
        /// 是否在ListView上显示
        /// </summary>
        public bool Visible { get; set; } = true;

        /// <summary>
        /// 是否允许弹出输入框进行编辑
        /// </summary>
        public bool AllowEdit { get; set; }
        /// <summary>
        /// 在ListView上的第几列显示
        /// </summary>
        public int ColumnIndex { get; set; } = -1;
        /// <summary>
        /// ListView上显示的宽度
        /// </summary>
        public int ColumnWidth { get; set; } = 100;

        /// <summary>
        /// 只设置是否允许编辑
        /// </summary>
        /// <param name="allowEdit">是否允许弹出输入框进行编辑</param>
        public ShowOnColumnAttribute(bool allowEdit)
        {
            // ColumnIndex stays -1 and ColumnWidth stays 100; Visible stays true.
            AllowEdit = allowEdit;
        }
        /// <summary>
        /// 允许添加在ListView上进行显示，编辑
        /// </summary>
        /// <param name="allowEdit">是否允许弹出输入框进行编辑</param>
        /// <param name="columnIndex">在ListView上的第几列显示</param>
        public ShowOnColumnAttribute(bool allowEdit, int columnIndex)
        {
            // The width keeps its default of 100 and the column stays visible.
            AllowEdit = allowEdit;
            ColumnIndex = columnIndex;
        }
        /// <summary>
        /// 允许添加在ListView上进行显示，编辑
        /// </summary>
        /// <param name="allowEdit">是否允许弹出输入框进行编辑</param>
        /// <param name="columnIndex">在ListView上的第几列显示</param>
        /// <param name="columnWidth">ListView上显示的宽度</param>
        public ShowOnColumnAttribute(bool allowEdit, int columnIndex, int columnWidth)
        {
            // Visible keeps its default of true.
            AllowEdit = allowEdit;
            ColumnIndex = columnIndex;
            ColumnWidth = columnWidth;
        }
        /// <summary>
        /// 允许添加在ListView上进行显示，编辑
        /// </summary>
        /// <param name="allowEdit">是否允许弹出输入框进行编辑</param>
        /// <param name="columnIndex">在ListView上的第几列显示</param>
        /// <param name="columnWidth">ListView上显示的宽度</param>
        /// <param name="visible">是否在ListView上显示</param>
        public ShowOnColumnAttribute(bool allowEdit, int columnIndex, int columnWidth,bool visible)
        {
            // This is the only constructor that can hide a column; every other overload leaves
            // Visible true.
            AllowEdit = allowEdit;
            ColumnIndex = columnIndex;
            ColumnWidth = columnWidth;
            Visible = visible;
        }

    }

}
