using DormeTia;

namespace ValvaNia.Entity
{
	/// <summary>
	/// 工件工程中布置类型为水平时方式
	/// </summary>
	public enum WorkpieceSettingXYTypeEnum 
	{
		/// <summary>
		/// 自动.
		/// </summary>
		[Multilingual("Auto", "自动", "Auto", "自動")]
		Auto = 0,
		/// <summary>
		/// 分中.
		/// </summary>
		[Multilingual("SYM", "分中", "SYM", "対称性")]
		Symmetry = 1,
		/// <summary>
		/// 参考.
		/// </summary>
		[Multilingual("REF", "参考", "REF", "参考")]
		Reference = 2,
		/// <summary>
		/// 偏置.
		/// </summary>
		[Multilingual("OFFSET", "偏置", "OFFSET", "オフセット")]
		Offset = 3,
		/// <summary>
		/// 单边.
		/// </summary>
		[Multilingual("UNI", "单边", "UNI", "片側")]
		Unilateral = 4
	}
}
