/*
 * Builds NX drafting annotations in the work part. It can create an ordinate origin, ordinate
 * dimensions measured from that origin, and horizontal, vertical or minor-angle dimensions between
 * two objects, as well as leader notes, circled ID-symbol balloons, attribute-linked labels,
 * custom symbols, QR-code images and PMI notes. The ordinate path needs CreateCorrdinate first:
 * its returned tag is the origin that AddOriginDimension binds each ordinate dimension to, and
 * both apply GetOrdinateDimensionPreferences so origin and ordinates share one style. The
 * builder-based methods commit a builder and destroy it in a finally block, returning null when
 * any step throws. AddQRCode saves a temporary JPEG and hands it to SheetImportImage, which places
 * it on the sheet and deletes the file.
 */
using DormeTia.Model.Base;
using DormeTia.Utils;
using NXOpen;
using NXOpen.Annotations;
using System;
using System.Linq;
using Text = NXOpen.Annotations.Text;
using System.IO;
using GalnoZo.Config;

namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// 图纸标注
    /// </summary>
    public class DimensionHelper
    {
        #region 尺寸标注

        /// <summary>
        /// 创建尺寸标注的整体坐标系
        /// </summary>
        /// <param name="nxobject"></param>
        /// <param name="view"></param>
        /// <returns></returns>
        public static Tag CreateCorrdinate(Tag nxobject, string view)
        {
            // An empty or null view name yields Tag.Null without touching the part, so callers
            // should check for Tag.Null before passing the result on to AddOriginDimension.
            if (string.IsNullOrEmpty(view))
                return Tag.Null;
            var workPart = Session.GetSession().Parts.Work;
            // The drafting view is looked up by name; the origin is associated with the given
            // object as it appears in this view.
            var nxDraftingView = workPart.DraftingViews.FindObject(view);
            var associativity1 = workPart.Annotations.NewAssociativity();
            // The tag is resolved to a live object, and the Control point option attaches the
            // origin at that object's control point.
            associativity1.FirstObject = (NXObject)NXOpen.Utilities.NXObjectManager.Get(nxobject);
            associativity1.ObjectView = nxDraftingView;
            associativity1.PointOption = NXOpen.Annotations.AssociativityPointOption.Control;
            var properties1 = workPart.Annotations.NewDimensionData();
            // An ordinate origin needs only associativity slot 1. The placement point given to the
            // create call is (0,0,0). The dimension data is disposed once the dimension exists,
            // since it is no longer read.
            properties1.SetAssociativity(1, new Associativity[] { associativity1 });
            var dim = workPart.Dimensions.CreateOrdinateOriginDimension(properties1, new Point3d(0.0, 0.0, 0.0));
            properties1.Dispose();
            //创建默认的尺寸参数
            var preferences = dim.GetDimensionPreferences();
            // Preferences are read from the new dimension, edited, then written back. Edits to the
            // narrow, radius and ordinate sub-objects only reach the parent through the matching
            // Set calls below, so each Get must be paired with its Set before Dispose.
            preferences.TextOrientation = NXOpen.Annotations.TextOrientation.Aligned;
            var narrowDimensionPreferences = preferences.GetNarrowDimensionPreferences();
            narrowDimensionPreferences.DimensionDisplayOption = NXOpen.Annotations.NarrowDisplayOption.None;
            var diameterRadiusPreferences = preferences.GetDiameterRadiusPreferences();
            diameterRadiusPreferences.FoldedRadiusAngle = 45.0;
            preferences.TextPosition = NXOpen.Annotations.TextPosition.Above;
            // Applies the shared ordinate style (positive direction right, value-only origin,
            // horizontal text) so this origin matches the ordinate dimensions that
            // AddOriginDimension later attaches to it.
            preferences.SetOrdinateDimensionPreferences(GetOrdinateDimensionPreferences(preferences));
            preferences.SetNarrowDimensionPreferences(narrowDimensionPreferences);
            preferences.SetDiameterRadiusPreferences(diameterRadiusPreferences);
            var lineAndArrowPreferences = dim.GetLineAndArrowPreferences();
            // Line and arrow settings are stored apart from the dimension preferences and need
            // their own Set call; the datum runs 3 drawing units past the arrow.
            lineAndArrowPreferences.DatumLengthPastArrow = 3;
            dim.SetDimensionPreferences(preferences);
            dim.SetLineAndArrowPreferences(lineAndArrowPreferences);
            // Only a one-decimal nominal display is raised to two decimals; any other count,
            // including zero, is left as NX created it.
            if (dim.NominalDecimalPlaces == 1)
            {
                dim.NominalDecimalPlaces = 2;
            }

            // The preference wrappers are disposed only after both Set calls have copied them onto
            // the dimension; disposing earlier would drop the edits.
            narrowDimensionPreferences.Dispose();
            diameterRadiusPreferences.Dispose();
            preferences.Dispose();
            lineAndArrowPreferences.Dispose();
            //0值不显示在基线上
            EditSettingsBuilder annotationEditSettingsBuilder1 = null;
            // Hiding the zero value at the baseline is an annotation style setting, not a
            // dimension preference. It therefore goes through an edit-settings builder scoped to
            // this single dimension, which must be committed before it is destroyed.
            annotationEditSettingsBuilder1 =
            workPart.SettingsManager.CreateAnnotationEditSettingsBuilder(
                new DisplayableObject[] { dim });
            annotationEditSettingsBuilder1.AnnotationStyle.OrdinateStyle.DisplayZeroAtBaseline = false;
            annotationEditSettingsBuilder1.Commit();
            annotationEditSettingsBuilder1.Destroy();
            // The tag, not the object, is returned so the caller can pass it straight to
            // AddOriginDimension as OrdinateTag.
            return dim.Tag;
        }


        /// <summary>
        /// 添加原点尺寸标注
        /// </summary>
        /// <param name="OrdinateTag"></param>
        /// <param name="view"></param>
        /// <param name="dimensionObject"></param>
        /// <param name="priimaryDimensionDecimalPlaces"></param>
        /// <returns></returns>
        public static OrdinateDimension AddOriginDimension(Tag OrdinateTag, string view,
            DimensionObject dimensionObject, int priimaryDimensionDecimalPlaces)
        {
            var workPart = Session.GetSession().Parts.Work;
            // The tag is expected to come from CreateCorrdinate; the as-cast gives null when it
            // names any other kind of object.
            var ordinateOriginDimension =
               NXOpen.Utilities.NXObjectManager.Get(OrdinateTag) as OrdinateOriginDimension;
            var nxDraftingView = workPart.DraftingViews.FindObject(view);
            //第一个Associativity
            var associativity2 = workPart.Annotations.NewAssociativity();
            // Slot 1 ties the new ordinate dimension to the shared origin, seen in the same
            // drafting view.
            associativity2.FirstObject = ordinateOriginDimension;
            associativity2.ObjectView = nxDraftingView;
            associativity2.PointOption = NXOpen.Annotations.AssociativityPointOption.Control;
            //第二个Associativity 
            var associativity1 = workPart.Annotations.NewAssociativity();
            // Slot 2 is the measured object, resolved from Object1's point tag and attached at its
            // control point.
            associativity1.FirstObject =
                (NXObject)NXOpen.Utilities.NXObjectManager.Get(dimensionObject.Object1.PointTag);
            associativity1.ObjectView = nxDraftingView;
            associativity1.PointOption = NXOpen.Annotations.AssociativityPointOption.Control;
            // DimensionLocation is used twice: here as the point from which the margin is
            // inferred, and later in AppenStyle as the text position when the dogleg option is
            // Moved.
            var measurePoint = dimensionObject.DimensionLocation;
            NXOpen.Annotations.OrdinateMargin ordinateMargin;

            // DimensionType Vertical gives a vertical margin; every other type, Horizontal
            // included, gives a horizontal margin. The same test picks the creation call further
            // down, so the margin and the dimension always share an axis.
            if (dimensionObject.DimensionType == DimensionTypeEnum.Vertical)
                ordinateMargin = workPart.Annotations.OrdinateMargins.CreateInferredMargin(
                     ordinateOriginDimension, measurePoint, NXOpen.Annotations.OrdinateDimension.AxisType.Vertical);
            else
                ordinateMargin = workPart.Annotations.OrdinateMargins.CreateInferredMargin(
                     ordinateOriginDimension, measurePoint, NXOpen.Annotations.OrdinateDimension.AxisType.Horizontal);
            //第三个Associativity
            var associativity3 = workPart.Annotations.NewAssociativity();
            // Slot 3 carries the inferred margin; no view is set on this associativity.
            associativity3.FirstObject = ordinateMargin;
            // Starts from the part's default dimension preferences rather than the origin's own,
            // then overlays the shared ordinate style so the new dimension still matches the
            // origin.
            var dimensionPreferences1 = workPart.Annotations.Preferences.GetDimensionPreferences();
            dimensionPreferences1.SetOrdinateDimensionPreferences(GetOrdinateDimensionPreferences(dimensionPreferences1));
            var properties1 = workPart.Annotations.NewDimensionData();
            // Slot numbers pair with the associativities prepared above: 1 is the origin, 2 the
            // measured point and 3 the margin.
            properties1.SetAssociativity(1, new[] { associativity2 });
            properties1.SetAssociativity(2, new[] { associativity1 });
            properties1.SetAssociativity(3, new[] { associativity3 });
            properties1.SetDimensionPreferences(dimensionPreferences1);
            OrdinateDimension ordinateDimension;
            // The placement point passed here is (0,0,0); the visible text position comes from the
            // margin and, for a Moved dogleg, from AppenStyle.
            if (dimensionObject.DimensionType == DimensionTypeEnum.Vertical)
                ordinateDimension = workPart.Dimensions.CreateVerticalOrdinateDimension(properties1, new Point3d(0.0, 0.0, 0.0));
            else
                ordinateDimension = workPart.Dimensions.CreateHorizontalOrdinateDimension(properties1, new Point3d(0.0, 0.0, 0.0));
            // GetLinerTol edits the tolerance it is given and returns that same object. Disposing
            // toler after SetTolerance therefore releases the copy read here.
            var tol = ordinateDimension.GetTolerance();
            var toler = GetLinerTol(tol, priimaryDimensionDecimalPlaces);
            ordinateDimension.SetTolerance(toler);
            toler.Dispose();

            // Text is appended only when DimText is non-empty. IsBeforeText chooses the side: for
            // example, DimText "2X" with IsBeforeText true prints 2X ahead of the value, while
            // false prints it after the value.
            if (!string.IsNullOrEmpty(dimensionObject.DimText))
            {
                var strings7 = new string[] { dimensionObject.DimText };
                var appendedText5 = workPart.Annotations.NewAppendedText();
                if (dimensionObject.IsBeforeText)
                    appendedText5.SetBeforeText(strings7);
                else
                    appendedText5.SetAfterText(strings7);
                ordinateDimension.SetAppendedText(appendedText5);
            }
            // AppenStyle runs after creation because it edits the committed dimension: its
            // tolerance type, its dogleg option and, for a Moved dogleg, its text position.
            AppenStyle(ordinateDimension, dimensionObject, priimaryDimensionDecimalPlaces);
            // The associativities, preferences and dimension data are released only now, after the
            // create call that reads them has finished.
            associativity2.Dispose();
            associativity1.Dispose();
            associativity3.Dispose();
            dimensionPreferences1.Dispose();
            properties1.Dispose();

            return ordinateDimension;
        }
        /// <summary>
        /// 获取尺寸原点的的标注参数
        /// </summary>
        /// <param name="dimensionPreferences"></param>
        /// <returns></returns>
        static NXOpen.Annotations.OrdinateDimensionPreferences GetOrdinateDimensionPreferences(NXOpen.Annotations.DimensionPreferences dimensionPreferences)
        {
            // Returns the ordinate sub-preferences of the given object with the shared style
            // written onto them. The caller must still pass the result to
            // SetOrdinateDimensionPreferences, because editing this object alone does not change
            // its parent.
            var ordinateDimensionPreferences =
                dimensionPreferences.GetOrdinateDimensionPreferences();
            ordinateDimensionPreferences.PositiveDirection =
                NXOpen.Annotations.OrdinatePositiveDirection.Right;
            ordinateDimensionPreferences.OriginDisplay =
                NXOpen.Annotations.OrdinateOriginDisplayOption.ValueOnly;
            // An empty user-defined text, together with the ValueOnly origin display, leaves the
            // origin showing just its value.
            ordinateDimensionPreferences.UserDefinedText = "";
            ordinateDimensionPreferences.AlignSymbolWithBaseline = false;
            ordinateDimensionPreferences.LineArrowDisplayOption =
                NXOpen.Annotations.OrdinateLineArrowDisplayOption.BaseFeature;
            ordinateDimensionPreferences.TextOrientation =
                NXOpen.Annotations.TextOrientation.Horizontal;
            return ordinateDimensionPreferences;
        }

        /// <summary>
        ///添加其他尺寸标注
        /// </summary>
        /// <param name="dimensionTwo"></param>
        /// <param name="view"></param>
        /// <param name="dimensionPreferences"></param>
        public static void AddDimension(DimensionObject dimensionTwo, string view, int dimensionPreferences)
        {
            var workPart = Session.GetSession().Parts.Work;
            var view2 = workPart.DraftingViews.FindObject(view);

            // The first associativity binds to Object1 at its control point. If that object is a
            // drafting Line, it is switched to a through-point line reference picked at the line's
            // start point, with no second object and zero angle.
            var associativity2 = workPart.Annotations.NewAssociativity();
            associativity2.PointOption = NXOpen.Annotations.AssociativityPointOption.Control;
            associativity2.FirstObject =
                (NXObject)NXOpen.Utilities.NXObjectManager.Get(dimensionTwo.Object1.PointTag);
            associativity2.ObjectView = view2;
            if (associativity2.FirstObject is Line)
            {
                var line = associativity2.FirstObject as Line;
                associativity2.PickPoint = line.StartPoint;
                associativity2.SecondObject = null;
                associativity2.Angle = 0;
                associativity2.PointOption = NXOpen.Annotations.AssociativityPointOption.None;
                associativity2.LineOption = NXOpen.Annotations.AssociativityLineOption.ThroughPoint;
            }

            // The second associativity is built the same way from Object2, including the same
            // switch when Object2 is a Line.
            var associativity1 = workPart.Annotations.NewAssociativity();
            associativity1.PointOption = NXOpen.Annotations.AssociativityPointOption.Control;
            associativity1.FirstObject =
                (NXObject)NXOpen.Utilities.NXObjectManager.Get(dimensionTwo.Object2.PointTag);
            associativity1.ObjectView = view2;
            if (associativity1.FirstObject is Line)
            {
                var line = associativity1.FirstObject as Line;
                associativity1.PickPoint = line.StartPoint;
                associativity1.SecondObject = null;
                associativity1.Angle = 0;
                associativity1.PointOption = NXOpen.Annotations.AssociativityPointOption.None;
                associativity1.LineOption = NXOpen.Annotations.AssociativityLineOption.ThroughPoint;
            }

            var properties1 = workPart.Annotations.NewDimensionData();
            // Object1 fills slot 1 and Object2 fills slot 2; together the pair defines what is
            // measured.
            properties1.SetAssociativity(1, new[] { associativity2 });
            properties1.SetAssociativity(2, new[] { associativity1 });

            NXOpen.Annotations.Dimension dim;
            // The dimension kind depends first on Object1 alone. If Object1 is a Line, a minor
            // angular dimension is made whatever DimensionType says. Otherwise Horizontal gives a
            // horizontal dimension and any other type a vertical one. Only the two linear branches
            // set tolerance decimal places.
            if (associativity2.FirstObject is Line)
                dim = workPart.Dimensions.CreateMinorAngularDimension(properties1,
                    new Point3d(0.0, 0.0, 0.0));
            else if (dimensionTwo.DimensionType == DimensionTypeEnum.Horizontal)
            {
                dim = workPart.Dimensions.CreateHorizontalDimension(properties1,
                    new Point3d(0.0, 0.0, 0.0));
                var horizontalDimension = (HorizontalDimension)dim;
                // Despite its name, the dimensionPreferences argument is an integer decimal-place
                // count; GetLinerTol writes it into the tolerance's primary decimal places.
                NXOpen.Annotations.LinearTolerance toler = GetLinerTol(horizontalDimension.GetTolerance(), dimensionPreferences);

                horizontalDimension.SetTolerance(toler);
                toler.Dispose();
            }
            else
            {
                dim = workPart.Dimensions.CreateVerticalDimension(properties1,
                    new Point3d(0.0, 0.0, 0.0));
                var verticalDimension = (VerticalDimension)dim;
                NXOpen.Annotations.LinearTolerance toler = GetLinerTol(verticalDimension.GetTolerance(), dimensionPreferences);

                verticalDimension.SetTolerance(toler);
                toler.Dispose();
            }

            var dimensionPreferences1 = dim.GetDimensionPreferences();
            var formatPreferences = dimensionPreferences1.GetUnitsFormatPreferences();
            formatPreferences.DisplayTrailingZeros = true;
            dimensionPreferences1.SetUnitsFormatPreferences(formatPreferences);
            formatPreferences.Dispose();
            // With origin centring off, AnnotationOrigin puts the text at DimensionLocation, and
            // the leader is set to leave on the right.
            dim.IsOriginCentered = false;
            dim.AnnotationOrigin = dimensionTwo.DimensionLocation;
            dim.LeaderOrientation = NXOpen.Annotations.LeaderOrientation.Right;
            // Appended text follows the same rule as in AddOriginDimension: only a non-empty
            // DimText is added, placed before or after the value according to IsBeforeText.
            if (!string.IsNullOrEmpty(dimensionTwo.DimText))
            {
                var strings7 = new string[] { dimensionTwo.DimText };
                var appendedText5 = workPart.Annotations.NewAppendedText();
                if (dimensionTwo.IsBeforeText)
                    appendedText5.SetBeforeText(strings7);
                else
                    appendedText5.SetAfterText(strings7);
                dim.SetAppendedText(appendedText5);
            }
            // Nothing is returned; the created dimension stays in the part but this method gives
            // the caller no reference to it.
            associativity2.Dispose();
            associativity1.Dispose();
            properties1.Dispose();
        }
        /// <summary>
        /// 附加样式
        /// </summary>
        /// <param name="ordinateDimension"></param>
        /// <param name="dimensionObject"></param>
        /// <param name="priimaryDimensionDecimalPlaces"></param>
        static void AppenStyle(OrdinateDimension ordinateDimension, DimensionObject dimensionObject, int priimaryDimensionDecimalPlaces)
        {
            // The tolerance is read from the dimension again, so its decimal places are set once
            // more here, together with ToleranceType taken from the dimension object.
            NXOpen.Annotations.LinearTolerance tol1 = ordinateDimension.GetTolerance();
            var toler = GetLinerTol(tol1, priimaryDimensionDecimalPlaces);
            toler.ToleranceType = dimensionObject.ToleranceType;
            ordinateDimension.SetTolerance(toler);

            toler.Dispose();
            //  标注位置
            Point3d dimensionPoint = ordinateDimension.AnnotationOrigin;
            // The dogleg option is an ordinate sub-preference. It must be set on the ordinate
            // preferences, copied into the dimension preferences, and those written back to the
            // dimension, in that order.
            var dimensionPreferences = ordinateDimension.GetDimensionPreferences();
            var ordDimPrefs = dimensionPreferences.GetOrdinateDimensionPreferences();
            ordDimPrefs.DoglegCreationOption = dimensionObject.DoglegCreationOption;
            dimensionPreferences.SetOrdinateDimensionPreferences(ordDimPrefs);
            ordinateDimension.SetDimensionPreferences(dimensionPreferences);
            ordDimPrefs.Dispose();
            // Only a Moved dogleg moves the text to DimensionLocation; any other option keeps the
            // position NX assigned at creation.
            if (dimensionObject.DoglegCreationOption == NXOpen.Annotations.OrdinateDoglegCreationOption.Moved)
            {
                ordinateDimension.AnnotationOrigin = dimensionObject.DimensionLocation;
            }
        }

        /// <summary>
        /// 设置偏差精度
        /// </summary>
        /// <param name="tol"></param>
        /// <param name="priimaryDimensionDecimalPlaces"></param>
        /// <returns></returns>
        private static NXOpen.Annotations.LinearTolerance GetLinerTol(NXOpen.Annotations.LinearTolerance tol, int priimaryDimensionDecimalPlaces)
        {
            // Changes the passed tolerance in place and returns that same instance, so callers own
            // and must dispose one object, not two.
            tol.PrimaryDimensionDecimalPlaces = priimaryDimensionDecimalPlaces;
            return tol;
        }


        #endregion



        #region 图纸工程符号

        /// <summary>
        /// 绘制引线和注释
        /// </summary>
        /// <param name="leaderNote"></param>
        /// <returns></returns>
        public static NXOpen.NXObject DrawLeaderNote(LeaderNoteBase leaderNote)
        {
            // Declared outside the try so the finally block can destroy the builder even when a
            // later step throws.
            NXOpen.Annotations.DraftingNoteBuilder noteBuilder1 = null;
            try
            {
                var work = Session.GetSession().Parts.Work;
                //创建 DraftingNote
                noteBuilder1 = work.Annotations.CreateDraftingNoteBuilder(null);
                //创建 OriginAssociativeData
                var associativeOriginData = new NXOpen.Annotations.Annotation.AssociativeOriginData();
                // With no view, the origin data keeps its defaults. With a view, a target object
                // makes the note relative to geometry in that view; without a target object it is
                // relative to the view itself.
                if (leaderNote.View != null)
                {
                    //如果有引线指向的对象
                    if (leaderNote.ClassObject != null)
                    {
                        associativeOriginData.OriginType = NXOpen.Annotations.AssociativeOriginType.RelativeToGeometry;
                        //创建 OriginAssociativeData
                        associativeOriginData.ViewOfGeometry = leaderNote.View;
                    }
                    else
                    {
                        associativeOriginData.OriginType = NXOpen.Annotations.AssociativeOriginType.RelativeToView;
                        associativeOriginData.View = leaderNote.View;
                    }

                }
                // LocationType decides which side of the note each leader stub leaves from; every
                // leader below uses the same side and a stub size of 3.
                NXOpen.Annotations.LeaderSide leaderSide = leaderNote.LocationType;
                //如果是连接到对象上
                if (leaderNote.ClassObject != null)
                {
                    // One dot-headed leader runs to ClassObject at ArrowsPoint, and a point object
                    // is created there as the geometry point for the relative-to-geometry origin.
                    var leaderData = work.Annotations.CreateLeaderData();
                    leaderData.Arrowhead = NXOpen.Annotations.LeaderData.ArrowheadType.Dot;
                    leaderData.StubSide = leaderSide;
                    leaderData.StubSize = 3;
                    associativeOriginData.PointOnGeometry = NXOpen.Session.GetSession().Parts.Work.Points.CreatePoint(leaderNote.ArrowsPoint);
                    leaderData.Leader.SetValue(leaderNote.ClassObject, leaderNote.View, leaderNote.ArrowsPoint);
                    noteBuilder1.Leader.Leaders.Append(leaderData);
                }
                else
                {
                    // Without a target object, a null or empty ArrowsPoints gives one free leader
                    // ending at ArrowsPoint, with no object and no view. Otherwise one leader is
                    // added per entry, using the key as the arrow point and the value as the
                    // attached object.
                    if (leaderNote.ArrowsPoints == null || leaderNote.ArrowsPoints.Count < 1)
                    {
                        var leaderData = work.Annotations.CreateLeaderData();
                        leaderData.Arrowhead = NXOpen.Annotations.LeaderData.ArrowheadType.Dot;
                        leaderData.StubSide = leaderSide;
                        leaderData.StubSize = 3;
                        leaderData.Leader.SetValue(null, null, leaderNote.ArrowsPoint);
                        noteBuilder1.Leader.Leaders.Append(leaderData);
                    }
                    else
                    {
                        foreach (var keyValuePair in leaderNote.ArrowsPoints)
                        {
                            var leaderData = work.Annotations.CreateLeaderData();
                            leaderData.Arrowhead = NXOpen.Annotations.LeaderData.ArrowheadType.Dot;
                            leaderData.StubSide = leaderSide;
                            leaderData.StubSize = 3;
                            associativeOriginData.PointOnGeometry = NXOpen.Session.GetSession().Parts.Work.Points.CreatePoint(keyValuePair.Key);
                            leaderData.Leader.SetValue(keyValuePair.Value, leaderNote.View, keyValuePair.Key);
                            noteBuilder1.Leader.Leaders.Append(leaderData);
                        }
                    }
                }

                // A FontSize of zero or less keeps the builder's default text size.
                if (leaderNote.FontSize > 0)
                {
                    noteBuilder1.Style.LetteringStyle.GeneralTextSize = leaderNote.FontSize;
                }
                //字体大小
                try
                {
                    // The font is registered by name as a TrueType font. Any failure is swallowed,
                    // so the note is still created in the default font.
                    int font = work.Fonts.AddFont("helios", NXOpen.FontCollection.Type.WindowsTrueType);
                    noteBuilder1.Style.LetteringStyle.GeneralTextFont = font;
                    noteBuilder1.Style.LetteringStyle.GeneralTextCharSpaceFactor = 1;
                }
                catch (Exception)
                {

                }


                noteBuilder1.Text.TextBlock.CustomSymbolScale = 1;

                // The origin data prepared above is applied only here, after the leaders exist;
                // the note is anchored at its middle centre.
                noteBuilder1.Origin.SetAssociativeOrigin(associativeOriginData);
                noteBuilder1.Origin.Anchor = NXOpen.Annotations.OriginBuilder.AlignmentPosition.MidCenter;
                // LabelText is split on Environment.NewLine with empty lines dropped. For example,
                // "A", two newlines, then "B" gives the two lines A and B. A null LabelText
                // throws, which ends in a null return.
                noteBuilder1.Text.TextBlock.SetText(leaderNote.LabelText.Split(new string[] { System.Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
                noteBuilder1.TextAlignment = leaderNote.TextAlignment;
                noteBuilder1.Origin.Plane.PlaneMethod =
                    NXOpen.Annotations.PlaneBuilder.PlaneMethodType.XyPlane;
                noteBuilder1.Origin.SetInferRelativeToGeometry(true);
                // The text is placed at TextPoint, set with neither an object nor a view.
                noteBuilder1.Origin.Origin.SetValue(null, null, leaderNote.TextPoint);

                // Commit creates the note; the finally block destroys the builder whether or not
                // the commit succeeds.
                NXOpen.NXObject nXObject1 = noteBuilder1.Commit();
                return nXObject1;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (noteBuilder1 != null)
                    //销毁 Builder
                    noteBuilder1.Destroy();
            }
            // This point is reached only after an exception, so a null result means no note was
            // created.
            return null;
        }

        /// <summary>
        /// 绘制符号标注引线
        /// </summary>
        /// <param name="leaderNote"></param>
        /// <returns></returns>
        public static NXOpen.NXObject DrawSymbolLeaderNote(LeaderNoteBase leaderNote)
        {
            var work = Session.GetSession().Parts.Work;
            NXOpen.Annotations.IdSymbolBuilder builder1 = null;

            try
            {
                // Builds a circled ID-symbol balloon with leaders; its origin and leader cases
                // mirror DrawLeaderNote, but its style comes from LineArrowStyle.
                builder1 = work.Annotations.IdSymbols.CreateIdSymbolBuilder(null);
                //创建 OriginAssociativeData
                NXOpen.Annotations.Annotation.AssociativeOriginData associativeOriginData = new NXOpen.Annotations.Annotation.AssociativeOriginData();
                var view = leaderNote.View;
                if (view != null)
                {
                    associativeOriginData = new NXOpen.Annotations.Annotation.AssociativeOriginData();
                    //如果有引线指向的对象
                    if (leaderNote.ClassObject != null)
                    {
                        associativeOriginData.OriginType = NXOpen.Annotations.AssociativeOriginType.RelativeToGeometry;
                        //创建 OriginAssociativeData
                        associativeOriginData.ViewOfGeometry = view;
                    }
                    else
                    {
                        // With no target object, any ArrowsPoints entries make the origin a Drag
                        // origin; with none, the origin is relative to the view.
                        if (leaderNote.ArrowsPoints != null && leaderNote.ArrowsPoints.Count > 0)
                            associativeOriginData.OriginType = NXOpen.Annotations.AssociativeOriginType.Drag;
                        else
                            associativeOriginData.OriginType = NXOpen.Annotations.AssociativeOriginType.RelativeToView;
                        associativeOriginData.View = view;
                    }
                }

                //如果是连接到对象上
                if (leaderNote.ClassObject != null)
                {
                    var leaderData = work.Annotations.CreateLeaderData();
                    // SetLeader gives each leader a curved terminator, a solid-dot arrowhead and
                    // the stub side from LocationType.
                    SetLeader(leaderData, leaderNote, view);
                    // A point object is created at ArrowsPoint to serve as the origin's geometry
                    // point, as in DrawLeaderNote.
                    associativeOriginData.PointOnGeometry = work.Points.CreatePoint(leaderNote.ArrowsPoint);
                    leaderData.Leader.SetValue(leaderNote.ClassObject, view, leaderNote.ArrowsPoint);
                    builder1.Leader.Leaders.Append(leaderData);
                }
                else
                {
                    // These are the same leader cases as DrawLeaderNote: one free leader, or one
                    // leader per ArrowsPoints entry.
                    if (leaderNote.ArrowsPoints == null || leaderNote.ArrowsPoints.Count < 1)
                    {
                        var leaderData = work.Annotations.CreateLeaderData();
                        SetLeader(leaderData, leaderNote, view);
                        leaderData.Leader.SetValue(null, null, leaderNote.ArrowsPoint);
                        builder1.Leader.Leaders.Append(leaderData);
                    }
                    else
                    {
                        foreach (var keyValuePair in leaderNote.ArrowsPoints)
                        {
                            var leaderData = work.Annotations.CreateLeaderData();
                            SetLeader(leaderData, leaderNote, view);
                            // Each entry's value is the attached object and its key is the arrow
                            // point, both taken in the note's view.
                            leaderData.Leader.SetValue(keyValuePair.Value, view, keyValuePair.Key);
                            builder1.Leader.Leaders.Append(leaderData);
                        }
                    }
                }

                //创建 IdSymbol originData
                builder1.Origin.SetAssociativeOrigin(associativeOriginData);
                //更改引线、字符符号的样式
                var lineArrowStyle = leaderNote.LineArrowStyle;
                // LineArrowStyle is read without a null check for dot diameter, text size,
                // spacing, aspect ratio and bubble size, so it must be set on the note.
                builder1.Style.LineArrowStyle.DotArrowheadDiameter = lineArrowStyle.DotArrowheadDiameter;
                builder1.Style.LineArrowStyle.FirstExtensionLineWidth = NXOpen.Annotations.LineWidth.Width06;
                builder1.Style.LineArrowStyle.FirstArrowLineWidth = NXOpen.Annotations.LineWidth.Width06;
                builder1.Style.SymbolStyle.IdSymbolWidth = NXOpen.Annotations.LineWidth.Width06;
                builder1.Style.LetteringStyle.GeneralTextSize = lineArrowStyle.FontSize;
                builder1.Style.LetteringStyle.GeneralTextCharSpaceFactor = lineArrowStyle.GeneralTextCharSpaceFactor;
                builder1.Style.LetteringStyle.GeneralTextAspectRatio = lineArrowStyle.GeneralTextAspectRatio;
                builder1.Style.LetteringStyle.GeneralTextLineSpaceFactor = lineArrowStyle.GeneralTextLineSpaceFactor;
                // Colour ids are applied only from 1 to 216; zero, negative or larger ids keep the
                // builder's colour. A valid line colour is shared by the leader line and the
                // symbol outline.
                if (leaderNote.ColorId > 0 && leaderNote.ColorId < 217)
                    builder1.Style.LetteringStyle.GeneralTextColor = work.Colors.Find(leaderNote.ColorId);
                if (lineArrowStyle.LineColorId > 0 && lineArrowStyle.LineColorId < 217)
                {
                    var color = work.Colors.Find(lineArrowStyle.LineColorId);
                    builder1.Style.LineArrowStyle.FirstArrowLineColor = color;
                    builder1.Style.SymbolStyle.IdSymbolColor = color;
                }
                if (!string.IsNullOrEmpty(lineArrowStyle.FontName))
                {
                    try
                    {
                        // The font name is trimmed before it is registered; a failure leaves the
                        // default font in place.
                        int font = work.Fonts.AddFont(lineArrowStyle.FontName.Trim(),
                         NXOpen.FontCollection.Type.WindowsTrueType);
                        builder1.Style.LetteringStyle.GeneralTextFont = font;
                    }
                    catch (Exception)
                    {

                    }

                }

                builder1.Style.LetteringStyle.GeneralTextLineWidth = NXOpen.Annotations.LineWidth.Width01;

                //设置标注类型
                builder1.Type = NXOpen.Annotations.IdSymbolBuilder.SymbolTypes.Circle;
                //设置图标的标注的基准位置
                builder1.Origin.Anchor = NXOpen.Annotations.OriginBuilder.AlignmentPosition.MidCenter;
                // LabelText becomes the balloon's upper text as one piece, without line splitting,
                // and BubbleSize sets the circle size.
                builder1.UpperText = leaderNote.LabelText;
                builder1.Size = lineArrowStyle.BubbleSize;
                //设置标注的平面类型
                builder1.Origin.Plane.PlaneMethod = NXOpen.Annotations.PlaneBuilder.PlaneMethodType.XyPlane;
                //设置 text 的位置
                builder1.Origin.Origin.SetValue(null, view, leaderNote.TextPoint);
                builder1.Origin.SetInferRelativeToGeometry(true);
                //提交建模环境的构建器对象
                NXOpen.NXObject nXObject1 = builder1.Commit();

                // Visibility is set after commit because it acts on the created symbol: Hide true
                // blanks it, and false unblanks it.
                if (nXObject1 is NXOpen.Annotations.IdSymbol idSymbol)
                {
                    if (leaderNote.Hide)
                    {
                        idSymbol.Blank();
                    }
                    else
                    {
                        idSymbol.Unblank();
                    }
                }
                return nXObject1;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (builder1 != null)
                    //销毁 Builder
                    builder1.Destroy();
            }

            // Null is returned only after an exception while building or committing.
            return null;
        }
        /// <summary>
        /// 设置引线的一些参数
        /// </summary>
        /// <param name="leaderData"></param>
        /// <param name="leaderNoteBase"></param>
        /// <param name="view"></param>
        static void SetLeader(NXOpen.Annotations.LeaderData leaderData, LeaderNoteBase leaderNoteBase, NXOpen.View view)
        {
            // Sets the terminator, arrowhead and stub side, but not the stub size, unlike the
            // inline leaders in DrawLeaderNote, which use 3.
            leaderData.TerminatorType = NXOpen.Annotations.LeaderData.LeaderType.Curved;
            leaderData.Arrowhead = NXOpen.Annotations.LeaderData.ArrowheadType.SolidDot;
            NXOpen.Annotations.LeaderSide leaderSide = leaderNoteBase.LocationType;
            leaderData.StubSide = leaderSide;
        }

        #endregion


        /// <summary>
        /// view1 的属性标签的配置 详细见 ElectrodeAttribute 配置
        /// </summary>
        /// <param name="viewLable"></param>
        /// <param name="ClassObject"></param>
        public static NXOpen.NXObject AddNoteByObject(ViewLable viewLable, NXOpen.NXObject ClassObject)
        {
            // A null label, or one with an empty Name, yields null without touching the part.
            if (viewLable == null || string.IsNullOrEmpty(viewLable.Name))
                return null;
            var work = Session.GetSession().Parts.Work;
            NXOpen.Annotations.DraftingNoteBuilder noteBuilder1 = null;
            try
            {
                NXOpen.Annotations.LeaderData leaderData1 = null;
                // The label position comes from the ViewLable in drawing coordinates, with z fixed
                // at 0.
                var pt1 = new NXOpen.Point3d(viewLable.LabelPositionX, viewLable.LabelPositionY, 0);
                // A dot-headed leader with a right-side stub is appended, with no end point set on
                // it.
                leaderData1 = work.Annotations.CreateLeaderData();
                leaderData1.Arrowhead = NXOpen.Annotations.LeaderData.ArrowheadType.Dot;
                leaderData1.StubSide = NXOpen.Annotations.LeaderSide.Right;
                //创建一个图纸标签构建器
                noteBuilder1 = work.Annotations.CreateDraftingNoteBuilder(null);
                noteBuilder1.Origin.Anchor = viewLable.AlignmentPosition;
                noteBuilder1.Leader.Leaders.Append(leaderData1);
                noteBuilder1.Style.LetteringStyle.GeneralTextSize = viewLable.FontSize;
                //如果不是默认值几设置属性 
                var lineWidth = viewLable.LineWidth;
                // The line width is written only when it differs from Width06; Width06 leaves the
                // builder's own value.
                if (lineWidth != NXOpen.Annotations.LineWidth.Width06)
                    noteBuilder1.Style.LetteringStyle.GeneralTextLineWidth = lineWidth;
                // The NX-text and general character spacing take the same factor, and the text
                // aspect ratio is also used for symbols, so text and symbols scale alike.
                noteBuilder1.Style.LetteringStyle.GeneralNxTextCharacterSpaceFactor = viewLable.GeneralTextCharSpaceFactor;
                noteBuilder1.Style.LetteringStyle.GeneralTextCharSpaceFactor = viewLable.GeneralTextCharSpaceFactor;
                noteBuilder1.Style.LetteringStyle.GeneralTextAspectRatio = viewLable.GeneralTextAspectRatio;
                noteBuilder1.Style.LetteringStyle.GeneralTextSymbolAspectRatio = viewLable.GeneralTextAspectRatio;
                noteBuilder1.Style.LetteringStyle.GeneralTextLineSpaceFactor = viewLable.GeneralTextLineSpaceFactor;
                // Text colour is applied only for ids 1 to 216.
                if (viewLable.TextColorId > 0 && viewLable.TextColorId <= 216)
                    noteBuilder1.Style.LetteringStyle.GeneralTextColor = work.Colors.Find(viewLable.TextColorId);
                if (!string.IsNullOrEmpty(viewLable.FontName))
                {
                    try
                    {
                        int font = work.Fonts.AddFont(viewLable.FontName, NXOpen.FontCollection.Type.WindowsTrueType);
                        noteBuilder1.Style.LetteringStyle.GeneralTextFont = font;
                    }
                    catch (Exception)
                    {

                    }
                }

                noteBuilder1.Origin.SetInferRelativeToGeometry(true);
                noteBuilder1.Origin.Origin.SetValue(null, null, pt1);

                // With an object, the note shows the attribute named by Name on that object,
                // centred, through an attribute reference. Without an object, Name is the literal
                // text.
                if (ClassObject != null)
                {
                    noteBuilder1.Text.TextBlock.SetText(new string[] { "" });
                    noteBuilder1.Text.TextBlock.AddAttributeReference(ClassObject, viewLable.Name, false,
                        NXOpen.Annotations.TextBlock.AttributeDefault.Object, Text.TextAlignmentOption.Center);

                }
                else
                {
                    var list = viewLable.Name.Split(new string[] { System.Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    // If splitting leaves no lines, for example when Name is only newlines, the
                    // raw Name is used as a single line so SetText never gets an empty array.
                    if (list.Count > 0) noteBuilder1.Text.TextBlock.SetText(list.ToArray()); else noteBuilder1.Text.TextBlock.SetText(new string[] { viewLable.Name });

                }
                NXOpen.NXObject ssf = noteBuilder1.Commit();
                return ssf;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (noteBuilder1 != null) noteBuilder1.Destroy();
            }
            return null;
        }


        /// <summary>
        /// 绘制符号
        /// </summary>
        /// <param name="symbolsPath"></param>
        /// <param name="point"></param>
        /// <param name="scale"></param>
        /// <param name="angle"></param>
        /// <param name="horizontalFlip"></param>
        /// <param name="verticalFlip"></param>
        /// <returns></returns>
        public static NXOpen.Annotations.CustomSymbol DrawSymbols(string symbolsPath, NXOpen.Point3d point, double scale, double angle
            , bool horizontalFlip, bool verticalFlip)
        {
            // An empty or null path returns null before any builder is created.
            if (string.IsNullOrEmpty(symbolsPath)) return null;

            NXOpen.Annotations.DraftingCustomSymbolBuilder builder1 = null;
            try
            {

                NXOpen.Part work = Session.GetSession().Parts.Work;

                builder1 = work.Annotations.CustomSymbols.CreateDraftingCustomSymbolBuilder(null);
                builder1.Origin.Anchor = NXOpen.Annotations.OriginBuilder.AlignmentPosition.MidCenter;
                // The symbol is chosen by its path, then centred on point with the given scale,
                // angle and flips.
                builder1.SelectSymbol(symbolsPath);
                builder1.Origin.Origin.SetValue(null, null, point);
                builder1.Origin.SetInferRelativeToGeometry(true);
                builder1.Scale.Value = scale;
                builder1.Angle.Value = angle;
                builder1.HorizontalFlip = horizontalFlip;
                builder1.VerticalFlip = verticalFlip;
                NXOpen.Annotations.CustomSymbol customSymbol = builder1.Commit() as NXOpen.Annotations.CustomSymbol;
                ValvaNia.Utils.SolidColorTool.SetObjColor(customSymbol, 36, 0);
                return customSymbol;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (builder1 != null)
                    //销毁 Builder
                    builder1.Destroy();
            }
            return null;
        }

        /// <summary>
        /// 添加二维码
        /// </summary>
        /// <param name="viewLable"></param>
        /// <param name="nXObject"></param>
        public static void AddQRCode(ViewLable viewLable, NXObject nXObject)
        {
            try
            {
                // Name is used as an attribute title. Its value is read from nXObject and, when
                // found, replaces Name on the passed label, so the caller's ViewLable is changed.
                var objname1 = ValvaNia.Utils.PropertyTool.GetAttribute(nXObject, viewLable.Name);
                if (objname1 != null)
                {
                    viewLable.Name = objname1.ToString();
                    // A random file name in the temp folder keeps separate calls from sharing a
                    // file; SheetImportImage deletes the file after import.
                    string filePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".jpg");
                    // The attribute value is encoded as a QR image and saved as a JPEG.
                    var image = GalnoZo.Utils.QRCodeTool.GetQRCode(viewLable.Name);
                    image.Save(filePath, System.Drawing.Imaging.ImageFormat.Jpeg);
                    SheetImportImage(viewLable, filePath);

                }
            }
            catch (Exception e)
            {
                // Errors are shown in an NX error box and not rethrown, so the caller carries on.
                NXOpen.UI.GetUI().NXMessageBox.Show("AddQRCode ", NXOpen.NXMessageBox.DialogType.Error, e.Message);
            }
        }

        /// <summary>
        /// view1 中导入图片
        /// </summary>
        /// <param name="viewLable"></param>
        /// <param name="filePath"></param>
        public static void SheetImportImage(ViewLable viewLable, string filePath)
        {
           NXOpen.UF.UFSession ufSession = NXOpen.UF.UFSession.GetUFSession();

            string filename = filePath;
            // If the file is missing, nothing is imported and no error is raised.
            if (File.Exists(filename))
            {
                NXOpen.Tag pointTag;

                //以下位置以工作图纸左下角为原点
                double[] Position = new double[] { viewLable.LabelPositionX, viewLable.LabelPositionY, 0 };
                // The image is placed at the label position with a null tag. FontSize is reused as
                // the image height, so a FontSize of 20 gives an image 20 units tall.
                ufSession.Drf.CreateImageFromFile(filename, NXOpen.Tag.Null, Position, out pointTag);
                ufSession.Drf.SetImageHeight(pointTag, viewLable.FontSize);
                // The file is deleted only after a successful import, including any file a caller
                // passed in directly.
                File.Delete(filename);
            }
        }


        #region  创建注解


        /// <summary>
        /// 创建注释信息
        /// </summary>
        /// <param name="text1"></param>
        /// <param name="textOriginPoint"></param>
        /// <param name="leaderPoint"></param>
        /// <param name="LeaderSide"></param>
        /// <returns></returns>
        public static NXOpen.NXObject CreatePmiNote(string[] text1, double[] textOriginPoint, double[] leaderPoint,
            NXOpen.Annotations.LeaderSide LeaderSide)
        {
            
            NXOpen.Annotations.PmiNoteBuilder builder1 = null;
            try
            {
                var session = NXOpen.Session.GetSession();
                NXOpen.Part work = session.Parts.Work;
                NXOpen.Annotations.SimpleDraftingAid simpleDraftingAid1 = null;
                builder1 = work.Annotations.CreatePmiNoteBuilder(simpleDraftingAid1);
                // Each array element becomes one line of text, justified.
                builder1.Text.TextBlock.SetText(text1);
                builder1.TextAlignment = NXOpen.Annotations.DraftingNoteBuilder.TextAlign.Justify;
                //引线
                NXOpen.Annotations.LeaderData leaderData1 = null;
                leaderData1 = work.Annotations.CreateLeaderData();
                // leaderPoint and textOriginPoint must each hold at least three values; fewer
                // throws, and the method returns null.
                NXOpen.Point3d ptLeader = new NXOpen.Point3d(leaderPoint[0], leaderPoint[1], leaderPoint[2]);
                // The leader ends at leaderPoint in the modelling work view with no attached
                // object, drawn with a 0.5 solid-dot arrowhead.
                leaderData1.Leader.SetValue(null, work.ModelingViews.WorkView, ptLeader);
                leaderData1.Arrowhead = NXOpen.Annotations.LeaderData.ArrowheadType.SolidDot;
                builder1.Style.LineArrowStyle.DotArrowheadDiameter = 0.5;
                  leaderData1.StubSide = LeaderSide;
                builder1.Leader.Leaders.Append(leaderData1);
                NXOpen.View nullNXOpen_View = null;
                NXOpen.Point3d pt = new NXOpen.Point3d(textOriginPoint[0],
                    textOriginPoint[1], textOriginPoint[2]);
                // The note plane is the XY plane moved to the text point's z. For example, text at
                // (10,20,5) lies on z = 5, with X and Y along the global axes.
                NXOpen.Point3d origin = new NXOpen.Point3d(0, 0, textOriginPoint[2]);
                NXOpen.Vector3d xDir = new NXOpen.Vector3d(1, 0, 0);
                NXOpen.Vector3d YDir = new NXOpen.Vector3d(0, 1, 0);
                NXOpen.Xform xform1 = work.Xforms.CreateXform(origin, xDir, YDir,
                    NXOpen.SmartObject.UpdateOption.AfterModeling, 1.0);
                builder1.Origin.Origin.SetValue(null, nullNXOpen_View, pt);
                builder1.Origin.Plane.PlaneMethod = NXOpen.Annotations.PlaneBuilder.PlaneMethodType.UserDefined;
                builder1.Origin.Plane.UserDefinedPlane = xform1;
                builder1.Origin.SetInferRelativeToGeometry(true);
                // Commit creates the PMI note; the builder is destroyed in finally, and any
                // exception leads to a null return.
                NXOpen.NXObject nXObject1 = builder1.Commit();
                return nXObject1;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (builder1 != null) builder1.Destroy();
            }
            return null;
        }
        #endregion

    }
}
