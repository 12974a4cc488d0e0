using DormeTia;
namespace ValvaNia.Entity
{
	/// <summary>
	/// 选择面（侧面、分中）
	/// </summary>
	public enum SelectFaceTypeEnum
	{
		/// <summary>
		/// 無
		/// </summary>
		[Multilingual("None", "无", "None", "None")]
		None = 0x0000,
		/// <summary>
		/// 侧面
		/// </summary>
		[Multilingual("Side", "侧面", "Side", "側")]
		Side = 0x0001,
		/// <summary>
		/// 分中
		/// </summary>
		[Multilingual("Symmetry", "分中", "Symmetry", "対称性")]
		Symmetry = 0x0002,
		/// <summary>
		/// 角度尺寸
		/// </summary>
		[Multilingual("Angle Dimensions", "角度尺寸", "Angle Dimensions", "角度寸法")]
		AngleDimensions = 0x0004
	}
}
