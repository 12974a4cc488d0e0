namespace GalnoZo
{
    /// <summary>
    /// Electrode attributes of the XC layout (marked by 电极名字), one user attribute per property, named after it.
    /// </summary>
    public class NxXCAttribute
    {
        public string 粗公数量 { get; set; }

        public string 中公数量 { get; set; }

        public string 精公数量 { get; set; }

        public string 粗公火花位 { get; set; }

        public string 中公火花位 { get; set; }

        public string 精公火花位 { get; set; }

        public string 材料属性 { get; set; }
    }
}
