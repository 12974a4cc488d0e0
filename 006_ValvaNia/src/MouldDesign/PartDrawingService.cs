/*
 * Creates a drafting sheet for a part. It chooses or creates the part that holds the drawing and
 * collects the visible solid bodies with their box in WCS. It then fits a scale to the sheet
 * template and places a top base view, projected views around it, an optional isometric view,
 * dimensions and a QR code image. Execute runs the steps in a fixed order because later steps read
 * state that earlier ones set: PartBox and OpenLayers, then scaleDenominator, then topX/topY and
 * the view fields. PartDrawingData is both input and output, and DrawingPart, SourceComponent,
 * BodyTags, OpenLayers, PartBox and TemporaryPoints are written into it. Required steps throw
 * InvalidOperationException with a resource message, and declining the scale prompt throws
 * OperationCanceledException.
 */
using GalnoZo.Config;
using GalnoZo.Utils;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Drawings;
using NXOpen.Preferences;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ValvaNia.MouldDesign
{
    /// <summary>
    /// Holds layout state for a run in its fields; Execute fills them step by step, and later steps
    /// read what earlier ones wrote.
    /// </summary>
    internal sealed class PartDrawingService
    {
        /// <summary>
        /// Input and output of every step; the constructor rejects null, and ValidateData checks
        /// SourcePart, Config and Template before any part is touched.
        /// </summary>
        private readonly PartDrawingData data;
        private readonly Session session = Session.GetSession();
        private readonly NXOpen.UF.UFSession ufSession = NXOpen.UF.UFSession.GetUFSession();
        /// <summary>
        /// Each view field stays null unless its view flag is set and the view was created;
        /// GetCreatedViews and CreateDimensions test for null before use.
        /// </summary>
        private PartDrawingView topView;
        private PartDrawingView frontView;
        private PartDrawingView rightView;
        private PartDrawingView leftView;
        private PartDrawingView backView;
        private PartDrawingView isometricView;
        /// <summary>
        /// The drawing scale is 1 / scaleDenominator; CalculateScale replaces the default of 1.0
        /// before any view is created.
        /// </summary>
        private double scaleDenominator = 1.0;
        /// <summary>
        /// Sheet coordinates of the top view centre, set by CalculateTopLocation and read when
        /// placing projected views and dimensions.
        /// </summary>
        private double topX;
        private double topY;

        public PartDrawingService(PartDrawingData data)
        {
            this.data = data ?? throw new ArgumentNullException(nameof(data));
        }

        /// <summary>
        /// Returns the new sheet. Nothing here undoes earlier steps, so an exception leaves any
        /// parts, sheets or views that were already made.
        /// </summary>
        public DrawingSheet Execute()
        {
            ValidateData();
            // The source WCS is read before the display and work part change, so the drawing part
            // can be given the same WCS and boxes and views line up with the source.
            Point3d wcsOrigin = data.SourcePart.WCS.Origin;
            Matrix3x3 wcsOrientation = data.SourcePart.WCS.CoordinateSystem.Orientation.Element;
            data.DrawingPart = PrepareDrawingPart(wcsOrigin, wcsOrientation);
            PubTools.SetDisPlay(data.DrawingPart);
            PubTools.SetWorkPart(data.DrawingPart);
            // The WCS is applied again after the drawing part becomes the display part, on top of
            // the copy made inside PrepareDrawingPart.
            data.DrawingPart.WCS.SetOriginAndMatrix(wcsOrigin, wcsOrientation);
            // Layer status calls act on the current work part, so this step has to follow
            // SetWorkPart.
            SetDrawingLayer();
            CopyPartProperties();
            // Must come before CalculateScale and CreateViews, because it fills PartBox and
            // OpenLayers and both of those read them.
            LoadVisibleBodies();
            CalculateScale();
            InitializeDrawingStyle();
            DrawingSheet sheet = CreateDrawingSheet();
            CreateViews(sheet, wcsOrientation);
            var createdViews = GetCreatedViews();
            // The same view list is updated once after creation and again after the dimensions and
            // the QR image are added.
            UpdateCreatedViews(createdViews);
            if (data.Dimensioning)
            {
                CreateDimensions();
            }

            AddQrCode();
            UpdateCreatedViews(createdViews);
            return sheet;
        }

        /// <summary>
        /// Fails fast with a localized message before any part or sheet is changed.
        /// </summary>
        private void ValidateData()
        {
            if (data.SourcePart == null)
            {
                throw new InvalidOperationException(PartDrawingRes.Please_Open_A_Part);
            }

            if (data.Config == null)
            {
                throw new InvalidOperationException(PartDrawingRes.Configuration_Not_Found);
            }

            if (data.Template == null)
            {
                throw new InvalidOperationException(PartDrawingRes.Please_Select_A_Template);
            }
        }

        /// <summary>
        /// Returns the part the sheet goes into. It reuses an open part named ParentDrawingName, or
        /// opens that file next to the source part, or creates it there, and it also sets
        /// data.SourceComponent.
        /// </summary>
        private Part PrepareDrawingPart(Point3d sourceOrigin, Matrix3x3 sourceOrientation)
        {
            // Without a parent drawing option the sheet goes into the source part itself, and
            // SourceComponent is left unchanged.
            if (!data.CreateParentDrawing && !data.ExistingParentDrawing)
            {
                return data.SourcePart;
            }

            Part drawingPart = FindOpenPart(data.ParentDrawingName);
            string drawingPartPath = GetDrawingPartPath();
            if (drawingPart == null && File.Exists(drawingPartPath))
            {
                PartLoadStatus loadStatus = null;
                try
                {
                    drawingPart = session.Parts.OpenBaseDisplay(drawingPartPath, out loadStatus) as Part;
                }
                finally
                {
                    loadStatus?.Dispose();
                }
            }

            // A new part starts empty, so the source part is added as a component at the origin
            // with the absolute matrix, which keeps drawing coordinates equal to source
            // coordinates.
            if (drawingPart == null)
            {
                ufSession.Part.New(drawingPartPath, UFConstants.UF_PART_METRIC, out Tag tag);
                drawingPart = NXObjectManager.Get(tag) as Part;
                if (drawingPart == null)
                {
                    throw new InvalidOperationException(PartDrawingRes.Parent_Drawing_Create_Failed);
                }

                PartLoadStatus loadStatus = null;
                try
                {
                    // The component name comes from the file name; when the path yields no name,
                    // the part's Name is used.
                    string componentName = Path.GetFileNameWithoutExtension(data.SourcePart.FullPath);
                    if (string.IsNullOrWhiteSpace(componentName))
                    {
                        componentName = data.SourcePart.Name;
                    }

                    string referenceSetName = ResolveReferenceSetName();
                    data.SourceComponent = drawingPart.ComponentAssembly.AddMasterPartComponent(
                        data.SourcePart,
                        referenceSetName,
                        componentName,
                        new Point3d(0, 0, 0),
                        CalcTools.GetAbsMatrix(),
                        -1,
                        out loadStatus);
                }
                finally
                {
                    loadStatus?.Dispose();
                }
            }
            else
            {
                // An existing drawing part is searched only among the root's direct children. Null
                // is allowed here, because LoadVisibleBodies can still set SourceComponent from a
                // matching leaf.
                data.SourceComponent = FindSourceComponent(drawingPart);
            }

            // Runs for both new and existing drawing parts, so an existing component is also
            // switched to the resolved reference set.
            CorrectSourceComponentReferenceSet(drawingPart, ResolveReferenceSetName());
            drawingPart.WCS.SetOriginAndMatrix(sourceOrigin, sourceOrientation);
            return drawingPart;
        }

        /// <summary>
        /// Returns the configured reference set name, or "None" when it is blank, "None", "Entire
        /// Part" (any case), missing from the source part, or does not cover every visible body.
        /// </summary>
        private string ResolveReferenceSetName()
        {
            string requested = string.IsNullOrWhiteSpace(data.Config.PartDrawingReferenceSetName)
                ? "None"
                : data.Config.PartDrawingReferenceSetName.Trim();
            if (string.Equals(requested, "None", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(requested, "Entire Part", StringComparison.OrdinalIgnoreCase))
            {
                return "None";
            }

            try
            {
                ReferenceSet referenceSet = data.SourcePart.GetAllReferenceSets()
                    .FirstOrDefault(item => string.Equals(item.Name, requested, StringComparison.OrdinalIgnoreCase));
                if (referenceSet == null)
                {
                    return "None";
                }

                // Membership is compared by Tag, so a body counts only if that same body object is
                // a member of the set.
                HashSet<Tag> memberTags = new HashSet<Tag>(
                    referenceSet.AskMembersInReferenceSet().Select(item => item.Tag));
                Body[] visibleBodies = data.SourcePart.Bodies.ToArray()
                    .Where(body => !body.IsBlanked)
                    .ToArray();
                // A set is used only if there is at least one unblanked body and every one is in
                // the set. For example, a set holding 2 of 3 visible bodies gives "None", so no
                // visible body is left out of the drawing.
                return visibleBodies.Length > 0 && visibleBodies.All(body => memberTags.Contains(body.Tag))
                    ? referenceSet.Name
                    : "None";
            }
            catch (Exception)
            {
                // Any failure while reading sets falls back to "None" instead of stopping the
                // drawing.
                return "None";
            }
        }

        /// <summary>
        /// "None" maps to the component's entire-part set name. Nothing is replaced when that name
        /// is empty or the component already uses the target (compared without regard to case).
        /// </summary>
        private void CorrectSourceComponentReferenceSet(Part drawingPart, string referenceSet)
        {
            if (drawingPart == null || data.SourceComponent == null)
            {
                return;
            }

            string targetReferenceSet = string.Equals(referenceSet, "None", StringComparison.OrdinalIgnoreCase)
                ? data.SourceComponent.EntirePartRefsetName
                : referenceSet;
            if (string.IsNullOrWhiteSpace(targetReferenceSet) ||
                string.Equals(data.SourceComponent.ReferenceSet, targetReferenceSet, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            drawingPart.ComponentAssembly.ReplaceReferenceSet(data.SourceComponent, targetReferenceSet);
        }

        /// <summary>
        /// Finds an open part first through PubTools.GetPart, then by comparing each session part's
        /// file name without extension to name, ignoring case; blank names give null.
        /// </summary>
        private Part FindOpenPart(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return null;
            }

            Part part = PubTools.GetPart(name);
            if (part != null)
            {
                return part;
            }

            foreach (BasePart basePart in session.Parts)
            {
                if (basePart is Part nativePart && string.Equals(Path.GetFileNameWithoutExtension(nativePart.FullPath), name, StringComparison.OrdinalIgnoreCase))
                {
                    return nativePart;
                }
            }

            return null;
        }

        /// <summary>
        /// Gives &lt;source folder&gt;\&lt;ParentDrawingName&gt;.prt. When the source path has no
        /// folder, the folder comes from PubTools.GetPartPath instead.
        /// </summary>
        private string GetDrawingPartPath()
        {
            string directory = Path.GetDirectoryName(data.SourcePart.FullPath);
            if (string.IsNullOrWhiteSpace(directory))
            {
                directory = PubTools.GetPartPath(data.SourcePart, string.Empty, string.Empty);
            }

            return Path.Combine(directory, data.ParentDrawingName + ".prt");
        }

        /// <summary>
        /// Returns the first direct child whose prototype has the same full path as the source part
        /// (ignoring case), or null when there is no root component or no match.
        /// </summary>
        private Component FindSourceComponent(Part drawingPart)
        {
            Component rootComponent = drawingPart.ComponentAssembly == null ? null : drawingPart.ComponentAssembly.RootComponent;
            if (rootComponent == null)
            {
                return null;
            }

            return rootComponent.GetChildren().FirstOrDefault(component =>
            {
                Part prototype = component.Prototype as Part;
                return prototype != null &&
                    string.Equals(prototype.FullPath, data.SourcePart.FullPath, StringComparison.OrdinalIgnoreCase);
            });
        }

        /// <summary>
        /// Layer numbers outside 1 to 256 fall back to layer 230, which then becomes the work
        /// layer.
        /// </summary>
        private void SetDrawingLayer()
        {
            int layer = data.Config.PartDrawingLayer;
            if (layer < 1 || layer > 256)
            {
                layer = 230;
            }

            ufSession.Layer.SetStatus(layer, UFConstants.UF_LAYER_WORK_LAYER);
        }

        /// <summary>
        /// Skipped when there are no properties or when the sheet goes into the source part itself.
        /// </summary>
        private void CopyPartProperties()
        {
            if (data.Property == null || ReferenceEquals(data.DrawingPart, data.SourcePart))
            {
                return;
            }

            PropertyTool.SetProperty(data.Property, data.DrawingPart);
        }

        /// <summary>
        /// Collects visible solid bodies from the drawing part and from every leaf component
        /// occurrence, and records their tags and layers. The merged WCS box is stored in PartBox.
        /// </summary>
        private void LoadVisibleBodies()
        {
            // Clearing first keeps bodies and layers from an earlier run out of the lists.
            data.BodyTags.Clear();
            data.OpenLayers.Clear();
            var boundingBoxes = new List<DetailedBox>();
            // Every box is measured in the drawing part's WCS, which already matches the source
            // WCS.
            Tag coordinateSystem = data.DrawingPart.WCS.CoordinateSystem.Tag;
            foreach (Body body in data.DrawingPart.Bodies.ToArray())
            {
                if (!IsVisible(body, body.Layer))
                {
                    continue;
                }

                AddBody(body.Tag, body.Layer, coordinateSystem, boundingBoxes);
            }

            Component rootComponent = data.DrawingPart.ComponentAssembly == null ? null : data.DrawingPart.ComponentAssembly.RootComponent;
            if (rootComponent != null)
            {
                foreach (Component component in EnumerateLeafComponents(rootComponent))
                {
                    if (component.IsBlanked || component.IsSuppressed || component.Prototype == null)
                    {
                        continue;
                    }

                    if (!(component.Prototype is Part prototype))
                    {
                        continue;
                    }

                    // The value -1 comes either from the component or from a failed query. In both
                    // cases each body keeps its own layer; any other value uses the component's
                    // layer.
                    int layerOption;
                    try
                    {
                        layerOption = component.GetLayerOption();
                    }
                    catch (Exception)
                    {
                        layerOption = -1;
                    }

                    foreach (Body body in prototype.Bodies.ToArray())
                    {
                        if (body.IsBlanked)
                        {
                            continue;
                        }

                        int layer = layerOption == -1
                            ? body.Layer
                            : component.Layer;
                        if (!IsVisible(component, layer))
                        {
                            continue;
                        }

                        Tag occurrence = Tag.Null;
                        try
                        {
                            // Component bodies are taken through their assembly occurrence. A body
                            // with no occurrence, or whose lookup throws, is skipped.
                            occurrence = ufSession.Assem.FindOccurrence(component.Tag, body.Tag);
                        }
                        catch (Exception)
                        {
                        }

                        if (occurrence == Tag.Null)
                        {
                            continue;
                        }

                        AddBody(occurrence, layer, coordinateSystem, boundingBoxes);
                        // Sets SourceComponent from the first leaf whose prototype path matches
                        // the source part, but only if PrepareDrawingPart did not find it.
                        if (data.SourceComponent == null &&
                            string.Equals(prototype.FullPath, data.SourcePart.FullPath, StringComparison.OrdinalIgnoreCase))
                        {
                            data.SourceComponent = component;
                        }
                    }
                }
            }

            // AddBody drops boxes with missing corners, so this error also appears when every box
            // failed.
            if (boundingBoxes.Count == 0)
            {
                throw new InvalidOperationException(PartDrawingRes.No_Visible_Solid_Body);
            }

            data.PartBox = CalcTools.MergerDetailedBox(boundingBoxes.ToArray());
            // A height of zero (a flat body) is accepted, but a zero or negative length or width
            // stops the run.
            if (data.PartBox == null ||
                data.PartBox.WcsLength <= 0 ||
                data.PartBox.WcsWidth <= 0 ||
                data.PartBox.WcsHeight < 0)
            {
                throw new InvalidOperationException(PartDrawingRes.Bounding_Box_Failed);
            }
        }

        /// <summary>
        /// Depth-first walk that yields only components without children; intermediate
        /// subassemblies are descended into but never yielded themselves.
        /// </summary>
        private IEnumerable<Component> EnumerateLeafComponents(Component parent)
        {
            foreach (Component child in parent.GetChildren())
            {
                Component[] grandChildren = child.GetChildren();
                if (grandChildren == null || grandChildren.Length == 0)
                {
                    yield return child;
                }
                else
                {
                    foreach (Component descendant in EnumerateLeafComponents(child))
                    {
                        yield return descendant;
                    }
                }
            }
        }

        /// <summary>
        /// Blanked or null objects are hidden. Otherwise the layer status in the current work part
        /// decides, and any status other than inactive counts as visible.
        /// </summary>
        private bool IsVisible(DisplayableObject obj, int layer)
        {
            if (obj == null || obj.IsBlanked)
            {
                return false;
            }

            ufSession.Layer.AskStatus(layer, out int layerStatus);
            return layerStatus != UFConstants.UF_LAYER_INACTIVE_LAYER;
        }

        /// <summary>
        /// A box with a missing corner point is dropped and its tag is not recorded. Layers are
        /// added to OpenLayers only once.
        /// </summary>
        private void AddBody(Tag tag, int layer, Tag coordinateSystem, ICollection<DetailedBox> boxes)
        {
            DetailedBox box = new DetailedBox(tag, coordinateSystem);
            if (box.WcsPoint1 == null || box.WcsPoint2 == null)
            {
                return;
            }

            data.BodyTags.Add(tag);
            boxes.Add(box);
            if (!data.OpenLayers.Contains(layer))
            {
                data.OpenLayers.Add(layer);
            }
        }

        /// <summary>
        /// Fits all the selected orthographic views into the template's free area. Each added side
        /// view costs the box height plus two spacings in width, and each front or back view costs
        /// the same in height.
        /// </summary>
        private void CalculateScale()
        {
            PartDrawingTemplateConfig template = data.Template;
            double availableWidth = Math.Max(1.0, template.SheetWidth - template.MarginLeft - template.MarginRight);
            double availableHeight = Math.Max(1.0, template.SheetHeight - template.MarginTop - template.MarginBottom);
            double occupiedWidth = data.PartBox.WcsLength + template.ViewSpacing;
            // Example: sheet 420 x 297, all margins 10, spacing 20, box 200 x 100 x 50, with right
            // and front views. The free area is 400 x 277, occupied width 220 + 90 = 310 and
            // occupied height 120 + 90 = 210, so the fit is min(1.290, 1.319) = 1.290.
            double occupiedHeight = data.PartBox.WcsWidth + template.ViewSpacing;
            if (data.ViewRight)
            {
                occupiedWidth += data.PartBox.WcsHeight + template.ViewSpacing * 2.0;
            }

            if (data.ViewLeft)
            {
                occupiedWidth += data.PartBox.WcsHeight + template.ViewSpacing * 2.0;
            }

            if (data.ViewFront)
            {
                occupiedHeight += data.PartBox.WcsHeight + template.ViewSpacing * 2.0;
            }

            if (data.ViewBack)
            {
                occupiedHeight += data.PartBox.WcsHeight + template.ViewSpacing * 2.0;
            }

            double fitScale = Math.Min(availableWidth / Math.Max(1, occupiedWidth), availableHeight / Math.Max(1, occupiedHeight));
            // Rounds down to one decimal so the result never exceeds the fit; 1.290 becomes 1.2,
            // giving a denominator of 1 / 1.2 = 0.833.
            double conservativeScale = Math.Floor(fitScale * 10.0) / 10.0;
            // A fit below 0.1 rounds down to 0, so the unrounded fit is kept; for example, 0.05
            // gives a denominator of 20.
            if (conservativeScale <= 0)
            {
                conservativeScale = fitScale;
            }

            // Math.Max limits the denominator to at most 100.
            scaleDenominator = 1.0 / Math.Max(0.01, conservativeScale);
            // With the 1:1 preference, a part that fits at 1:1 or larger is drawn at 1:1. A part
            // that does not fit keeps the reduced scale only if the user answers Yes; otherwise
            // the run is cancelled.
            if (data.Config.PartDrawingPreferScaleOneToOne)
            {
                if (scaleDenominator <= 1.0)
                {
                    scaleDenominator = 1.0;
                }
                else
                {
                    DialogResult result = MessageBox.Show(
                        string.Format(CultureInfo.CurrentCulture, PartDrawingRes.View_Exceeds_Frame_Continue, template.Name),
                        PartDrawingRes.Part_Drawing,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning);
                    if (result != DialogResult.Yes)
                    {
                        throw new OperationCanceledException(PartDrawingRes.Drawing_Cancelled);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the default electrode drawing style when a config is loaded. Any exception is
        /// swallowed, so style setup never stops the drawing.
        /// </summary>
        private void InitializeDrawingStyle()
        {
            try
            {
                ElectrodeDrawingConfig drawingConfig = ConfigData.Config == null ? null : ConfigData.Config.DefaultElectrodeDrawingConfig;
                if (drawingConfig != null)
                {
                    new DrawingStyleSetting(drawingConfig).InitNxToolDrawingStyle();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Creates the sheet in two commits: the first makes it from the template or a standard
        /// size, and the second edits the committed sheet to set the projection angle.
        /// </summary>
        private DrawingSheet CreateDrawingSheet()
        {
            DraftingDrawingSheetBuilder builder = null;
            try
            {
                builder = data.DrawingPart.DraftingDrawingSheets.CreateDraftingDrawingSheetBuilder(null);
                // The sheet is created at 1:1 with no automatic views; each view gets its own
                // scale later.
                builder.AutoStartViewCreation = false;
                builder.StandardMetricScale = DrawingSheetBuilder.SheetStandardMetricScale.Custom;
                builder.ScaleNumerator = 1;
                builder.ScaleDenominator = 1;
                builder.Units = DrawingSheetBuilder.SheetUnits.Metric;
                // An empty or missing template path results in a standard size sheet, after an
                // information message that shows the path.
                string templatePath = ResolveTemplatePath(data.Template.TemplatePath);
                if (File.Exists(templatePath))
                {
                    builder.MetricSheetTemplateLocation = templatePath;
                }
                else
                {
                    builder.Option = DrawingSheetBuilder.SheetOption.StandardSize;
                    UI.GetUI().NXMessageBox.Show(
                        PartDrawingRes.Part_Drawing,
                        NXMessageBox.DialogType.Information,
                        templatePath + Environment.NewLine + PartDrawingRes.Template_Not_Found_Use_Standard);
                }

                // The name is the property Id when present, otherwise the source part name, made
                // unique within the drawing part.
                string sheetName = GetUniqueSheetName(string.IsNullOrWhiteSpace(data.Property?.Id) ? data.SourcePart.Name : data.Property.Id);
                builder.Name = sheetName;
                DraftingDrawingSheet committedSheet = builder.Commit() as DraftingDrawingSheet;
                if (committedSheet == null)
                {
                    throw new InvalidOperationException(PartDrawingRes.Drawing_Failed);
                }

                // The first builder is destroyed before a second builder is opened on the
                // committed sheet.
                builder.Destroy();
                builder = data.DrawingPart.DraftingDrawingSheets.CreateDraftingDrawingSheetBuilder(committedSheet);
                // The cast requires SheetProjectionAngle to have the same underlying values as the
                // builder's enum.
                builder.ProjectionAngle = (DrawingSheetBuilder.SheetProjectAngle)data.ProjectionAngle;
                builder.Name = sheetName;
                builder.Commit();
                return committedSheet;
            }
            finally
            {
                // If a step throws, this destroys whichever builder is current; on success it
                // destroys the second builder.
                builder?.Destroy();
            }
        }

        /// <summary>
        /// Returns "" for a blank path, so File.Exists fails and the standard size sheet is used.
        /// </summary>
        private string ResolveTemplatePath(string configuredPath)
        {
            string value = (configuredPath ?? string.Empty).Trim();
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            // Only drive-letter paths such as X:\... are returned unchanged. A path like
            // \templates\a.prt, even though rooted, is joined to PubTools.GetBaseParentPath()
            // after its leading slashes are removed.
            if (Path.IsPathRooted(value) && value.Length > 2 && value[1] == ':')
            {
                return value;
            }

            return Path.Combine(PubTools.GetBaseParentPath(), value.TrimStart('\\', '/'));
        }

        /// <summary>
        /// Adds _P2, _P3 and so on until the name is free, ignoring case; for example, with "A" and
        /// "A_P2" already present it returns "A_P3". A blank request becomes "Sheet".
        /// </summary>
        private string GetUniqueSheetName(string requestedName)
        {
            string name = string.IsNullOrWhiteSpace(requestedName) ? "Sheet" : requestedName.Trim();
            HashSet<string> existing = new HashSet<string>(
                data.DrawingPart.DrawingSheets.ToArray().Select(item => item.Name),
                StringComparer.OrdinalIgnoreCase);
            if (!existing.Contains(name))
            {
                return name;
            }

            int index = 2;
            string candidate;
            do
            {
                candidate = name + "_P" + index++.ToString(CultureInfo.InvariantCulture);
            }
            while (existing.Contains(candidate));
            return candidate;
        }

        /// <summary>
        /// Creates the top base view and then projects the front, back, right and left views from
        /// it at positions derived from topX/topY, the scaled box and the spacing.
        /// </summary>
        private void CreateViews(DrawingSheet sheet, Matrix3x3 orientation)
        {
            // The top view is the parent of every projected view, so it is created whenever any
            // orthographic view is wanted, even when ViewTop is false.
            bool baseNeeded = data.ViewTop || data.ViewFront || data.ViewRight || data.ViewLeft || data.ViewBack;
            if (baseNeeded)
            {
                CalculateTopLocation();
                topView = new PartDrawingView
                {
                    Name = "TOP",
                    Location = new Point3d(topX, topY, 0),
                    NormalDirection = new Vector3d(orientation.Zx, orientation.Zy, orientation.Zz),
                    XDirection = new Vector3d(orientation.Xx, orientation.Xy, orientation.Xz),
                    ScaleDenominator = scaleDenominator
                };
                topView.CreatedView = CreateBaseView(sheet, topView);
            }

            // Box sizes are in model units and become sheet units when multiplied by scale.
            // Example in third angle: topY 200, WcsWidth 100, WcsHeight 50, scale 1 and spacing 20
            // put the front view at y = 200 - 50 - 50 - 20 = 80; in first angle it goes to 320.
            double scale = 1.0 / scaleDenominator;
            double spacing = data.Template.ViewSpacing;
            if (data.ViewFront)
            {
                // First angle mirrors third angle: the front view goes above the top view and the
                // back view below it, and the right and left views swap sides.
                double y = data.ProjectionAngle == SheetProjectionAngle.First
                    ? topY + data.PartBox.WcsWidth * scale / 2.0 + data.PartBox.WcsHeight * scale + spacing
                    : topY - data.PartBox.WcsWidth * scale / 2.0 - data.PartBox.WcsHeight * scale - spacing;
                frontView = CreateProjected(topView, new Point3d(topX, y, 0));
            }

            if (data.ViewBack)
            {
                double y = data.ProjectionAngle == SheetProjectionAngle.First
                    ? topY - data.PartBox.WcsWidth * scale / 2.0 - data.PartBox.WcsHeight * scale - spacing
                    : topY + data.PartBox.WcsWidth * scale / 2.0 + data.PartBox.WcsHeight * scale + spacing;
                backView = CreateProjected(topView, new Point3d(topX, y, 0));
            }

            if (data.ViewRight)
            {
                // Side views use twice the spacing; for example, topX 150, WcsLength 200,
                // WcsHeight 50, scale 1 and spacing 20 put a third-angle right view at x = 150 +
                // 100 + 40 + 25 = 315.
                double x = data.ProjectionAngle == SheetProjectionAngle.First
                    ? topX - data.PartBox.WcsLength * scale / 2.0 - spacing * 2.0 - data.PartBox.WcsHeight * scale / 2.0
                    : topX + data.PartBox.WcsLength * scale / 2.0 + spacing * 2.0 + data.PartBox.WcsHeight * scale / 2.0;
                rightView = CreateProjected(topView, new Point3d(x, topY, 0));
            }

            if (data.ViewLeft)
            {
                double x = data.ProjectionAngle == SheetProjectionAngle.First
                    ? topX + data.PartBox.WcsLength * scale / 2.0 + spacing * 2.0 + data.PartBox.WcsHeight * scale / 2.0
                    : topX - data.PartBox.WcsLength * scale / 2.0 - spacing * 2.0 - data.PartBox.WcsHeight * scale / 2.0;
                leftView = CreateProjected(topView, new Point3d(x, topY, 0));
            }

            // The isometric view is its own base view, not a projection. It is placed by fixed
            // fractions of the sheet size at 2.5 times the denominator; on a 420 x 297 sheet with
            // spacing 20 it sits at (360.2, 103.95).
            if (data.ViewIsometric)
            {
                Matrix3x3 isometric = CalcTools.GetWcsTopTfrIsoMatrix(data.DrawingPart.WCS.CoordinateSystem);
                isometricView = new PartDrawingView
                {
                    Name = "TOP",
                    Location = new Point3d(data.Template.SheetWidth * 0.810 + spacing, data.Template.SheetHeight * 0.35, 0),
                    NormalDirection = new Vector3d(isometric.Zx, isometric.Zy, isometric.Zz),
                    XDirection = new Vector3d(isometric.Xx, isometric.Xy, isometric.Xz),
                    ScaleDenominator = scaleDenominator * 2.5
                };
                isometricView.CreatedView = CreateBaseView(sheet, isometricView);
            }
        }

        /// <summary>
        /// Places the top view so the projected views fit on their sides. Example in first angle
        /// with ViewRight: MarginLeft 10, spacing 20, WcsLength 200, WcsHeight 50 and scale 1 give
        /// topX = 10 + 20 + 100 + 20 + 75 = 225, and the right view then lands at 225 - 100 - 40 -
        /// 25 = 60.
        /// </summary>
        private void CalculateTopLocation()
        {
            double scale = 1.0 / scaleDenominator;
            PartDrawingTemplateConfig template = data.Template;
            if (data.ProjectionAngle == SheetProjectionAngle.First)
            {
                if (data.ViewRight)
                {
                    topX = template.MarginLeft + template.ViewSpacing 
                        + data.PartBox.WcsLength * scale / 2.0 + template.ViewSpacing + data.PartBox.WcsHeight * scale * 1.5;
                }
                else if (data.ViewLeft)
                {
                    topX = template.MarginLeft + template.ViewSpacing + data.PartBox.WcsLength * scale / 2.0;
                }
                else
                {
                    topX = template.SheetWidth / 2.0  + template.MarginLeft - template.MarginRight;
                }

                // In first angle the front view sits above the top view, so topY moves down from
                // the top margin by the front view height and two spacings. Without a front view,
                // the top view is centred vertically and raised by one spacing.
                topY = data.ViewFront
                    ? template.SheetHeight - data.PartBox.WcsWidth * scale / 2.0 - template.MarginTop
                        - template.ViewSpacing - data.PartBox.WcsHeight * scale - template.ViewSpacing
                    : template.SheetHeight / 2.0  + template.ViewSpacing;
            }
            else
            {
                if (data.ViewLeft)
                {
                    topX = template.MarginLeft + template.ViewSpacing 
                        + data.PartBox.WcsLength * scale / 2.0 + template.ViewSpacing + data.PartBox.WcsHeight * scale * 1.5;
                }
                else if (data.ViewRight)
                {
                    topX = template.MarginLeft + template.ViewSpacing 
                        + data.PartBox.WcsLength * scale / 2.0;
                }
                else
                {
                    topX = template.SheetWidth / 2.0  + template.MarginLeft - template.MarginRight;
                }

                // In third angle the back view sits above the top view, so topY also drops by its
                // height and a second spacing. Otherwise the top view sits one spacing below the
                // top margin.
                topY = data.ViewBack
                    ? template.SheetHeight - data.PartBox.WcsWidth * scale / 2.0 - template.MarginTop
                        - template.ViewSpacing * 2.0 - data.PartBox.WcsHeight * scale
                    : template.SheetHeight - data.PartBox.WcsWidth * scale / 2.0 - template.MarginTop
                        - template.ViewSpacing;
            }
        }

        /// <summary>
        /// Creates a base view in two passes. The first commit fixes orientation, colour and layer
        /// visibility at the sheet centre, and the second moves the view to view.Location and sets
        /// its final scale.
        /// </summary>
        private BaseView CreateBaseView(DrawingSheet sheet, PartDrawingView view)
        {
            BaseViewBuilder builder = null;
            try
            {
                builder = data.DrawingPart.DraftingViews.CreateBaseViewBuilder(null);
                // The first pass uses ten times the final denominator, so a denominator of 1
                // starts at 1:10; the second builder resets it.
                builder.Scale.Denominator = view.ScaleDenominator * 10.0;
                builder.Scale.Numerator = 1;
                builder.Style.ViewStyleBase.Part = data.DrawingPart;
                builder.Style.ViewStyleBase.PartName = data.DrawingPart.FullPath;
                builder.Placement.Placement.SetValue(null, data.DrawingPart.Views.WorkView, new Point3d(sheet.Length / 2.0, sheet.Height / 2.0, 0));
                Point3d origin = new Point3d(0, 0, 0);
                // Both directions are created at the model origin from the vectors stored in the
                // PartDrawingView.
                Direction normal = data.DrawingPart.Directions.CreateDirection(origin, view.NormalDirection, SmartObject.UpdateOption.AfterModeling);
                Direction x = data.DrawingPart.Directions.CreateDirection(origin, view.XDirection, SmartObject.UpdateOption.AfterModeling);
                builder.Style.ViewStyleOrientation.Ovt.NormalDirection = normal;
                builder.Style.ViewStyleOrientation.Ovt.XDirection = x;
                // The model view is looked up by view.Name; FindModelingView falls back to the
                // work view when the lookup throws.
                builder.SelectModelView.SelectedView = FindModelingView(view.Name);
                BaseView createdView = builder.Commit() as BaseView;
                if (createdView == null)
                {
                    throw new InvalidOperationException(PartDrawingRes.Drawing_Failed);
                }

                // The wireframe colour source is set on the committed view itself, and layer
                // visibility is applied before the view is moved and rescaled.
                createdView.Style.General.WireframeColorSource = GeneralWireframeColorSourceOption.Unique;
                createdView.Commit();
                // The first builder is destroyed before a second one is opened on the created
                // view; the finally block then destroys the second.
                builder.Destroy();
                ApplyViewLayerVisibility(createdView);

                builder = data.DrawingPart.DraftingViews.CreateBaseViewBuilder(createdView);
                builder.Placement.Placement.SetValue(null, data.DrawingPart.Views.WorkView, view.Location);
                builder.Scale.Denominator = view.ScaleDenominator;
                builder.Scale.Numerator = 1;
                createdView = builder.Commit() as BaseView;
                if (createdView == null)
                {
                    throw new InvalidOperationException(PartDrawingRes.Drawing_Failed);
                }

                return createdView;
            }
            finally
            {
                builder?.Destroy();
            }
        }

        private ModelingView FindModelingView(string name)
        {
            try
            {
                return data.DrawingPart.ModelingViews.FindObject(name);
            }
            catch (Exception)
            {
                return data.DrawingPart.ModelingViews.WorkView;
            }
        }

        /// <summary>
        /// Returns null when the parent has no created view. Otherwise it projects from the parent,
        /// aligns to it and places the result at location, recording the view in the returned
        /// PartDrawingView.
        /// </summary>
        private PartDrawingView CreateProjected(PartDrawingView parent, Point3d location)
        {
            if (parent == null || parent.CreatedView == null)
            {
                return null;
            }

            PartDrawingView view = new PartDrawingView
            {
                Parent = parent,
                Location = location,
                ScaleDenominator = scaleDenominator
            };

            ProjectedViewBuilder builder = null;
            try
            {
                builder = data.DrawingPart.DraftingViews.CreateProjectedViewBuilder(null);
                builder.Parent.View.Value = parent.CreatedView;
                builder.Style.ViewStyleBase.PartName = data.DrawingPart.FullPath;
                // A fixed tolerance value set on every projected view.
                builder.Style.ViewStyleGeneral.ToleranceValue = 0.0596284867068155;
                // The projected view's scale numerator is 1 / scaleDenominator, matching the top
                // view's 1 : scaleDenominator.
                builder.Style.ViewStyleGeneral.Scale.Numerator = 1.0 / scaleDenominator;
                builder.Placement.Placement.SetValue(null, data.DrawingPart.Views.WorkView, location);
                builder.Placement.AlignmentView.Value = parent.CreatedView;
                ProjectedView createdView = builder.Commit() as ProjectedView;
                if (createdView == null)
                {
                    throw new InvalidOperationException(PartDrawingRes.Drawing_Failed);
                }

                createdView.Style.General.WireframeColorSource = GeneralWireframeColorSourceOption.Unique;
                createdView.Commit();
                ApplyViewLayerVisibility(createdView);
                view.CreatedView = createdView;
                return view;
            }
            finally
            {
                builder?.Destroy();
            }
        }

        /// <summary>
        /// Builds one state for each layer from 1 to 256: visible when LoadVisibleBodies recorded a
        /// body on that layer, hidden otherwise. Exceptions from applying the states are ignored.
        /// </summary>
        private void ApplyViewLayerVisibility(NXOpen.View view)
        {
            List<Layer.StateInfo> states = new List<Layer.StateInfo>();
            for (int layer = 1; layer <= 256; layer++)
            {
                states.Add(new Layer.StateInfo
                {
                    Layer = layer,
                    State = data.OpenLayers.Contains(layer) ? Layer.State.Visible : Layer.State.Hidden
                });
            }

            try
            {
                data.DrawingPart.Layers.SetObjectsVisibilityOnLayer(view, states.ToArray(), true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds ordinate dimensions in the top view and a height dimension in the front and right
        /// views, using temporary points on the corners and centre of PartBox.
        /// </summary>
        private void CreateDimensions()
        {
            if (topView == null || topView.CreatedView == null)
            {
                return;
            }

            // center and front share the box centre in X and Y and lie at the top and bottom Z.
            // rear, left and right are corners of the top face.
            DimensionPoint center = CreateDimensionPoint((data.PartBox.WcsMinX + data.PartBox.WcsMaxX) / 2.0, (data.PartBox.WcsMinY + data.PartBox.WcsMaxY) / 2.0, data.PartBox.WcsMaxZ);
            DimensionPoint front = CreateDimensionPoint((data.PartBox.WcsMinX + data.PartBox.WcsMaxX) / 2.0, (data.PartBox.WcsMinY + data.PartBox.WcsMaxY) / 2.0, data.PartBox.WcsMinZ);
            DimensionPoint rear = CreateDimensionPoint(data.PartBox.WcsMinX, data.PartBox.WcsMaxY, data.PartBox.WcsMaxZ);
            DimensionPoint left = CreateDimensionPoint(data.PartBox.WcsMinX, data.PartBox.WcsMinY, data.PartBox.WcsMaxZ);
            DimensionPoint right = CreateDimensionPoint(data.PartBox.WcsMaxX, data.PartBox.WcsMaxY, data.PartBox.WcsMaxZ);
            string topViewName = topView.CreatedView.Name;
            // The ordinate origin is the box centre on the top face, in the top view.
            Tag coordinate = DimensionHelper.CreateCorrdinate(center.PointTag, topViewName);

            double scale = 1.0 / scaleDenominator;
            // Horizontal ordinates sit 3 sheet units above the top view's upper edge, and vertical
            // ones 3 units left of its left edge; for example, topY 200, WcsWidth 100 and scale
            // 0.5 give baseY = 200 + 25 + 3 = 228.
            double baseY = topY + data.PartBox.WcsWidth * scale / 2.0 + 3;
            double baseX = topX - data.PartBox.WcsLength * scale / 2.0 - 3;
            // The horizontal ordinates go to min X (rear) and max X (right), and the vertical ones
            // to max Y (rear) and min Y (left), so both box edges are marked in each direction
            // from the centre.
            AddOrdinate(coordinate, topViewName, rear, DimensionTypeEnum.Horizontal, new Point3d(topX - data.PartBox.WcsLength * scale / 2.0, baseY, 0));
            AddOrdinate(coordinate, topViewName, right, DimensionTypeEnum.Horizontal, new Point3d(topX + data.PartBox.WcsLength * scale / 2.0, baseY, 0));
            AddOrdinate(coordinate, topViewName, rear, DimensionTypeEnum.Vertical, new Point3d(baseX, topY + data.PartBox.WcsWidth * scale / 2.0, 0));
            AddOrdinate(coordinate, topViewName, left, DimensionTypeEnum.Vertical, new Point3d(baseX, topY - data.PartBox.WcsWidth * scale / 2.0, 0));

            if (frontView != null && frontView.CreatedView != null)
            {
                // center and front differ only in Z, so this dimension shows the box height in the
                // front view, placed half a spacing to the left of the view's box edge.
                AddLinearDimension(frontView, center, front, DimensionTypeEnum.Vertical, new Point3d(frontView.Location.X - data.PartBox.WcsLength * scale / 2.0 - data.Template.ViewSpacing / 2.0, frontView.Location.Y, 0));
            }

            if (rightView != null && rightView.CreatedView != null)
            {
                // The same pair of points is measured horizontally in the right view and placed
                // half a spacing below it.
                AddLinearDimension(rightView, center, front, DimensionTypeEnum.Horizontal, new Point3d(rightView.Location.X, rightView.Location.Y - data.PartBox.WcsWidth * scale / 2.0 - data.Template.ViewSpacing / 2.0, 0));
            }
        }

        /// <summary>
        /// Creates a real point on PartDrawingTempLayer and records it in TemporaryPoints, so the
        /// dimensions have geometry to attach to.
        /// </summary>
        private DimensionPoint CreateDimensionPoint(double x, double y, double z)
        {
            DimensionPoint point = new DimensionPoint(new[] { x, y, z });
            ufSession.Curve.CreatePoint(point.AbsPoint, out Tag pointTag);
            point.PointTag = pointTag;
            ufSession.Obj.SetLayer(pointTag, data.Config.PartDrawingTempLayer);
            data.TemporaryPoints.Add(point);
            return point;
        }

        /// <summary>
        /// Adds an ordinate dimension from the given origin to the point, using the configured
        /// number of decimal places.
        /// </summary>
        private void AddOrdinate(Tag coordinate, string viewName, DimensionPoint point, DimensionTypeEnum type, Point3d location)
        {
            DimensionHelper.AddOriginDimension(
                coordinate,
                viewName,
                new DimensionObject { IsCoordinate = true, Object1 = point, DimensionType = type, DimensionLocation = location },
                data.Config.PartDrawingDimensionDecimalPlaces);
        }

        /// <summary>
        /// Adds a two-point dimension in the given view, using the configured number of decimal
        /// places.
        /// </summary>
        private void AddLinearDimension(PartDrawingView view, DimensionPoint first, DimensionPoint second, DimensionTypeEnum type, Point3d location)
        {
            DimensionHelper.AddDimension(
                new DimensionObject { Object1 = first, Object2 = second, DimensionType = type, DimensionLocation = location },
                view.CreatedView.Name,
                data.Config.PartDrawingDimensionDecimalPlaces);
        }

        /// <summary>
        /// Does nothing unless the QR option is on and both the template text and the filled
        /// content are non-blank. The code image passes through a temporary JPEG file before it is
        /// imported onto the sheet.
        /// </summary>
        private void AddQrCode()
        {
            if (!data.Config.PartDrawingAddQrCode || string.IsNullOrWhiteSpace(data.Config.PartDrawingQrCodeData))
            {
                return;
            }

            string content = BuildQrCodeContent();
            if (string.IsNullOrWhiteSpace(content))
            {
                return;
            }

            double[] point = ParsePoint(data.Config.PartDrawingQrCodeCenter);
            // The random file name keeps separate runs apart. The file is deleted in the finally
            // block even when the import fails, and a failed delete is ignored.
            string imagePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".jpg");
            try
            {
                using (Image qrCode = QRCodeTool.GetQRCode(content))
                {
                    qrCode.Save(imagePath, ImageFormat.Jpeg);
                }

                // The position comes from ParsePoint, and Z is not used. The QR size is passed in
                // the label's FontSize field.
                DimensionHelper.SheetImportImage(
                    new ViewLable
                    {
                        LabelPositionX = point[0],
                        LabelPositionY = point[1],
                        FontSize = data.Config.PartDrawingQrCodeSize
                    },
                    imagePath);
            }
            finally
            {
                try
                {
                    if (File.Exists(imagePath))
                    {
                        File.Delete(imagePath);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Replaces each &lt;Name&gt; with the matching public PartPropertyInfo property (ignoring
        /// case), or else the source part attribute of that name, or else "". For example,
        /// "&lt;Id&gt;-&lt;X&gt;" becomes "P01-" when Id is P01 and X has no value.
        /// </summary>
        private string BuildQrCodeContent()
        {
            return Regex.Replace(data.Config.PartDrawingQrCodeData, @"<(?<property>\w+)>", match =>
            {
                string propertyName = match.Groups["property"].Value;
                System.Reflection.PropertyInfo propertyInfo = typeof(PartPropertyInfo)
                    .GetProperty(propertyName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.IgnoreCase);
                if (propertyInfo != null && data.Property != null)
                {
                    object value = propertyInfo.GetValue(data.Property, null);
                    if (value != null)
                    {
                        return Convert.ToString(value, CultureInfo.InvariantCulture);
                    }
                }

                try
                {
                    object attribute = PropertyTool.GetAttribute(data.SourcePart, propertyName);
                    return attribute == null ? string.Empty : Convert.ToString(attribute, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            });
        }

        /// <summary>
        /// Reads up to three numbers separated by , or ; using the invariant culture and then the
        /// current culture. Missing or unreadable entries keep the default 30, 30, 0, so "100;50"
        /// gives {100, 50, 0} and "a,20" gives {30, 20, 0}.
        /// </summary>
        private static double[] ParsePoint(string value)
        {
            double[] result = { 30, 30, 0 };
            string[] parts = (value ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < Math.Min(3, parts.Length); i++)
            {
                if (double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out double number) ||
                    double.TryParse(parts[i], NumberStyles.Float, CultureInfo.CurrentCulture, out number))
                {
                    result[i] = number;
                }
            }

            return result;
        }

        /// <summary>
        /// Skips views that were never requested or whose creation returned no view.
        /// </summary>
        private static void AddCreatedView(ICollection<DraftingView> target, PartDrawingView source)
        {
            if (source != null && source.CreatedView != null)
            {
                target.Add(source.CreatedView);
            }
        }

        /// <summary>
        /// Collects the created views in a fixed order: top, front, right, left, back, isometric.
        /// </summary>
        private List<DraftingView> GetCreatedViews()
        {
            var result = new List<DraftingView>();
            AddCreatedView(result, topView);
            AddCreatedView(result, frontView);
            AddCreatedView(result, rightView);
            AddCreatedView(result, leftView);
            AddCreatedView(result, backView);
            AddCreatedView(result, isometricView);
            return result;
        }

        /// <summary>
        /// Does nothing for a null or empty list; otherwise it updates all the given views in one
        /// call.
        /// </summary>
        private void UpdateCreatedViews(ICollection<DraftingView> views)
        {
            if (views == null || views.Count == 0)
            {
                return;
            }

            data.DrawingPart.DraftingViews.UpdateViews(views.ToArray());
        }
    }
}
