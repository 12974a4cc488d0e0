/*
 * Keeps a single preview cylinder feature in the work part, driven by five expressions whose names
 * are CylinderName plus a fixed suffix. The size and centre setters only flag NeedUpdate, and
 * UpdateGraphic applies the change. A direction change rebuilds the cylinder at once. A rebuild
 * deletes the feature and its expressions and creates them again, while smaller changes only
 * rewrite the expression values. Colour and translucency are pushed to the body whenever their
 * values change and the body exists.
 */
using System;
using System.Collections.Generic;
using ValvaNia.Entity;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.UF;

namespace ValvaNia.ElectrodeTools
{
    /// <summary>
    /// 创建端面点定义柱体
    /// </summary>
    public class CreateCylinderGraphic
    {
        public string CylinderName { get; set; }
        private CylinderSize _cylinderSize;

        public CylinderSize CylinderSize
        {
            get { return _cylinderSize; }
            set
            {
                // Only a changed size marks the graphic stale; nothing is redrawn until
                // UpdateGraphic runs.
                if (!_cylinderSize.Equals(value))
                {
                    _cylinderSize = value;
                    NeedUpdate = true;
                }
            }
        }

        private Point3d _cylinderCenterPosition;

        public Point3d CylinderCenterPosition
        {
            get { return _cylinderCenterPosition; }
            set
            {
                if (!_cylinderCenterPosition.Equals(value))
                {
                    _cylinderCenterPosition=value;
                    NeedUpdate = true;
                }
            }
        }

        private Matrix3x3 _dirMatrix3x3;

        public Matrix3x3 DirMatrix3x3
        {
            get { return _dirMatrix3x3; }
            set
            {
                // A direction that differs beyond the tolerance rebuilds immediately, because
                // direction is not among the five expressions.
                if (!IsMatrixEqual(_dirMatrix3x3, value))
                {
                    _dirMatrix3x3 = value;
                    CleanCylinderGraphic();
                    DisplayCylinderGraphic();
                }
            }
        }
        /// <summary>
        /// True when all nine components differ by less than 0.000001.
        /// </summary>
        private bool IsMatrixEqual(Matrix3x3 a, Matrix3x3 b)
        {
            return Math.Abs(a.Xx - b.Xx) < 0.000001 &&
            Math.Abs(a.Xy - b.Xy) < 0.000001 &&
            Math.Abs(a.Xz - b.Xz) < 0.000001 &&
            Math.Abs(a.Yx - b.Yx) < 0.000001 &&
            Math.Abs(a.Yy - b.Yy) < 0.000001 &&
            Math.Abs(a.Yz - b.Yz) < 0.000001 &&
            Math.Abs(a.Zx - b.Zx) < 0.000001 &&
            Math.Abs(a.Zy - b.Zy) < 0.000001 &&
            Math.Abs(a.Zz - b.Zz) < 0.000001;
        }

        private int _translucency;

        /// <summary>
        /// 透明度
        /// </summary>
        public int Translucency
        {
            get
            {

                // Out-of-range stored values are clamped to 0..100 when read, e.g. 150 reads as
                // 100, so SetTranslucency never passes more than 100.
                if (_translucency < 0) _translucency = 0;
                else if (_translucency > 100) _translucency = 100;
                return _translucency;
            }
            set
            {
                if (_translucency != value)
                {
                    _translucency = value;
                    SetTranslucency();
                }
            }
        }
        private int _cylinderColor;

        /// <summary>
        /// 颜色
        /// </summary>
        public int CylinderColor
        {
            get
            {
                // Clamped to 1..216 on read, e.g. 0 reads as 1 and 300 as 216.
                if (_cylinderColor < 1) _cylinderColor = 1;
                else if (_cylinderColor > 216) _cylinderColor = 216;
                return _cylinderColor;
            }
            set
            {
                if (_cylinderColor != value)
                {
                    _cylinderColor = value;
                    SetCylinderColor();
                }
            }
        }
        /// <summary>
        /// Set by the size and centre setters and cleared at the end of every
        /// DisplayCylinderGraphic.
        /// </summary>
        bool NeedUpdate { get; set; } = false;
        /// <summary>
        /// Tag of the cylinder feature; Tag.Null means no preview exists.
        /// </summary>
        private Tag _cylinderTag = Tag.Null;

        /// <summary>
        /// Body of the cylinder feature; reset to Tag.Null when the feature is deleted.
        /// </summary>
        private Tag _cylinderBodyTag;

        public Tag CylinderBodyTag
        {
            get { return _cylinderBodyTag; }
        }

        /// <summary>
        /// Centre at which the current feature was created, compared with the live centre to choose
        /// between a rebuild and an expression edit.
        /// </summary>
        private Point3d _p3dCache;

        UFSession session;
        /// <summary>
        /// Backing fields are set directly so the setters' side effects are skipped, and the
        /// cylinder is drawn at once.
        /// </summary>
        public CreateCylinderGraphic(string name, CylinderSize cylSize, Point3d P3d, Matrix3x3 dirMatrix)
        {
            session = UFSession.GetUFSession();
            CylinderName = name;
            _cylinderSize = cylSize;
            _cylinderCenterPosition = P3d;
            _p3dCache = P3d;
            _dirMatrix3x3 = dirMatrix;
            DisplayCylinderGraphic();
        }

        public void UpdateGraphic()
        {
            if (NeedUpdate)
            {
                DisplayCylinderGraphic();
            }
        }

        private void DisplayCylinderGraphic()
        {
            // A non-positive diameter or height removes any existing preview instead of drawing
            // one.
            if (_cylinderSize.Diameter <= 0 || _cylinderSize.Height <= 0)
            {
                CleanCylinderGraphic();
            }
            else
            {
                if (_cylinderTag == Tag.Null)
                {
                    var cx = CylinderName + "CylinderCenterX";
                    var cy = CylinderName + "CylinderCenterY";
                    var cz = CylinderName + "CylinderCenterZ";
                    var cd = CylinderName + "CylinderDiameter";
                    var ch = CylinderName + "CylinderHeight";
                    // The expression names come from CylinderName, so two instances sharing a name
                    // would share expression names.
                    _cylinderTag = BodyTools.CreateCylinderFeature(
                        cx, cy, cz, cd, ch, _cylinderCenterPosition, _cylinderSize, _dirMatrix3x3);
                    session.Modl.AskFeatBody(_cylinderTag,out _cylinderBodyTag);
                    _p3dCache = _cylinderCenterPosition;
                }
                else
                {
                    // A rebuild happens when the centre differs from the creation centre after
                    // rounding to 3 decimals; e.g. cached X 10.0004 and new X 10.0001 both give
                    // 10.000, so only the expressions are rewritten, while 10.002 forces a
                    // rebuild.
                    var needRecreate=Math.Round(this._cylinderCenterPosition.X, 3) != Math.Round(this._p3dCache.X, 3) ||
                                Math.Round(this._cylinderCenterPosition.Y, 3) != Math.Round(this._p3dCache.Y, 3) ||
                                Math.Round(this._cylinderCenterPosition.Z, 3) != Math.Round(this._p3dCache.Z, 3);
                    if (needRecreate)
                    {
                        CleanCylinderGraphic();
                        // After cleaning, _cylinderTag is Tag.Null, so this call takes the create
                        // branch and the recursion goes only one level deep.
                        DisplayCylinderGraphic();
                    }
                    else
                    {
                        // These are the same expression names used at creation; here the centre
                        // matches the cached one to 3 decimals, so the values that change are
                        // chiefly diameter and height.
                        Dictionary<string, object> paramDic = new Dictionary<string, object>();
                        paramDic.Add( CylinderName + "CylinderCenterX", _cylinderCenterPosition.X);
                        paramDic.Add( CylinderName + "CylinderCenterY", _cylinderCenterPosition.Y);
                        paramDic.Add( CylinderName + "CylinderCenterZ", _cylinderCenterPosition.Z);
                        paramDic.Add( CylinderName + "CylinderDiameter", _cylinderSize.Diameter);
                        paramDic.Add( CylinderName + "CylinderHeight", _cylinderSize.Height);
                        BodyTools.UpdateExpression(paramDic);
                    }
                }
            }
            NeedUpdate = false;
        }

        private void SetCylinderColor()
        {
            // Skipped when no body exists, e.g. after a non-positive size.
            if (_cylinderBodyTag != 0)
            {
                session.Obj.SetColor(_cylinderBodyTag, CylinderColor);
            }
        }

        private void SetTranslucency()
        {
            if (_cylinderBodyTag != 0)
            {
                session.Obj.SetTranslucency(_cylinderBodyTag, Translucency);
            }
        }
        /// <summary>
        /// 清理预览
        /// </summary>
        public void CleanCylinderGraphic()
        {
            // Deletes the feature and then its five expressions; does nothing if no feature
            // exists.
            if (_cylinderTag != Tag.Null)
            {
                session.Modl.DeleteFeature(new Tag[]{_cylinderTag});
                _cylinderBodyTag = Tag.Null;
                _cylinderTag = Tag.Null;
                var di = new List<string>
                {
                    CylinderName + "CylinderCenterX",
                    CylinderName + "CylinderCenterY",
                    CylinderName + "CylinderCenterZ",
                    CylinderName + "CylinderDiameter",
                    CylinderName + "CylinderHeight"
                };
                BodyTools.DeleteExpressions(di);
            }
        }
        /// <summary>
        /// 强制（覆盖）更新外观
        /// </summary>
        public void ForceUpdateAppearance()
        {
            SetCylinderColor();
            SetTranslucency();
        }
        /// <summary>
        /// 强制（覆盖）更新方向
        /// </summary>
        public void UpdateDirection(Matrix3x3 newDirMatrix)
        {
            // Same check and rebuild as the DirMatrix3x3 setter.
            if (!IsMatrixEqual(_dirMatrix3x3, newDirMatrix))
            {
                _dirMatrix3x3 = newDirMatrix;
                CleanCylinderGraphic();
                DisplayCylinderGraphic();
            }
        }
    }
}
