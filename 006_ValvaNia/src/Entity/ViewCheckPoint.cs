/*
 * Holds check-point and probe-pin data, with setters that pass values on to the inherited
 * CheckPoint fields. Setting AbsPoint converts it through CalcTools.GetWCSPoint into WcsPoint,
 * which fills X, Y and Z. Direction fills I, J and K, and CheckPin copies the pin attributes.
 * CheckPinGroup collects pins into string-keyed lists. CheckPinData wraps one pin body, its
 * attributes and its sphere face, and shows or hides it by switching layer status and blanking.
 * CheckPinCompare orders pins by angle A.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;

using DormeTia.Server;
using ValvaNia.Utils.Data;
using DormeTia;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Annotations;
using NXOpen.UF;
using NXOpen.Utilities;

namespace ValvaNia.Entity
{
    /// <summary>
    /// 视图中的检查点，数据结构
    /// </summary>
    public class ViewCheckPoint : CheckPoint
    {
        /// <summary>
        /// 绝对坐标
        /// </summary>
        private double[] absPoint;
        /// <summary>
        /// 绝对坐标
        /// </summary>
        public double[] AbsPoint
        {
            get { return absPoint; }
            set
            {
                absPoint = value;

                // The conversion happens only at assignment, so WcsPoint, X, Y and Z reflect the
                // WCS in force at that moment and do not follow later WCS changes.
                WcsPoint = CalcTools.GetWCSPoint(absPoint);
            }
        }


        /// <summary>
        /// WCS坐标
        /// </summary>
        private double[] wcsPoint;
        /// <summary>
        /// WCS坐标
        /// </summary>
        public double[] WcsPoint
        {
            get { return wcsPoint; }
            set
            {
                wcsPoint = value;

                // An array whose length is not 3 is stored but leaves X, Y and Z at their old
                // values. A null value throws here.
                if (wcsPoint.Length == 3)
                {
                    this.X = wcsPoint[0];
                    this.Y = wcsPoint[1];
                    this.Z = wcsPoint[2];
                }

            }
        }

        /// <summary>
        /// 方向
        /// </summary>
        private double[] direction;
        /// <summary>
        /// 方向
        /// </summary>
        public double[] Direction
        {
            get { return direction; }
            set
            {
                direction = value;

                // As with WcsPoint, only a length-3 array updates I, J and K; any other length
                // keeps the previous vector.
                if (direction.Length == 3)
                {
                    this.I = direction[0];
                    this.J = direction[1];
                    this.K = direction[2];
                }

            }
        }

        
        public FaceData Face { get; set; }


        public Tag PointTag { get; set; }

        /// <summary>
        /// 点的ID值
        /// </summary>
        public string PointIDName => "P" + PointId.ToString("000");

        /// <summary>
        /// 点的位置
        /// </summary>
        public string PositionName => $"{X.ToString("f3")},{Y.ToString("f3")},{Z.ToString("f3")}";

        /// <summary>
        /// 点的方向
        /// </summary>
        public string VectorName => $"{I.ToString("f4")},{J.ToString("f4")},{K.ToString("f4")}";

        private CheckPinData _checkPin;

        /// <summary>
        /// 测量标准球
        /// </summary>
        public CheckPinData CheckPin
        {
            get { return _checkPin; }
            set
            {
                // Assigning null keeps the previously copied pin fields, because ReadPinData
                // returns early.
                _checkPin = value;
                ReadPinData();
            }
        }


        /// <summary>
        /// 是否反面
        /// </summary>
        public bool IsReverseSide { get; set; }


        /// <summary>
        /// 读取测针数据
        /// </summary>
        private void ReadPinData()
        {
            if (this._checkPin == null)
                return;

            // A pin whose PinBodyAttribute is null throws here, after _checkPin has already been
            // replaced.
            this.CheckHeadName = _checkPin.PinBodyAttribute.Check_Head_Name;

            this.CheckPinName = this._checkPin.PinBodyAttribute.Check_Pin_Name;
            this.CheckPinI = this._checkPin.PinBodyAttribute.Check_Pin_I;

            this.CheckPinJ = this._checkPin.PinBodyAttribute.Check_Pin_J;

            this.CheckPinK = this._checkPin.PinBodyAttribute.Check_Pin_K;

            this.CheckPinAngleA = this._checkPin.PinBodyAttribute.Check_Pin_Angle_A;

            this.CheckPinAngleB = this._checkPin.PinBodyAttribute.Check_Pin_Angle_B;

            this.CheckPinRadius = this._checkPin.PinBodyAttribute.Check_Pin_Radius;
        }




        #region 尺寸标注标注编辑专用

        public LeaderSide Leader { get; set; }

        public double[] TextOriginPoint { get; set; }

        #endregion



    }



    public class CheckPinGroup
    {
        /// <summary>
        /// 所有的测头型号
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string Main_Probe_Stylus_Name { get; set; }

        /// <summary>
        /// 主柱型号
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public CheckPinData MainCheckPin { get; set; }

        /// <summary>
        /// 测针柱列表，测量面的方向
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Dictionary<string, List<CheckPinData>> CheckPins { get; set; }

        /// <summary>
        /// 方向列表
        /// </summary>
        public List<CheckPinData> A90CheckPins;

        /// <summary>
        /// Both collections start empty so callers can add pins directly. MainCheckPin and
        /// Main_Probe_Stylus_Name stay null until they are set.
        /// </summary>
        public CheckPinGroup()
        {
            this.CheckPins = new Dictionary<string, List<CheckPinData>>();
            this.A90CheckPins = new List<CheckPinData>();
        }
    }


    public class CheckPinData
    {
        /// <summary>
        /// 检具属性数据
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public CheckPinAttribute PinBodyAttribute { get; set; }

        /// <summary>
        /// 检具数据
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public NXOpen.Body PinBody { get; set; }

        /// <summary>
        /// 中心点
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Tag CheckPinSphereFaceTag { get; set; }

        /// <summary>
        /// 当前球形中心
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public double[] CurSpherePoint { get; set; }


        

        /// <summary>
        /// UF会话
        /// </summary>
        UFSession theUfSession;

        public CheckPinData()
        {
            theUfSession = UFSession.GetUFSession();

        }

        /// <summary>
        /// 求圆心点
        /// </summary>
        public void RestCenterPoint()
        {
            // A pin without a sphere face tag keeps its current centre and radius.
            if (CheckPinSphereFaceTag != Tag.Null)
            {
                FaceData faceData = new FaceData(CheckPinSphereFaceTag);
                this.CurSpherePoint = faceData.Point;
                // The radius is rounded to 2 decimals, e.g. 1.4996 becomes 1.5, and it overwrites
                // the attribute. A ViewCheckPoint copies the radius only when CheckPin is
                // assigned, so call this first for the new value to reach it.
                this.PinBodyAttribute.Check_Pin_Radius = Math.Round(faceData.Radius, 2);
            }

        }


        /// <summary>
        /// 显示
        /// </summary>
        public void Show()
        {
            // The layer is made active before unblanking, so the body is not left blanked on an
            // inactive layer. PinBody must be set first.
            theUfSession.Layer.SetStatus(PinBody.Layer, UFConstants.UF_LAYER_ACTIVE_LAYER);//设置图层状态
            PinBody.Unblank();                                                            //DisplayableObject.Unblank(this PinBody)―关闭消隐,消隐在hide命令后，再改变图层属性时将保持消隐的特性。
        }
        /// <summary>
        /// 隐藏
        /// </summary>
        public void Hide()
        {
            // This is the reverse of Show: the layer is made inactive and then the body is
            // blanked.
            theUfSession.Layer.SetStatus(PinBody.Layer, UFConstants.UF_LAYER_INACTIVE_LAYER);
            PinBody.Blank();                   //DisplayableObject.Blank(this PinBody)―使实体消隐,隐藏
        }
    }

    public class CheckPinCompare : IComparer<CheckPinData>
    {
        public int Compare(CheckPinData x, CheckPinData y)
        {
            // Reference equality also covers two nulls, which compare as equal.
            if (x == y)
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;


            // Sorting is ascending by angle A, so 90, 0, 45 become 0, 45, 90. Nulls sort first
            // here, unlike EdgeDataComparer, which places them last.
            return x.PinBodyAttribute.Check_Pin_Angle_A.CompareTo(y.PinBodyAttribute.Check_Pin_Angle_A);
        }
    }
}
