using NXOpen;

namespace ValvaNia.Entity
{
    /// <summary>
    /// Holds the wrapped NX object. Its Tag comes from NXObject.
    /// </summary>
    public class EntityBase
    {
      
        /// <summary>
        ///  NXOpen的NXObject
        /// </summary>
        /// <remarks>
        /// Tag是在NXOpen.NXObject定义的
        /// </remarks>
        public NXObject NXObject { get; set; }
    }
}
