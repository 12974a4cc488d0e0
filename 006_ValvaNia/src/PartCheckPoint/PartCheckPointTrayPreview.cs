using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;

namespace ValvaNia.PartCheckPoint
{
    /// <summary>
    /// Preview of the tray (datum stand) under the selected workpieces: a block in the WCS that
    /// is TraySideGap wider than the workpieces' box on every side, TrayHeight high, with its
    /// bottom TrayBottomOffset below the workpieces' bottom. With the defaults (20, 30, 30) the
    /// tray top is flush with the workpiece bottom.
    /// </summary>
    public class PartCheckPointTrayPreview
    {
        private readonly PartSymmetryCheckPointPart checkPart;
        private readonly UFSession ufs = UFSession.GetUFSession();

        public PartCheckPointTrayPreview(PartSymmetryCheckPointPart checkPart)
        {
            this.checkPart = checkPart;
        }

        /// <summary>
        /// The tray body of the last preview (Tag.Null when none is shown).
        /// </summary>
        public Tag TrayBodyTag { get; private set; } = Tag.Null;

        /// <summary>
        /// Builds the tray anew at the current WCS; with no workpiece body selected only the old
        /// tray is removed.
        /// </summary>
        public void PreView()
        {
            DelTrayBodyTag();
            var template = checkPart?.PartCheckPointConfig;
            if (template == null || checkPart.WorkpieceDatas == null)
                return;
            List<DetailedBox> boxes = checkPart.WorkpieceDatas.Values
                .Where(w => w != null && w.WorkpieceObjects != null)
                .SelectMany(w => w.WorkpieceObjects)
                .OfType<Body>()
                .Select(b => new DetailedBox(b.Tag, Tag.Null))
                .Where(b => b.WcsPoint1 != null && b.WcsPoint2 != null)
                .ToList();
            if (boxes.Count == 0)
                return;
            DetailedBox box = CalcTools.MergerDetailedBox(boxes.ToArray());
            double gap = template.TraySideGap;
            double[] corner = CalcTools.GetAbsPoint(new double[] { box.WcsMinX - gap, box.WcsMinY - gap, box.WcsMinZ - template.TrayBottomOffset });
            string[] edges =
            {
                (box.WcsLength + 2 * gap).ToString(CultureInfo.InvariantCulture),
                (box.WcsWidth + 2 * gap).ToString(CultureInfo.InvariantCulture),
                template.TrayHeight.ToString(CultureInfo.InvariantCulture)
            };
            ufs.Modl.CreateBlock1(FeatureSigns.Nullsign, corner, edges, out Tag feature);
            ufs.Modl.AskFeatBody(feature, out Tag body);
            TrayBodyTag = body;
        }

        /// <summary>
        /// Deletes the tray body of the last preview, if it still exists.
        /// </summary>
        public void DelTrayBodyTag()
        {
            if (TrayBodyTag != Tag.Null && NXObjectManager.Get(TrayBodyTag) != null)
                ufs.Obj.DeleteObject(TrayBodyTag);
            TrayBodyTag = Tag.Null;
        }
    }
}
