/*
 * Entry point of a tool that places the work part's WCS relative to selected solid bodies.
 * `SetWcsMain` first requires an open work part. It then prompts for bodies, builds a `SetWcsData`
 * with their merged box and the current WCS frame, and opens `SetWcsDialog` with a `SetWcsHelper`
 * that shares that same data object. `ResetRelocationData` is also called from the helper after
 * each rotation, so it must stay public. `SetWcsData` carries the selections, dialog choices and
 * two orientation matrices between the dialog and the helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Windows.Forms;

using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Utilities;
using NXOpen.UF;

using ValvaNia.Utils.Data;
using ValvaNia.Utils;
using ValvaNia.partrelocation;

using GalnoZo;

namespace ValvaNia.SetWcs
{
    public class SetWcs
    {
        /// <summary>
        /// Static so one dialog instance is shared for the duration of a call. It is disposed in
        /// the `finally` block, even when body selection is cancelled and the method returns early.
        /// </summary>
        private static SetWcsDialog _swcsDialog;
        public static void SetWcsMain()
        {
            if (Session.GetSession().Parts.Work == null)
            {
                UI.GetUI().NXMessageBox.Show(PartRelocationRes.Tip, NXMessageBox.DialogType.Information, PartRelocationRes.Please_open_a_file);
                return;
            }
            // The dialog is created before `try` so that `finally` can always dispose it.
            _swcsDialog = new SetWcsDialog();
            try
            {
                SetWcsData data = GetData();
                // A cancelled or empty selection ends the command without showing the dialog.
                if (data == null)
                {
                    return;
                }
                // The helper and the dialog receive the same data reference, so changes made in
                // dialog callbacks are seen by the helper.
                SetWcsHelper helper = new SetWcsHelper(data);
                _swcsDialog.Data = data;
                _swcsDialog.SWHel = helper;
                if (_swcsDialog.Show(BlockDialog.DialogMode.Edit) == NXOpen.Selection.Response.Ok)
                {
                }
            }
            catch (Exception exc)
            {
                // Any failure is reported with its message and stack trace in an NX error box, not
                // rethrown.
                UI.GetUI().NXMessageBox.Show(PartRelocationRes.Error, NXMessageBox.DialogType.Error, exc.Message + exc.StackTrace);
            }
            finally
            {
                _swcsDialog.Dispose();
            }
        }
        /// <summary>
        /// Alternate entry name that runs the same flow.
        /// </summary>
        public static void PartRelocation()
        {
            SetWcsMain();
        }
        private static SetWcsData GetData()
        {

            SetWcsData result = new SetWcsData();
            var objs = SelectObjtctTools.SelectObjects(PartRelocationRes.Select_Solid, PartRelocationRes.Select_Solid, SelectObjtctTools.SelectTypeEnum.Body);
            if (objs == null || objs.Length < 1)
            {
                return null;
            }
            // The selected objects' tags become the bodies used for the merged box.
            result.BodyTags.AddRange(objs);
            ResetRelocationData(result);
            return result;
        }
        /// <summary>
        /// Recomputes the boxes in the current WCS and records that WCS frame as the new baseline.
        /// It runs at start-up and after each 90° rotation.
        /// </summary>
        public static void ResetRelocationData(SetWcsData d)
        {
            var wcsTag = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Tag;
            List<DetailedBox> detailedBoxs = new List<DetailedBox>();
            foreach (Tag item in d.BodyTags)
            {
                detailedBoxs.Add(new DetailedBox(item, wcsTag));
            }
            // `Allbox` is the merged box of every selected body, measured against the current WCS.
            d.Allbox = CalcTools.MergerDetailedBox(detailedBoxs.ToArray());
            // A box tied to a real object is remeasured in the new WCS. Otherwise `Box` falls back
            // to the merged box.
            if (d.Box != null && d.Box.Tag != Tag.Null)
            {
                d.Box = new DetailedBox(d.Box.Tag, wcsTag);
            }
            else
            {
                d.Box = d.Allbox;
            }
            // `M3` and `M3x3` start out identical. `M3` stays the restore baseline, while `M3x3`
            // is the working orientation that the flip in the dialog alters.
            d.M3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            d.M3x3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            // Saved origin that the WCS is put back to before each reposition.
            d.P3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Origin;
        }
    }
    /// <summary>
    /// Shared state between `SetWcsDialog` and `SetWcsHelper`. The enum fields are set from dialog
    /// list indexes on every update.
    /// </summary>
    public class SetWcsData
    {
        //常用对象
        public List<Tag> BodyTags { get; set; }//用于重复定位的主体
        /// <summary>
        /// The box the WCS is placed on. It is either `Allbox` or a box around the body picked in
        /// the dialog.
        /// </summary>
        public DetailedBox Box { get; set; }//计算重定位传入的大小

        private DetailedBox _fbox;
        public WCSPositionEnum WcsPositionState { get; set; }

        public WCSPointPositionEnum WCSPointPosition { get; set; } = WCSPointPositionEnum.MiddleCenter;
        public DetailedBox Allbox { get; set; }//计算重定位传入的大小
        public WCS.Axis WcsAxis { get; set; }

        //核心数据
        public Matrix3x3 M3x3 { get; set; }
        /// <summary>
        /// Baseline orientation that the WCS is restored to before each recalculation.
        /// </summary>
        public Matrix3x3 M3 { get; set; }
        /// <summary>
        /// Baseline WCS origin used together with `M3`.
        /// </summary>
        public Point3d P3 { get; set; }
        /// <summary>
        /// Values are cast straight from the dialog list index, so the member order must match the
        /// list order: 0 Position, 1 Cylinderface, 2 HandMovement.
        /// </summary>
        public enum SelectTypeEnum
        {
            Position,
            Cylinderface,
            HandMovement,
        }

        public SelectTypeEnum SelectType { get; set; }
        /// <summary>
        /// Face picked for the datum-plane height. Only the first one is used.
        /// </summary>
        public TaggedObject[] Dface { get; set; }
        /// <summary>
        /// Cylinder face whose axis point sets X and Y. Only the first one is used.
        /// </summary>
        public TaggedObject[] Cylinderface { get; set; }

        public SetWcsData()
        {
            // Only the body list is created here. The boxes, matrices and selections stay null
            // until `ResetRelocationData` or the dialog sets them.
            BodyTags = new List<Tag>();
        }
    }
}
