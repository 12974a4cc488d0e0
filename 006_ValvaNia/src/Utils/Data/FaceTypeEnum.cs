namespace ValvaNia.Utils.Data
{
	/// <summary>
	/// 面类型
	/// </summary>
	public enum FaceTypeEnum
	{
		/// <summary>
		/// 圆柱
		/// </summary>
		Cylinder = 0x10 ,
		/// <summary>
		/// 圆锥
		/// </summary>
		Cone = 0x11,
		/// <summary>
		/// 球面
		/// </summary>
		Sphere = 0x12,
		/// <summary>
		/// 圆环面
		/// </summary>
		Revolved_Toroidal = 0x13,
		/// <summary>
		/// 拉伸面
		/// </summary>
		Extruded = 0x14,
		/// <summary>
		/// 边界平面
		/// </summary>
		BoundedPlane = 0x16,
		/// <summary>
		/// 倒圆面
		/// </summary>
		Fillet_Blend = 0x17,
		/// <summary>
		/// B_Surface
		/// </summary>
		B_Surface = 43,
		/// <summary>
		/// 偏置面
		/// </summary>
		OffsetSurface = 65,
		/// <summary>
		/// 外部面
		/// </summary>
		ForeignSurface = 66
	}
}
