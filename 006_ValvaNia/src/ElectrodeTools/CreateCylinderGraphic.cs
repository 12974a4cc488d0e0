/*
 * Shows a cylinder solid in NX and keeps it in step with a size, centre, direction, colour and
 * translucency held in this object. The feature is created through BodyTools with three named
 * expressions, for origin, diameter and height, that are prefixed by CylinderName. Later size or
 * centre changes only edit those expressions, and only when UpdateGraphic is called. A direction
 * change deletes the feature and builds a new one at once. Colour and translucency are applied to
 * the current body whenever they change, and again through ForceUpdateAppearance.
 */
using System;
using System.Collections.Generic;
using ValvaNia.Entity;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.UF;

namespace ValvaNia.ElectrodeTools
{
    public class CreateCylinderGraphic
    {
        /// <summary>
        /// 圆柱体的名称
        /// </summary>
        public string  CylinderName { get; set; }
        
        /// <summary>
        /// 圆柱体的尺寸
        /// </summary>
        private CylinderSize _cylinderSize;
        
        /// <summary>
        /// Setting a different size only sets IsChange; the cylinder is not rebuilt until
        /// UpdateGraphic runs.
        /// </summary>
        public CylinderSize CylinderSize
        {
            get
            {
                return _cylinderSize;
            }
            set
            {
                if (!_cylinderSize.Equals(value))
                {
                    _cylinderSize = value;
                    IsChange = true;
                }
            }
        }
        
        /// <summary>
        /// 圆柱体的中心位置
        /// </summary>
        private Point3d _cylinderCenterPosition;
        
        /// <summary>
        /// Like the size, a new centre is only applied on the next UpdateGraphic.
        /// </summary>
        public Point3d CylinderCenterPosition
        {
            get
            {
                return _cylinderCenterPosition;
            }
            set
            {
                if (!_cylinderCenterPosition.Equals(value))
                {
                    _cylinderCenterPosition = value;
                    IsChange = true;
                }
            }
        }
        
        /// <summary>
        /// 圆柱体方向矩阵
        /// </summary>
        private Matrix3x3 _dirMatrix3x3;
        
        /// <summary>
        /// Orientation is not one of the three expressions, so a changed matrix deletes the feature
        /// and creates a new one immediately. The new body does not get the colour or translucency
        /// until they change again or ForceUpdateAppearance is called.
        /// </summary>
        public Matrix3x3 DirMatrix3x3
        {
            get
            {
                return _dirMatrix3x3;
            }
            set
            {
                // 检查矩阵是否有变化
                if (!IsMatrixEqual(_dirMatrix3x3, value))
                {
                    _dirMatrix3x3 = value;
                    // 方向矩阵改变时需要重新创建圆柱体
                    CleanCylinderGraphic();
                    UpdateCylinder();
                }
            }
        }
        
        /// <summary>
        /// 比较两个3x3矩阵是否相等（考虑浮点数精度）
        /// </summary>
        private bool IsMatrixEqual(Matrix3x3 a, Matrix3x3 b)
        {
            const double epsilon = 1e-6;
            // Each of the nine elements must differ by less than 1e-6. A matrix that differs by
            // 5e-7 in each element therefore counts as equal, and no rebuild happens.
            return Math.Abs(a.Xx - b.Xx) < epsilon &&
                   Math.Abs(a.Xy - b.Xy) < epsilon &&
                   Math.Abs(a.Xz - b.Xz) < epsilon &&
                   Math.Abs(a.Yx - b.Yx) < epsilon &&
                   Math.Abs(a.Yy - b.Yy) < epsilon &&
                   Math.Abs(a.Yz - b.Yz) < epsilon &&
                   Math.Abs(a.Zx - b.Zx) < epsilon &&
                   Math.Abs(a.Zy - b.Zy) < epsilon &&
                   Math.Abs(a.Zz - b.Zz) < epsilon;
        }
        
        /// <summary>
        /// 圆柱体的透明度
        /// </summary>
        private int _translucency;
        
        public int Translucency
        {
            get
            {
                // The getter clamps the stored value into 0 to 100 and writes it back. Setting 150
                // stores 150, and UpdateTranslucency then reads 100.
                if (_translucency < 0)
                    _translucency = 0;
                else if (_translucency > 100)
                    _translucency = 100;
                return _translucency;
            }
            set
            {
                // Compares against the raw stored value. Setting the same value again does
                // nothing, and the setter does not check whether a body exists.
                if (_translucency != value)
                {
                    _translucency = value;
                    UpdateTranslucency();
                }
            }
        }
        
        /// <summary>
        /// 圆柱体的颜色索引（1-216）
        /// </summary>
        private int _cylinderColor;
        
        public int CylinderColor
        {
            get
            {
                // Clamped into 1 to 216 the same way. A stored 0, which is the field's default, is
                // read as 1.
                if (_cylinderColor < 1)
                    _cylinderColor = 1;
                else if (_cylinderColor > 216)
                    _cylinderColor = 216;
                return _cylinderColor;
            }
            set
            {
                if (_cylinderColor != value)
                {
                    _cylinderColor = value;
                    UpdateColor();
                }
            }
        }
        /// <summary>
        /// 是否有更新
        /// </summary>
        private bool IsChange = false;
        
        /// <summary>
        /// 圆柱体成型特征的tag
        /// </summary>
        private Tag CylinderTag { get; set; } = Tag.Null;
        
        private readonly UFSession _ufs = UFSession.GetUFSession();
        
        /// <summary>
        /// Body of the cylinder feature. It is Tag.Null while no cylinder exists, which makes the
        /// colour and translucency updates do nothing.
        /// </summary>
        private Tag _cylinderBodyTag;
        
        public Tag CylinderBodyTag
        {
            get
            {
                return _cylinderBodyTag;
            }
        }
        
        /// <summary>
        /// Expression names are CylinderName plus these suffixes, so a name of "Pin" gives
        /// "PinCylinderDiameter". Two instances with the same name would use the same expressions.
        /// </summary>
        private const string ExpCylinderOriginPoint = "CylinderOriginPoint";
        private const string ExpCylinderDiameter = "CylinderDiameter";
        private const string ExpCylinderHeight = "CylinderHeight";
        
        /// <summary>
        /// 设置圆柱body的初始状态
        /// </summary>
        public CreateCylinderGraphic(string name, CylinderSize cylSize, Point3d P3d, Matrix3x3 dirMatrix)
        {
            CylinderName = name;
            _cylinderSize = cylSize;
            _cylinderCenterPosition = P3d;
            _dirMatrix3x3 = dirMatrix;
            // The cylinder is built at once if the size is valid. The colour and translucency
            // fields start at 0, so the body keeps the system default appearance until they are
            // set.
            UpdateCylinder();
        }
        
        /// <summary>
        /// 更新图形
        /// </summary>
        public void UpdateGraphic()
        {
            if (IsChange)
            {
                UpdateCylinder();
            }
        }
        
        /// <summary>
        /// 更新圆柱体图形
        /// </summary>
        private void UpdateCylinder()
        {
            // 如果尺寸无效，删除现有圆柱体
            if (_cylinderSize.Diameter <= 0 || _cylinderSize.Height <= 0)
            {
                CleanCylinderGraphic();
            }
            else
            {
                // 如果还没有创建过圆柱体，则创建新的
                if (CylinderTag == Tag.Null)
                {
                    string pointExpressionName = CylinderName + ExpCylinderOriginPoint;
                    string diameterExpressionName = CylinderName + ExpCylinderDiameter;
                    string heightExpressionName = CylinderName + ExpCylinderHeight;
                    
                    CylinderTag = BodyTools.CreateCylinderFeature(
                        pointExpressionName, 
                        diameterExpressionName, 
                        heightExpressionName, 
                        _cylinderCenterPosition, 
                        _cylinderSize, 
                        _dirMatrix3x3);
                        
                    // 获取创建的实体
                    _ufs.Modl.AskFeatBody(CylinderTag, out _cylinderBodyTag);
                }
                else
                {
                    // 更新现有圆柱体
                    Dictionary<string, object> exps = new Dictionary<string, object>();
                    exps.Add(CylinderName + ExpCylinderOriginPoint, _cylinderCenterPosition);
                    exps.Add(CylinderName + ExpCylinderDiameter, _cylinderSize.Diameter);
                    exps.Add(CylinderName + ExpCylinderHeight, _cylinderSize.Height);
                    BodyTools.UpdateExpression(exps);
                }
            }
            IsChange = false;
        }
        
        /// <summary>
        /// 更新颜色
        /// </summary>
        private void UpdateColor()
        {
            if (_cylinderBodyTag != Tag.Null)
            {
                _ufs.Obj.SetColor(_cylinderBodyTag, CylinderColor);
            }
        }
        
        /// <summary>
        /// 更新透明度
        /// </summary>
        private void UpdateTranslucency()
        {
            if (_cylinderBodyTag != Tag.Null)
            {
                _ufs.Obj.SetTranslucency(_cylinderBodyTag, Translucency);
            }
        }
        
        /// <summary>
        /// 清除图形
        /// </summary>
        public void CleanCylinderGraphic()
        {
            // Deletes the feature and its three expressions, and resets both tags so the next
            // UpdateCylinder creates the cylinder again. It does nothing if no feature exists.
            if (CylinderTag != Tag.Null)
            {
                _ufs.Modl.DeleteFeature(new Tag[] { CylinderTag });
                _cylinderBodyTag = Tag.Null;
                CylinderTag = Tag.Null;
                
                List<string> exps = new List<string>()
                {
                    CylinderName + ExpCylinderOriginPoint,
                    CylinderName + ExpCylinderDiameter,
                    CylinderName + ExpCylinderHeight
                };
                BodyTools.DeleteExpressions(exps);
            }
        }
        
        /// <summary>
        /// 强制刷新颜色和透明度
        /// </summary>
        public void ForceUpdateAppearance()
        {
            UpdateColor();
            UpdateTranslucency();
        }
        
        /// <summary>
        /// 更新圆柱体方向
        /// </summary>
        public void UpdateDirection(Matrix3x3 newDirMatrix)
        {
            // Same rebuild as the DirMatrix3x3 setter, for callers that pass the matrix directly.
            if (!IsMatrixEqual(_dirMatrix3x3, newDirMatrix))
            {
                _dirMatrix3x3 = newDirMatrix;
                CleanCylinderGraphic();
                UpdateCylinder();
            }
        }
    }
}
