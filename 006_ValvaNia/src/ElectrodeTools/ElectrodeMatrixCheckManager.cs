/*
 * Lets the user pick one solid, then either rotates it about a vertical axis through its box
 * centre or shifts it along plus or minus X or Y, keeping or replacing the original.
 * ElectrodeMatrixCheckData holds several things: the picked solid, its box, the dialog's
 * parameters and the tag of the transformed copy. ElectrodeMatrixCheckDialog copies block values
 * into it and calls Preview after the changes that affect the result. Each Preview first deletes
 * the previous copy before it makes a new one. SelectSolid must run before the dialog is shown,
 * because Preview does nothing without EleSolid and EleBox. After OK, a copy is built if preview
 * was off, and the original is deleted unless copy mode is on; after any other response the copy
 * is deleted.
 */
using GalnoZo;
using ValvaNia.Base;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Features;
using NXOpen.UF;
using System;

namespace ValvaNia.ElectrodeTools
{
    public class ElectrodeMatrixCheckData
    {
        public ChangeCategoryEnum ChangeCategory { get; set; }

        public bool IsPreview { get; set; }

        public bool IsCopy { get; set; }

        /// <summary>
        /// Rotation angle passed to TransformObject.Rotation; the dialog fills it from an integer
        /// block, so it holds whole values.
        /// </summary>
        public double Angle { get; set; }

        /// <summary>
        /// Signed amount for translation; its sign combines with the direction, so nX with a
        /// Distance of -5 gives the vector (5, 0, 0).
        /// </summary>
        public double Distance { get; set; }

        /// <summary>
        /// Bounding box of EleSolid, built by SelectSolid; Preview takes the rotation centre from
        /// its WCS minimum, length and width.
        /// </summary>
        public DetailedBox EleBox { get; set; }

        public TranslationParameterEnum TranslationParameter { get; set; }

        /// <summary>
        /// Solid picked in SelectSolid; it stays Tag.Null when nothing is picked, which makes
        /// Preview and the dialog entry point return early.
        /// </summary>
        public Tag EleSolid { get; set; }

        /// <summary>
        /// Tag of the copy made by the latest Preview, or Tag.Null. DelResult deletes it, and the
        /// dialog deletes EleSolid after OK only when copy mode is off and this is set.
        /// </summary>
        public Tag ResultTag { get; set; }

        private const int UiFromCustom = 1;

        private const int SelectionScope = 1;

        private UFSession theUFSession;

        /// <summary>
        /// Both tags start as Tag.Null, so DelResult and the checks in Preview see no selection and
        /// no copy yet.
        /// </summary>
        public ElectrodeMatrixCheckData()
        {
            this.EleSolid = Tag.Null;
            this.ResultTag = Tag.Null;
            theUFSession = UFSession.GetUFSession();
        }

        /// <summary>
        /// Opens a single-selection dialog limited to solids, stores the pick in EleSolid, removes
        /// its highlight and measures its box. UI access is locked before the selection call and
        /// unlocked in finally, so a throwing call still releases it. EleSolid is written in
        /// finally as well. When the user picks nothing it stays Tag.Null and EleBox is left as it
        /// was.
        /// </summary>
        public void SelectSolid(string message, string title)
        {
            int response;
            Tag solidTag = Tag.Null;
            UFUi.SelInitFnT init = new UFUi.SelInitFnT(SelectSolidSetup);
            double[] cursor = { 100, 20, 30 };
            theUFSession.Ui.LockUgAccess(UiFromCustom);
            try
            {
                Tag view;
                theUFSession.Ui.SelectWithSingleDialog(
                    message,
                    title,
                    SelectionScope,
                    init,
                    IntPtr.Zero,
                    out response,
                    out solidTag,
                    cursor,
                    out view);
            }
            finally
            {
                this.EleSolid = solidTag;
                theUFSession.Ui.UnlockUgAccess(UiFromCustom);
            }
            if (this.EleSolid == Tag.Null)
            {
                return;//未选择，直接返回
            }

            // Turns the selection highlight off on the picked solid.
            theUFSession.Disp.SetHighlight(this.EleSolid, 0);
            // Preview later reads WcsMinX, WcsLength, WcsMinY and WcsWidth from this box.
            this.EleBox = new DetailedBox(this.EleSolid, Tag.Null);
        }

        /// <summary>
        /// Init callback for the selection dialog. It clears the mask and enables only solid-type
        /// objects with subtype 0, then registers SolidFilterCB with the caller's client data.
        /// Returning UF_UI_SEL_SUCCESS lets the selection go on.
        /// </summary>
        private int SelectSolidSetup(IntPtr selectAction, IntPtr clientData)
        {
            UFUi.Mask[] mask = { new UFUi.Mask { object_type = UFConstants.UF_solid_type, object_subtype = 0, solid_type = 0 } };
            UFUi.SelFilterFnT selectionFilter = new UFUi.SelFilterFnT(SolidFilterCB);

            theUFSession.Ui.SetSelMask(selectAction, UFUi.SelMaskAction.SelMaskClearAndEnableSpecific, (int)mask.Length, mask);
            theUFSession.Ui.SetSelProcs(selectAction, selectionFilter, null, clientData);
            return UFConstants.UF_UI_SEL_SUCCESS;
        }

        /// <summary>
        /// Accepts every object that reaches it, so the mask set in SelectSolidSetup alone decides
        /// what can be picked.
        /// </summary>
        private int SolidFilterCB(Tag theObject, int[] type, IntPtr userdata, IntPtr cursordata)
        {
            return (int)UFConstants.UF_UI_SEL_ACCEPT;
        }

        /// <summary>
        /// Rebuilds the preview copy from the current parameters. DelResult runs before the early
        /// returns, so turning preview off or a missing selection still removes the old copy.
        /// Rotation turns a copy of EleSolid by Angle about the Z direction through the box centre;
        /// otherwise a copy is moved along the chosen direction. ResultTag is set to the first copy
        /// tag only when the transform reports success.
        /// </summary>
        public void Preview()
        {
            DelResult();
            if (!this.IsPreview)
            {
                return;
            }
            if (this.EleSolid == Tag.Null || this.EleBox == null)
            {
                return;//未选择，直接返回
            }

            // The centre is the box midpoint in X and Y with Z fixed at 0; for example WcsMinX 10
            // and WcsLength 20 give refX 20.
            double refX = this.EleBox.WcsMinX + this.EleBox.WcsLength / 2;
            double refY = this.EleBox.WcsMinY + this.EleBox.WcsWidth / 2;

            // The copy type makes the transform act on a new object and leave EleSolid in place;
            // the original is removed only through DelOriginalTags.
            var transObject = new TransformObject
                    (
                        new Tag[] { this.EleSolid },
                        TransformObject.TransTypeEnum.copy,
                        -1
                    );
            if (this.ChangeCategory == ChangeCategoryEnum.Rotation)
            {
                if (transObject.Rotation(new double[] { refX, refY, 0 }, new double[] { 0, 0, 1 }, this.Angle))
                {
                    this.ResultTag = transObject.CopiesTags[0];
                }
            }
            else
            {
                // A zero distance makes no copy, so ResultTag stays Tag.Null after the DelResult
                // call above.
                if (this.Distance == 0)
                {
                    return;
                }
                double[] vector = new double[0];
                // nX and nY negate Distance; for example Distance 5 with nY gives the vector (0,
                // -5, 0).
                switch (this.TranslationParameter)
                {
                    case TranslationParameterEnum.X:
                        vector = new double[] { this.Distance, 0, 0 };
                        break;

                    case TranslationParameterEnum.Y:
                        vector = new double[] { 0, this.Distance, 0 };
                        break;

                    case TranslationParameterEnum.nX:
                        vector = new double[] { -this.Distance, 0, 0 };
                        break;

                    case TranslationParameterEnum.nY:
                        vector = new double[] { 0, -this.Distance, 0 };
                        break;
                }
                if (transObject.MoveCopy(vector))
                {
                    this.ResultTag = transObject.CopiesTags[0];
                }
            }
        }

        /// <summary>
        /// Any failure from the delete is ignored. ResultTag is cleared after the deletion.
        /// </summary>
        public void DelResult()
        {
            try
            {
                if (this.ResultTag != Tag.Null)
                {
                    theUFSession.Obj.DeleteObject(ResultTag);
                    this.ResultTag = Tag.Null;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Deletes the selected solid itself, with any exception from the delete caught and
        /// ignored. In this file it is called only after OK, when copy mode is off and a copy
        /// exists.
        /// </summary>
        public void DelOriginalTags()
        {
            try
            {
                theUFSession.Obj.DeleteObject(this.EleSolid);
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Block Styler dialog that edits ElectrodeMatrixCheckData and rebuilds its preview as blocks
    /// change.
    /// </summary>
    public class ElectrodeMatrixCheckDialog : DialogBase
    {
        /// <summary>
        /// Entry point. It needs an open work part and asks for a solid before the dialog appears,
        /// returning without showing it if none is picked. On OK with preview off, it switches
        /// preview on and runs Preview so the result is built from the last values. Then, unless
        /// copy mode is on, a successful copy replaces the original by deleting EleSolid. Any other
        /// response deletes the copy. The using block disposes the dialog even when an error is
        /// shown.
        /// </summary>
        public static void ElectrodeMatrixCheckDialogInstance()
        {
            if ((object)Session.GetSession().Parts.Work == null)
            {
                theUI.NXMessageBox.Show(ElectrodeMatrixCheckRes.Error, NXMessageBox.DialogType.Error, ElectrodeMatrixCheckRes.Please_open_a_PartFile);
                return;
            }
            try
            {
                using (var dia = new ElectrodeMatrixCheckDialog())
                {
                    dia.Data.SelectSolid(
                        ElectrodeMatrixCheckRes.Please_select_a_solid,
                        ElectrodeMatrixCheckRes.Select_solid);
                    if (dia.Data.EleSolid == Tag.Null)
                    {
                        return;
                    }
                    try
                    {
                        if (dia.Show() == Selection.Response.Ok)
                        {
                            if (!dia.Data.IsPreview)
                            {
                                dia.Data.IsPreview = true;
                                dia.Data.Preview();
                            }
                            if (!dia.Data.IsCopy && dia.Data.ResultTag != Tag.Null)
                            {
                                dia.Data.DelOriginalTags();
                            }
                        }
                        else
                        {
                            dia.Data.DelResult();
                        }
                    }
                    catch (Exception ex)
                    {
                        theUI.NXMessageBox.Show(ElectrodeMatrixCheckRes.Error, NXMessageBox.DialogType.Error, ex.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ElectrodeMatrixCheckRes.Error, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        protected override System.Resources.ResourceManager DlxLableResource => ElectrodeMatrixCheckRes.ResourceManager;

        protected override byte[] DlxResource => PelvaLio.Properties.Resources.ElectrodeMatrixCheckDialog;

        public ElectrodeMatrixCheckData Data { get; set; }

        private Enumeration enumChangeCategory;

        private Toggle togglePreview;

        private Toggle toggleIsCopy;

        private NXOpen.BlockStyler.Group groupRotation;

        private IntegerBlock integerAngle;

        private NXOpen.BlockStyler.Group groupTranslation;

        private DoubleBlock doubleDistance;

        private Enumeration enumDirection;

        /// <summary>
        /// Data is created here so SelectSolid can run before Show.
        /// </summary>
        public ElectrodeMatrixCheckDialog()
        {
            this.Data = new ElectrodeMatrixCheckData();
        }

        /// <summary>
        /// Changes nothing in Data; the objects come from Preview during editing and from the code
        /// that runs after Show returns.
        /// </summary>
        public override int apply_cb()
        {

            return 0;
        }

        /// <summary>
        /// Runs after initialize_cb has found the blocks. It fills the category list from
        /// ChangeCategoryEnum, shows the matching group, copies each block's current value into
        /// Data and builds the first preview. SetMatrixCategoryDisplay has to come before Preview
        /// because it sets Data.ChangeCategory.
        /// </summary>
        public override void dialogShown_cb()
        {
            try
            {
                string[] options = PubClass.GetEnumDisplayOptions(typeof(ChangeCategoryEnum));
                enumChangeCategory.GetProperties().SetEnumMembers("Value", options);
                SetMatrixCategoryDisplay();
                Data.IsPreview = togglePreview.GetProperties().GetLogical("Value");
                Data.Angle = integerAngle.GetProperties().GetInteger("Value");
                Data.Distance = doubleDistance.GetProperties().GetDouble("Value");
                Data.TranslationParameter = (TranslationParameterEnum)enumDirection.GetProperties().GetEnum("Value");
                Data.IsCopy = toggleIsCopy.GetProperties().GetLogical("Value");
                Data.Preview();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Looks up each block by its name in the dialog layout; an exception from a lookup or cast
        /// is shown in a message box and leaves the remaining fields unset.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                enumChangeCategory = (Enumeration)theDialog.TopBlock.FindBlock("enumChangeCategory");
                togglePreview = (Toggle)theDialog.TopBlock.FindBlock("togglePreview");
                toggleIsCopy = (Toggle)theDialog.TopBlock.FindBlock("toggleIsCopy");
                groupRotation = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("groupRotation");
                integerAngle = (IntegerBlock)theDialog.TopBlock.FindBlock("integerAngle");
                groupTranslation = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("groupTranslation");
                doubleDistance = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleDistance");
                enumDirection = (Enumeration)theDialog.TopBlock.FindBlock("enumDirection");
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }


        /// <summary>
        /// Copies the changed block's value into Data and rebuilds the preview when preview is on.
        /// The preview toggle always calls Preview, so switching it off deletes the current copy
        /// through DelResult. The copy toggle only updates IsCopy, which matters after OK and not
        /// for the preview shape. Errors are shown and the callback still returns 0.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == enumChangeCategory)
                {
                    SetMatrixCategoryDisplay();
                    if (this.Data.IsPreview)
                    {
                        this.Data.Preview();
                    }
                }
                else if (block == togglePreview)
                {
                    Data.IsPreview = togglePreview.GetProperties().GetLogical("Value");
                    this.Data.Preview();
                }
                else if (block == toggleIsCopy)
                {
                    Data.IsCopy = toggleIsCopy.GetProperties().GetLogical("Value");
                }
                else if (block == integerAngle)
                {
                    Data.Angle = integerAngle.GetProperties().GetInteger("Value");
                    if (this.Data.IsPreview)
                    {
                        this.Data.Preview();
                    }
                }
                else if (block == doubleDistance)
                {
                    Data.Distance = doubleDistance.GetProperties().GetDouble("Value");
                    if (this.Data.IsPreview)
                    {
                        this.Data.Preview();
                    }
                }
                else if (block == enumDirection)
                {
                    Data.TranslationParameter = (TranslationParameterEnum)enumDirection.GetProperties().GetEnum("Value");
                    if (this.Data.IsPreview)
                    {
                        this.Data.Preview();
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Shows the rotation group only for Rotation and the translation group for any other
        /// value. It then stores the value in Data.ChangeCategory, which Preview uses to choose
        /// between rotation and translation.
        /// </summary>
        private void SetMatrixCategoryDisplay()
        {
            int category = enumChangeCategory.GetProperties().GetEnum("Value");
            if (category == (int)ChangeCategoryEnum.Rotation)
            {
                groupTranslation.Show = false;
                groupRotation.Show = true;
            }
            else
            {
                groupTranslation.Show = true;
                groupRotation.Show = false;
            }
            Data.ChangeCategory = (ChangeCategoryEnum)category;
        }
    }
}
