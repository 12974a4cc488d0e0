/*
 * Collects the options for making a drawing of one mould part through an NX BlockStyler dialog and
 * stores them in a shared PartDrawingData object. The caller must set Data, including Config and
 * SourcePart, before the dialog is shown. initialize_cb binds the blocks first, then
 * dialogShown_cb copies Data into them. apply_cb checks the input and writes it back only when
 * every check passes. Changing the part type in update_cb resets the view toggles to that type's
 * defaults, so a later apply stores the reset values unless the user edits them again.
 */
using PelvaLio.Properties;
using GalnoZo.Config;
using ValvaNia.Base;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Drawings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using Assemblies = NXOpen.Assemblies;

namespace ValvaNia.MouldDesign
{
    /// <summary>
    /// Holds the options chosen in PartDrawingDialog together with the working state of one drawing
    /// run. The view flags start as top, front, right and isometric, which are the same defaults
    /// that ApplyGeometryDefaults gives any part type other than EjectorPin.
    /// </summary>
    internal sealed class PartDrawingData
    {
        public Part SourcePart { get; set; }
        public Part DrawingPart { get; set; }
        public Assemblies.Component SourceComponent { get; set; }
        public MouldDesignConfig Config { get; set; }
        public PartDrawingTemplateConfig Template { get; set; }
        /// <summary>
        /// Starts as a non-null instance so dialogShown_cb can read its fields without a null
        /// check.
        /// </summary>
        public PartPropertyInfo Property { get; set; } = new PartPropertyInfo();
        public PartDrawingGeometryType GeometryType { get; set; } = PartDrawingGeometryType.Core;
        public SheetProjectionAngle ProjectionAngle { get; set; } = SheetProjectionAngle.First;
        /// <summary>
        /// Shown in the ParentName block, but apply_cb never reads it back, so edits there do not
        /// reach Data.
        /// </summary>
        public string ParentDrawingName { get; set; } = string.Empty;
        public bool CreateParentDrawing { get; set; }
        /// <summary>
        /// When true, dialogShown_cb disables the create-parent toggle, and apply_cb then stores
        /// CreateParentDrawing as false.
        /// </summary>
        public bool ExistingParentDrawing { get; set; }
        public bool ViewTop { get; set; } = true;
        public bool ViewFront { get; set; } = true;
        public bool ViewLeft { get; set; }
        public bool ViewBack { get; set; }
        public bool ViewRight { get; set; } = true;
        public bool ViewIsometric { get; set; } = true;
        public bool Dimensioning { get; set; } = true;
        public DetailedBox PartBox { get; set; }
        public List<Tag> BodyTags { get; } = new List<Tag>();
        public List<int> OpenLayers { get; } = new List<int>();
        public List<DimensionPoint> TemporaryPoints { get; } = new List<DimensionPoint>();
    }

    /// <summary>
    /// Describes one view to place on a sheet by location, normal, X direction and scale
    /// denominator. A view with a Parent counts as projected from that parent.
    /// </summary>
    internal sealed class PartDrawingView
    {
        public string Name { get; set; }
        public Point3d Location { get; set; }
        public Vector3d NormalDirection { get; set; }
        public Vector3d XDirection { get; set; }
        public double ScaleDenominator { get; set; }
        public PartDrawingView Parent { get; set; }
        public DraftingView CreatedView { get; set; }
        public bool IsProjected => Parent != null;
    }

    /// <summary>
    /// 零件建图选项对话框。
    /// </summary>
    internal sealed class PartDrawingDialog : DialogBase
    {
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.PartDrawingDialog;
        protected override ResourceManager DlxLableResource => PartDrawingRes.ResourceManager;
        public PartDrawingData Data { get; set; }

        private NXOpen.BlockStyler.StringBlock partId;
        private NXOpen.BlockStyler.StringBlock partName;
        private NXOpen.BlockStyler.StringBlock material;
        private NXOpen.BlockStyler.StringBlock quantity;
        private NXOpen.BlockStyler.Enumeration partType;
        private NXOpen.BlockStyler.Enumeration projection;
        private NXOpen.BlockStyler.Toggle viewTop;
        private NXOpen.BlockStyler.Toggle viewFront;
        private NXOpen.BlockStyler.Toggle viewRight;
        private NXOpen.BlockStyler.Toggle viewLeft;
        private NXOpen.BlockStyler.Toggle viewBack;
        private NXOpen.BlockStyler.Toggle viewIsometric;
        private NXOpen.BlockStyler.Enumeration frame;
        private NXOpen.BlockStyler.StringBlock parentName;
        private NXOpen.BlockStyler.Toggle createParent;

        /// <summary>
        /// Must run before dialogShown_cb, because every other callback uses these fields. The
        /// quoted ids must match the block ids in the dialog layout, or the cast gets a null block.
        /// </summary>
        public override void initialize_cb()
        {
            partId = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("PartId");
            partName = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("PartName");
            material = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("Material");
            quantity = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("Quantity");
            partType = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumPartsType");
            projection = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumProjection");
            viewBack = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleBack");
            viewLeft = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleLeft");
            viewTop = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleTop");
            viewRight = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleRight");
            viewFront = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleFront");
            viewIsometric = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleIsometric");
            frame = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumFrame");
            parentName = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("ParentName");
            createParent = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleAss");
        }

        /// <summary>
        /// With no Data or Config the blocks keep their layout defaults, and apply_cb will then
        /// refuse with result 1.
        /// </summary>
        public override void dialogShown_cb()
        {
            if (Data == null || Data.Config == null)
                return;
            partId.GetProperties().SetString("WideValue", Data.Property.Id ?? string.Empty);
            partName.GetProperties().SetString("WideValue", Data.Property.Description ?? string.Empty);
            material.GetProperties().SetString("WideValue", Data.Property.Materials ?? string.Empty);
            quantity.GetProperties().SetString("WideValue", Data.Property.Quantity ?? string.Empty);
            SetReadOnly(partId);
            SetReadOnly(partName);
            SetReadOnly(material);
            SetReadOnly(quantity);
            // The enum index is cast straight from the C# value, so the member order in the layout
            // must match PartDrawingGeometryType and SheetProjectionAngle.
            partType.GetProperties().SetEnum("Value", (int)Data.GeometryType);
            projection.GetProperties().SetEnum("Value", (int)Data.ProjectionAngle);
            viewTop.GetProperties().SetLogical("Value", Data.ViewTop);
            viewFront.GetProperties().SetLogical("Value", Data.ViewFront);
            viewRight.GetProperties().SetLogical("Value", Data.ViewRight);
            viewLeft.GetProperties().SetLogical("Value", Data.ViewLeft);
            viewBack.GetProperties().SetLogical("Value", Data.ViewBack);
            viewIsometric.GetProperties().SetLogical("Value", Data.ViewIsometric);
            // Template names are filtered here exactly as apply_cb filters the template objects,
            // so enum index i names templates[i] there. For example, entries [A, null,
            // blank-named, B] give names [A, B], and index 1 maps back to B.
            List<string> names = Data.Config.PartDrawingTemplates
                .Where(item => item != null && !string.IsNullOrWhiteSpace(item.Name))
                .Select(item => item.Name)
                .ToList();
            frame.GetProperties().SetEnumMembers("Value", names.ToArray());
            // Uses Data.Template's name if one is already chosen, otherwise the configured default
            // name, matched without regard to case. A name that is not found gives -1, which
            // Math.Max turns into the first entry.
            int currentIndex = names.FindIndex(item => string.Equals(item, Data.Template == null ? Data.Config.DefaultPartDrawingTemplateName : Data.Template.Name, StringComparison.OrdinalIgnoreCase));
            frame.GetProperties().SetEnum("Value", Math.Max(0, currentIndex));
            parentName.GetProperties().SetString("Value", Data.ParentDrawingName ?? string.Empty);
            createParent.GetProperties().SetLogical("Value", Data.CreateParentDrawing);
            // SourcePart is dereferenced here without a check. The toggle is disabled when a
            // parent drawing already exists or when the source part is itself an assembly with a
            // root component.
            if (Data.ExistingParentDrawing || (Data.SourcePart.ComponentAssembly != null && Data.SourcePart.ComponentAssembly.RootComponent != null))
                createParent.Enable = false;
        }

        /// <summary>
        /// Returns 0 on success and 1 on refusal. Every write to Data comes after all checks, so a
        /// refusal leaves Data unchanged.
        /// </summary>
        public override int apply_cb()
        {
            if (Data == null || Data.Config == null)
                return 1;
            int frameIndex = frame.GetProperties().GetEnum("Value");
            List<PartDrawingTemplateConfig> templates = Data.Config.PartDrawingTemplates.Where(item => item != null && !string.IsNullOrWhiteSpace(item.Name)).ToList();
            // Also catches the case where Config has no named templates, since then any index is
            // out of range.
            if (frameIndex < 0 || frameIndex >= templates.Count)
            {
                theUI.NXMessageBox.Show(PartDrawingRes.Part_Drawing, NXOpen.NXMessageBox.DialogType.Error, PartDrawingRes.Please_Select_A_Template);
                return 1;
            }
            bool topView = viewTop.GetProperties().GetLogical("Value");
            bool frontView = viewFront.GetProperties().GetLogical("Value");
            bool rightView = viewRight.GetProperties().GetLogical("Value");
            bool leftView = viewLeft.GetProperties().GetLogical("Value");
            bool backView = viewBack.GetProperties().GetLogical("Value");
            bool iso = viewIsometric.GetProperties().GetLogical("Value");
            // At least one of the six views must be selected before anything is saved.
            if (!topView && !frontView && !rightView && !leftView && !backView && !iso)
            {
                theUI.NXMessageBox.Show(PartDrawingRes.Part_Drawing, NXOpen.NXMessageBox.DialogType.Warning, PartDrawingRes.Please_Select_A_View);
                return 1;
            }
            Data.Template = templates[frameIndex];
            Data.GeometryType = (PartDrawingGeometryType)partType.GetProperties().GetEnum("Value");
            Data.ProjectionAngle = (SheetProjectionAngle)projection.GetProperties().GetEnum("Value");
            Data.ViewTop = topView;
            Data.ViewFront = frontView;
            Data.ViewRight = rightView;
            Data.ViewLeft = leftView;
            Data.ViewBack = backView;
            Data.ViewIsometric = iso;
            // A disabled toggle counts as false, whatever its stored value.
            Data.CreateParentDrawing = createParent.Enable && createParent.GetProperties().GetLogical("Value");
            return 0;
        }

        /// <summary>
        /// Only a change of part type has a side effect; every other block keeps what the user set.
        /// </summary>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            if (block == partType)
            {
                ApplyGeometryDefaults((PartDrawingGeometryType)partType.GetProperties().GetEnum("Value"));
            }
            return 0;
        }

        /// <summary>
        /// Overwrites any earlier manual toggle choices. EjectorPin keeps only top and right, while
        /// every other type gets top, front, right and isometric, and left and back are always
        /// cleared.
        /// </summary>
        private void ApplyGeometryDefaults(PartDrawingGeometryType geometryType)
        {
            viewTop.GetProperties().SetLogical("Value", true);
            viewRight.GetProperties().SetLogical("Value", true);
            if (geometryType == PartDrawingGeometryType.EjectorPin)
            {
                viewFront.GetProperties().SetLogical("Value", false);
                viewLeft.GetProperties().SetLogical("Value", false);
                viewBack.GetProperties().SetLogical("Value", false);
                viewIsometric.GetProperties().SetLogical("Value", false);
            }
            else
            {
                viewFront.GetProperties().SetLogical("Value", true);
                viewLeft.GetProperties().SetLogical("Value", false);
                viewBack.GetProperties().SetLogical("Value", false);
                viewIsometric.GetProperties().SetLogical("Value", true);
            }
        }

        /// <summary>
        /// The exception is swallowed so that a block without this property cannot stop the dialog
        /// from being filled.
        /// </summary>
        private static void SetReadOnly(NXOpen.BlockStyler.StringBlock block)
        {
            try
            {
                block.GetProperties().SetLogical("ReadOnlyString", true);
            }
            catch (Exception)
            {
            }
        }
    }
}
