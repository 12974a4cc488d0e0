using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// Vertical is 0, so an unset field of this type reads Vertical.
    /// </summary>
    public enum UnidirectionalProgram
    {
        //日文 縦方向      
        //中文 纵向      
        //英文 Vertical      
        [MultilingualAttribute("Vertical", "纵向", "Vertical", "縦方向")]
        Vertical,

        //日文 横方向     
        //中文 横向     
        //英文 Horizontal    
        [MultilingualAttribute("Horizontal", "横向", "Horizontal", "横方向")]
        Horizontal
    }
}
