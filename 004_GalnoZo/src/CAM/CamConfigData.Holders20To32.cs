using System.Collections.Generic;

namespace GalnoZo.CAM
{
    public partial class CamConfigData
    {
        /// <summary>
        /// Builds "D4-3-L73", the last of the D4 holders (InitHolder16 to InitHolder20): the same
        /// ten sections as the other D4 holders, with only the name changed.
        /// </summary>
        public static List<HolderSection> InitHolder20()
        {
            List<HolderSection> sections = new List<HolderSection>();
            sections.Add(new HolderSection { HolderName = "D4-3-L73", StepID = 1, LowerDiameter = 35.0, Length = 73.0, UpperDiameter = 35.0, TaperAngle = 0.0, CornerRadius = 0.0 });
            sections.Add(new HolderSection { HolderName = "D4-3-L73", StepID = 2, LowerDiameter = 35.0, Length = 8.0, UpperDiameter = 51.0, TaperAngle = 45.0, CornerRadius = 0.0 });
            sections.Add(new HolderSection { HolderName = "D4-3-L73", StepID = 3, LowerDiameter = 63.0, Length = 8.0, UpperDiameter = 63.0, TaperAngle = 0.0, CornerRadius = 0.0 });
            sections.Add(new HolderSection { HolderName = "D4-3-L73", StepID = 4, LowerDiameter = 53.0, Length = 6.0, UpperDiameter = 53.0, TaperAngle = 0.0, CornerRadius = 0.0 });
            sections.Add(new HolderSection { HolderName = "D4-3-L73", StepID = 5, LowerDiameter = 63.0, Length = 11.0, UpperDiameter = 63.0, TaperAngle = 0.0, CornerRadius = 0.0 });
            sections.Add(new HolderSection { HolderName = "D4-3-L73", StepID = 6, LowerDiameter = 45.0, Length = 60.0, UpperDiameter = 22.109, TaperAngle = -10.8, CornerRadius = 0.0 });
            sections.Add(new HolderSection { HolderName = "D4-3-L73", StepID = 7, LowerDiameter = 22.0, Length = 5.0, UpperDiameter = 22.0, TaperAngle = 0.0, CornerRadius = 0.0 });
            sections.Add(new HolderSection { HolderName = "D4-3-L73", StepID = 8, LowerDiameter = 10.0, Length = 20.0, UpperDiameter = 10.0, TaperAngle = 0.0, CornerRadius = 0.0 });
            sections.Add(new HolderSection { HolderName = "D4-3-L73", StepID = 9, LowerDiameter = 10.0, Length = 5.0, UpperDiameter = 10.0, TaperAngle = 0.0, CornerRadius = 0.0 });
            sections.Add(new HolderSection { HolderName = "D4-3-L73", StepID = 10, LowerDiameter = 15.0, Length = 5.0, UpperDiameter = 15.0, TaperAngle = 0.0, CornerRadius = 0.0 });
            return sections;
        }

        /// <summary>
        /// Holders InitHolder21 to InitHolder32 are plain cylinders read from their names: "D13-L100"
        /// is diameter 13 and length 100, "R10-L160" is radius 10 (diameter 20) and length 160,
        /// "SLD8-L150" is diameter 8 and length 150. One section, StepID 1, no taper, no corner
        /// radius.
        /// </summary>
        private static List<HolderSection> CylinderHolder(string holderName, double diameter, double length)
        {
            List<HolderSection> sections = new List<HolderSection>();
            sections.Add(new HolderSection { HolderName = holderName, StepID = 1, LowerDiameter = diameter, Length = length, UpperDiameter = diameter, TaperAngle = 0.0, CornerRadius = 0.0 });
            return sections;
        }

        /// <summary>
        /// 刀柄 D13-L100
        /// </summary>
        public static List<HolderSection> InitHolder21()
        {
            return CylinderHolder("D13-L100", 13.0, 100.0);
        }

        /// <summary>
        /// 刀柄 D16-L100
        /// </summary>
        public static List<HolderSection> InitHolder22()
        {
            return CylinderHolder("D16-L100", 16.0, 100.0);
        }

        /// <summary>
        /// 刀柄 D23-L100
        /// </summary>
        public static List<HolderSection> InitHolder23()
        {
            return CylinderHolder("D23-L100", 23.0, 100.0);
        }

        /// <summary>
        /// 刀柄 D26-L100
        /// </summary>
        public static List<HolderSection> InitHolder24()
        {
            return CylinderHolder("D26-L100", 26.0, 100.0);
        }

        /// <summary>
        /// 刀柄 D40-L35
        /// </summary>
        public static List<HolderSection> InitHolder25()
        {
            return CylinderHolder("D40-L35", 40.0, 35.0);
        }

        /// <summary>
        /// 刀柄 R10-L160
        /// </summary>
        public static List<HolderSection> InitHolder26()
        {
            return CylinderHolder("R10-L160", 20.0, 160.0);
        }

        /// <summary>
        /// 刀柄 R10-L190
        /// </summary>
        public static List<HolderSection> InitHolder27()
        {
            return CylinderHolder("R10-L190", 20.0, 190.0);
        }

        /// <summary>
        /// 刀柄 R10-L250
        /// </summary>
        public static List<HolderSection> InitHolder28()
        {
            return CylinderHolder("R10-L250", 20.0, 250.0);
        }

        /// <summary>
        /// 刀柄 SLD8-L150
        /// </summary>
        public static List<HolderSection> InitHolder29()
        {
            return CylinderHolder("SLD8-L150", 8.0, 150.0);
        }

        /// <summary>
        /// 刀柄 SLD8-L200
        /// </summary>
        public static List<HolderSection> InitHolder30()
        {
            return CylinderHolder("SLD8-L200", 8.0, 200.0);
        }

        /// <summary>
        /// 刀柄 SLD10-L150
        /// </summary>
        public static List<HolderSection> InitHolder31()
        {
            return CylinderHolder("SLD10-L150", 10.0, 150.0);
        }

        /// <summary>
        /// 刀柄 SLD10-L250
        /// </summary>
        public static List<HolderSection> InitHolder32()
        {
            return CylinderHolder("SLD10-L250", 10.0, 250.0);
        }
    }
}
