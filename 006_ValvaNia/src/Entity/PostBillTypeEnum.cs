namespace ValvaNia.Entity
{
	/// <summary>
	/// 计算后数据开放的类型
	/// </summary>
	public enum PostBillTypeEnum	
	{
		/// <summary>
		/// 钢料
		/// </summary>
		Steel = 0,
		/// <summary>
		/// 铜料 
		/// </summary>
		CU = 1,
		/// <summary>
		/// 石墨料
		/// </summary>
		GR = 2,
	}
}
