/*
 * Stores how a workpiece is placed along X, Y and Z and turns that into display text.
 * RemarkTypeString reports the configured modes as they are. GetWorkpieceRemark resolves the Auto
 * mode for X and Y from a bounding box and writes RemarkX, RemarkY and RemarkZ. Display names come
 * from PubClass.GetItemDispName, looked up by reflection on the enum field whose name matches the
 * value.
 */
using ValvaNia.Entity;
using GalnoZo;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// 工件摆放备注基本对象
    /// </summary>
    public class WorkpieceSettingRemarkData
    {
        /// <summary>
        /// 工件X向摆放方式
        /// </summary>
        public WorkpieceSettingXYTypeEnum WorkpieceSettingXType { get; set; }
        /// <summary>
        /// 工件Y向摆放方式
        /// </summary>
        public WorkpieceSettingXYTypeEnum WorkpieceSettingYType { get; set; }
        /// <summary>
        /// 工件Z向摆放方式
        /// </summary>
		public WorkpieceSettingZTypeEnum WorkpieceSettingZType { get; set; }
       /// <summary>
       /// Z向备注
       /// </summary>
        public string RemarkZ { get; set; } = null ;
        /// <summary>
        /// Y方向备注
        /// </summary>
        public string RemarkY { get; set; } = null;
        /// <summary>
        /// X方向备注
        /// </summary>
        public string RemarkX { get; set; } = null;
        /// <summary>
        /// 构造函数
        /// </summary>
        public WorkpieceSettingRemarkData()
        {
        }
        /// <summary>
        /// 工件摆放信息字符串
        /// </summary>
        /// <returns></returns>
        public string RemarkTypeString()
        {
            List<string> remarkStrings = new List<string>();


            string workpieceSettingXType = string.Empty;
            string workpieceSettingYType = string.Empty;
            string workpieceSettingZType = string.Empty;
            var typeX = typeof(WorkpieceSettingXYTypeEnum);
            var typeZ = typeof(WorkpieceSettingZTypeEnum);
            // Y is also looked up on WorkpieceSettingXYTypeEnum, since X and Y share that enum.
            // The result has the form X:name,Y:name,Z:name, and Auto appears under its own display
            // name rather than being resolved.
            workpieceSettingXType = "X:"+PubClass.GetItemDispName(typeX.GetField(this.WorkpieceSettingXType.ToString()));
            remarkStrings.Add(workpieceSettingXType);
            workpieceSettingYType = "Y:" + PubClass.GetItemDispName(typeX.GetField(this.WorkpieceSettingYType.ToString()));
            remarkStrings.Add(workpieceSettingYType);
            workpieceSettingZType = "Z:" + PubClass.GetItemDispName(typeZ.GetField(this.WorkpieceSettingZType.ToString()));
            remarkStrings.Add(workpieceSettingZType);
            return string.Join(",", remarkStrings);
        }
        /// <summary>
        /// 获取工件摆放备注，当工件摆放方式是自动方式时会更具实际情况给出一个确定的备注
        /// </summary>
        /// <param name="box"></param>
        public void GetWorkpieceRemark(ValvaNia.Utils.Data.DetailedBox box)
        {
            var workpieceSettingXType = string.Empty;
            var type = typeof(WorkpieceSettingXYTypeEnum);
            // Auto is resolved from the box's X extent after rounding both ends to two decimals.
            // If either end is zero, such as min 0 and max 30, the result is Unilateral. Otherwise
            // ends that cancel, such as -12.5 and 12.5, give Symmetry, and anything else, such as
            // -5 and 20, gives Reference. The zero check runs first, so a box from 0 to 0 is
            // Unilateral, and an end as small as -0.004 rounds to zero.
            if (WorkpieceSettingXType == WorkpieceSettingXYTypeEnum.Auto)
            {
                if (System.Math.Round(box.WcsMinX, 2) == 0 || System.Math.Round(box.WcsMaxX, 2) == 0)
                {
                    workpieceSettingXType = PubClass.GetItemDispName(type.GetField(WorkpieceSettingXYTypeEnum.Unilateral.ToString()));
                }
                else if (System.Math.Round(box.WcsMinX, 2) + System.Math.Round(box.WcsMaxX, 2) == 0)
                {
                    workpieceSettingXType = PubClass.GetItemDispName(type.GetField(WorkpieceSettingXYTypeEnum.Symmetry.ToString()));
                }
                else
                {
                    workpieceSettingXType = PubClass.GetItemDispName(type.GetField(WorkpieceSettingXYTypeEnum.Reference.ToString()));
                }
            }
            else
            {
                // A mode other than Auto is shown under its own display name, and the box is not
                // used for this axis.
                workpieceSettingXType = PubClass.GetItemDispName(type.GetField(this.WorkpieceSettingXType.ToString()));
            }

            this.RemarkX = workpieceSettingXType;

            var workpieceSettingYType = string.Empty;
            // Y is resolved by the same rules as X, using WcsMinY and WcsMaxY.
            if (WorkpieceSettingYType == WorkpieceSettingXYTypeEnum.Auto)
            {
                if (System.Math.Round(box.WcsMinY, 2) == 0 || System.Math.Round(box.WcsMaxY, 2) == 0)
                {
                    workpieceSettingYType = PubClass.GetItemDispName(type.GetField(WorkpieceSettingXYTypeEnum.Unilateral.ToString()));
                }
                else if (System.Math.Round(box.WcsMinY, 2) + System.Math.Round(box.WcsMaxY, 2) == 0)
                {
                    workpieceSettingYType = PubClass.GetItemDispName(type.GetField(WorkpieceSettingXYTypeEnum.Symmetry.ToString()));
                }
                else
                {
                    workpieceSettingYType = PubClass.GetItemDispName(type.GetField(WorkpieceSettingXYTypeEnum.Reference.ToString()));
                }

            }
            else
            {
                workpieceSettingYType = PubClass.GetItemDispName(type.GetField(this.WorkpieceSettingYType.ToString()));
            }
            this.RemarkY = workpieceSettingYType;
            var workpieceSettingZType = string.Empty;
            var typeNew = typeof(WorkpieceSettingZTypeEnum);
            workpieceSettingZType = PubClass.GetItemDispName(typeNew.GetField(this.WorkpieceSettingZType.ToString()));
            // For any Z mode, RemarkZ pairs the mode's display name with WcsMaxZ rounded to three
            // places and printed with three decimals. Example: a top at 25.5 gives "name=25.500".
            if (WorkpieceSettingZType == WorkpieceSettingZTypeEnum.Top)
            {
                this.RemarkZ = string.Format("{0}={1}", workpieceSettingZType, System.Math.Round(box.WcsMaxZ, 3).ToString("f3"));
            }
            else
            {
                this.RemarkZ = string.Format("{0}={1}", workpieceSettingZType, System.Math.Round(box.WcsMaxZ, 3).ToString("f3"));
            }
        }
    }
}
