namespace ValvaNia.CAM.Data
{
    /// <summary>
    /// 图形类
    /// </summary>
    public class Graphic
    {
        /// <summary>
        /// None of the four classes in this file has members, and each constructor is empty.
        /// </summary>
        public Graphic()
        { }
    }

    /// <summary>
    /// 图形对象类
    /// </summary>
    public class GraphicObject
    { 
        public GraphicObject()
        { }
    }

    /// <summary>
    /// 面对象类
    /// </summary>
    public class FaceObject
    {
        public FaceObject()
        { }
    }

    /// <summary>
    /// 边对象类
    /// </summary>
    public class EdgeObject
    {
        public EdgeObject()
        { }
    }


}
