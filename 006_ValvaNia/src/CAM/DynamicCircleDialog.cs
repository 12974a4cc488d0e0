/*
 * Runs an NX Block Styler dialog in a loop. The user sets a diameter, a coordinate choice and some
 * toggles, then picks screen positions, and at each pick the code creates a circular arc, a
 * four-line square, or both. Only `ok_cb` copies the dialog's block values into static fields, and
 * `Main` and `SaveAndCreate` read those fields after `Show` returns, so settings carry over to the
 * next dialog instance. While a position is being picked, a motion callback draws a temporary
 * circle or square preview that follows the cursor. Created curves go on layer 1, and `Main` then
 * sets that layer's status and regenerates the work view.
 */
using ValvaNia.Base;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;
using System.Diagnostics;
using System.Reflection;

namespace ValvaNia.CAM
{
    /// <summary>
    /// Dynamic Circle Tool Dialog.
    /// Provides real-time circle/cube preview during mouse movement.
    /// </summary>
    public class DynamicCircleDialog : DialogBase
    {
        // Static instance variables
        private static double lastDiameter = 5;
        /// <summary>
        /// Coordinate choice, following the `apply_cb` switch: 0 is WCS, 1 is Absolute and 2 is
        /// Current View. `GetOrientation` treats any value other than 0 or 1 as Current View.
        /// </summary>
        private static int lastCoordType = 0;
        /// <summary>
        /// Holds `toggle03`'s value. It decides whether the preview draws the square, and it also
        /// gates `saveCube`.
        /// </summary>
        private static bool showCubePreview = false;
        private static bool saveCircle = true;
        /// <summary>
        /// Set in `ok_cb` only when both `toggle03` and `toggle04` are on. `SaveAndCreate` and the
        /// create methods test it before making box lines.
        /// </summary>
        private static bool saveCube = false;
        /// <summary>
        /// Holds `toggle04`'s raw value so the reopened dialog can restore it, even when `saveCube`
        /// stays false.
        /// </summary>
        private static bool saveCubeOption = false;
        /// <summary>
        /// Holds `toggle06`'s value, but only when `CanRepeatCreate` also holds, so repeat mode
        /// always has something to create.
        /// </summary>
        private static bool lastRepeatMode = false;
        /// <summary>
        /// `Main` resets this to false before each `Show`, and `ok_cb` sets it to true. If it is
        /// still false when the dialog closes, the tool exits.
        /// </summary>
        private static bool dialogConfirmed = false;

        // Preview mode enum
        private enum PreviewMode
        {
            Circle,
            Cube,
            /// <summary>
            /// `Both` makes `DrawPreview` draw the circle and the square together.
            /// </summary>
            Both
        }
        /// <summary>
        /// Written in `ok_cb` and read by the motion callback in `SaveAndCreate`, so the preview
        /// matches the last confirmed settings.
        /// </summary>
        private static PreviewMode currentPreviewMode = PreviewMode.Circle;

        // Block UI members
        private Group group0;
        /// <summary>
        /// Filled by name in `initialize_cb`. Each field stays null if its lookup throws.
        /// </summary>
        private Enumeration enum0;
        private Separator separator0;
        private DoubleBlock double0;
        private Toggle toggle03;
        private Toggle toggle04;
        private Toggle toggle05;
        /// <summary>
        /// `toggle03` feeds `showCubePreview`, `toggle04` feeds `saveCubeOption`, `toggle05` feeds
        /// `saveCircle` and `toggle06` feeds `lastRepeatMode`.
        /// </summary>
        private Toggle toggle06; // Repeated Circle & Box Creation

        // NX session members
        private Session theSession;
        private UI theUI;
        private UFSession theUfSession;
        private UFUi theUFUi;

        /// <summary>
        /// Supplies the dialog layout bytes from the project resources.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.DynamicCircleDialog;
        /// <summary>
        /// Supplies the resource manager used for dialog label text.
        /// </summary>
        protected override System.Resources.ResourceManager DlxLableResource => DynamicCircleRes.ResourceManager;

        /// <summary>
        /// Caches the NX session handles that the instance callbacks use. The static methods fetch
        /// their own.
        /// </summary>
        public DynamicCircleDialog()
        {
            theSession = Session.GetSession();
            theUI = UI.GetUI();
            theUfSession = UFSession.GetUFSession();
            theUFUi = theUfSession.Ui;
        }

        /// <summary>
        /// Each outer pass builds a new dialog, shows it, and then runs one creation pass or a
        /// repeat loop. When picking ends, the next pass reopens the dialog with the stored
        /// settings.
        /// </summary>
        public static void Main()
        {
            // Leaves only by `return`, either on Cancel or after an exception.
            while (true)
            {
                DynamicCircleDialog dialog = null;
                try
                {
                    // Without this reset, a confirmation from an earlier pass would make a
                    // cancelled dialog look accepted.
                    dialogConfirmed = false;
                    // Create dialog fresh each time
                    dialog = new DynamicCircleDialog();
                    // `dialogConfirmed` and the stored settings are read right after this call, so
                    // `ok_cb` must have run by the time `Show` returns.
                    dialog.Show(null);

                    // If Cancel was pressed, exit
                    if (!dialogConfirmed)
                    {
                        return;
                    }

                    // Repeat mode keeps asking for positions until a pick is not accepted. Any
                    // later settings change needs the dialog again.
                    if (lastRepeatMode)
                    {
                        // Repeated creation mode: create circle/cube repeatedly
                        while (true)
                        {
                            // Returns false when the diameter is not positive or the pick response
                            // is not accepted. That ends this inner loop, and the outer loop
                            // reopens the dialog.
                            bool result = SaveAndCreate(lastDiameter, lastCoordType);
                            if (!result) break;

                            // Created curves are placed on layer 1, so that layer gets status 1
                            // and the view is regenerated after each creation.
                            SetLayerStatus(1, 1);
                            ((BasePart)Session.GetSession().Parts.Work).ModelingViews.WorkView.Regenerate();
                        }
                        // Exited loop, dialog will reopen
                    }
                    else
                    {
                        // Single creation mode: create once, then reopen dialog
                        bool result = SaveAndCreate(lastDiameter, lastCoordType);
                        // The layer and view are refreshed only when a position was accepted. The
                        // dialog reopens either way.
                        if (result)
                        {
                            SetLayerStatus(1, 1);
                            ((BasePart)Session.GetSession().Parts.Work).ModelingViews.WorkView.Regenerate();
                        }
                        // Loop continues, dialog reopens
                    }
                }
                catch (Exception ex)
                {
                    // Shows the full exception text and ends the tool, since the `return` leaves
                    // the outer loop.
                    UI.GetUI().NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
                    return;
                }
                finally
                {
                    // Runs on every pass, including the returns for Cancel and errors, so each
                    // dialog instance is disposed.
                    if (dialog != null)
                        dialog.Dispose();
                    dialog = null;
                }
            }
        }

        /// <summary>
        /// Looks up each block by its ID in the layout, and those IDs must match the resource. If a
        /// lookup throws, the error is shown, and later callbacks that use the null fields will
        /// fail.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                group0 = (Group)theDialog.TopBlock.FindBlock("group0");
                enum0 = (Enumeration)theDialog.TopBlock.FindBlock("enum0");
                separator0 = (Separator)theDialog.TopBlock.FindBlock("separator0");
                double0 = (DoubleBlock)theDialog.TopBlock.FindBlock("double0");
                toggle03 = (Toggle)theDialog.TopBlock.FindBlock("toggle03");
                toggle04 = (Toggle)theDialog.TopBlock.FindBlock("toggle04");
                toggle05 = (Toggle)theDialog.TopBlock.FindBlock("toggle05");
                toggle06 = (Toggle)theDialog.TopBlock.FindBlock("toggle06");
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Restores every control from the static fields, so a reopened dialog shows the last
        /// confirmed values. The repeat toggle's state is then recomputed from the restored
        /// toggles.
        /// </summary>
        public override void dialogShown_cb()
        {
            toggle03.Value = showCubePreview;
            toggle04.Value = saveCubeOption;
            toggle05.Value = saveCircle;
            toggle06.Value = lastRepeatMode;
            double0.Value = lastDiameter;
            using (PropertyList props = enum0.GetProperties())
            {
                // Sets the coordinate enumeration by index: 0, 1 or 2, as stored in
                // `lastCoordType`.
                props.SetEnum("Value", lastCoordType);
            }
            UpdateRepeatToggleState();
        }

        /// <summary>
        /// Turns the work view to match the chosen coordinates. It returns 1 if anything throws and
        /// 0 otherwise.
        /// </summary>
        public override int apply_cb()
        {
            int errorCode = 0;
            try
            {
                int coordType;
                using (PropertyList props = enum0.GetProperties())
                {
                    coordType = props.GetEnum("Value");
                }

                ModelingView workView = theSession.Parts.Work.ModelingViews.WorkView;

                switch (coordType)
                {
                    case 0: // WCS
                        // Orients the view with the WCS orientation matrix, so the screen axes
                        // line up with the WCS.
                        CoordinateSystem wcs = theSession.Parts.Work.WCS.CoordinateSystem;
                        Matrix3x3 wcsMatrix = wcs.Orientation.Element;
                        OrientViewCompatibly(workView, wcsMatrix);
                        break;
                    case 1: // Absolute
                        // An identity matrix, which orients the view to the absolute axes.
                        Matrix3x3 absMatrix = new Matrix3x3();
                        absMatrix.Xx = 1.0; absMatrix.Xy = 0.0; absMatrix.Xz = 0.0;
                        absMatrix.Yx = 0.0; absMatrix.Yy = 1.0; absMatrix.Yz = 0.0;
                        absMatrix.Zx = 0.0; absMatrix.Zy = 0.0; absMatrix.Zz = 1.0;
                        OrientViewCompatibly(workView, absMatrix);
                        break;
                    // Current View leaves the view as it is, so `GetOrientation` later reads that
                    // view's own axes.
                    case 2: // Current View - no orientation change
                        break;
                }
            }
            catch (Exception ex)
            {
                errorCode = 1;
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return errorCode;
        }

        /// <summary>
        /// Any of the four toggles can change whether creation is possible, so each one re-runs
        /// `UpdateRepeatToggleState`. It always returns 0, and errors are only shown.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == enum0)
                {
                    // No action needed for enum change
                }
                else if (block == separator0)
                {
                }
                else if (block == double0)
                {
                }
                else if (block == toggle03)
                {
                    UpdateRepeatToggleState();
                }
                else if (block == toggle04)
                {
                    UpdateRepeatToggleState();
                }
                else if (block == toggle05)
                {
                    UpdateRepeatToggleState();
                }
                else if (block == toggle06)
                {
                    UpdateRepeatToggleState();
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Marks the dialog as confirmed and orients the view through `apply_cb`. It then copies
        /// the block values into the static fields that `SaveAndCreate` and the next dialog use.
        /// </summary>
        public override int ok_cb()
        {
            dialogConfirmed = true;
            int result = apply_cb();

            // Save current settings for next dialog open
            lastDiameter = double0.Value;
            
            using (PropertyList props = enum0.GetProperties())
            {
                lastCoordType = props.GetEnum("Value");
            }

            saveCircle = toggle05.Value;
            saveCubeOption = toggle04.Value;
            // The box is saved only when it is both previewed and kept. For example, `toggle03` on
            // with `toggle04` off previews a square but creates no lines.
            saveCube = toggle03.Value && saveCubeOption;
            showCubePreview = toggle03.Value;
            // If neither a circle nor a box would be created, repeat mode is forced off.
            lastRepeatMode = toggle06.Value && CanRepeatCreate();

            // Set preview mode based on what will be created
            if (showCubePreview && saveCircle)
                currentPreviewMode = PreviewMode.Both;
            else if (showCubePreview)
                currentPreviewMode = PreviewMode.Cube;
            else
                currentPreviewMode = PreviewMode.Circle;

            // Preview mode example: `toggle03` on with `toggle05` off gives `Cube`, and both on
            // gives `Both`.
            return 0;
        }

        /// <summary>
        /// True when the circle is kept, or when the box is both previewed and kept. The null
        /// checks let it run even when a block lookup failed.
        /// </summary>
        private bool CanRepeatCreate()
        {
            bool circleCreation = toggle05 != null && toggle05.Value;
            bool cubeCreation = toggle03 != null && toggle03.Value && toggle04 != null && toggle04.Value;
            return circleCreation || cubeCreation;
        }

        /// <summary>
        /// Disables `toggle06` and clears its value when nothing would be created, so repeat mode
        /// cannot be chosen without output.
        /// </summary>
        private void UpdateRepeatToggleState()
        {
            if (toggle06 == null) return;

            bool canRepeat = CanRepeatCreate();
            toggle06.Enable = canRepeat;
            if (!canRepeat)
                toggle06.Value = false;
        }

        /// <summary>
        /// Returns unit vectors for the chosen coordinates: the plane normal, the in-plane X and Y
        /// axes, and `xBox`, which is always the same as `xDir`. A vector that is too short to
        /// normalize becomes zero.
        /// </summary>
        private static void GetOrientation(int coordType, out Vector3d normal, out Vector3d xDir, out Vector3d xBox, out Vector3d yBox)
        {
            Session theSession = Session.GetSession();

            if (coordType == 0)
            {
                // WCS
                CoordinateSystem wcs = theSession.Parts.Work.WCS.CoordinateSystem;
                Matrix3x3 wcsMatrix = wcs.Orientation.Element;
                normal = new Vector3d(wcsMatrix.Zx, wcsMatrix.Zy, wcsMatrix.Zz);
                xDir = new Vector3d(wcsMatrix.Xx, wcsMatrix.Xy, wcsMatrix.Xz);
                xBox = xDir;
                yBox = new Vector3d(wcsMatrix.Yx, wcsMatrix.Yy, wcsMatrix.Yz);
            }
            else if (coordType == 1)
            {
                // Absolute
                normal = new Vector3d(0, 0, 1);
                xDir = new Vector3d(1, 0, 0);
                xBox = xDir;
                yBox = new Vector3d(0, 1, 0);
            }
            else
            {
                // Current View
                ModelingView theModelingView = theSession.Parts.Work.ModelingViews.WorkView;
                // Reads the work view's current axes on each call, so the Current View preview
                // follows the view's present orientation.
                xDir = theModelingView.GetAxis(XYZAxis.XAxis);
                yBox = theModelingView.GetAxis(XYZAxis.YAxis);
                normal = theModelingView.GetAxis(XYZAxis.ZAxis);
                xBox = xDir;
            }
            // Normalizing covers the Current View case, where the returned axes may not have unit
            // length.
            normal = Normalize(normal);
            xDir = Normalize(xDir);
            xBox = Normalize(xBox);
            yBox = Normalize(yBox);
        }

        /// <summary>
        /// Compatibility wrapper for Orient: if the API is missing (EntryPointNotFoundException),
        /// fall back to UF.View.SetRotation(tag, matrix[9]) which takes a 9-element array.
        /// </summary>
        private void OrientViewCompatibly(ModelingView workView, Matrix3x3 matrix)
        {
            // When `Orient` throws `EntryPointNotFoundException`, the same matrix goes to
            // `View.SetRotation` as nine values: the X row, then the Y row, then the Z row.
            try
            {
                workView.Orient(matrix);
            }
            catch (System.EntryPointNotFoundException)
            {
                double[] r = new double[]
                {
                    matrix.Xx, matrix.Xy, matrix.Xz,
                    matrix.Yx, matrix.Yy, matrix.Yz,
                    matrix.Zx, matrix.Zy, matrix.Zz
                };
                theUfSession.View.SetRotation(workView.Tag, r);
            }
            // Regenerates the view on both paths so the new orientation is displayed.
            workView.Regenerate();
        }

        /// <summary>
        /// Approximates the circle with 64 chords in the plane of `xDir` and `yDir`, drawn as
        /// temporary display lines. For example, chord 0 runs from angle 0 to about 0.0982 rad,
        /// starting at center + radius·xDir.
        /// </summary>
        private static void DrawCirclePreview(double[] center, Tag viewTag, Vector3d xDir, Vector3d yDir, double radius)
        {
            UFSession theUfSession = UFSession.GetUFSession();
            int numSegments = 64;
            for (int i = 0; i < numSegments; i++)
            {
                double a1 = 2.0 * Math.PI * i / numSegments;
                double a2 = 2.0 * Math.PI * (i + 1) / numSegments;

                double lx1 = radius * Math.Cos(a1);
                double ly1 = radius * Math.Sin(a1);
                double lx2 = radius * Math.Cos(a2);
                double ly2 = radius * Math.Sin(a2);

                double[] p1 = new double[3];
                double[] p2 = new double[3];

                // Maps the local (lx, ly) point into 3D as center + lx·xDir + ly·yDir.
                p1[0] = center[0] + lx1 * xDir.X + ly1 * yDir.X;
                p1[1] = center[1] + lx1 * xDir.Y + ly1 * yDir.Y;
                p1[2] = center[2] + lx1 * xDir.Z + ly1 * yDir.Z;

                p2[0] = center[0] + lx2 * xDir.X + ly2 * yDir.X;
                p2[1] = center[1] + lx2 * xDir.Y + ly2 * yDir.Y;
                p2[2] = center[2] + lx2 * xDir.Z + ly2 * yDir.Z;

                theUfSession.Disp.DisplayOgpLine(viewTag, p1, p2);
            }
        }

        /// <summary>
        /// Draws the preview for the mode at the cursor position. The square has half-width
        /// `radius`, so its side equals the diameter, which matches the side `CreateCube` uses.
        /// </summary>
        private static void DrawPreview(double[] screenPos, Tag viewTag, Vector3d xBox, Vector3d yBox, double radius, PreviewMode mode)
        {
            UFSession theUfSession = UFSession.GetUFSession();

            bool showCircle = (mode == PreviewMode.Circle || mode == PreviewMode.Both);
            bool showCube = (mode == PreviewMode.Cube || mode == PreviewMode.Both);

            double a = radius;
            double screenX = screenPos[0], screenY = screenPos[1], screenZ = screenPos[2];
            double[,] box = new double[4, 3];

            // Corners go (−,−), (+,−), (+,+), (−,+) around the center. For example, radius 2.5
            // with absolute axes at the origin gives (−2.5,−2.5), (2.5,−2.5), (2.5,2.5) and
            // (−2.5,2.5).
            box[0, 0] = screenX - a * xBox.X - a * yBox.X;
            box[0, 1] = screenY - a * xBox.Y - a * yBox.Y;
            box[0, 2] = screenZ - a * xBox.Z - a * yBox.Z;

            box[1, 0] = screenX + a * xBox.X - a * yBox.X;
            box[1, 1] = screenY + a * xBox.Y - a * yBox.Y;
            box[1, 2] = screenZ + a * xBox.Z - a * yBox.Z;

            box[2, 0] = screenX + a * xBox.X + a * yBox.X;
            box[2, 1] = screenY + a * xBox.Y + a * yBox.Y;
            box[2, 2] = screenZ + a * xBox.Z + a * yBox.Z;

            box[3, 0] = screenX - a * xBox.X + a * yBox.X;
            box[3, 1] = screenY - a * xBox.Y + a * yBox.Y;
            box[3, 2] = screenZ - a * xBox.Z + a * yBox.Z;

            if (showCircle)
            {
                // Passes `xBox` and `yBox` as the circle axes. `xBox` equals `xDir`, so the circle
                // lies in the same plane as the square.
                DrawCirclePreview(screenPos, viewTag, xBox, yBox, radius);
            }

            if (showCube)
            {
                for (int i = 0; i < 4; i++)
                {
                    // The modulo wraps corner 3 back to corner 0, which closes the square.
                    int next = (i + 1) % 4;
                    double[] p1 = new double[] { box[i, 0], box[i, 1], box[i, 2] };
                    double[] p2 = new double[] { box[next, 0], box[next, 1], box[next, 2] };
                    theUfSession.Disp.DisplayOgpLine(viewTag, p1, p2);
                }
            }
        }

        // --- Create Methods ---
        private static void CreateCircle(Point3d center, double diameter, int coordType)
        {
            // Does nothing unless the circle is kept. Otherwise it makes an arc of the given
            // diameter in the chosen plane.
            if (!saveCircle) return;

            Vector3d normal, xDir, xBox, yBox;
            GetOrientation(coordType, out normal, out xDir, out xBox, out yBox);

            double radius = diameter / 2.0;
            Vector3d normalizedXDir = Normalize(xDir);
            Vector3d normalizedYDir = Normalize(yBox);
            // If Y comes back as zero, it is rebuilt as normal × X. For Absolute that is
            // (0,0,1)×(1,0,0) = (0,1,0).
            if (Length(normalizedYDir) < 1e-10) normalizedYDir = Normalize(Cross(normal, normalizedXDir));
            // The arc runs from 0 to 2π − 0.0001 rad.
            double tinyGap = 0.0001;

            Arc circle = ((BasePart)Session.GetSession().Parts.Work)
                .Curves.CreateArc(center, normalizedXDir, normalizedYDir, radius, 0, (2.0 * Math.PI) - tinyGap);

            if (circle != null)
            {
                // Layer 1 is the layer that `Main` sets the status of after creation. Box lines
                // get the same color and layer.
                circle.Color = 186;
                circle.Layer = 1;
            }
            else
            {
                // A null arc is only logged to debug output, and nothing else is created here.
                System.Diagnostics.Debug.WriteLine("[CreateCircle] CreateArc returned null!");
            }
        }

        private static void CreateCube(Point3d center, double side, int coordType)
        {
            // Does nothing unless the box is saved. Otherwise it draws four separate lines as a
            // square of side `side` in the `xBox`/`yBox` plane, not a solid.
            if (!saveCube) return;

            Vector3d normal, xDir, xBox, yBox;
            GetOrientation(coordType, out normal, out xDir, out xBox, out yBox);

            // The half-side offsets match `DrawPreview`'s corner order, so the created square
            // lands where the preview was.
            double half = side / 2.0;
            Point3d[] corners = new Point3d[4];
            corners[0] = new Point3d(center.X - half * xBox.X - half * yBox.X,
                                      center.Y - half * xBox.Y - half * yBox.Y,
                                      center.Z - half * xBox.Z - half * yBox.Z);
            corners[1] = new Point3d(center.X + half * xBox.X - half * yBox.X,
                                      center.Y + half * xBox.Y - half * yBox.Y,
                                      center.Z + half * xBox.Z - half * yBox.Z);
            corners[2] = new Point3d(center.X + half * xBox.X + half * yBox.X,
                                      center.Y + half * xBox.Y + half * yBox.Y,
                                      center.Z + half * xBox.Z + half * yBox.Z);
            corners[3] = new Point3d(center.X - half * xBox.X + half * yBox.X,
                                      center.Y - half * xBox.Y + half * yBox.Y,
                                      center.Z - half * xBox.Z + half * yBox.Z);

            // Creates one line per edge, and the last edge wraps from corner 3 back to corner 0.
            for (int i = 0; i < 4; i++)
            {
                int next = (i + 1) % 4;
                Line line = ((BasePart)Session.GetSession().Parts.Work)
                    .Curves.CreateLine(corners[i], corners[next]);
                line.Color = 186;
                line.Layer = 1;
            }
        }

        private static void CreateCircleAndCube(Point3d center, double size, int coordType)
        {
            // Combined path, reached from `SaveAndCreate` only when both flags are set.
            // Orientation is read once. The circle radius and the square half-side are both
            // size/2, so the circle touches the midpoint of each side.
            if (!saveCircle && !saveCube) return;

            Vector3d normal, xDir, xBox, yBox;
            GetOrientation(coordType, out normal, out xDir, out xBox, out yBox);

            double radius = size / 2.0;
            double half = size / 2.0;

            Session theSession = Session.GetSession();
            BasePart workPart = theSession.Parts.Work;

            // Same arc steps as in `CreateCircle`, including the fallback Y axis and the small
            // gap.
            if (saveCircle)
            {
                Vector3d normalizedXDir = Normalize(xDir);
                Vector3d normalizedYDir = Normalize(yBox);
                if (Length(normalizedYDir) < 1e-10) normalizedYDir = Normalize(Cross(normal, normalizedXDir));
                double tinyGap = 0.0001;
                Arc circle = workPart.Curves.CreateArc(center, normalizedXDir, normalizedYDir, radius, 0, (2.0 * Math.PI) - tinyGap);
                if (circle != null)
                {
                    circle.Color = 186;
                    circle.Layer = 1;
                }
            }

            if (saveCube)
            {
                Point3d[] corners = new Point3d[4];
                corners[0] = new Point3d(center.X - half * xBox.X - half * yBox.X,
                                          center.Y - half * xBox.Y - half * yBox.Y,
                                          center.Z - half * xBox.Z - half * yBox.Z);
                corners[1] = new Point3d(center.X + half * xBox.X - half * yBox.X,
                                          center.Y + half * xBox.Y - half * yBox.Y,
                                          center.Z + half * xBox.Z - half * yBox.Z);
                corners[2] = new Point3d(center.X + half * xBox.X + half * yBox.X,
                                          center.Y + half * xBox.Y + half * yBox.Y,
                                          center.Z + half * xBox.Z + half * yBox.Z);
                corners[3] = new Point3d(center.X - half * xBox.X + half * yBox.X,
                                          center.Y - half * xBox.Y + half * yBox.Y,
                                          center.Z - half * xBox.Z + half * yBox.Z);

                for (int i = 0; i < 4; i++)
                {
                    int next = (i + 1) % 4;
                    Line line = workPart.Curves.CreateLine(corners[i], corners[next]);
                    line.Color = 186;
                    line.Layer = 1;
                }
            }
        }

        // --- Save And Create ---
        private static bool SaveAndCreate(double diameter, int coordType)
        {
            // Copied into a local so the motion delegate captures this call's coordinate choice.
            int localCoordType = coordType;

            // A non-positive diameter ends creation with false, which stops a repeat loop before
            // any pick is asked for.
            if (diameter <= 0) return false;
            double radius = diameter / 2.0;

            UFSession theUfSession = UFSession.GetUFSession();
            UFUi theUFUi = theUfSession.Ui;
            Session theSession = Session.GetSession();

            // Receives the picked 3D position that `SpecifyScreenPosition` writes.
            double[] xform = new double[3];
            Tag viewTag;
            int response = -1;

            // Called as the cursor moves during picking. It reads the orientation again on each
            // call and draws the preview in the callback's view, using `currentPreviewMode`.
            UFUi.MotionFnT motionFunc = new UFUi.MotionFnT(
                delegate (double[] screenPos, ref UFUi.MotionCbData motionData, IntPtr data)
                {
                    Vector3d normal, xDir, xBox, yBox;
                    GetOrientation(localCoordType, out normal, out xDir, out xBox, out yBox);
                    DrawPreview(screenPos, motionData.view_tag, xBox, yBox, radius, currentPreviewMode);
                }
            );

            // Prompts with an empty message and writes the position, the view tag and a response
            // code.
            theUFUi.SpecifyScreenPosition("", motionFunc, IntPtr.Zero, xform, out viewTag, out response);

            // Only response codes 0, 1 and 5 lead to creation. Any other code returns false.
            if (response == 1 || response == 5 || response == 0)
            {
                Point3d spec = new Point3d(xform[0], xform[1], xform[2]);
                // Sets a visible undo mark before creating the curves, so they can be undone as
                // one step. `DoUpdate` on that mark follows.
                Session.UndoMarkId undo = theSession.SetUndoMark(Session.MarkVisibility.Visible, "Create");

                // Both flags go to the combined method. Otherwise only the one set flag's shape is
                // created.
                if (saveCircle && saveCube)
                {
                    CreateCircleAndCube(spec, diameter, localCoordType);
                }
                else if (saveCube)
                {
                    CreateCube(spec, diameter, localCoordType);
                }
                else if (saveCircle)
                {
                    CreateCircle(spec, diameter, localCoordType);
                }

                theSession.UpdateManager.DoUpdate(undo);
                // Returns true for any accepted pick, whether or not a curve was made.
                return true;
            }
            return false;
        }

        // --- Vector Helper Methods ---
        private static Vector3d Normalize(Vector3d v)
        {
            // Returns the zero vector when the length is below 1e-10, so callers can detect a
            // degenerate axis with `Length`.
            double len = Math.Sqrt(v.X * v.X + v.Y * v.Y + v.Z * v.Z);
            if (len < 1e-10) return new Vector3d(0, 0, 0);
            return new Vector3d(v.X / len, v.Y / len, v.Z / len);
        }

        private static double Length(Vector3d v)
        {
            return Math.Sqrt(v.X * v.X + v.Y * v.Y + v.Z * v.Z);
        }

        /// <summary>
        /// Standard right-handed cross product. `CreateCircle` uses it to rebuild a missing Y axis.
        /// </summary>
        private static Vector3d Cross(Vector3d a, Vector3d b)
        {
            return new Vector3d(
                a.Y * b.Z - a.Z * b.Y,
                a.Z * b.X - a.X * b.Z,
                a.X * b.Y - a.Y * b.X
            );
        }

        private static void SetLayerStatus(int layerNum, int status)
        {
            UFSession theUfSession = UFSession.GetUFSession();
            try
            {
                int currentStatus;
                // Reads the layer status before setting it. NX errors are written to debug output
                // using the `LayerInvalidOrInoperable` format, with the layer number and the error
                // text as arguments.
                theUfSession.Layer.AskStatus(layerNum, out currentStatus);
                theUfSession.Layer.SetStatus(layerNum, status);
            }
            catch (NXOpen.NXException ex)
            {
                System.Diagnostics.Debug.WriteLine(string.Format(DynamicCircleRes.LayerInvalidOrInoperable, layerNum, ex.Message + ex.StackTrace));
            }
        }
    }
}
