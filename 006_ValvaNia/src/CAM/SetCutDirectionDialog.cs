/*
 * Edits the cut direction, cut order, tool path direction and cut angle of one CAM operation in
 * the work part through a Block Styler dialog. The constructor finds the operation by name. After
 * the blocks are bound, dialogShown_cb reads the operation's object subtype, hides every block and
 * calls the matching Ask method. That method opens an operation builder, fills the string-to-enum
 * maps it needs, sets each relevant block's choices and current value, and shows only those
 * blocks. update_cb swaps the angle and vector inputs as the cut angle choice changes. apply_cb
 * opens a builder again for the same subtype and writes back the values of the blocks that are
 * shown, translating them through the same maps.
 */
using ValvaNia.Base;
using ValvaNia.CAM.Helper;
using System;

namespace ValvaNia.CAM
{
    /// <summary>
    /// Each instance serves one operation. The read step and the write step share the blocks, their
    /// Show flags and the static maps, so apply_cb depends on the Ask method for the same subtype
    /// having filled the maps and shown the right blocks.
    /// </summary>
    public class SetCutDirectionDialog : DialogBase
    {
        #region Radio boxes and enums
        /// <summary>
        /// Cut direction choice. Its members are resource strings that are also the keys of
        /// CutDirectionMap, so ValueAsString can be looked up directly.
        /// </summary>
        private NXOpen.BlockStyler.Enumeration enumCutDirection = null;

        /// <summary>
        /// Tool path direction choice, keyed into CutParametersPatternDirectionMap. The Ask methods
        /// show it only for profile cut patterns.
        /// </summary>
        private NXOpen.BlockStyler.Enumeration enumToolPathDirection = null;

        /// <summary>
        /// Cut order choice, keyed into CutOrderMap. It is shown for planar, cavity and z-level
        /// builders.
        /// </summary>
        private NXOpen.BlockStyler.Enumeration enumCutOrder = null;

        /// <summary>
        /// Cut angle choice, keyed into CutAngleMap. Its value decides whether doubleAngle, vector0
        /// or neither is visible.
        /// </summary>
        private NXOpen.BlockStyler.Enumeration enumCutAngle = null;
        /// <summary>
        /// Angle value that is read and written only when the cut angle type is Specify.
        /// </summary>
        private NXOpen.BlockStyler.DoubleBlock doubleAngle = null;
        /// <summary>
        /// Point and vector that are read and written only when the cut angle type is Vector. On
        /// apply they become a new Direction in the work part.
        /// </summary>
        private NXOpen.BlockStyler.SpecifyVector vector0;
        #endregion

        #region Enums maps

        /// <summary>
        /// The maps are static, so every dialog instance shares them. Keys are the localized texts
        /// from SetCutDirectionRes, so the same text serves as an enum member label, a lookup key
        /// on apply and the result of GetKey when reading. The maps are filled only by the Init
        /// methods below.
        /// </summary>
        private static BidirectionalDictionary<string, NXOpen.CAM.CutDirection.Types> CutDirectionMap = new BidirectionalDictionary<string, NXOpen.CAM.CutDirection.Types>();


        /// <summary>
        /// Climb and conventional, mapped to the surface contour builder's own cut direction enum.
        /// </summary>
        private static BidirectionalDictionary<string, NXOpen.CAM.SurfaceContourBuilder.CutDirectionTypes> CutDirectioContourMap = new BidirectionalDictionary<string, NXOpen.CAM.SurfaceContourBuilder.CutDirectionTypes>();

        /// <summary>
        /// Cut angle kinds, used when reading and writing the CutAngle of zig-style patterns.
        /// </summary>
        private static BidirectionalDictionary<string, NXOpen.CAM.CutAngle.Types> CutAngleMap = new BidirectionalDictionary<string, NXOpen.CAM.CutAngle.Types>();

        /// <summary>
        /// Climb, conventional and mixed, mapped to the flow cut steep containment enum.
        /// </summary>
        private static BidirectionalDictionary<string, NXOpen.CAM.FlowCutSteepContainment.CutDirectionTypes> CutDirectioContourFlowMap = new BidirectionalDictionary<string, NXOpen.CAM.FlowCutSteepContainment.CutDirectionTypes>();

        /// <summary>
        /// Inward, outward and automatic, mapped to the pattern direction of profile cuts.
        /// </summary>
        private static BidirectionalDictionary<string, NXOpen.CAM.CutParametersPatternDirectionTypes> CutParametersPatternDirectionMap = new BidirectionalDictionary<string, NXOpen.CAM.CutParametersPatternDirectionTypes>();

        /// <summary>
        /// Depth first, level first and depth first always, mapped to the cut order enum.
        /// </summary>
        private static BidirectionalDictionary<string, NXOpen.CAM.CutParametersCutOrderTypes> CutOrderMap = new BidirectionalDictionary<string, NXOpen.CAM.CutParametersCutOrderTypes>();


        #endregion

        #region 
        /// <summary>操作对象</summary>
        NXOpen.CAM.Operation Operation { get; set; }

        /// <summary>
        /// Part in which builders and Direction objects are created. It is captured once at
        /// construction.
        /// </summary>
        NXOpen.Part WorkPart { get; set; } = null;
        #endregion

        /// <summary>
        /// The operation and the work part are both taken from the session's work part when the
        /// dialog is created, so later changes of work part do not redirect the dialog.
        /// </summary>
        public SetCutDirectionDialog(String operationName) // initialize variables
        {
            Operation = NXOpen.Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.FindObject(operationName);
            WorkPart = DialogBase.theSession.Parts.Work;
        }

        /// <summary>
        /// Dialog layout bytes loaded from embedded resources. The label texts come from the
        /// SetCutDirectionRes resource manager.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.SetCutDirectionDialog;
        protected override System.Resources.ResourceManager DlxLableResource => SetCutDirectionRes.ResourceManager;


        #region Map Initialization

        /// <summary>
        /// Adds all five cut direction kinds, although each Ask method offers only a subset of them
        /// in the block.
        /// </summary>
        private static void InitCutDirectionMap()
        {
            CutDirectionMap.Add(SetCutDirectionRes.Climb, NXOpen.CAM.CutDirection.Types.Climb);
            CutDirectionMap.Add(SetCutDirectionRes.Conventional, NXOpen.CAM.CutDirection.Types.Conventional);
            CutDirectionMap.Add(SetCutDirectionRes.Follow_Boundary, NXOpen.CAM.CutDirection.Types.FollowBoundary);
            CutDirectionMap.Add(SetCutDirectionRes.Reverse_Boundary, NXOpen.CAM.CutDirection.Types.ReverseBoundary);
            CutDirectionMap.Add(SetCutDirectionRes.Mixed, NXOpen.CAM.CutDirection.Types.Mixed);
        }

        /// <summary>
        /// Two entries only, for the surface contour cut direction enum.
        /// </summary>
        private static void InitCutDirectioContourMap()
        {
            CutDirectioContourMap.Add(SetCutDirectionRes.Climb, NXOpen.CAM.SurfaceContourBuilder.CutDirectionTypes.Climb);
            CutDirectioContourMap.Add(SetCutDirectionRes.Conventional, NXOpen.CAM.SurfaceContourBuilder.CutDirectionTypes.Conventional);
        }

        /// <summary>
        /// Four cut angle kinds. They match the four members that the Ask methods put into
        /// enumCutAngle.
        /// </summary>
        private static void InitCutAngleMap()
        {
            CutAngleMap.Add(SetCutDirectionRes.Automatic, NXOpen.CAM.CutAngle.Types.Automatic);
            CutAngleMap.Add(SetCutDirectionRes.Specify, NXOpen.CAM.CutAngle.Types.Specify);
            CutAngleMap.Add(SetCutDirectionRes.Longest_Edge, NXOpen.CAM.CutAngle.Types.LongestEdge);
            CutAngleMap.Add(SetCutDirectionRes.Vector, NXOpen.CAM.CutAngle.Types.Vector);
        }

        /// <summary>
        /// Three entries for the flow cut steep containment enum.
        /// </summary>
        private static void InitCutDirectioContourFlowMap()
        {
            CutDirectioContourFlowMap.Add(SetCutDirectionRes.Climb, NXOpen.CAM.FlowCutSteepContainment.CutDirectionTypes.Climb);
            CutDirectioContourFlowMap.Add(SetCutDirectionRes.Conventional, NXOpen.CAM.FlowCutSteepContainment.CutDirectionTypes.Conventional);
            CutDirectioContourFlowMap.Add(SetCutDirectionRes.Mixed, NXOpen.CAM.FlowCutSteepContainment.CutDirectionTypes.Mixed);
        }

        /// <summary>
        /// Automatic is added here, but planar milling and cavity profile-reversed offer only
        /// inward and outward.
        /// </summary>
        private static void InitCutParametersPatternDirection()
        {
            CutParametersPatternDirectionMap.Add(SetCutDirectionRes.Inward, NXOpen.CAM.CutParametersPatternDirectionTypes.Inward);
            CutParametersPatternDirectionMap.Add(SetCutDirectionRes.Outward, NXOpen.CAM.CutParametersPatternDirectionTypes.Outward);
            CutParametersPatternDirectionMap.Add(SetCutDirectionRes.Automatic, NXOpen.CAM.CutParametersPatternDirectionTypes.Automatic);
        }

        /// <summary>
        /// Depth first always is offered only by the z-level dialog.
        /// </summary>
        private static void InitCutOrderMap()
        {
            CutOrderMap.Add(SetCutDirectionRes.Depth_First, NXOpen.CAM.CutParametersCutOrderTypes.DepthFirst);
            CutOrderMap.Add(SetCutDirectionRes.Level_First, NXOpen.CAM.CutParametersCutOrderTypes.LevelFirst);
            CutOrderMap.Add(SetCutDirectionRes.Depth_First_Always, NXOpen.CAM.CutParametersCutOrderTypes.DepthFirstAlways);
        }

        #endregion

        /// <summary>应用设置</summary>
        public override int apply_cb()
        {
            // Stays 0 on success. It becomes 1 if any builder step or map lookup throws.
            int errorCode = 0;
            int subtype, objType;
            // The subtype is read before the try block, so an exception here propagates instead of
            // being shown in the message box.
            NXOpen.UF.UFSession.GetUFSession().Obj.AskTypeAndSubtype(Operation.Tag, out objType, out subtype);
            try
            {
                // These are the same five subtype branches as in dialogShown_cb. Any other subtype
                // leaves the operation untouched and returns 0.
                if (subtype == 210)
                {
                    // The builder is opened and committed without setting any parameter, and no
                    // blocks are shown for this subtype.
                    NXOpen.CAM.SurfaceContourBuilder builder = WorkPart.CAMSetup.CAMOperationCollection.CreateSurfaceContourBuilder((NXOpen.CAM.SurfaceContour)Operation);
                    builder.Commit();
                    builder.Destroy();
                }
                else if (subtype == 261)
                {
                    NXOpen.CAM.FaceMillingBuilder builder = WorkPart.CAMSetup.CAMOperationCollection.CreateFaceMillingBuilder(Operation);
                    // The displayed text is the map key. For example, the Climb text maps to
                    // CutDirection.Types.Climb.
                    builder.CutParameters.CutDirection.Type = CutDirectionMap[this.enumCutDirection.ValueAsString];
                    // The Show flag records whether the read step found a zig-style pattern. The
                    // cut angle is written only in that case.
                    if (enumCutAngle.Show)
                    {
                        NXOpen.CAM.CutAngle cutAngle = builder.CutParameters.CutAngle;
                        cutAngle.Type = CutAngleMap[this.enumCutAngle.ValueAsString];
                        // Specify copies the number, and Vector builds a Direction. Automatic and
                        // LongestEdge need only the type.
                        if (cutAngle.Type == NXOpen.CAM.CutAngle.Types.Specify)
                            cutAngle.Value = this.doubleAngle.Value;
                        else if (cutAngle.Type == NXOpen.CAM.CutAngle.Types.Vector)
                        {
                            NXOpen.Point3d point = this.vector0.Point;
                            NXOpen.Vector3d vector = this.vector0.Vector;
                            // A new Direction object is created in the work part on each apply
                            // that uses the Vector type.
                            NXOpen.Direction direction = this.WorkPart.Directions.CreateDirection(point, vector, NXOpen.SmartObject.UpdateOption.AfterModeling);
                            cutAngle.Vector = direction;
                        }
                    }
                    // Written only when the block is shown, which the read step does only for
                    // profile patterns.
                    if (enumToolPathDirection.Show)
                        builder.CutParameters.PatternDirection = CutParametersPatternDirectionMap[this.enumToolPathDirection.ValueAsString];
                    // Commit writes the builder values to the operation, and Destroy then releases
                    // the builder. Every branch and every Ask method uses this order.
                    builder.Commit();
                    builder.Destroy();
                }
                else if (subtype == 110)
                {
                    NXOpen.CAM.PlanarMillingBuilder builder = WorkPart.CAMSetup.CAMOperationCollection.CreatePlanarMillingBuilder(Operation);
                    builder.CutParameters.CutDirection.Type = CutDirectionMap[this.enumCutDirection.ValueAsString];
                    // Cut order is written for this builder as well as the cut direction.
                    builder.CutParameters.CutOrder = CutOrderMap[this.enumCutOrder.ValueAsString];
                    if (enumCutAngle.Show)
                    {
                        NXOpen.CAM.CutAngle cutAngle = builder.CutParameters.CutAngle;
                        cutAngle.Type = CutAngleMap[this.enumCutAngle.ValueAsString];
                        if (cutAngle.Type == NXOpen.CAM.CutAngle.Types.Specify)
                            cutAngle.Value = this.doubleAngle.Value;
                        else if (cutAngle.Type == NXOpen.CAM.CutAngle.Types.Vector)
                        {
                            NXOpen.Point3d point = this.vector0.Point;
                            NXOpen.Vector3d vector = this.vector0.Vector;
                            NXOpen.Direction direction = this.WorkPart.Directions.CreateDirection(point, vector, NXOpen.SmartObject.UpdateOption.AfterModeling);
                            cutAngle.Vector = direction;
                        }
                    }
                    if (enumToolPathDirection.Show)
                        builder.CutParameters.PatternDirection = CutParametersPatternDirectionMap[this.enumToolPathDirection.ValueAsString];
                    builder.Commit();
                    builder.Destroy();
                }
                else if (subtype == 260)
                {
                    // This branch has the same steps as planar milling but uses the cavity milling
                    // builder.
                    NXOpen.CAM.CavityMillingBuilder builder = WorkPart.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder(Operation);
                    builder.CutParameters.CutDirection.Type = CutDirectionMap[this.enumCutDirection.ValueAsString];
                    builder.CutParameters.CutOrder = CutOrderMap[this.enumCutOrder.ValueAsString];
                    if (enumCutAngle.Show)
                    {
                        NXOpen.CAM.CutAngle cutAngle = builder.CutParameters.CutAngle;
                        cutAngle.Type = CutAngleMap[this.enumCutAngle.ValueAsString];
                        if (cutAngle.Type == NXOpen.CAM.CutAngle.Types.Specify)
                            cutAngle.Value = this.doubleAngle.Value;
                        else if (cutAngle.Type == NXOpen.CAM.CutAngle.Types.Vector)
                        {
                            NXOpen.Point3d point = this.vector0.Point;
                            NXOpen.Vector3d vector = this.vector0.Vector;
                            NXOpen.Direction direction = this.WorkPart.Directions.CreateDirection(point, vector, NXOpen.SmartObject.UpdateOption.AfterModeling);
                            cutAngle.Vector = direction;
                        }
                    }
                    if (enumToolPathDirection.Show)
                        builder.CutParameters.PatternDirection = CutParametersPatternDirectionMap[this.enumToolPathDirection.ValueAsString];
                    builder.Commit();
                    builder.Destroy();
                }
                else if (subtype == 263)
                {
                    // Z-level writes only direction and order. Its read step never shows the angle
                    // or pattern blocks.
                    NXOpen.CAM.ZLevelMillingBuilder builder = WorkPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(Operation);
                    builder.CutParameters.CutDirection.Type = CutDirectionMap[this.enumCutDirection.ValueAsString];
                    builder.CutParameters.CutOrder = CutOrderMap[this.enumCutOrder.ValueAsString];
                    builder.Commit();
                    builder.Destroy();
                }
            }
            catch (System.Exception ex)
            {
                // Any failure is reported with the full exception text, and 1 is returned to the
                // caller.
                errorCode = 1;
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            return errorCode;
        }


        /// <summary>
        /// Displays the dialog and reports any exception in a message box. It returns the
        /// DialogResponse with value 0 whatever the outcome.
        /// </summary>
        public NXOpen.UIStyler.DialogResponse Show()
        {
            try
            {
                theDialog.Show();
            }
            catch (System.Exception exception)
            {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, exception.ToString());
            }
            return 0;
        }

        /// <summary>初始化回调</summary>
        public override void dialogShown_cb()
        {
            // Everything is hidden first, so only the blocks the Ask method turns on are visible.
            // This needs the fields already bound by initialize_cb.
            ShowFalse();
            int subtype, objType;
            // The subtype is read again to choose the reader that matches the branch apply_cb will
            // use.
            NXOpen.UF.UFSession.GetUFSession().Obj.AskTypeAndSubtype(Operation.Tag, out objType, out subtype);
            try
            {
                // For other subtypes no Ask method runs, and every block stays hidden.
                if (subtype == 210)
                {
                    AskSurfaceContourCutDirection();
                }
                else if (subtype == 261)
                {
                    AskFaceMillingCutDirection();
                }
                else if (subtype == 110)
                {
                    AskPlanarMillingCutDirection();
                }
                else if (subtype == 260)
                {
                    AskCavityMillingCutDirection();
                }
                else if (subtype == 263)
                {
                    AskZlevelMillingCutDirection();
                }
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        
        #region Bind UIBlocks to fields     


        /// <summary>绑定界面控件</summary>
        public override void initialize_cb()
        {
            try
            {
                // The names must match the block names in the dialog resource. A block of a
                // different type makes the cast throw InvalidCastException, which the catch below
                // shows.
                enumCutDirection = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumCutDirection");
                enumToolPathDirection = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumToolPathDirection");
                enumCutOrder = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumCutOrder");
                enumCutAngle = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumCutAngle");

                doubleAngle = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleAngle");
                vector0 = (NXOpen.BlockStyler.SpecifyVector)theDialog.TopBlock.FindBlock("vector0");
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        #endregion

        /// <summary>响应布局</summary>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                // Only a change of enumCutAngle alters the layout. Other blocks are read later, in
                // apply_cb.
                if (block == enumCutDirection) { }
                else if (block == enumToolPathDirection) { }
                else if (block == enumCutOrder) { }
                else if (block == enumCutAngle)
                {
                    // The value is compared with the same resource strings used as members. For
                    // example, Specify shows the angle and hides the vector, while Automatic or
                    // Longest Edge hides both.
                    if (enumCutAngle.ValueAsString == SetCutDirectionRes.Specify)
                    {
                        doubleAngle.Show = true;
                        vector0.Show = false;
                    }
                    else if (enumCutAngle.ValueAsString == SetCutDirectionRes.Vector)
                    {
                        doubleAngle.Show = false;
                        vector0.Show = true;
                    }
                    else
                    {
                        doubleAngle.Show = false;
                        vector0.Show = false;
                    }
                }
                else if (block == doubleAngle) { }
                else if (block == vector0) { }
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>布局控件隐藏</summary>
        private void ShowFalse()
        {
            // Hides all six blocks. The Ask methods then reveal a subset, and apply_cb uses the
            // Show flags to decide what to write.
            enumCutDirection.Show = false;
            enumToolPathDirection.Show = false;
            enumCutOrder.Show = false;
            enumCutAngle.Show = false;
            doubleAngle.Show = false;
            vector0.Show = false;
        }

        /// <summary>读取表面轮廓的切削方向</summary>
        private void AskSurfaceContourCutDirection()
        {
            // Opens and commits a builder but fills no block, so the dialog shows no inputs for
            // this subtype.
            NXOpen.CAM.SurfaceContourBuilder builder = WorkPart.CAMSetup.CAMOperationCollection.CreateSurfaceContourBuilder((NXOpen.CAM.CAMObject)Operation);
            builder.Commit();
            builder.Destroy();
        }

        /// <summary>读取面铣的切削方向</summary>
        private void AskFaceMillingCutDirection()
        {
            NXOpen.CAM.FaceMillingBuilder builder = WorkPart.CAMSetup.CAMOperationCollection.CreateFaceMillingBuilder((NXOpen.CAM.CAMObject)Operation);
            // The current cut pattern decides which extra blocks besides cut direction are
            // offered.
            NXOpen.CAM.CutPatternBuilder.Types type = builder.CutPattern.CutPattern;

            // The map must be filled before GetKey below and before the lookups in apply_cb.
            InitCutDirectionMap();
            enumCutDirection.Show = true;
            // Only climb and conventional are offered here, out of the five mapped kinds.
            string[] cutDirAry = { SetCutDirectionRes.Climb.ToString(), SetCutDirectionRes.Conventional.ToString() };
            enumCutDirection.SetEnumMembers(cutDirAry);
            // GetKey maps the operation's current enum back to its display text so the block opens
            // on the stored value.
            enumCutDirection.ValueAsString = CutDirectionMap.GetKey(builder.CutParameters.CutDirection.Type);
            // Follow, spiral and zigzag patterns get no block beyond cut direction.
            if (type == NXOpen.CAM.CutPatternBuilder.Types.Follow || type == NXOpen.CAM.CutPatternBuilder.Types.Spiral || type == NXOpen.CAM.CutPatternBuilder.Types.Zigzag) { }
            else if (type == NXOpen.CAM.CutPatternBuilder.Types.Profile || type == NXOpen.CAM.CutPatternBuilder.Types.ProfileReversed)
            {
                // Profile patterns offer inward, outward and automatic tool path direction.
                InitCutParametersPatternDirection();
                enumToolPathDirection.Show = true;
                string[] pattenAry = { SetCutDirectionRes.Inward, SetCutDirectionRes.Outward, SetCutDirectionRes.Automatic };
                enumToolPathDirection.SetEnumMembers(pattenAry);
                enumToolPathDirection.ValueAsString = CutParametersPatternDirectionMap.GetKey(builder.CutParameters.PatternDirection);
            }
            else if (type == NXOpen.CAM.CutPatternBuilder.Types.Zigzagger || type == NXOpen.CAM.CutPatternBuilder.Types.ZigzaggerXY || type == NXOpen.CAM.CutPatternBuilder.Types.ZigWithContour)
            {
                // Zig-style patterns offer the cut angle. The sub-block shown for Specify or
                // Vector follows the same rule as update_cb.
                InitCutAngleMap();
                enumCutAngle.Show = true;
                string[] cutAngleAry = { SetCutDirectionRes.Automatic.ToString(), SetCutDirectionRes.Specify.ToString(), SetCutDirectionRes.Longest_Edge.ToString(), SetCutDirectionRes.Vector.ToString() };
                enumCutAngle.SetEnumMembers(cutAngleAry);
                NXOpen.CAM.CutAngle cutAngle = builder.CutParameters.CutAngle;
                NXOpen.CAM.CutAngle.Types cutAngleType = cutAngle.Type;
                enumCutAngle.ValueAsString = CutAngleMap.GetKey(cutAngleType);
                if (cutAngleType == NXOpen.CAM.CutAngle.Types.Specify)
                {
                    doubleAngle.Show = true;
                    doubleAngle.Value = cutAngle.Value;
                }
                else if (cutAngleType == NXOpen.CAM.CutAngle.Types.Vector)
                {
                    vector0.Show = true;
                    // The stored Direction's origin and vector seed vector0, so apply_cb can
                    // rebuild an equivalent Direction.
                    vector0.Point = cutAngle.Vector.Origin;
                    vector0.Vector = cutAngle.Vector.Vector;
                }
            }
            // The builder is committed and destroyed even though this method only reads values.
            builder.Commit();
            builder.Destroy();
        }

        /// <summary>读取平面铣的切削方向</summary>
        private void AskPlanarMillingCutDirection()
        {
            // Planar milling offers four cut direction choices, including follow and reverse
            // boundary, and two cut orders.
            NXOpen.CAM.PlanarMillingBuilder builder = WorkPart.CAMSetup.CAMOperationCollection.CreatePlanarMillingBuilder((NXOpen.CAM.CAMObject)Operation);
            NXOpen.CAM.CutPatternBuilder.Types type = builder.CutPattern.CutPattern;

            InitCutDirectionMap();
            enumCutDirection.Show = true;
            string[] cutDirAry = { SetCutDirectionRes.Climb.ToString(), SetCutDirectionRes.Conventional.ToString(), SetCutDirectionRes.Follow_Boundary.ToString(), SetCutDirectionRes.Reverse_Boundary.ToString() };
            enumCutDirection.SetEnumMembers(cutDirAry);
            enumCutDirection.ValueAsString = CutDirectionMap.GetKey(builder.CutParameters.CutDirection.Type);

            InitCutOrderMap();
            enumCutOrder.Show = true;
            string[] cutOrderAry = { SetCutDirectionRes.Depth_First.ToString(), SetCutDirectionRes.Level_First.ToString() };
            enumCutOrder.SetEnumMembers(cutOrderAry);
            enumCutOrder.ValueAsString = CutOrderMap.GetKey(builder.CutParameters.CutOrder);

            // Planar milling lists parallel direction instead of spiral among the patterns with no
            // extra block.
            if (type == NXOpen.CAM.CutPatternBuilder.Types.Follow || type == NXOpen.CAM.CutPatternBuilder.Types.Direction_Parallel || type == NXOpen.CAM.CutPatternBuilder.Types.Zigzag) { }
            else if (type == NXOpen.CAM.CutPatternBuilder.Types.Profile || type == NXOpen.CAM.CutPatternBuilder.Types.ProfileReversed)
            {
                InitCutParametersPatternDirection();
                enumToolPathDirection.Show = true;
                // Only inward and outward are offered here.
                string[] pattenAry = { SetCutDirectionRes.Inward, SetCutDirectionRes.Outward };
                enumToolPathDirection.SetEnumMembers(pattenAry);
                enumToolPathDirection.ValueAsString = CutParametersPatternDirectionMap.GetKey(builder.CutParameters.PatternDirection);
            }
            else if (type == NXOpen.CAM.CutPatternBuilder.Types.Zigzagger || type == NXOpen.CAM.CutPatternBuilder.Types.ZigzaggerXY || type == NXOpen.CAM.CutPatternBuilder.Types.ZigWithContour)
            {
                InitCutAngleMap();
                enumCutAngle.Show = true;
                string[] cutAngleAry = { SetCutDirectionRes.Automatic.ToString(), SetCutDirectionRes.Specify.ToString(), SetCutDirectionRes.Longest_Edge.ToString(), SetCutDirectionRes.Vector.ToString() };
                enumCutAngle.SetEnumMembers(cutAngleAry);
                NXOpen.CAM.CutAngle cutAngle = builder.CutParameters.CutAngle;
                NXOpen.CAM.CutAngle.Types cutAngleType = cutAngle.Type;
                enumCutAngle.ValueAsString = CutAngleMap.GetKey(cutAngleType);
                if (cutAngleType == NXOpen.CAM.CutAngle.Types.Specify)
                {
                    doubleAngle.Show = true;
                    doubleAngle.Value = cutAngle.Value;
                }
                else if (cutAngleType == NXOpen.CAM.CutAngle.Types.Vector)
                {
                    vector0.Show = true;
                    vector0.Point = cutAngle.Vector.Origin;
                    vector0.Vector = cutAngle.Vector.Vector;
                }
            }
            builder.Commit();
            builder.Destroy();
        }

        /// <summary>读取型腔铣的切削方向</summary>
        private void AskCavityMillingCutDirection()
        {
            // Cavity milling offers two cut directions and two cut orders.
            NXOpen.CAM.CavityMillingBuilder builder = WorkPart.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder((NXOpen.CAM.CAMObject)Operation);
            NXOpen.CAM.CutPatternBuilder.Types type = builder.CutPattern.CutPattern;

            InitCutDirectionMap();
            enumCutDirection.Show = true;
            string[] cutDirAry = { SetCutDirectionRes.Climb.ToString(), SetCutDirectionRes.Conventional.ToString() };
            enumCutDirection.SetEnumMembers(cutDirAry);
            enumCutDirection.ValueAsString = CutDirectionMap.GetKey(builder.CutParameters.CutDirection.Type);

            InitCutOrderMap();
            enumCutOrder.Show = true;
            string[] cutOrderAry = { SetCutDirectionRes.Depth_First.ToString(), SetCutDirectionRes.Level_First.ToString() };
            enumCutOrder.SetEnumMembers(cutOrderAry);
            enumCutOrder.ValueAsString = CutOrderMap.GetKey(builder.CutParameters.CutOrder);

            // Only Profile offers automatic. ProfileReversed, in the next branch, offers just
            // inward and outward.
            if (type == NXOpen.CAM.CutPatternBuilder.Types.Follow || type == NXOpen.CAM.CutPatternBuilder.Types.Zigzag) { }
            else if (type == NXOpen.CAM.CutPatternBuilder.Types.Profile)
            {
                InitCutParametersPatternDirection();
                enumToolPathDirection.Show = true;
                string[] pattenAry = { SetCutDirectionRes.Inward, SetCutDirectionRes.Outward, SetCutDirectionRes.Automatic };
                enumToolPathDirection.SetEnumMembers(pattenAry);
                enumToolPathDirection.ValueAsString = CutParametersPatternDirectionMap.GetKey(builder.CutParameters.PatternDirection);
            }
            else if (type == NXOpen.CAM.CutPatternBuilder.Types.ProfileReversed)
            {
                InitCutParametersPatternDirection();
                enumToolPathDirection.Show = true;
                string[] pattenAry = { SetCutDirectionRes.Inward, SetCutDirectionRes.Outward };
                enumToolPathDirection.SetEnumMembers(pattenAry);
                enumToolPathDirection.ValueAsString = CutParametersPatternDirectionMap.GetKey(builder.CutParameters.PatternDirection);
            }
            else if (type == NXOpen.CAM.CutPatternBuilder.Types.Zigzagger || type == NXOpen.CAM.CutPatternBuilder.Types.ZigzaggerXY || type == NXOpen.CAM.CutPatternBuilder.Types.ZigWithContour)
            {
                InitCutAngleMap();
                enumCutAngle.Show = true;
                string[] cutAngleAry = { SetCutDirectionRes.Automatic.ToString(), SetCutDirectionRes.Specify.ToString(), SetCutDirectionRes.Longest_Edge.ToString(), SetCutDirectionRes.Vector.ToString() };
                enumCutAngle.SetEnumMembers(cutAngleAry);
                NXOpen.CAM.CutAngle cutAngle = builder.CutParameters.CutAngle;
                NXOpen.CAM.CutAngle.Types cutAngleType = cutAngle.Type;
                enumCutAngle.ValueAsString = CutAngleMap.GetKey(cutAngleType);
                if (cutAngleType == NXOpen.CAM.CutAngle.Types.Specify)
                {
                    doubleAngle.Show = true;
                    doubleAngle.Value = cutAngle.Value;
                }
                else if (cutAngleType == NXOpen.CAM.CutAngle.Types.Vector)
                {
                    vector0.Show = true;
                    vector0.Point = cutAngle.Vector.Origin;
                    vector0.Vector = cutAngle.Vector.Vector;
                }
            }
            builder.Commit();
            builder.Destroy();
        }

        /// <summary>读取深度轮廓加工的切削方向</summary>
        private void AskZlevelMillingCutDirection()
        {
            // Z-level milling offers three cut directions including mixed and three cut orders. It
            // has no pattern-dependent blocks.
            NXOpen.CAM.ZLevelMillingBuilder builder = WorkPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder((NXOpen.CAM.CAMObject)Operation);

            InitCutDirectionMap();
            enumCutDirection.Show = true;
            string[] cutDirAry = { SetCutDirectionRes.Climb.ToString(), SetCutDirectionRes.Conventional.ToString(), SetCutDirectionRes.Mixed.ToString() };
            enumCutDirection.SetEnumMembers(cutDirAry);
            enumCutDirection.ValueAsString = CutDirectionMap.GetKey(builder.CutParameters.CutDirection.Type);

            InitCutOrderMap();
            enumCutOrder.Show = true;
            string[] cutOrderAry = { SetCutDirectionRes.Depth_First.ToString(), SetCutDirectionRes.Level_First.ToString(), SetCutDirectionRes.Depth_First_Always.ToString() };
            enumCutOrder.SetEnumMembers(cutOrderAry);
            enumCutOrder.ValueAsString = CutOrderMap.GetKey(builder.CutParameters.CutOrder);

            builder.Commit();
            builder.Destroy();
        }
    }
}
