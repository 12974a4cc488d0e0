/*
 * Places the WCS on a chosen point of a body's box and moves bodies to that WCS, all driven by a
 * shared PartRelocationData. ReSetWcs restores the stored WCS first. It then takes a height from
 * the position state and an X/Y point from a cylinder face or one of nine box positions, maps the
 * point to absolute coordinates and sets the WCS there with the m3x3 orientation. Rotate turns the
 * WCS a quarter turn. MoveRelocation moves the stored bodies to a frame at the current WCS origin.
 */
using System.Linq;
using System.Resources;
using System.IO.Compression;
using NXOpen.Utilities;
using ValvaNia.Utils.Data;
using NXOpen;
using System.Windows.Forms;
using ValvaNia.Utils;
using ValvaNia.PartRelocation;
using static NXOpen.NXMessageBox;
using static NXOpen.Selection;
public class PartRelocationHelper
{
    private PartRelocationData _Data;
    DetailedBox fbox;

    public PartRelocationHelper(PartRelocationData data)
    {
        this._Data = data;
    }

    public void ReSetWcs()
    {
        Part workPart = Session.GetSession().Parts.Work;
        // Restores the stored origin and orientation first, so each early return below still
        // leaves the WCS in this state.
        workPart.WCS.SetOriginAndMatrix(_Data.p3, _Data.m3);
        DetailedBox box = _Data.box;
        double[] absOrigin = new double[3];
        // The defaults are the box centre in X/Y at its top, e.g. WcsMinX 10 and WcsLength 40 give
        // originX 30.
        double originX = box.WcsMinX + box.WcsLength / 2;
        double originY = box.WcsMinY + _Data.box.WcsWidth / 2;
        double originZ = box.WcsMaxZ;

        switch (_Data.WcsPositionState)
        {
            case GalnoZo.WCSPositionEnum.Top:
                originZ = box.WcsMaxZ;
                break;
            case GalnoZo.WCSPositionEnum.Buttom:
                originZ = box.WcsMinZ;
                break;
            case GalnoZo.WCSPositionEnum.Datumplane:
                // Datumplane with no face returns after only resetting the WCS.
                if (_Data.Dface == null || _Data.Dface.Length == 0)
                    return;
                // Datumplane height is the top Z of the first selected face's box.
                fbox = new DetailedBox(_Data.Dface[0].Tag, Tag.Null);
                originZ = fbox.WcsMaxZ;
                break;
        }

        // For a cylinder face, only X/Y come from the face's WCS point; Z still comes from the
        // switch above. With no face chosen, the method returns without moving the WCS again.
        if (_Data.SelectType == PartRelocationData.SelectTypeEnum.Cylinderface)
        {
            if (_Data.Cylinderface == null || _Data.Cylinderface.Length == 0)
                return;
            FaceData data = new FaceData(_Data.Cylinderface[0].Tag);
            originX = data.WcsPoint[0];
            originY = data.WcsPoint[1];
        }
        else
        {
            // Left, Center and Right set X to the minimum, the minimum plus half the length, or
            // the maximum. Bottom, Middle and Top set Y to the minimum, the minimum plus half the
            // width, or the minimum plus the width. For example, TopRight with WcsMaxX 50, WcsMinY
            // 0 and WcsWidth 20 gives (50, 20).
            switch (_Data.WCSPointPosition)
            {
                case GalnoZo.WCSPointPositionEnum.BottomLeft:
                    originX = box.WcsMinX;
                    originY = box.WcsMinY;
                    break;
                case GalnoZo.WCSPointPositionEnum.MiddleLeft:
                    originX = box.WcsMinX;
                    originY = box.WcsMinY + box.WcsWidth / 2;
                    break;
                case GalnoZo.WCSPointPositionEnum.TopLeft:
                    originX = box.WcsMinX;
                    originY = box.WcsMinY + box.WcsWidth;
                    break;
                case GalnoZo.WCSPointPositionEnum.BottomCenter:
                    originX = box.WcsMinX + box.WcsLength / 2;
                    originY = box.WcsMinY;
                    break;
                case GalnoZo.WCSPointPositionEnum.MiddleCenter:
                    originX = box.WcsMinX + box.WcsLength / 2;
                    originY = box.WcsMinY + box.WcsWidth / 2;
                    break;
                case GalnoZo.WCSPointPositionEnum.TopCenter:
                    originX = box.WcsMinX + box.WcsLength / 2;
                    originY = box.WcsMinY + box.WcsWidth;
                    break;
                case GalnoZo.WCSPointPositionEnum.BottomRight:
                    originX = box.WcsMaxX;
                    originY = box.WcsMinY;
                    break;
                case GalnoZo.WCSPointPositionEnum.MiddleRight:
                    originX = box.WcsMaxX;
                    originY = box.WcsMinY + box.WcsWidth / 2;
                    break;
                case GalnoZo.WCSPointPositionEnum.TopRight:
                    originX = box.WcsMaxX;
                    originY = box.WcsMinY + box.WcsWidth;
                    break;
            }
        }

        // The origin is in WCS terms and is converted to absolute coordinates before
        // SetOriginAndMatrix, which here takes m3x3 rather than the m3 restored above.
        absOrigin = CalcTools.GetAbsPoint(new double[] { originX, originY, originZ });
        workPart.WCS.SetOriginAndMatrix(new Point3d(absOrigin[0], absOrigin[1], absOrigin[2]), _Data.m3x3);

    }

    public void Rotate()
    {
        Part workPart = Session.GetSession().Parts.Work;
        // Turns the WCS 90 degrees about the stored axis, then hands _Data to
        // PartRelocationManage.ResetRelocationData.
        workPart.WCS.Rotate(_Data.WcsAxis, 90);

        PartRelocationManage.ResetRelocationData(_Data);
    }

    // 复位
    public void MoveRelocation()
    {
        double[] fromCsys = new double[9];
        fromCsys[0] = 0;
        fromCsys[1] = 0;
        fromCsys[2] = 0;
        fromCsys[3] = 1;
        fromCsys[4] = 0;
        fromCsys[5] = 0;
        fromCsys[6] = 0;
        fromCsys[7] = 1;
        fromCsys[8] = 0;

        CartesianCoordinateSystem wcs = Session.GetSession().Parts.Work.WCS.CoordinateSystem;

        double[] toCsys = new double[9];
        // The target origin comes from the live WCS, but its axes come from the stored m3x3, not
        // from the WCS matrix.
        toCsys[0] = wcs.Origin.X;
        toCsys[1] = wcs.Origin.Y;
        toCsys[2] = wcs.Origin.Z;
        toCsys[3] = _Data.m3x3.Xx;
        toCsys[4] = _Data.m3x3.Xy;
        toCsys[5] = _Data.m3x3.Xz;
        toCsys[6] = _Data.m3x3.Yx;
        toCsys[7] = _Data.m3x3.Yy;
        toCsys[8] = _Data.m3x3.Yz;

        // Moves the stored bodies rather than copying them, with 0 as the layer argument.
        TransformObject transformObject = new TransformObject(_Data.BodyTags.ToArray(), TransformObject.TransTypeEnum.move, 0);
        transformObject.CsysMove(fromCsys, toCsys);
        CalcTools.WcsToAbs();
    }
}
