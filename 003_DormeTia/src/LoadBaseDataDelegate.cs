namespace DormeTia
{
    /// <summary>
    /// 加载基础数据委托
    /// </summary>
    /// <returns></returns>
    public delegate object LoadBaseDataDelegate();
}
