/*
 * Adds a rectangular block beyond one WCS side of a selected solid body and unites it into that
 * body, with an optional larger translucent block beside it. Main picks the body, sets an
 * invisible undo mark and opens HangingDeskDialog. The dialog and a HangingDeskGeometryService
 * share one HangingDeskData object. On each change the dialog copies its block values into the
 * data, and the service rebuilds a preview block. On apply the service validates the data, builds
 * the trim body if asked and unites the preview into the body. On a cancel or failure, Main undoes
 * to its mark and deletes any preview features left over.
 */
using PelvaLio.Properties;
using ValvaNia.Base;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using BlockStyler = NXOpen.BlockStyler;
using Unigraphics = NXOpen;

namespace ValvaNia.MouldDesign
{
    /// <summary>
    /// 挂台生成命令。
    /// </summary>
    public static class HangingDeskManage
    {
        /// <summary>
        /// Runs the whole command once: it checks for a work part, asks for a body, then drives the
        /// dialog inside an undo mark. The outcome depends on both the dialog response and the
        /// dialog's own commit flag.
        /// </summary>
        public static void Main()
        {
            Unigraphics.Session session = Unigraphics.Session.GetSession();
            Unigraphics.Part workPart = session.Parts.Work;
            // With no work part there is nothing to select from, so the command stops after
            // telling the user.
            if (workPart == null)
            {
                Unigraphics.UI.GetUI().NXMessageBox.Show(
                    HangingDeskRes.Title,
                    Unigraphics.NXMessageBox.DialogType.Information,
                    HangingDeskRes.Please_Open_A_Part);
                return;
            }

            // SelectObject returns Tag.Null when nothing is chosen; that ends the command before
            // any undo mark or geometry exists.
            Tag bodyTag = SelectObjtctTools.SelectObject(
                HangingDeskRes.Please_Select_A_Body,
                HangingDeskRes.Select_Body,
                SelectObjtctTools.SelectTypeEnum.Body);

            if (bodyTag == Tag.Null)
            {
                return;
            }

            // The mark is set before the dialog can build any preview, so Rollback can return the
            // part to its state before the command. On success the mark is only renamed and kept.
            Session.UndoMarkId undoMark = session.SetUndoMark(
                Session.MarkVisibility.Invisible, HangingDeskRes.Title);
            // One service instance lives for the whole run. It remembers the preview features and
            // whether they were united, and the finally block relies on that.
            HangingDeskGeometryService geometryService = new HangingDeskGeometryService();
            HangingDeskDialog dialog = null;
            bool committed = false;
            try
            {
                // The body's box is measured once here, so every preview and the trim body are
                // placed from this box.
                HangingDeskData data = new HangingDeskData(
                    bodyTag, new DetailedBox(bodyTag, Tag.Null));
                dialog = new HangingDeskDialog(data, geometryService);
                Unigraphics.Selection.Response response = dialog.Show();
                // Both conditions must hold. An Ok response alone is not enough, because
                // IsCommitted is set only after geometryService.Commit returns without an error.
                committed = response == Unigraphics.Selection.Response.Ok && dialog.IsCommitted;

                if (committed)
                {
                    session.SetUndoMarkName(undoMark, HangingDeskRes.Title);
                }
                else
                {
                    // A cancel or an uncommitted close undoes everything since the mark, preview
                    // blocks included.
                    Rollback(session, undoMark);
                }
            }
            catch (Exception ex)
            {
                // Undo runs before the message box, so the partial geometry is already gone while
                // the error is shown.
                Rollback(session, undoMark);
                Unigraphics.UI.GetUI().NXMessageBox.Show(
                    HangingDeskRes.Title,
                    Unigraphics.NXMessageBox.DialogType.Error,
                    HangingDeskRes.Create_Failed + Environment.NewLine + ex.Message + ex.StackTrace);
            }
            finally
            {
                if (dialog != null)
                {
                    dialog.Dispose();
                }

                // After a commit the service ignores this call anyway. On the other paths it
                // deletes whatever preview features the undo left behind, and it swallows errors
                // for features already gone.
                if (!committed)
                {
                    geometryService.DiscardPreview();
                }
            }
        }

        /// <summary>
        /// Undo and mark deletion sit in separate try blocks, so the mark is still deleted if
        /// undoing fails. Errors are swallowed so this cleanup never replaces the caller's own
        /// result or message.
        /// </summary>
        private static void Rollback(Session session, Session.UndoMarkId undoMark)
        {
            try
            {
                session.UndoToMark(undoMark, HangingDeskRes.Rollback_Create);
            }
            catch (Exception)
            {
            }

            try
            {
                session.DeleteUndoMark(undoMark, null);
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Holds the selected body, its box measured once, and the dialog's values, all read in the
    /// WCS. The derived sizes are computed on each read, so they always follow the current values.
    /// </summary>
    internal sealed class HangingDeskData
    {
        public HangingDeskData(Tag bodyTag, DetailedBox bodyBox)
        {
            BodyTag = bodyTag;
            BodyBox = bodyBox;
        }

        public Tag BodyTag { get; private set; }
        public DetailedBox BodyBox { get; private set; }

        /// <summary>
        /// These defaults are what the dialog shows when it first opens.
        /// </summary>
        public HangingDeskDirection Direction { get; set; } = HangingDeskDirection.PositiveX;
        public double DistanceStart { get; set; }
        public double DistanceEnd { get; set; } = 5.0;
        public double OffsetStart { get; set; }
        public double OffsetEnd { get; set; } = 5.0;
        public double OffsetLeft { get; set; } = 1.0;
        public double OffsetRight { get; set; } = 1.0;
        public double Chamfer { get; set; } = 2.0;
        public bool CreateTrimBody { get; set; } = true;
        public double TrimBodyGap { get; set; } = 0.5;

        /// <summary>
        /// Depth of the block away from the body side; TryValidate requires it to be positive. For
        /// example, DistanceStart 0 and DistanceEnd 5 give 5.
        /// </summary>
        public double ExtensionLength
        {
            get { return DistanceEnd - DistanceStart; }
        }

        /// <summary>
        /// The block's bottom sits OffsetEnd below the box top, so its top lies OffsetStart below
        /// it. The defaults 0 and 5 give a 5-high block whose top is level with the box top.
        /// </summary>
        public double Height
        {
            get { return OffsetEnd - OffsetStart; }
        }

        /// <summary>
        /// Span of the body across the extension. For X directions the origin runs along Y from
        /// WcsMinY and WcsWidth is taken; for the other directions WcsLength is taken.
        /// </summary>
        public double CrossSpan
        {
            get
            {
                return Direction == HangingDeskDirection.PositiveX ||
                       Direction == HangingDeskDirection.NegativeX
                    ? BodyBox.WcsWidth
                    : BodyBox.WcsLength;
            }
        }

        /// <summary>
        /// For example, CrossSpan 60 with both side offsets at 1 gives 58. A result of zero or less
        /// is rejected by TryValidate's chamfer-span check.
        /// </summary>
        public double UsableCrossSpan
        {
            get { return CrossSpan - OffsetLeft - OffsetRight; }
        }

        /// <summary>
        /// Returns the block's WCS minimum corner. For a box with MaxX 100, MinY 0 and MaxZ 30, the
        /// defaults in PositiveX give (100, 1, 25) for the desk and (100, 0.5, 25) for the trim
        /// body. With GetSize, the gap lands only on the outer end along the extension, so the trim
        /// body stays flush with the desk on the body side. For example, in NegativeX with MinX 0,
        /// the trim origin is -5.5 and its length 5.5, so it ends at 0 like the desk.
        /// </summary>
        public double[] GetOrigin(bool trimBody)
        {
            // The trim body's origin moves back by the gap on the cross axis, and outward along
            // the extension for the negative directions.
            double gap = trimBody ? TrimBodyGap : 0.0;
            // This is the block's bottom; Height is added upward from here.
            double z = BodyBox.WcsMaxZ - OffsetEnd;
            switch (Direction)
            {
                case HangingDeskDirection.PositiveX:
                    return new[] { BodyBox.WcsMaxX + DistanceStart, BodyBox.WcsMinY + OffsetLeft - gap, z };
                case HangingDeskDirection.NegativeX:
                    return new[] { BodyBox.WcsMinX - DistanceEnd - gap, BodyBox.WcsMinY + OffsetLeft - gap, z };
                case HangingDeskDirection.PositiveY:
                    return new[] { BodyBox.WcsMinX + OffsetLeft - gap, BodyBox.WcsMaxY + DistanceStart, z };
                // Any value other than the three named ones is placed as the negative-Y case,
                // mirroring NegativeX on the Y axis.
                default:
                    return new[] { BodyBox.WcsMinX + OffsetLeft - gap, BodyBox.WcsMinY - DistanceEnd - gap, z };
            }
        }

        /// <summary>
        /// Returns the three WCS edge lengths. The gap is added once along the extension and on
        /// both sides across it, and the height is unchanged. For example, the defaults in an X
        /// direction give {5, 58, 5} for the desk and {5.5, 59, 5} for the trim body.
        /// </summary>
        public double[] GetSize(bool trimBody)
        {
            double gap = trimBody ? TrimBodyGap : 0.0;
            double length = ExtensionLength + gap;
            double crossSizeLength = UsableCrossSpan + gap * 2.0;
            return Direction == HangingDeskDirection.PositiveX ||
                   Direction == HangingDeskDirection.NegativeX
                ? new[] { length, crossSizeLength, Height }
                : new[] { crossSizeLength, length, Height };
        }
    }

    /// <summary>
    /// BlockStyler dialog over the shared HangingDeskData. Every change moves the values from the
    /// blocks into Data, and every change except the trim-body toggle rebuilds the service's
    /// preview. Apply validates and commits through the service, and records success in IsCommitted
    /// for Main.
    /// </summary>
    internal sealed class HangingDeskDialog : DialogBase
    {
        private readonly HangingDeskGeometryService geometryService;
        /// <summary>
        /// True only while dialogShown_cb writes Data into the blocks. Any update_cb raised in that
        /// window is ignored, so half-set values are not read back and the preview is not rebuilt
        /// repeatedly.
        /// </summary>
        private bool initializing;

        private BlockStyler.Enumeration enumDirection;
        private BlockStyler.Group groupDistanceWidth;
        private BlockStyler.Group groupOffsetHeight;
        private BlockStyler.Group groupOffsetSides;
        private BlockStyler.DoubleBlock doubleDistanceStart;
        private BlockStyler.DoubleBlock doubleDistanceEnd;
        private BlockStyler.DoubleBlock doubleOffsetStart;
        private BlockStyler.DoubleBlock doubleOffsetEnd;
        private BlockStyler.DoubleBlock doubleOffsetLeft;
        private BlockStyler.DoubleBlock doubleOffsetRight;
        private BlockStyler.DoubleBlock doubleChamfer;
        private BlockStyler.DoubleBlock doubleTrimBodyGap;
        private BlockStyler.Toggle toggleTrimBody;

        public HangingDeskDialog(HangingDeskData data, HangingDeskGeometryService geometryService)
        {
            Data = data;
            this.geometryService = geometryService;
        }

        public HangingDeskData Data { get; private set; }
        public bool IsCommitted { get; private set; }

        /// <summary>
        /// The dialog layout is loaded from an embedded resource.
        /// </summary>
        protected override byte[] DlxResource
        {
            get { return Resources.HangingDeskDialog; }
        }

        protected override ResourceManager DlxLableResource
        {
            get { return null; }
        }

        /// <summary>
        /// The block IDs must match those in the layout resource; a missing ID or a block of
        /// another type makes its cast fail here. Labels are then overwritten from HangingDeskRes.
        /// </summary>
        public override void initialize_cb()
        {
            enumDirection = (BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumDirection");
            groupDistanceWidth = (BlockStyler.Group)theDialog.TopBlock.FindBlock("group");
            groupOffsetHeight = (BlockStyler.Group)theDialog.TopBlock.FindBlock("group1");
            groupOffsetSides = (BlockStyler.Group)theDialog.TopBlock.FindBlock("group11");
            doubleDistanceStart = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleDistanceStart");
            doubleDistanceEnd = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleDistanceEnd");
            doubleOffsetStart = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleOffsetStart");
            doubleOffsetEnd = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleOffsetEnd");
            doubleOffsetLeft = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleOffsetLeft");
            doubleOffsetRight = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleOffsetRight");
            doubleChamfer = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleRAngle");
            doubleTrimBodyGap = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleTimeBodyGap");
            toggleTrimBody = (BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleTrimBody");

            ApplyLocalizedLabels();
        }

        private void ApplyLocalizedLabels()
        {
            theDialog.TopBlock.GetProperties().SetString("Label", HangingDeskRes.Title);
            enumDirection.GetProperties().SetString("Label", HangingDeskRes.Direction);
            groupDistanceWidth.GetProperties().SetString("Label", HangingDeskRes.Distance_Width);
            groupOffsetHeight.GetProperties().SetString("Label", HangingDeskRes.Offset_Height);
            groupOffsetSides.GetProperties().SetString("Label", HangingDeskRes.Offset_Both_Sides);
            doubleDistanceStart.GetProperties().SetString("Label", HangingDeskRes.Start);
            doubleDistanceEnd.GetProperties().SetString("Label", HangingDeskRes.End);
            doubleOffsetStart.GetProperties().SetString("Label", HangingDeskRes.Start);
            doubleOffsetEnd.GetProperties().SetString("Label", HangingDeskRes.End);
            doubleOffsetLeft.GetProperties().SetString("Label", HangingDeskRes.Side_A);
            doubleOffsetRight.GetProperties().SetString("Label", HangingDeskRes.Side_B);
            doubleChamfer.GetProperties().SetString("Label", HangingDeskRes.Hanging_Desk_Chamfer);
            doubleTrimBodyGap.GetProperties().SetString("Label", HangingDeskRes.Trim_Body_Gap_Per_Side);
            toggleTrimBody.GetProperties().SetString("Label", HangingDeskRes.Create_Trim_Body);
        }

        /// <summary>
        /// Loads Data into the blocks, then builds one preview so the block appears as soon as the
        /// dialog opens. The finally clears the flag even if a write throws.
        /// </summary>
        public override void dialogShown_cb()
        {
            initializing = true;
            try
            {
                // The enumeration is set and read by integer, so the order of its items in the
                // layout must match the values of HangingDeskDirection.
                enumDirection.GetProperties().SetEnum("Value", (int)Data.Direction);
                doubleDistanceStart.GetProperties().SetDouble("Value", Data.DistanceStart);
                doubleDistanceEnd.GetProperties().SetDouble("Value", Data.DistanceEnd);
                doubleOffsetStart.GetProperties().SetDouble("Value", Data.OffsetStart);
                doubleOffsetEnd.GetProperties().SetDouble("Value", Data.OffsetEnd);
                doubleOffsetLeft.GetProperties().SetDouble("Value", Data.OffsetLeft);
                doubleOffsetRight.GetProperties().SetDouble("Value", Data.OffsetRight);
                doubleChamfer.GetProperties().SetDouble("Value", Data.Chamfer);
                doubleTrimBodyGap.GetProperties().SetDouble("Value", Data.TrimBodyGap);
                toggleTrimBody.GetProperties().SetLogical("Value", Data.CreateTrimBody);
            }
            finally
            {
                initializing = false;
            }

            TryPreview();
        }

        /// <summary>
        /// Reads the blocks again so validation and commit see the values on screen. A failed check
        /// or commit shows a message and returns 1; only a successful commit returns 0 and sets
        /// IsCommitted.
        /// </summary>
        public override int apply_cb()
        {
            ReadValues();
            string message;
            if (!geometryService.TryValidate(Data, out message))
            {
                theUI.NXMessageBox.Show(
                    HangingDeskRes.Title, Unigraphics.NXMessageBox.DialogType.Warning, message);
                return 1;
            }

            try
            {
                // Commit unites the preview from the last rebuild, or builds one if none exists.
                geometryService.Commit(Data);
                IsCommitted = true;
                return 0;
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(
                    HangingDeskRes.Title,
                    Unigraphics.NXMessageBox.DialogType.Error,
                    HangingDeskRes.Create_Failed + Environment.NewLine + ex.Message + ex.StackTrace);
                return 1;
            }
        }

        /// <summary>
        /// The trim-body toggle only matters to Commit, not to the preview's shape, so it updates
        /// Data without a rebuild. Every other block triggers a full rebuild.
        /// </summary>
        public override int update_cb(BlockStyler.UIBlock block)
        {
            if (initializing)
            {
                return 0;
            }

            ReadValues();
            if (block != toggleTrimBody)
            {
                TryPreview();
            }
            return 0;
        }

        /// <summary>
        /// Overwrites every editable Data value from the blocks; the body and its box are left
        /// alone.
        /// </summary>
        private void ReadValues()
        {
            Data.Direction = (HangingDeskDirection)enumDirection.GetProperties().GetEnum("Value");
            Data.DistanceStart = doubleDistanceStart.GetProperties().GetDouble("Value");
            Data.DistanceEnd = doubleDistanceEnd.GetProperties().GetDouble("Value");
            Data.OffsetStart = doubleOffsetStart.GetProperties().GetDouble("Value");
            Data.OffsetEnd = doubleOffsetEnd.GetProperties().GetDouble("Value");
            Data.OffsetLeft = doubleOffsetLeft.GetProperties().GetDouble("Value");
            Data.OffsetRight = doubleOffsetRight.GetProperties().GetDouble("Value");
            Data.Chamfer = doubleChamfer.GetProperties().GetDouble("Value");
            Data.TrimBodyGap = doubleTrimBodyGap.GetProperties().GetDouble("Value");
            Data.CreateTrimBody = toggleTrimBody.GetProperties().GetLogical("Value");
        }

        /// <summary>
        /// Build errors are shown as a warning instead of being thrown, so the dialog stays usable;
        /// the service has already deleted the partial preview. Invalid input makes Preview return
        /// false with no message and leaves no preview, and apply later reports the reason.
        /// </summary>
        private void TryPreview()
        {
            try
            {
                geometryService.Preview(Data);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(
                    HangingDeskRes.Title,
                    Unigraphics.NXMessageBox.DialogType.Warning,
                    HangingDeskRes.Preview_Failed + Environment.NewLine + ex.Message + ex.StackTrace);
            }
        }
    }

    /// <summary>
    /// Builds, tracks and deletes the preview block and its chamfer, and makes them part of the
    /// body on commit. Preview clears the previous set first, so at most one set exists at a time.
    /// After Commit, the committed flag stops DiscardPreview for the rest of this instance's life.
    /// </summary>
    internal sealed class HangingDeskGeometryService
    {
        private readonly Session session = Session.GetSession();
        private readonly UFSession ufSession = UFSession.GetUFSession();
        /// <summary>
        /// Features of the current preview in creation order, block first and then chamfer.
        /// </summary>
        private readonly List<Tag> previewFeatureTags = new List<Tag>();
        private Tag previewBodyTag = Tag.Null;
        /// <summary>
        /// Set once the preview has been united, and never cleared.
        /// </summary>
        private bool committed;

        /// <summary>
        /// The checks run in order and the first failure supplies the message. For example, usable
        /// span 58, chamfer 2 and extension 5 pass, because 58 &gt; 4 and 5 &gt; 2. A chamfer of 29
        /// fails the span check, because 58 &lt;= 58.
        /// </summary>
        public bool TryValidate(HangingDeskData data, out string message)
        {
            if (data == null || data.BodyTag == Tag.Null || data.BodyBox == null)
            {
                message = HangingDeskRes.Please_Select_A_Body;
                return false;
            }

            if (data.ExtensionLength <= 0.0)
            {
                message = HangingDeskRes.Invalid_Distance_Range;
                return false;
            }

            if (data.Height <= 0.0)
            {
                message = HangingDeskRes.Invalid_Height_Range;
                return false;
            }

            if (data.OffsetLeft < 0.0 || data.OffsetRight < 0.0)
            {
                message = HangingDeskRes.Invalid_Side_Offset;
                return false;
            }

            if (data.Chamfer < 0.0)
            {
                message = HangingDeskRes.Invalid_Chamfer;
                return false;
            }

            // The gap is checked only when a trim body will be made.
            if (data.CreateTrimBody && data.TrimBodyGap < 0.0)
            {
                message = HangingDeskRes.Invalid_Trim_Gap;
                return false;
            }

            // Both outer corners take a chamfer of this size across the span, so the span must
            // exceed two of them. With a chamfer of 0, this also rejects a usable span of zero or
            // less.
            if (data.UsableCrossSpan <= data.Chamfer * 2.0)
            {
                message = HangingDeskRes.Insufficient_Cross_Span;
                return false;
            }

            // The chamfer also runs along the extension, so the depth must exceed it.
            if (data.Chamfer > 0.0 && data.ExtensionLength <= data.Chamfer)
            {
                message = HangingDeskRes.Insufficient_Depth_For_Chamfer;
                return false;
            }

            message = null;
            return true;
        }

        /// <summary>
        /// Deletes the last preview first, so invalid input returns false with nothing left in the
        /// part. A failure while building removes what was already made before rethrowing, so the
        /// tag list never holds a half-built set.
        /// </summary>
        public bool Preview(HangingDeskData data)
        {
            DiscardPreview();
            string message;
            if (!TryValidate(data, out message))
            {
                return false;
            }

            try
            {
                previewBodyTag = CreateBlock(
                    data.GetOrigin(false), data.GetSize(false), previewFeatureTags);

                if (data.Chamfer > 0.0)
                {
                    // Only the two vertical edges on the outer face are chamfered.
                    Tag chamferTag = CreateChamfer(previewBodyTag, data.Direction, data.Chamfer);
                    previewFeatureTags.Add(chamferTag);
                }

                return true;
            }
            catch (Exception)
            {
                DiscardPreview();
                throw;
            }
        }

        /// <summary>
        /// Validates again, so a call that bypasses the dialog's check still cannot unite bad
        /// geometry. Throws with the validation message when the data is invalid.
        /// </summary>
        public void Commit(HangingDeskData data)
        {
            string message;
            if (!TryValidate(data, out message))
            {
                throw new InvalidOperationException(message);
            }

            // A missing preview, for example after a failed rebuild, is built now. Validation has
            // just passed, so message is null here and a false result raises Create_Failed.
            if (previewBodyTag == Tag.Null && !Preview(data))
            {
                throw new InvalidOperationException(message ?? HangingDeskRes.Create_Failed);
            }

            // This inner mark lets a failure part-way, such as a trim body built but a failed
            // unite, be undone on its own before the rethrow. On success it is deleted, leaving
            // only the caller's mark.
            Session.UndoMarkId undoMark = session.SetUndoMark(
                Session.MarkVisibility.Visible, HangingDeskRes.Title);
            try
            {
                // The trim body is built before the unite and is never united, so it remains a
                // separate body.
                if (data.CreateTrimBody)
                {
                    CreateTrimBody(data);
                }

                // The preview block and its chamfer become part of the selected body.
                ufSession.Modl.UniteBodies(data.BodyTag, previewBodyTag);
                // From here on the preview features belong to the body, so the flag and the
                // cleared list stop DiscardPreview from deleting them.
                committed = true;
                previewBodyTag = Tag.Null;
                previewFeatureTags.Clear();
                try
                {
                    session.DeleteUndoMark(undoMark, null);
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
                try
                {
                    session.UndoToMark(undoMark, HangingDeskRes.Rollback_Create);
                }
                catch (Exception)
                {
                }

                try
                {
                    session.DeleteUndoMark(undoMark, null);
                }
                catch (Exception)
                {
                }
                throw;
            }
        }

        /// <summary>
        /// Deleting in reverse removes the chamfer before the block it was built on. Each delete
        /// has its own try, so one stale tag, such as a feature already removed by an undo, does
        /// not stop the rest.
        /// </summary>
        public void DiscardPreview()
        {
            if (committed)
            {
                return;
            }

            for (int i = previewFeatureTags.Count - 1; i >= 0; i--)
            {
                try
                {
                    if (previewFeatureTags[i] != Tag.Null)
                    {
                        ufSession.Obj.DeleteObject(previewFeatureTags[i]);
                    }
                }
                catch (Exception)
                {
                }
            }

            previewFeatureTags.Clear();
            previewBodyTag = Tag.Null;
        }

        /// <summary>
        /// Builds the gap-enlarged block and blends its outer vertical edges with a radius equal to
        /// Chamfer instead of chamfering them. It also sets the block's translucency and color. Its
        /// feature tags stay in a local list and are not part of the preview set.
        /// </summary>
        private void CreateTrimBody(HangingDeskData data)
        {
            List<Tag> trimFeatureTags = new List<Tag>();
            Tag trimBodyTag = CreateBlock(data.GetOrigin(true), data.GetSize(true), trimFeatureTags);
            if (data.Chamfer > 0.0)
            {
                Tag blendTag = CreateBlend(trimBodyTag, data.Direction, data.Chamfer);
                trimFeatureTags.Add(blendTag);
            }

            ufSession.Obj.SetTranslucency(trimBodyTag, 80);
            ufSession.Obj.SetColor(trimBodyTag, 106);
        }

        /// <summary>
        /// The origin arrives in WCS and is mapped into absolute coordinates before CreateBlock1.
        /// Nullsign makes a new body instead of combining the block with an existing one. The
        /// feature tag is appended to featureTags, and the body of that feature is returned.
        /// </summary>
        private Tag CreateBlock(double[] wcsOrigin, double[] dimensions, IList<Tag> featureTags)
        {
            double[] acsOrigin = new double[3];
            ufSession.Csys.MapPoint(
                UFConstants.UF_CSYS_ROOT_WCS_COORDS,
                wcsOrigin,
                UFConstants.UF_CSYS_ROOT_COORDS,
                acsOrigin);

            string[] lengths = dimensions.Select(ToNxExpression).ToArray();
            Tag featureTag;
            ufSession.Modl.CreateBlock1(
                FeatureSigns.Nullsign, acsOrigin, lengths, out featureTag);
            featureTags.Add(featureTag);

            Tag bodyTag;
            ufSession.Modl.AskFeatBody(featureTag, out bodyTag);
            return bodyTag;
        }

        /// <summary>
        /// The same distance is used for both offsets; for example, a chamfer of 2 passes "2"
        /// twice.
        /// </summary>
        private Tag CreateChamfer(Tag bodyTag, HangingDeskDirection direction, double chamfer)
        {
            Tag[] edges = GetOuterVerticalEdges(bodyTag, direction);
            string expression = ToNxExpression(chamfer);

            Tag chamferTag;
            ufSession.Modl.CreateChamfer(
                1, expression, expression, "45", edges, out chamferTag);
            return chamferTag;
        }

        private Tag CreateBlend(Tag bodyTag, HangingDeskDirection direction, double radius)
        {
            Tag[] edges = GetOuterVerticalEdges(bodyTag, direction);
            Tag blendTag;
            ufSession.Modl.CreateBlend(
                ToNxExpression(radius), edges, 0, 0, 0, 0.01, out blendTag);
            return blendTag;
        }

        /// <summary>
        /// Measures each edge in the WCS and keeps those whose endpoints differ in Z at 3 decimals.
        /// It then picks the two edges on the side facing the extension. For example, in PositiveX
        /// with a block from x 100 to 105 and y 1 to 59, the largest MinX is 105. The smallest MinY
        /// then selects the edge at (105, 1), and the largest selects the edge at (105, 59).
        /// </summary>
        private Tag[] GetOuterVerticalEdges(Tag bodyTag, HangingDeskDirection direction)
        {
            Tag[] edgeTags;
            ufSession.Modl.AskBodyEdges(bodyTag, out edgeTags);
            Tag wcsTag = session.Parts.Work.WCS.CoordinateSystem.Tag;
            List<DetailedBox> verticalEdges = edgeTags
                .Select(tag => new DetailedBox(tag, wcsTag))
                .Where(box => Math.Round(box.WcsPoint1[2], 3) != Math.Round(box.WcsPoint2[2], 3))
                .ToList();

            // A block has four vertical edges, so fewer than four means the body is not the
            // expected shape and the edges are refused.
            if (verticalEdges.Count < 4)
            {
                throw new InvalidOperationException(HangingDeskRes.No_Vertical_Edges);
            }

            DetailedBox first;
            DetailedBox second;
            switch (direction)
            {
                case HangingDeskDirection.PositiveX:
                    first = verticalEdges.OrderByDescending(box => box.WcsMinX).ThenBy(box => box.WcsMinY).First();
                    second = verticalEdges.OrderByDescending(box => box.WcsMinX).ThenByDescending(box => box.WcsMinY).First();
                    break;
                case HangingDeskDirection.NegativeX:
                    first = verticalEdges.OrderBy(box => box.WcsMinX).ThenBy(box => box.WcsMinY).First();
                    second = verticalEdges.OrderBy(box => box.WcsMinX).ThenByDescending(box => box.WcsMinY).First();
                    break;
                // Both picks lie at the largest Y, one at the smallest X and one at the largest;
                // the default case does the same at the smallest Y.
                case HangingDeskDirection.PositiveY:
                    first = verticalEdges.OrderBy(box => box.WcsMinX).ThenByDescending(box => box.WcsMinY).First();
                    second = verticalEdges.OrderByDescending(box => box.WcsMinX).ThenByDescending(box => box.WcsMinY).First();
                    break;
                default:
                    first = verticalEdges.OrderBy(box => box.WcsMinX).ThenBy(box => box.WcsMinY).First();
                    second = verticalEdges.OrderByDescending(box => box.WcsMinX).ThenBy(box => box.WcsMinY).First();
                    break;
            }

            // Picking one edge twice would chamfer a single corner, so that case is refused.
            if (first.Tag == second.Tag)
            {
                throw new InvalidOperationException(HangingDeskRes.No_Vertical_Edges);
            }

            return new[] { first.Tag, second.Tag };
        }

        /// <summary>
        /// The round-trip format in the invariant culture keeps full precision and a '.' decimal
        /// separator whatever the user's locale, because the text becomes an NX expression. For
        /// example, 0.5 becomes "0.5".
        /// </summary>
        private static string ToNxExpression(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }
    }
}
