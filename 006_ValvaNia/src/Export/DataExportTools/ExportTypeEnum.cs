namespace ValvaNia.Export.DataExportTools
{
	/// <summary>
	/// 导出类型
	/// </summary>
	public enum ExportTypeEnum
	{
		/// <summary>
		/// Dwg格式
		/// </summary>
		Dwg = 0,
		/// <summary>
		/// Dxf格式/
		/// </summary>
		Dxf = 1,
		/// <summary>
		/// PDF文档
		/// </summary>
		PDF = 2,
		/// <summary>
		/// 打印
		/// </summary>
		Print = 3,
		/// <summary>
		/// Stp文件
		/// </summary>
		Stp = 4,
		/// <summary>
		/// Catia文件
		/// </summary>
		Catia = 5,
		/// <summary>
		/// Igs文件
		/// </summary>
		Igs = 6,
		/// <summary>
		/// X_T文件
		/// </summary>
		X_T = 7
	}
}
