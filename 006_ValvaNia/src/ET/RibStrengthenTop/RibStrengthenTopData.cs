/*
 * Holds the input for a rib-top block as plain properties. It stores the selected body's tag and
 * size (Body_L, Body_W, Body_H), the block size to create, the rounding toggle and radius, a Z
 * value, and whether the block is rectangular or circular.
 */
using NXOpen;
using NXOpen.UF;

namespace ValvaNia.ET.RibStrengthenTop
{
    public class RibStrengthenTopData
    {
        UFSession ufs = UFSession.GetUFSession();

        public Tag SelectBodyTag { get; set; }

        public CreateTypeEnum CreateType { get; set; }

        public double Body_L { get; set; }

        public double Body_W { get; set; }

        public double Body_H { get; set; }

        public double Length { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public bool toggleRadius { get; set; }

        public double RoundRadius { get; set; }

        public double Bias_Z { get; set; }

        public void GetBodyData()
        {

        }

        /// <summary>
        /// Block shape; the dialog and helper use the like-named enum in RibStrengthenSideData.
        /// </summary>
        public enum CreateTypeEnum
        {
            /// <summary>
            /// 矩形
            /// </summary>
            Rectangle,
            /// <summary>
            /// 圆形
            /// </summary>
            Circular
        }
    }
}
