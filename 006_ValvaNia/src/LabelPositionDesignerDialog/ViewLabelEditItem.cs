namespace ValvaNia.LabelPositionDesignerDialog
{
    /// <summary>
    /// 标签编辑项数据类，用于在TableControlEx1中显示标签信息
    /// </summary>
    public class ViewLabelEditItem
    {
        /// <summary>
        /// 标签ID（唯一标识）
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 属性名称（来自ComponentProperty或配置文件）
        /// </summary>
        public string PropertyName { get; set; }
        
        /// <summary>
        /// 分类描述（ComponentProperty的sType或配置文件category）
        /// </summary>
        public string Category { get; set; } = "Property";
        
        /// <summary>
        /// 显示文本（默认为PropertyName，可额外设置）
        /// </summary>
        public string DisplayText { get; set; }
        
        /// <summary>
        /// 标签X坐标
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// 标签Y坐标
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// 是否显示标签（默认为true）
        /// </summary>
        public bool IsVisible { get; set; } = true;
        
        /// <summary>
        /// 标签宽度（默认为20mm）
        /// </summary>
        public double Width { get; set; } = 20;

        /// <summary>
        /// 标签高度（默认为5mm）
        /// </summary>
        public double Height { get; set; } = 5;
        
        /// <summary>
        /// NX视图标签类型（默认为Property）
        /// </summary>
        public GalnoZo.Config.ViewLableTypeEnum ViewLableType { get; set; } = GalnoZo.Config.ViewLableTypeEnum.Property;

        /// <summary>
        /// 标签对齐方式（默认为MidLeft）
        /// </summary>
        public GalnoZo.Config.AlignmentPositionNX AlignmentPosition { get; set; } = GalnoZo.Config.AlignmentPositionNX.MidLeft; 
        
        /// <summary>
        /// 字体名称（默认为空）
        /// </summary>
        public string FontName { get; set; } = string.Empty;
        
        /// <summary>
        /// 字体大小（默认为3.5）
        /// </summary>
        public double FontSize { get; set; } = 3.5;
        
        /// <summary>
        /// 字体间距因子（默认为1）
        /// </summary>
        public double TextSpacingFactor { get; set; } = 1;
        
        /// <summary>
        /// 字体宽高比（默认为0.5）
        /// </summary>
        public double AspectRatio { get; set; } = 0.5;
        
        /// <summary>
        /// 字体行间距因子（默认为0.75）
        /// </summary>
        public double LineSpacingFactor { get; set; } = 0.75;

        /// <summary>
        /// 字体线宽（默认为0）
        /// </summary>
        public int LineWidth { get; set; } = 0;
        
        /// <summary>
        /// 文本颜色（默认为6）
        /// </summary>
        public int TextColor { get; set; } = 6;
    }
}
