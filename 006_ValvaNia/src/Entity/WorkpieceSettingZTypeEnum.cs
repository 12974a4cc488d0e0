using DormeTia;

namespace ValvaNia.Entity
{
	/// <summary>
	/// 工件工程中布置类型为垂直时方式
	/// </summary>
	public enum WorkpieceSettingZTypeEnum
	{
		/// <summary>
		/// 顶面.
		/// </summary>
		[Multilingual("TOP", "顶面", "TOP", "TOP")]
		Top = 0,
		/// <summary>
		/// 底面.
		/// </summary>
		[Multilingual("BOT", "底面", "BOT", "BOT")]
		Bottom = 1,
		/// <summary>
		/// 自动 (top or bottom, whichever sits at Z 0).
		/// </summary>
		[Multilingual("Auto", "自动", "Auto", "自動")]
		Auto = 2,
		/// <summary>
		/// 参考.
		/// </summary>
		[Multilingual("REF", "参考", "REF", "参考")]
		Reference = 3,
		/// <summary>
		/// 底面抬高.
		/// </summary>
		[Multilingual("Lift from base", "底面抬高", "Lift from base", "底面から持ち上げ")]
		LiftfromBase = 4
	}
}
