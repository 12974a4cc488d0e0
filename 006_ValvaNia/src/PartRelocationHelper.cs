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
/// <summary>
/// Places the WCS on a point of the stored box and moves the stored bodies from absolute to the
/// resulting frame.
/// </summary>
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
        Part workPart = Session.GetSession().Parts.Work as Part;
        // The WCS is first reset to the stored origin and matrix, so the later conversion starts
        // from that frame and not from wherever an earlier call left it.
        workPart.WCS.SetOriginAndMatrix(_Data.p3, _Data.m3);
        DetailedBox box = _Data.box;
        double[] tmpP = new double[3];
        // The default is the box centre in X and Y and its top in Z; e.g. MinX 10 and Length 40
        // give X 30.
        double tmpX = box.WcsMinX + box.WcsLength / 2;
        double tmpY = box.WcsMinY + _Data.box.WcsWidth / 2;
        double tmpZ = box.WcsMaxZ;

        switch (_Data.WcsPositionState)
        {
            case GalnoZo.WCSPositionEnum.Top:
                tmpZ = box.WcsMaxZ;
                break;
            case GalnoZo.WCSPositionEnum.Buttom:
                tmpZ = box.WcsMinZ;
                break;
            case GalnoZo.WCSPositionEnum.Datumplane:
                // Datumplane with no face returns after only resetting the WCS.
                if (_Data.Dface == null || _Data.Dface.Length == 0)
                    return;
                // Datumplane height is the top Z of the first selected face's box.
                fbox = new DetailedBox(_Data.Dface[0].Tag, Tag.Null);
                tmpZ = fbox.WcsMaxZ;
                break;
        }

        // A cylinder face overrides X and Y with the face's WCS point; Z still comes from the
        // position switch. With no face it returns.
        if (_Data.SelectType == PartRelocationData.SelectTypeEnum.Cylinderface)
        {
            if (_Data.Cylinderface == null || _Data.Cylinderface.Length == 0)
                return;
            FaceData data = new FaceData(_Data.Cylinderface[0].Tag);
            tmpX = data.WcsPoint[0];
            tmpY = data.WcsPoint[1];
        }
        else
        {
            // Nine grid points: each axis takes Min, Min plus half the size, or Min plus the full
            // size.
            switch (_Data.WCSPointPosition)
            {
                case GalnoZo.WCSPointPositionEnum.BottomLeft:
                    tmpX = box.WcsMinX;
                    tmpY = box.WcsMinY;
                    break;
                case GalnoZo.WCSPointPositionEnum.MiddleLeft:
                    tmpX = box.WcsMinX;
                    tmpY = box.WcsMinY + box.WcsWidth / 2;
                    break;
                case GalnoZo.WCSPointPositionEnum.TopLeft:
                    tmpX = box.WcsMinX;
                    tmpY = box.WcsMinY + box.WcsWidth;
                    break;
                case GalnoZo.WCSPointPositionEnum.BottomCenter:
                    tmpX = box.WcsMinX + box.WcsLength / 2;
                    tmpY = box.WcsMinY;
                    break;
                case GalnoZo.WCSPointPositionEnum.MiddleCenter:
                    tmpX = box.WcsMinX + box.WcsLength / 2;
                    tmpY = box.WcsMinY + box.WcsWidth / 2;
                    break;
                case GalnoZo.WCSPointPositionEnum.TopCenter:
                    tmpX = box.WcsMinX + box.WcsLength / 2;
                    tmpY = box.WcsMinY + box.WcsWidth;
                    break;
                case GalnoZo.WCSPointPositionEnum.BottomRight:
                    tmpX = box.WcsMaxX;
                    tmpY = box.WcsMinY;
                    break;
                case GalnoZo.WCSPointPositionEnum.MiddleRight:
                    tmpX = box.WcsMaxX;
                    tmpY = box.WcsMinY + box.WcsWidth / 2;
                    break;
                case GalnoZo.WCSPointPositionEnum.TopRight:
                    tmpX = box.WcsMaxX;
                    tmpY = box.WcsMinY + box.WcsWidth;
                    break;
            }
        }

        tmpP = CalcTools.GetAbsPoint(new double[] { tmpX, tmpY, tmpZ });
        // The new origin is paired with m3x3, not the m3 used for the reset above.
        workPart.WCS.SetOriginAndMatrix(new Point3d(tmpP[0], tmpP[1], tmpP[2]), _Data.m3x3);

    }

    /// <summary>
    /// Turns the WCS 90 degrees about the chosen axis, then hands the stored data to
    /// PartRelocationManage.ResetRelocationData.
    /// </summary>
    public void Rotate()
    {
        Part workPart = Session.GetSession().Parts.Work as Part;
        workPart.WCS.Rotate(_Data.WcsAxis, 90);

        PartRelocationManage.ResetRelocationData(_Data);
    }

    // 复位
    public void MoveRelocation()
    {
        // The source frame is the absolute identity; the target frame is the current WCS origin
        // with the m3x3 axes.
        double[] p1 = new double[9];
        p1[0] = 0;
        p1[1] = 0;
        p1[2] = 0;
        p1[3] = 1;
        p1[4] = 0;
        p1[5] = 0;
        p1[6] = 0;
        p1[7] = 1;
        p1[8] = 0;

        CartesianCoordinateSystem c = (Session.GetSession().Parts.Work as Part).WCS.CoordinateSystem;

        double[] p2 = new double[9];
        p2[0] = c.Origin.X;
        p2[1] = c.Origin.Y;
        p2[2] = c.Origin.Z;
        p2[3] = _Data.m3x3.Xx;
        p2[4] = _Data.m3x3.Xy;
        p2[5] = _Data.m3x3.Xz;
        p2[6] = _Data.m3x3.Yx;
        p2[7] = _Data.m3x3.Yy;
        p2[8] = _Data.m3x3.Yz;

        TransformObject transformObject = new TransformObject(_Data.BodyTags.ToArray(), TransformObject.TransTypeEnum.move, 0);
        bool isDone = transformObject.CsysMove(p1, p2);
        CalcTools.WcsToAbs();
    }
}
