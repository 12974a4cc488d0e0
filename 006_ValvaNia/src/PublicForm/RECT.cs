namespace ValvaNia.PublicForm
{
	/// <summary>
	/// 窗体相对于屏幕的坐标
	/// </summary>
    public struct RECT
    {
        ///<summary> 
        /// 最左坐标 
        ///</summary> 
        public int Left;

        ///<summary> 
        /// 最上坐标 
        ///</summary> 
        public int Top;

        ///<summary> 
        /// 最右坐标 
        ///</summary> 
        public int Right;

        ///<summary> 
        /// 最下坐标 
        ///</summary> 
        public int Bottom;
    }

}
