namespace ValvaNia.Export.DataExportTools
{
	/// <summary>
	/// 数据导出类型
	/// </summary>
	public enum DataTypeEnum
	{
		/// <summary>
		/// 零件
		/// </summary>
		Part,
		/// <summary>
		/// 零件组件
		/// </summary>
		Component,
		/// <summary>
		/// 片体
		/// </summary>
		Sheet

	}
}
