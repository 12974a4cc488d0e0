namespace ValvaNia.Entity
{
	/// <summary>
	/// 对话框结果.
	/// </summary>
	public enum DialogResultEnum
	{
		/// <summary>
		/// 无.
		/// </summary>
		none = 0,
		/// <summary>
		/// 確定.
		/// </summary>
		Ok = 0x0001,
		/// <summary>
		/// 取消.
		/// </summary>
		Cancel = 0x0002,
		/// <summary>
		/// 列表显示设置
		/// </summary>
		ColumnSetting = 0x0004,
		/// <summary>
		/// 手动选择
		/// </summary>
		SelectTool = 0x0008,
		Edit = 0x0010,
		BatchElectrode = 0x0020,
		ManuColumnSetting = 0x0040
	}
}
