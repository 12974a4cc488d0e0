namespace ValvaNia.Entity
{
	/// <summary>
	/// 定义视图类型
	/// </summary>
	public enum ViewTypeEnum
	{
		/// <summary>
		/// 零件顶视图
		/// </summary>
		PartTopView,
		/// <summary>
		/// 零件前视图
		/// </summary>
		PartFrontView,
		/// <summary>
		/// 零件后视图
		/// </summary>
		PartBackView,
		/// <summary>
		/// 零件左视图
		/// </summary>
		PartLeftView,
		/// <summary>
		/// 零件右视图
		/// </summary>
		PartRightView,
		/// <summary>
		/// 零件正轴侧视图
		/// </summary>
		PartIsometricView,
		/// <summary>
		/// 基准缩放视图
		/// </summary>
		DatumZoomView,
		/// <summary>
		/// 电极顶视图
		/// </summary>
		ElectrodeTopView,
		/// <summary>
		/// 电极前视图
		/// </summary>
		ElectrodeFrontView,
		/// <summary>
		/// 电极正轴侧视图
		/// </summary>
		ElectrodeIsometricView,
	}
}
