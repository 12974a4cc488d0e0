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
		Bottom = 1		
	}
}
