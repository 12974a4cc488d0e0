/*
 * Computes and applies the WCS placement for `SetWcsDialog` from the shared `SetWcsData`.
 * `ReSetWcs` first puts the WCS back to the saved baseline frame. It then takes Z from the box
 * top, the box bottom or the top of a picked face, and X and Y from one of nine box points or a
 * cylinder face point. The point is converted to absolute coordinates and applied with the working
 * orientation `M3x3`. `Rotate` turns the live WCS and rebases the shared data through
 * `SetWcs.ResetRelocationData`.
 */
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using GalnoZo;

namespace ValvaNia.SetWcs
{
    public class SetWcsHelper
    {
        /// <summary>
        /// The same instance the dialog holds, so dialog selections are visible here without
        /// copying.
        /// </summary>
        private SetWcsData _data;//传入数据

        private DetailedBox _fbox;

        public SetWcsHelper(SetWcsData data)
        {
            _data = data;
        }

        /// <summary>
        /// Restoring `P3`/`M3` first means every call starts from the same frame, not from the WCS
        /// placed by the previous call. Z defaults to the box top.
        /// </summary>
        public void ReSetWcs()
        {
            Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(_data.P3, _data.M3);
            //依据位置函数设置WCS高度

            DetailedBox box = _data.Box;

            double[] dpoint = new double[3];
            // The defaults give the box center. For example, MinX 10 with Length 40 gives x = 30.
            var x = box.WcsMinX + box.WcsLength / 2;
            var y = box.WcsMinY + _data.Box.WcsWidth / 2;
            var z = box.WcsMaxZ;
            switch (_data.WcsPositionState)
            {
                case WCSPositionEnum.Top://顶大底小
                    z = box.WcsMaxZ;
                    break;
                case WCSPositionEnum.Buttom://顶小低大
                    z = box.WcsMinZ;
                    break;
                case WCSPositionEnum.Datumplane://指定面
                    // With no plane picked yet, the method returns after the baseline restore,
                    // leaving the WCS at `P3`/`M3`.
                    if (_data.Dface == null || _data.Dface.Length == 0) 
                        return;
                        
                    // Only the first picked face is used. Its top sets the height.
                    _fbox = new DetailedBox(_data.Dface[0].Tag, Tag.Null); 
                    z = _fbox.WcsMaxZ;
                    break;
            }
            // Cylinder mode ignores the nine-point choice. X and Y come from the face's WCS point.
            if (_data.SelectType == SetWcsData.SelectTypeEnum.Cylinderface)
            {
                // Returns early with the baseline WCS while no cylinder face is picked.
                if (_data.Cylinderface == null || _data.Cylinderface.Length == 0)
                    return;
                FaceData faceData = new FaceData(_data.Cylinderface[0].Tag);
                x = faceData.WcsPoint[0];
                y = faceData.WcsPoint[1];
            }
            else
            {
                // Top/Bottom select max/min Y and Left/Right select min/max X. For example,
                // BottomRight on a box spanning X 0..50 and Y 0..20 gives (50, 0).
                switch (_data.WCSPointPosition)
                {
                    case WCSPointPositionEnum.TopLeft:
                        x = box.WcsMinX;
                        y = box.WcsMaxY;
                        break;
                    case WCSPointPositionEnum.MiddleLeft:
                        x = box.WcsMinX;
                        y = box.WcsMinY + box.WcsWidth / 2;
                        break;
                    case WCSPointPositionEnum.BottomLeft:
                        x = box.WcsMinX;
                        y = box.WcsMinY;
                        break;
                    case WCSPointPositionEnum.TopCenter:
                        x = box.WcsMinX + box.WcsLength / 2;
                        y = box.WcsMaxY;
                        break;
                    case WCSPointPositionEnum.MiddleCenter:
                        x = box.WcsMinX + box.WcsLength / 2;
                        y = box.WcsMinY + box.WcsWidth / 2;
                        break;
                    case WCSPointPositionEnum.BottomCenter:
                        x = box.WcsMinX + box.WcsLength / 2;
                        y = box.WcsMinY;
                        break;
                    case WCSPointPositionEnum.TopRight:
                        x = box.WcsMaxX;
                        y = box.WcsMaxY;
                        break;
                    case WCSPointPositionEnum.MiddleRight:
                        x = box.WcsMaxX;
                        y = box.WcsMinY + box.WcsWidth / 2;
                        break;
                    case WCSPointPositionEnum.BottomRight:
                        x = box.WcsMaxX;
                        y = box.WcsMinY;
                        break;
                }
            }
            // The point is in WCS coordinates and must be made absolute before it becomes the new
            // origin.
            dpoint = CalcTools.GetAbsPoint(new double[] { x, y, z });

            // Uses `M3x3`, so a flip made in the dialog is applied here while the origin stays
            // computed in the baseline frame.
            Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(new Point3d(dpoint[0], dpoint[1], dpoint[2]), _data.M3x3);
        }

        public void Rotate()
        {
            // Turns the live WCS 90° about the chosen axis. `ResetRelocationData` then re-measures
            // the boxes and stores the rotated frame as both `M3` and `M3x3`.
            Session.GetSession().Parts.Work.WCS.Rotate(_data.WcsAxis, 90);
            SetWcs.ResetRelocationData(_data);
        }

    }


}
