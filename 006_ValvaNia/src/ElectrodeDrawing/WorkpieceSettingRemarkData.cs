/*
 * Builds the display text for how a workpiece's discharge origin is set on the X, Y and Z axes.
 * The three type properties must be set first. GetWorkpieceRemark reads them with a DetailedBox's
 * WCS extents and fills RemarkX, RemarkY and RemarkZ. RemarkTypeString lists only the chosen
 * types. Each enum value must be a defined member, because its name is used to look up the
 * matching enum field through reflection before GetItemDispName reads its display name.
 */
using System.Linq;
using System.Reflection;
using GalnoZo;
using ValvaNia.Entity;
using ValvaNia.Utils.Data;


namespace ValvaNia.ElectrodeDrawing
{
    public class WorkpieceSettingRemarkData
    {
        /// <summary>
        /// X方向原点设置方式
        /// </summary>
        public WorkpieceSettingXYTypeEnum  WorkpieceSettingXType { get; set; }
        /// <summary>
        /// Y方向原点设置方式
        /// </summary>
        public WorkpieceSettingXYTypeEnum  WorkpieceSettingYType { get; set; }
        /// <summary>
        /// Z方向原点设置方式
        /// </summary>
        public WorkpieceSettingZTypeEnum WorkpieceSettingZType { get; set; }
        
        /// <summary>
        /// 放电X设置说明
        /// </summary>
        public string RemarkX { get; set; }
        /// <summary>
        /// 放电Y设置说明
        /// </summary>
        public string RemarkY { get; set; }
        /// <summary>
        /// 放电Z设置说明
        /// </summary>
        public string RemarkZ { get; set; }
        public WorkpieceSettingRemarkData()
        {
            
        }

        /// <summary>
        /// 返回放电原点设置方式的说明
        /// </summary>
        /// <returns></returns>
        public string RemarkTypeString()
        {
            // Joins one "axis:display name" entry per axis, in X, Y, Z order.
            System.Collections.Generic.List<string> typeStrs = new System.Collections.Generic.List<string>();
            string str;

            System.Type xyType = typeof(WorkpieceSettingXYTypeEnum);
            System.Type zType = typeof(WorkpieceSettingZTypeEnum);

            str = "X:" + xyType.GetField(this.WorkpieceSettingXType.ToString()).GetItemDispName();
            typeStrs.Add(str);

            str = "Y:" + xyType.GetField(this.WorkpieceSettingYType.ToString()).GetItemDispName();
            typeStrs.Add(str);

            str = "Z:" + zType.GetField(this.WorkpieceSettingZType.ToString()).GetItemDispName();
            typeStrs.Add(str);

            // Gives a single comma-separated line such as "X:name,Y:name,Z:name", with no trailing
            // comma.
            return string.Join(",", typeStrs);
        }
        /// <summary>
        /// 对产品原点放电说明进行自动设置 默认面部设定
        /// </summary>
        /// <param name="box"></param>
        public void GetWorkpieceRemark(DetailedBox box)
        {
            string str = string.Empty;
            System.Type xyType = typeof(WorkpieceSettingXYTypeEnum);
            // When X is Auto, the kind of origin is inferred from the box's X extents rounded to
            // two decimals. Otherwise the chosen type's display name is used as it stands.
            if (this.WorkpieceSettingXType == WorkpieceSettingXYTypeEnum.Auto)
            {
                // A side counts as touching the origin once it rounds to zero, so WcsMinX = -0.004
                // gives Unilateral. This test runs before the symmetry test, so a box with both
                // sides at zero is still Unilateral.
                if (System.Math.Round(box.WcsMinX, 2) == 0 || System.Math.Round(box.WcsMaxX, 2) == 0)
                {
                    str = xyType.GetField(WorkpieceSettingXYTypeEnum.Unilateral.ToString()).GetItemDispName();
                }
                else if (System.Math.Round(box.WcsMinX, 2) + System.Math.Round(box.WcsMaxX, 2) == 0)
                {
                    // Reached when the rounded extents cancel, for example -25.004 and 25.003,
                    // which become -25.0 and 25.0.
                    str = xyType.GetField(WorkpieceSettingXYTypeEnum.Symmetry.ToString()).GetItemDispName();
                }
                else
                {
                    // Reached when neither side is at the origin and the box is not centred on it.
                    str = xyType.GetField(WorkpieceSettingXYTypeEnum.Reference.ToString()).GetItemDispName();
                }

            }
            else
            {
                str = xyType.GetField(this.WorkpieceSettingXType.ToString()).GetItemDispName();
            }

            this.RemarkX = str;


            // Y repeats the X logic on the Y extents and writes to RemarkY.
            str = string.Empty;
            if (this.WorkpieceSettingYType == WorkpieceSettingXYTypeEnum.Auto)
            {
                if (System.Math.Round(box.WcsMinY, 2) == 0 || System.Math.Round(box.WcsMaxY, 2) == 0)
                {
                    str = xyType.GetField(WorkpieceSettingXYTypeEnum.Unilateral.ToString()).GetItemDispName();
                }
                else if (System.Math.Round(box.WcsMinY, 2) + System.Math.Round(box.WcsMaxY, 2) == 0)
                {
                    str = xyType.GetField(WorkpieceSettingXYTypeEnum.Symmetry.ToString()).GetItemDispName();
                }
                else
                {
                    str = xyType.GetField(WorkpieceSettingXYTypeEnum.Reference.ToString()).GetItemDispName();
                }
            }
            else
            {
                str = xyType.GetField(this.WorkpieceSettingYType.ToString()).GetItemDispName();
            }

            this.RemarkY = str;

            double maxZ, minZ;

            System.Type zType = typeof(WorkpieceSettingZTypeEnum);
            // The display name of the chosen Z type is read before the switch, so every case needs
            // a defined enum member. Only the Top and Bottom cases use it.
            string zStr = zType.GetField(this.WorkpieceSettingZType.ToString()).GetItemDispName();


            // If the Z type matches none of the cases, RemarkZ keeps its previous value.
            switch (this.WorkpieceSettingZType)
            {
                case WorkpieceSettingZTypeEnum.Auto:
                    maxZ = System.Math.Round(box.WcsMaxZ, 2);
                    minZ = System.Math.Round(box.WcsMinZ, 2);
                    // The Auto checks use the extents rounded to two decimals with a 0.01
                    // tolerance. A top at zero with a bottom away from it is reported as a Top
                    // origin, printed with three decimals.
                    if (System.Math.Abs(maxZ) < 0.01 && System.Math.Abs(minZ) > 0.01)
                    {
                        string topName = zType.GetField(WorkpieceSettingZTypeEnum.Top.ToString()).GetItemDispName();
                        string remark = string.Format(WorkpieceSettingRemarkRes.automatic, topName, maxZ.ToString("f3"));
                        this.RemarkZ = remark;
                    }
                    else if (System.Math.Abs(minZ) < 0.01 && System.Math.Abs(maxZ) > 0.01)
                    {
                        string bottomName = zType.GetField(WorkpieceSettingZTypeEnum.Bottom.ToString()).GetItemDispName();
                        string remark = string.Format(WorkpieceSettingRemarkRes.automatic, bottomName, minZ.ToString("f3"));
                        this.RemarkZ = remark;
                    }
                    else if (System.Math.Abs(maxZ) > 0.01 && System.Math.Abs(minZ) > 0.01)
                    {
                        string referenceName = zType.GetField(WorkpieceSettingZTypeEnum.Reference.ToString()).GetItemDispName();
                        string remark = string.Format(WorkpieceSettingRemarkRes.auto_matic, referenceName);
                        this.RemarkZ = remark;
                    }
                    else
                    {
                        // Reached when both ends are near zero, or when a rounded end equals
                        // exactly 0.01, since that fails both the < and > tests. Only maxZ is
                        // printed here.
                        string remark = string.Format(WorkpieceSettingRemarkRes.auto_matics, maxZ.ToString("f3"));
                        this.RemarkZ = remark;
                    }

                    break;

                case WorkpieceSettingZTypeEnum.Top:
                    // Top and Bottom round to three decimals and print as "name=value", for
                    // example WcsMaxZ 10.12345 gives "name=10.123".
                    this.RemarkZ = $"{zStr}={(System.Math.Round(box.WcsMaxZ, 3).ToString("f3"))}";
                    break;

                case WorkpieceSettingZTypeEnum.Bottom:
                    this.RemarkZ = $"{zStr}={(System.Math.Round(box.WcsMinZ, 3).ToString("f3"))}";
                    break;

                case WorkpieceSettingZTypeEnum.Reference:
                    this.RemarkZ = zStr;
                    break;
                case WorkpieceSettingZTypeEnum.LiftfromBase:

                    // The lift is the absolute bottom extent, so WcsMinZ = -12.3456 gives "12.346"
                    // in the resource format.
                    double z = System.Math.Round(System.Math.Abs(box.WcsMinZ), 3);
                    this.RemarkZ =string.Format( WorkpieceSettingRemarkRes.Lifting_the_bottom, z.ToString("f3"));
                    break;
            }
        }
    }
}
