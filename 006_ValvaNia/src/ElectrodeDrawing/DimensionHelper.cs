/*
 * Creates drafting annotations in the current NX work part. These include ordinate origins and
 * ordinate dimensions, linear and angular dimensions, leader notes, ID-symbol balloons,
 * attribute-linked notes, custom symbols, QR-code raster images and PMI notes. Each public method
 * reads the work part from the session when it runs, so the part to annotate must already be the
 * work part. CreateCorrdinate returns the tag of an ordinate origin, and AddOriginDimension takes
 * that tag as its first argument, so the origin has to exist before its ordinate dimensions are
 * added. The builder-based methods set up a builder, commit it and destroy it in a finally block,
 * and they return null when any step throws.
 */
using ValvaNia.ElectrodeInfo;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Annotations;
using NXOpen.Drawings;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using Annotations = NXOpen.Annotations;
using DimensionPreferences = NXOpen.Annotations.DimensionPreferences;
using LeaderSide = NXOpen.Annotations.LeaderSide;
using Line = NXOpen.Line;
using Point = NXOpen.Point;
using Tag = NXOpen.Tag;
using View = NXOpen.View;
namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// Holds no fields; every member is static, so calls share no state except the NX session and
    /// its work part.
    /// </summary>
    public class DimensionHelper
    {
        /// <summary>
        /// Builds an ordinate origin attached to the given object in the named drafting view and
        /// returns its tag. A null or empty view name returns Tag.Null before anything is created.
        /// </summary>
        public static Tag CreateCorrdinate(Tag nxobject, string view)
        {
            if (String.IsNullOrEmpty(view)) { return Tag.Null; }
            Part workPart = Session.GetSession().Parts.Work;
            DraftingView draftingView = workPart.DraftingViews.FindObject(view);
            Associativity associativity = workPart.Annotations.NewAssociativity();
            // With the user-defined point option and only one associativity, the origin's location
            // is taken from this object as picked in the view.
            associativity.FirstObject = NXObjectManager.Get(nxobject);
            associativity.ObjectView = draftingView;
            associativity.PointOption = Annotations.AssociativityPointOption.UserDefined;
            DimensionData dimensionData = workPart.Annotations.NewDimensionData();
            // Only association slot 1 is filled, because an ordinate origin needs just the one
            // reference.
            dimensionData.SetAssociativity(1, new Associativity[]
                                           {
                                                associativity
                                           });
            // The placement point is passed as (0,0,0). The display is then adjusted through the
            // dimension's own preferences below.
            NXOpen.Annotations.OrdinateOriginDimension inferOrdinateDimension = workPart.Dimensions.CreateOrdinateOriginDimension(dimensionData, new Point3d(0, 0, 0));
            // The dimension data is needed only while the origin is created, so it is disposed
            // straight away.
            dimensionData.Dispose();
            //首选项修改
            DimensionPreferences ordinateDimension = inferOrdinateDimension.GetDimensionPreferences();
            ordinateDimension.TextOrientation = Annotations.TextOrientation.Horizontal;
            Annotations.NarrowDimensionPreferences narrowDimension = ordinateDimension.GetNarrowDimensionPreferences();
            narrowDimension.DimensionDisplayOption = Annotations.NarrowDisplayOption.ShowDimension;
            Annotations.DiameterRadiusPreferences diameterRadius = ordinateDimension.GetDiameterRadiusPreferences();
            diameterRadius.FoldedRadiusAngle = 45;
            ordinateDimension.TextPosition = NXOpen.Annotations.TextPosition.Aligned;
            // Applies the fixed ordinate settings from GetOrdinateDimensionPreferences: positive
            // direction right, single-point origin display, line-only display and aligned text.
            ordinateDimension.SetOrdinateDimensionPreferences(GetOrdinateDimensionPreferences(ordinateDimension));
            ordinateDimension.SetNarrowDimensionPreferences(narrowDimension);
            ordinateDimension.SetDiameterRadiusPreferences(diameterRadius);
            Annotations.LineAndArrowPreferences lineAndArrowPreferences = inferOrdinateDimension.GetLineAndArrowPreferences();
            // The datum extension past the arrow is fixed at 3 drawing units. It takes effect only
            // through the SetLineAndArrowPreferences call below.
            lineAndArrowPreferences.DatumLengthPastArrow = 3;
            inferOrdinateDimension.SetDimensionPreferences(ordinateDimension);
            inferOrdinateDimension.SetLineAndArrowPreferences(lineAndArrowPreferences);

            // Only a value of exactly 1 is raised. For example, 1 becomes 2, while 0 or 3 are left
            // as they are.
            if (inferOrdinateDimension.NominalDecimalPlaces == 1)
            {
                inferOrdinateDimension.NominalDecimalPlaces = 2;
            }

            // The preference copies are released only after they were written back. Disposing
            // earlier would lose their edits.
            narrowDimension.Dispose();
            diameterRadius.Dispose();
            ordinateDimension.Dispose();
            lineAndArrowPreferences.Dispose();
            Annotations.EditSettingsBuilder editSettingsBuilder = null;
            // The edit-settings builder applies to this one dimension only. It turns off the zero
            // label at the baseline, then is committed and destroyed in that order.
            editSettingsBuilder = workPart.SettingsManager.CreateAnnotationEditSettingsBuilder(new DisplayableObject[] { inferOrdinateDimension });
            editSettingsBuilder.AnnotationStyle.OrdinateStyle.DisplayZeroAtBaseline = false;
            editSettingsBuilder.Commit();
            editSettingsBuilder.Destroy();
            // Callers keep this tag and pass it to AddOriginDimension for each ordinate dimension
            // measured from this origin.
            return inferOrdinateDimension.Tag;
        }
        /// <summary>
        /// Creates one ordinate dimension from the origin behind OrdinateTag to the point of
        /// dimensionObject.Object1. Association slot 1 is the origin, slot 2 is the measured point
        /// and slot 3 is a margin inferred through DimensionLocation. DimensionType picks vertical;
        /// any other value gives horizontal.
        /// </summary>
        public static Annotations.OrdinateDimension AddOriginDimension(Tag OrdinateTag, string view, DimensionObject dimensionObject, int priimaryDimensionDecimalPlaces)
        {
            Part workPart = Session.GetSession().Parts.Work;
            // The tag is cast with 'as', so it must be the tag returned by CreateCorrdinate or
            // another ordinate origin.
            OrdinateOriginDimension origin = NXObjectManager.Get(OrdinateTag) as OrdinateOriginDimension;
            DraftingView draftingView = workPart.DraftingViews.FindObject(view);
            Annotations.Associativity firstAssociativity = workPart.Annotations.NewAssociativity();
            firstAssociativity.FirstObject = origin;
            firstAssociativity.ObjectView = draftingView;
            firstAssociativity.PointOption = Annotations.AssociativityPointOption.UserDefined;
            Annotations.Associativity secondAssociativity = workPart.Annotations.NewAssociativity();
            secondAssociativity.FirstObject = NXObjectManager.Get(dimensionObject.Object1.PointTag);
            secondAssociativity.ObjectView = draftingView;
            secondAssociativity.PointOption = Annotations.AssociativityPointOption.UserDefined;
            Point3d point3d = dimensionObject.DimensionLocation;
            NXOpen.Annotations.OrdinateMargin ordinateMargin;
            // The margin style follows the dimension type. Vertical uses SlantAtEnd, and every
            // other type, horizontal included, uses SlantAtMiddle.
            if (dimensionObject.DimensionType == DimensionTypeEnum.Vertical)//垂直
            {
                ordinateMargin = workPart.Annotations.OrdinateMargins.CreateInferredMargin(origin, point3d, NXOpen.Annotations.OrdinateDirectionMargin.SlantAtEnd);
            }
            else
            {
                ordinateMargin = workPart.Annotations.OrdinateMargins.CreateInferredMargin(origin, point3d, NXOpen.Annotations.OrdinateDirectionMargin.SlantAtMiddle);
            }

            Annotations.Associativity thirdAssociativity = workPart.Annotations.NewAssociativity();
            thirdAssociativity.FirstObject = ordinateMargin;
            // Starts from the part-wide dimension preferences, not those of the origin. The same
            // ordinate overrides used for the origin are applied before the data is built, so the
            // new dimension is created with them.
            DimensionPreferences primaryPreferences = workPart.Annotations.Preferences.GetDimensionPreferences();
            primaryPreferences.SetOrdinateDimensionPreferences(GetOrdinateDimensionPreferences(primaryPreferences));

            Annotations.DimensionData dimensionData = workPart.Annotations.NewDimensionData();
            dimensionData.SetAssociativity(1, new Associativity[]
                                           {
                                                firstAssociativity
                                           });
            dimensionData.SetAssociativity(2, new Associativity[]
                                           {
                                                secondAssociativity
                                           });
            dimensionData.SetAssociativity(3, new Associativity[]
                                           {
                                                thirdAssociativity
                                           });
            dimensionData.SetDimensionPreferences(primaryPreferences);

            // The same DimensionType check as the margin is used, so a vertical margin always
            // pairs with a vertical ordinate dimension.
            Annotations.OrdinateDimension item;
            if (dimensionObject.DimensionType == DimensionTypeEnum.Vertical)//垂直
            {
                item = workPart.Dimensions.CreateVerticalOrdinateDimension(dimensionData, new Point3d(0, 0, 0));
            }
            else
            {
                item = workPart.Dimensions.CreateHorizontalOrdinateDimension(dimensionData, new Point3d(0, 0, 0));
            }
            // The decimal places go onto the tolerance copy, which is written back and then
            // disposed. SetLinearToleranceText sets them again together with the tolerance type.
            Annotations.LinearTolerance dimensionTolerance = ResetPrimaryDimensionDecimalPlaces(item.GetTolerance(), priimaryDimensionDecimalPlaces);
            item.SetTolerance(dimensionTolerance);
            dimensionTolerance.Dispose();

            // Appended text is added only when DimText is non-empty. IsBeforeText places it before
            // the value; otherwise it goes after.
            if (!String.IsNullOrEmpty(dimensionObject.DimText))
            {
                string[] originText = { dimensionObject.DimText };
                Annotations.AppendedText appnedText = workPart.Annotations.NewAppendedText();
                if (dimensionObject.IsBeforeText)
                {
                    appnedText.SetBeforeText(originText);
                }
                else
                {
                    appnedText.SetAfterText(originText);
                }
                item.SetAppendedText(appnedText);
            }
            // Order matters: tolerance type and dogleg first, then the fixed nominal display last,
            // so the final decimal count is the one passed in.
            SetLinearToleranceText(item, dimensionObject, priimaryDimensionDecimalPlaces);

            SetFixedNominalDecimalDisplay(item, priimaryDimensionDecimalPlaces);

            // The associativities, preferences and dimension data were needed only to create the
            // dimension, so they are released once it exists.
            firstAssociativity.Dispose();
            secondAssociativity.Dispose();
            thirdAssociativity.Dispose();
            primaryPreferences.Dispose();
            dimensionData.Dispose();

            return item;
        }

        /// <summary>
        /// Reads the ordinate sub-preferences of the given preferences and overwrites six of them
        /// with fixed values. It does not write them back: callers must pass the result to
        /// SetOrdinateDimensionPreferences for it to take effect.
        /// </summary>
        private static Annotations.OrdinateDimensionPreferences GetOrdinateDimensionPreferences(DimensionPreferences dimensionPreferences)
        {
            Annotations.OrdinateDimensionPreferences ordinateDimensionPreferences = dimensionPreferences.GetOrdinateDimensionPreferences();
            ordinateDimensionPreferences.PositiveDirection = Annotations.OrdinatePositiveDirection.Right;
            ordinateDimensionPreferences.OriginDisplay = Annotations.OrdinateOriginDisplayOption.SinglePointLocation;
            ordinateDimensionPreferences.UserDefinedText = "";
            ordinateDimensionPreferences.AlignSymbolWithBaseline = false;
            ordinateDimensionPreferences.LineArrowDisplayOption = Annotations.OrdinateLineArrowDisplayOption.Line;
            ordinateDimensionPreferences.TextOrientation = Annotations.TextOrientation.Aligned;
            return ordinateDimensionPreferences;
        }

        /// <summary>
        /// 添加标注
        /// </summary>
        /// <param name="dimensionTwo"></param>
        /// <param name="view"></param>
        public static void AddDimension(DimensionObject dimensionTwo, string view, int dimensionPreferences)
        {
            // The third parameter, despite its name, is used as a decimal-place count. The method
            // builds two associativities from the point tags of Object1 and Object2, chooses the
            // dimension kind, sets the text location and optional appended text, and returns
            // nothing.
            Part workPart = Session.GetSession().Parts.Work;
            DraftingView draftingview = workPart.DraftingViews.FindObject(view);
            Annotations.Associativity firstAssociativity = workPart.Annotations.NewAssociativity();
            firstAssociativity.PointOption = Annotations.AssociativityPointOption.UserDefined;
            firstAssociativity.FirstObject = NXObjectManager.Get(dimensionTwo.Object1.PointTag);
            firstAssociativity.ObjectView = draftingview;
            // When the first object is a line, the associativity switches from a point to the
            // existing line. The pick point is set to the line's start, with no second object and
            // angle 0.
            if (firstAssociativity.FirstObject is NXOpen.Line)
            {
                NXOpen.Line tempLine = firstAssociativity.FirstObject as NXOpen.Line;
                firstAssociativity.PickPoint = tempLine.StartPoint;
                firstAssociativity.SecondObject = null;
                firstAssociativity.Angle = 0;
                firstAssociativity.PointOption = Annotations.AssociativityPointOption.None;
                firstAssociativity.LineOption = Annotations.AssociativityLineOption.ExistingLine;
            }

            Annotations.Associativity secondAssociativity = workPart.Annotations.NewAssociativity();
            secondAssociativity.PointOption = Annotations.AssociativityPointOption.UserDefined;//无法复选
            secondAssociativity.FirstObject = NXObjectManager.Get(dimensionTwo.Object2.PointTag);
            secondAssociativity.ObjectView = draftingview;
            // The second object gets the same line handling independently, so a point and a line
            // can be mixed.
            if (secondAssociativity.FirstObject is NXOpen.Line)
            {
                NXOpen.Line tempLine = secondAssociativity.FirstObject as NXOpen.Line;
                secondAssociativity.PickPoint = tempLine.StartPoint;
                secondAssociativity.SecondObject = null;
                secondAssociativity.Angle = 0;
                secondAssociativity.PointOption = Annotations.AssociativityPointOption.None;
                secondAssociativity.LineOption = Annotations.AssociativityLineOption.ExistingLine;
            }
            Annotations.DimensionData dimensionData = workPart.Annotations.NewDimensionData();
            dimensionData.SetAssociativity(1, new Annotations.Associativity[]
                                    {
                                        firstAssociativity
                                    });
            dimensionData.SetAssociativity(2, new Annotations.Associativity[]
                                    {
                                        secondAssociativity
                                    });

            // The text point given at creation is the origin; the real placement comes from
            // DimensionLocation after creation.
            Point3d textpoint = new Point3d(0f, 0f, 0f);
            Annotations.Dimension workDimension;
            // The kind depends only on the first object. A line gives a minor angular dimension,
            // and that branch does not reset the tolerance decimals. Otherwise Horizontal gives a
            // horizontal dimension and any other type gives a vertical one.
            if (firstAssociativity.FirstObject is NXOpen.Line)
            {
                workDimension = workPart.Dimensions.CreateMinorAngularDimension(dimensionData, textpoint);
            }
            else
            {
                if (dimensionTwo.DimensionType == DimensionTypeEnum.Horizontal)
                {
                    workDimension = workPart.Dimensions.CreateHorizontalDimension(dimensionData, textpoint);
                    // Each linear branch casts to its concrete type to reach
                    // GetTolerance/SetTolerance, then disposes the tolerance copy after writing it
                    // back.
                    var horizontalDimension = (NXOpen.Annotations.HorizontalDimension)workDimension;
                    Annotations.LinearTolerance dimensionTolerance = ResetPrimaryDimensionDecimalPlaces(horizontalDimension.GetTolerance(), dimensionPreferences);
                    horizontalDimension.SetTolerance(dimensionTolerance);
                    dimensionTolerance.Dispose();
                }
                else
                {
                    workDimension = workPart.Dimensions.CreateVerticalDimension(dimensionData, textpoint);
                    var verticalDimension = (NXOpen.Annotations.VerticalDimension)workDimension;
                    Annotations.LinearTolerance dimensionTolerance = ResetPrimaryDimensionDecimalPlaces(verticalDimension.GetTolerance(), dimensionPreferences);
                    verticalDimension.SetTolerance(dimensionTolerance);
                    dimensionTolerance.Dispose();
                }
            }
            // Applied to every kind, angular included: trailing zeros on and nominal places fixed
            // to the count passed in.
            SetFixedNominalDecimalDisplay(workDimension, dimensionPreferences);
            // Turning off origin centering before setting AnnotationOrigin places the text at
            // DimensionLocation itself, with the leader pointing up or left.
            workDimension.IsOriginCentered = false;
            workDimension.AnnotationOrigin = dimensionTwo.DimensionLocation;
            workDimension.LeaderOrientation = LeaderOrientation.UpOrLeft;
            if (!String.IsNullOrEmpty(dimensionTwo.DimText))
            {
                string[] originText = { dimensionTwo.DimText };
                Annotations.AppendedText appnedText = workPart.Annotations.NewAppendedText();
                if (dimensionTwo.IsBeforeText)
                {
                    appnedText.SetBeforeText(originText);
                }
                else
                {
                    appnedText.SetAfterText(originText);
                }
                workDimension.SetAppendedText(appnedText);
            }
            // Disposed only at the end, because the associativities are still referenced until the
            // dimension exists.
            firstAssociativity.Dispose();
            secondAssociativity.Dispose();
            dimensionData.Dispose();
        }
        /// <summary>
        /// 修改偏置标注小数点以后的位数
        /// </summary>
        /// <param name="ordinateDimension"></param>
        /// <param name="dimensionObject"></param>
        /// <param name="priimaryDimensionDecimalPlaces"></param>
        private static void SetLinearToleranceText(Annotations.OrdinateDimension ordinateDimension, DimensionObject dimensionObject, int priimaryDimensionDecimalPlaces)
        {
            // Sets the decimal places and the tolerance type from dimensionObject on the ordinate
            // dimension, then applies its dogleg creation option through the dimension
            // preferences.
            Annotations.LinearTolerance primaryTolerance;
            primaryTolerance = ResetPrimaryDimensionDecimalPlaces(ordinateDimension.GetTolerance(), priimaryDimensionDecimalPlaces);
            primaryTolerance.ToleranceType = dimensionObject.ToleranceType;
            ordinateDimension.SetTolerance(primaryTolerance);
            primaryTolerance.Dispose();

            // Reads the annotation origin as it stood before the dogleg change.
            Point3d longFeatureOrigin = ordinateDimension.AnnotationOrigin;

            //首选项修改
            NXOpen.Annotations.DimensionPreferences ordinateDimensionPreferences = ordinateDimension.GetDimensionPreferences();
            NXOpen.Annotations.OrdinateDimensionPreferences ordinateDimensionPre = ordinateDimensionPreferences.GetOrdinateDimensionPreferences();
            // The dogleg option has to pass through both preference layers: the ordinate
            // sub-preferences, then the dimension preferences, then the dimension.
            ordinateDimensionPre.DoglegCreationOption = dimensionObject.DoglegCreationOption;
            ordinateDimensionPreferences.SetOrdinateDimensionPreferences(ordinateDimensionPre);
            ordinateDimension.SetDimensionPreferences(ordinateDimensionPreferences);

            ordinateDimensionPre.Dispose();
            // With a user-defined dogleg location, the origin is set again to DimensionLocation
            // after the preferences are applied. Setting it before the preferences would not clear
            // the dogleg line.
            if (dimensionObject.DoglegCreationOption == NXOpen.Annotations.OrdinateDoglegCreationOption.UserDefinedLocation)//修改线段为直线模式
            {
                ordinateDimension.AnnotationOrigin = dimensionObject.DimensionLocation;//修改标注原点线条才会消失
            }
        }
        /// <summary>
        /// Changes the given tolerance object itself and returns that same object, so ownership and
        /// disposal stay with the caller.
        /// </summary>
        private static Annotations.LinearTolerance ResetPrimaryDimensionDecimalPlaces(Annotations.LinearTolerance linearTolerance, int priimaryDimensionDecimalPlaces)
        {
            linearTolerance.PrimaryDimensionDecimalPlaces = priimaryDimensionDecimalPlaces;
            return linearTolerance;
        }

        /// <summary>
        ///是否固定内部显示小数点后的位数
        /// </summary>
        /// <param name="dimension"></param>
        /// <param name="decimalPlaces"></param>
        private static void SetFixedNominalDecimalDisplay(NXOpen.Annotations.Dimension dimension, int decimalPlaces)
        {
            // Turns on trailing zeros and then sets the nominal decimal places. For example, with
            // 3 places a value of 5.1 shows as 5.100 instead of 5.1.
            NXOpen.Annotations.DimensionPreferences dimensionPreferences = dimension.GetDimensionPreferences();
            NXOpen.Annotations.UnitsFormatPreferences unitsFormat = dimensionPreferences.GetUnitsFormatPreferences();
            try
            {
                unitsFormat.DisplayTrailingZeros = true;  // 显示尾部零
                dimensionPreferences.SetUnitsFormatPreferences(unitsFormat);
                dimension.SetDimensionPreferences(dimensionPreferences);
                // The place count is set after the preferences are applied, so the preference
                // update cannot replace it.
                dimension.NominalDecimalPlaces = decimalPlaces;
            }
            finally
            {
                // Both preference copies are released even if a Set call throws, and the exception
                // still reaches the caller.
                unitsFormat.Dispose();
                dimensionPreferences.Dispose();
            }
        }

        #region 绘制文本
        /// <summary>
        /// 绘制文本
        /// </summary>
        /// <param name="leaderNote">注释数据</param>
        public static NXObject DrawLeaderNote(LeaderNoteBase leaderNote)
        {
            // Builds a drafting note with dot-arrow leaders from a LeaderNoteBase and returns the
            // committed object. It returns null if anything throws, and destroys the builder in
            // every case.
            Annotations.DraftingNoteBuilder draftingNoteBuilder = null;
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                draftingNoteBuilder = workPart.Annotations.CreateDraftingNoteBuilder(null);
                Annotations.Annotation.AssociativeOriginData origindata = new Annotations.Annotation.AssociativeOriginData();
                // With no view, the origin data stays at its defaults, so only TextPoint positions
                // the note.
                if (leaderNote.View != null)
                {
                    if (leaderNote.ClassObject != null)
                    {
                        //是测点
                        origindata.OriginType = Annotations.AssociativeOriginType.RelativeModelTo2dAssoc;
                        // For a measured point, the origin is tied to geometry in the view. For
                        // plain text it is tied to the view alone.
                        origindata.ViewOfGeometry = leaderNote.View;
                    }
                    else
                    {
                        //写文本
                        origindata.OriginType =
                            Annotations.AssociativeOriginType.View;
                        origindata.View = leaderNote.View;
                    }
                }
                // LocationType is cast straight to LeaderSide, so its integer values must match
                // the NX enum members.
                Annotations.LeaderSide leaderSide = (NXOpen.Annotations.LeaderSide)leaderNote.LocationType;
                // There are three leader cases. With ClassObject set, one leader attaches to that
                // object at ArrowsPoint. With no ArrowsPoints, one free leader goes to
                // ArrowsPoint. Otherwise one leader is made per entry, where the key is the point
                // and the value the object.
                if (leaderNote.ClassObject != null)
                {
                    Annotations.LeaderData leaderData = workPart.Annotations.CreateLeaderData();
                    leaderData.Arrowhead = Annotations.LeaderData.ArrowheadType.Dot;
                    leaderData.StubSide = leaderSide;
                    leaderData.StubSize = 3;
                    // A new point object is created at ArrowsPoint on each call and used as the
                    // origin's geometry point.
                    origindata.PointOnGeometry = Session.GetSession().Parts.Work.Points.CreatePoint(leaderNote.ArrowsPoint);

                    leaderData.Leader.SetValue(leaderNote.ClassObject, leaderNote.View, leaderNote.ArrowsPoint);
                    draftingNoteBuilder.Leader.Leaders.Append(leaderData);
                }
                else
                {
                    if (leaderNote.ArrowsPoints == null || leaderNote.ArrowsPoints.Count < 1)
                    {
                        Annotations.LeaderData leaderData = workPart.Annotations.CreateLeaderData();
                        //设置箭头样式
                        leaderData.Arrowhead = Annotations.LeaderData.ArrowheadType.Dot;
                        //设置直线方向
                        leaderData.StubSide = leaderSide;
                        leaderData.StubSize = 3;
                        //设置指引线位置
                        leaderData.Leader.SetValue(null, null, leaderNote.ArrowsPoint);
                        //指引线数据添加至Leader对象的Leaders数据集
                        draftingNoteBuilder.Leader.Leaders.Append(leaderData);
                    }
                    else
                    {

                        foreach (var pair in leaderNote.ArrowsPoints)
                        {
                            Annotations.LeaderData leaderData = workPart.Annotations.CreateLeaderData();
                            //设置箭头样式
                            leaderData.Arrowhead = Annotations.LeaderData.ArrowheadType.Dot;
                            //设置直线方向
                            leaderData.StubSide = leaderSide;
                            leaderData.StubSize = 3;
                            // PointOnGeometry is overwritten on each pass, so after the loop it
                            // holds the point of the last pair. The origin type set above stays
                            // View.
                            origindata.PointOnGeometry = Session.GetSession().Parts.Work.Points.CreatePoint(pair.Key);
                            leaderData.Leader.SetValue(pair.Value, leaderNote.View, pair.Key);
                            draftingNoteBuilder.Leader.Leaders.Append(leaderData);
                        }

                    }
                }

                // Zero or a negative size keeps the builder's default text size.
                if (leaderNote.FontSize > 0)
                {
                    draftingNoteBuilder.Style.LetteringStyle.GeneralTextSize = leaderNote.FontSize;
                }
                if (!String.IsNullOrEmpty(leaderNote.FontName))
                {
                    // AddFont returns the font's index for the lettering style. If that fails, the
                    // exception is swallowed and the default font is kept.
                    try
                    {
                        int geomerty = workPart.Fonts.AddFont(leaderNote.FontName, FontCollection.Type.Standard);
                        draftingNoteBuilder.Style.LetteringStyle.GeneralTextFont = geomerty;
                    }
                    catch(Exception ex)
                    {
                    }
                }

                draftingNoteBuilder.Text.TextBlock.CustomSymbolScale = 1.0;
                draftingNoteBuilder.Origin.SetAssociativeOrigin(origindata);
                //测点注释inferred的时候引线不好调整,使用点的时候引线好调整
                draftingNoteBuilder.Origin.Anchor = Annotations.OriginBuilder.AlignmentPosition.Middlecenter;
                // The label is split on Environment.NewLine with empty entries removed. For
                // example, "A" + NewLine + NewLine + "B" gives two lines, A and B, while
                // separators that differ from Environment.NewLine are not split.
                draftingNoteBuilder.Text.TextBlock.SetText(leaderNote.LabelText.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
                draftingNoteBuilder.TextAlignment = leaderNote.TextAlignment;
                draftingNoteBuilder.Origin.Plane.PlaneMethod = Annotations.PlaneBuilder.PlaneMethodType.XyPlane;
                // Inferring relative to geometry is switched on before the origin is given at
                // TextPoint, with the middle-centre anchor on the XY plane.
                draftingNoteBuilder.Origin.SetInferRelativeToGeometry(true);
                draftingNoteBuilder.Origin.Origin.SetValue(null, null, leaderNote.TextPoint);
                NXObject nXObject = draftingNoteBuilder.Commit();
                return nXObject;
            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (draftingNoteBuilder != null)
                {
                    draftingNoteBuilder.Destroy();
                }
            }
            return null;
        }

        public static NXObject DrawSymbolLeaderNote(LeaderNoteBase leaderNote)
        {
            // Builds an ID-symbol balloon with shoulder-style leaders, styled from
            // leaderNote.LineArrowStyle and then overridden by the user values on
            // BatchCheckPointResultForm. It returns the committed object or null on any exception.
            Part workPart = Session.GetSession().Parts.Work;
            Annotations.IdSymbolBuilder idSymbolBuilder = null;
            try
            {
                idSymbolBuilder = workPart.Annotations.IdSymbols.CreateIdSymbolBuilder(null);
                Annotations.Annotation.AssociativeOriginData origindata = new Annotations.Annotation.AssociativeOriginData();
                View view = leaderNote.View;
                if (view != null)
                {
                    // The origin type has three cases: model-to-2D association for a measured
                    // point, an inferred point when several arrow points are given, and the plain
                    // view otherwise.
                    origindata = new Annotations.Annotation.AssociativeOriginData();

                    if (leaderNote.ClassObject != null)
                    {
                        //是测点
                        origindata.OriginType = Annotations.AssociativeOriginType.RelativeModelTo2dAssoc;
                        origindata.ViewOfGeometry = view;
                    }
                    else
                    {
                        if (leaderNote.ArrowsPoints != null && leaderNote.ArrowsPoints.Count > 0)
                        {
                            origindata.OriginType =
                            Annotations.AssociativeOriginType.InferredPoint;
                            origindata.View = view;
                        }
                        else
                        {
                            //写文本
                            origindata.OriginType =
                            Annotations.AssociativeOriginType.View;
                            origindata.View = view;
                        }

                    }

                }
                // Leaders follow the same three cases as DrawLeaderNote, but each is configured by
                // ConfigureLeaderData instead of using dot arrows.
                if (leaderNote.ClassObject != null)
                {
                    Annotations.LeaderData leaderData = workPart.Annotations.CreateLeaderData();
                    ConfigureLeaderData(leaderData, leaderNote, view);

                    // Only the single-object case sets PointOnGeometry; the multi-point case
                    // relies on the inferred origin.
                    origindata.PointOnGeometry = workPart.Points.CreatePoint(leaderNote.ArrowsPoint);
                    leaderData.Leader.SetValue(leaderNote.ClassObject, view, leaderNote.ArrowsPoint);
                    idSymbolBuilder.Leader.Leaders.Append(leaderData);
                }
                else
                {
                    if (leaderNote.ArrowsPoints == null || leaderNote.ArrowsPoints.Count < 1)
                    {
                        Annotations.LeaderData leaderData = workPart.Annotations.CreateLeaderData();
                        ConfigureLeaderData(leaderData, leaderNote, view);
                        //设置指引线位置
                        leaderData.Leader.SetValue(null, null, leaderNote.ArrowsPoint);
                        //指引数据添加至Leader对象的Leaders数据集
                        idSymbolBuilder.Leader.Leaders.Append(leaderData);
                    }
                    else
                    {
                        foreach (var pair in leaderNote.ArrowsPoints)
                        {
                            Annotations.LeaderData leaderData = workPart.Annotations.CreateLeaderData();
                            ConfigureLeaderData(leaderData, leaderNote, view);

                            //设置指引线位置
                            leaderData.Leader.SetValue(pair.Value, view, pair.Key);

                            //指引数据添加至Leader对象的Leaders数据集
                            idSymbolBuilder.Leader.Leaders.Append(leaderData);
                        }
                    }

                }
                // The origin is set after all leaders are appended, so the leaders and the origin
                // data refer to the same view.
                idSymbolBuilder.Origin.SetAssociativeOrigin(origindata);
                //设置字体样式
                GalnoZo.Config.LineArrowStyleClass style = leaderNote.LineArrowStyle;
                //指引线箭头直径
                idSymbolBuilder.Style.LineArrowStyle.DotArrowheadDiameter = style.DotArrowheadDiameter;
                //指引线
                idSymbolBuilder.Style.LineArrowStyle.FirstExtensionLineWidth = Annotations.LineWidth.Normal;
                idSymbolBuilder.Style.LineArrowStyle.FirstArrowLineWidth = Annotations.LineWidth.Normal;
                idSymbolBuilder.Style.SymbolStyle.IdSymbolWidth = Annotations.LineWidth.Normal;
                //文字大小
                idSymbolBuilder.Style.LetteringStyle.GeneralTextSize = style.FontSize;

                //char间隔
                idSymbolBuilder.Style.LetteringStyle.GeneralTextCharSpaceFactor = style.GeneralTextCharSpaceFactor;
                //字体宽度
                idSymbolBuilder.Style.LetteringStyle.GeneralTextAspectRatio = style.GeneralTextAspectRatio;
                //行间距
                idSymbolBuilder.Style.LetteringStyle.GeneralTextLineSpaceFactor = style.GeneralTextLineSpaceFactor;
                // A colour is looked up only for IDs 1 through 216. Any other ID, for example 0 or
                // 217, leaves the builder's colour unchanged.
                if (leaderNote.ColorId > 0 && leaderNote.ColorId < 217)
                {
                    NXOpen.NXColor color = workPart.Colors.Find(leaderNote.ColorId);
                    //文字颜色
                    idSymbolBuilder.Style.LetteringStyle.GeneralTextColor = color;
                }
                // The style's line colour is applied to both the leader line and the balloon
                // outline.
                if (style.LineColorId > 0 && style.LineColorId < 217)
                {
                    //指引线颜色
                    NXOpen.NXColor color = workPart.Colors.Find(style.LineColorId);
                    idSymbolBuilder.Style.LineArrowStyle.FirstArrowLineColor = color;
                    idSymbolBuilder.Style.SymbolStyle.IdSymbolColor = color;
                }
                if (!String.IsNullOrEmpty(style.FontName))
                {
                    try
                    {
                        //字体样式
                        int geomerty = workPart.Fonts.AddFont(style.FontName.Trim(), FontCollection.Type.Standard);
                        idSymbolBuilder.Style.LetteringStyle.GeneralTextFont = geomerty;
                    }
                    catch (Exception ex)
                    {

                    }
                }

                idSymbolBuilder.Style.LetteringStyle.GeneralTextLineWidth = Annotations.LineWidth.Thin;
                idSymbolBuilder.Type = Annotations.IdSymbolBuilder.SymbolTypes.Leader;
                idSymbolBuilder.Origin.Anchor = Annotations.OriginBuilder.AlignmentPosition.Middlecenter;
                idSymbolBuilder.UpperText = leaderNote.LabelText;
                idSymbolBuilder.Size = style.BubbleSize;
                idSymbolBuilder.Origin.Plane.PlaneMethod = Annotations.PlaneBuilder.PlaneMethodType.XyPlane;
                // Unlike the note methods, the origin is set with the view here, and inference is
                // switched on afterwards.
                idSymbolBuilder.Origin.Origin.SetValue(null, view, leaderNote.TextPoint);
                idSymbolBuilder.Origin.SetInferRelativeToGeometry(true);
                // These static user settings are applied last, so a positive font or bubble size,
                // or an in-range colour, takes precedence over the per-note style set above.
                if (BatchCheckPointResultForm.UserFontSize > 0) idSymbolBuilder.Style.LetteringStyle.GeneralTextSize = BatchCheckPointResultForm.UserFontSize;
                if (BatchCheckPointResultForm.UserBubbleSize > 0) idSymbolBuilder.Size = BatchCheckPointResultForm.UserBubbleSize;
                var textColorId = BatchCheckPointResultForm.UserTextColor;
                if (textColorId > 0 && textColorId < 217)
                {
                    var color = workPart.Colors.Find(textColorId);
                    idSymbolBuilder.Style.LetteringStyle.GeneralTextColor = color;
                }
                var lineColorId = BatchCheckPointResultForm.UserLineColor;
                if (lineColorId > 0 && lineColorId < 217)
                {
                    var color = workPart.Colors.Find(lineColorId);
                    idSymbolBuilder.Style.LineArrowStyle.FirstArrowLineColor = color;
                    idSymbolBuilder.Style.SymbolStyle.IdSymbolColor = color;
                }

                NXObject nXObject = idSymbolBuilder.Commit();

                // Visibility is applied to the committed symbol: Hide blanks it, otherwise it is
                // explicitly unblanked.
                if (nXObject is Annotations.IdSymbol idSymbol)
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
                return nXObject;
            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (idSymbolBuilder != null)
                {
                    idSymbolBuilder.Destroy();
                }
            }
            return null;
        }
        /// <summary>
        /// Gives each leader a simple shoulder terminator, a small arrowhead and the stub side cast
        /// from the note's LocationType.
        /// </summary>
        private static void ConfigureLeaderData(Annotations.LeaderData leaderData, LeaderNoteBase Note, View view)
        {
            leaderData.TerminatorType = Annotations.LeaderData.LeaderType.ShoulderSimple;
            leaderData.Arrowhead = Annotations.LeaderData.ArrowheadType.Small;
            var LocationType = Note.LocationType;
            leaderData.StubSide = (NXOpen.Annotations.LeaderSide)LocationType;
        }

        //创建annotation
        public static NXObject AddNoteByObject(GalnoZo.Config.ViewLable viewLable, NXOpen.NXObject ClassObject)
        {
            // Returns null without touching the part when there is no label or its Name is empty.
            // Otherwise it returns the committed note, or null if anything throws.
            if (viewLable == null || String.IsNullOrEmpty(viewLable.Name))
                return null;
            Part workPart = Session.GetSession().Parts.Work;
            NXOpen.Annotations.DraftingNoteBuilder draftingNotebuilder = null;
            try
            {
                NXOpen.Annotations.LeaderData leaderData;
                //文本位置
                NXOpen.Point3d labelPosition = new NXOpen.Point3d(viewLable.LabelPositionX, viewLable.LabelPositionY, 0);
                // The leader gets no target point here, only a dot arrowhead and an optimized stub
                // side.
                leaderData = workPart.Annotations.CreateLeaderData();
                leaderData.Arrowhead = NXOpen.Annotations.LeaderData.ArrowheadType.Dot;
                leaderData.StubSide = Annotations.LeaderSide.Optimized;

                draftingNotebuilder = workPart.Annotations.CreateDraftingNoteBuilder(null);
                // AlignmentPosition is cast straight to the NX anchor enum, so its values must
                // match that enum.
                draftingNotebuilder.Origin.Anchor = (NXOpen.Annotations.OriginBuilder.AlignmentPosition)viewLable.AlignmentPosition;
                //指引线
                draftingNotebuilder.Leader.Leaders.Append(leaderData);
                //文字大小
                draftingNotebuilder.Style.LetteringStyle.GeneralTextSize = viewLable.FontSize;
                Annotations.LineWidth lineWidth = (NXOpen.Annotations.LineWidth)viewLable.LineWidth;
                // A Normal width is treated as the default and not written, so only other widths
                // change the lettering.
                if (lineWidth != Annotations.LineWidth.Normal)
                    draftingNotebuilder.Style.LetteringStyle.GeneralTextLineWidth = lineWidth;
                //字体样式
                draftingNotebuilder.Style.LetteringStyle.GeneralNxTextCharacterSpaceFactor = viewLable.GeneralTextCharSpaceFactor;
                draftingNotebuilder.Style.LetteringStyle.GeneralTextCharSpaceFactor = viewLable.GeneralTextCharSpaceFactor;
                draftingNotebuilder.Style.LetteringStyle.GeneralTextAspectRatio = viewLable.GeneralTextAspectRatio;
                draftingNotebuilder.Style.LetteringStyle.GeneralTextSymbolAspectRatio = viewLable.GeneralTextAspectRatio;
                //行间距
                draftingNotebuilder.Style.LetteringStyle.GeneralTextLineSpaceFactor = viewLable.GeneralTextLineSpaceFactor;
                //字体颜色
                if (viewLable.TextColorId > 0 && viewLable.TextColorId <= 216)
                {
                    // Applied only for colour IDs 1 through 216.
                    NXOpen.NXColor color = workPart.Colors.Find(viewLable.TextColorId);
                    draftingNotebuilder.Style.LetteringStyle.GeneralTextColor = color;
                }
                if (!String.IsNullOrEmpty(viewLable.FontName))
                {
                    try
                    {
                        //字体选择
                        int geomerty = workPart.Fonts.AddFont(viewLable.FontName, FontCollection.Type.Standard);
                        draftingNotebuilder.Style.LetteringStyle.GeneralTextFont = geomerty;
                    }
                    catch (Exception ex)
                    {
                    }
                }
                draftingNotebuilder.Origin.SetInferRelativeToGeometry(true);
                //导线点
                draftingNotebuilder.Origin.Origin.SetValue(null, null, labelPosition);
                // With an object given, Name is an attribute title. The text becomes a live
                // reference to that attribute on ClassObject and is hidden when the attribute has
                // no value. Without an object, Name is the literal text.
                if (ClassObject != null)
                {
                    draftingNotebuilder.Text.TextBlock.SetText(new string[] { "" });
                    draftingNotebuilder.Text.TextBlock.AddAttributeReference(ClassObject, viewLable.Name, false, Annotations.Annotation.DisplayOption.HideIfNull, Annotations.DatumFormatInfo.UserFormat.No_f);
                }
                else
                {
                    // Name is split into lines, and if every piece is empty, for example when Name
                    // holds only line breaks, the whole Name is used as one line.
                    List<string> lines = viewLable.Name.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    if (lines.Count > 0)
                        draftingNotebuilder.Text.TextBlock.SetText(lines.ToArray());
                    else
                        draftingNotebuilder.Text.TextBlock.SetText(new string[] { viewLable.Name });
                }
                NXOpen.NXObject nXObject = draftingNotebuilder.Commit();
                return nXObject;
            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (draftingNotebuilder != null)
                    draftingNotebuilder.Destroy();
            }
            return null;
        }
        /// <summary>
        /// Places a custom symbol from the file at symbolsPath, centred on point, with the given
        /// scale, angle and flips. It returns null for an empty path, when the committed object is
        /// not a CustomSymbol, or when anything throws.
        /// </summary>
        public static NXOpen.Annotations.CustomSymbol DrawSymbols(string symbolsPath, NXOpen.Point3d point, double scale, double angle, bool horizontalFlip, bool verticalFlip)
        {
            if (String.IsNullOrEmpty(symbolsPath))
                return null;
            Annotations.DraftingCustomSymbolBuilder draftingCustomSymbolBuilder = null;
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                NXOpen.Annotations.CustomSymbol customSymbol;
                draftingCustomSymbolBuilder = workPart.Annotations.CustomSymbols.CreateDraftingCustomSymbolBuilder(null);
                draftingCustomSymbolBuilder.Origin.Anchor = Annotations.OriginBuilder.AlignmentPosition.Middlecenter;
                //文件绝对路径
                draftingCustomSymbolBuilder.SelectSymbol(symbolsPath);
                draftingCustomSymbolBuilder.Origin.Origin.SetValue(null, null, point);
                draftingCustomSymbolBuilder.Origin.SetInferRelativeToGeometry(true);
                //缩放比例
                draftingCustomSymbolBuilder.Scale.Value = scale;
                //旋转角度
                draftingCustomSymbolBuilder.Angle.Value = angle;
                draftingCustomSymbolBuilder.HorizontalFlip = horizontalFlip;
                draftingCustomSymbolBuilder.VerticalFlip = verticalFlip;
                // Commit is cast with 'as', so a different object type yields null rather than an
                // exception.
                customSymbol = draftingCustomSymbolBuilder.Commit() as Annotations.CustomSymbol;
                if (customSymbol is Annotations.CustomSymbol targetCustomSymbol)
                {
                    // The colour change runs only on a committed custom symbol.
                    SolidColorTool.SetObjColor(targetCustomSymbol, 36, 0);
                }
                return customSymbol;
            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (draftingCustomSymbolBuilder != null)
                {
                    draftingCustomSymbolBuilder.Destroy();
                }
            }
            return null;
        }
        /// <summary>
        /// add qrcode with default setting.
        /// </summary>
        /// <param name="viewLable"></param>
        /// <param name="nXObject"></param>
        public static void AddQRCode(GalnoZo.Config.ViewLable viewLable, NXOpen.NXObject nXObject)
        {
            // Calls the full overload with silent set to false, so errors are shown in a message
            // box rather than thrown.
            AddQRCode(viewLable, nXObject, false);
        }

        /// <summary>
        /// add qrcode with detail setting in viewLable.
        /// </summary>
        /// <param name="viewLable"></param>
        /// <param name="nXObject"></param>
        public static void AddQRCode(GalnoZo.Config.ViewLable viewLable, NXOpen.NXObject nXObject, bool silent)
        {
            // Looks up the attribute named viewLable.Name on the object. If it is found, the
            // method writes its text back into viewLable.Name, encodes it as a QR image, saves
            // that as a temporary JPEG and imports it onto the sheet. A missing attribute does
            // nothing.
            try
            {
                object o = Utils.PropertyTool.GetAttribute(nXObject, viewLable.Name);
                if (o != null)
                {
                    // This changes the caller's label: afterwards Name holds the attribute value,
                    // not the attribute title, so reusing the same label for another object looks
                    // up a different attribute.
                    viewLable.Name = o.ToString();
                    // A random file name in the temp folder keeps repeated calls from colliding;
                    // SheetImportImage deletes the file after import.
                    string logoPathFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName() + ".jpg");
                    //二维码生成
                    System.Drawing.Image QRImage = GalnoZo.Utils.QRCodeTool.GetQRCode(viewLable.Name);
                    QRImage.Save(logoPathFile, System.Drawing.Imaging.ImageFormat.Jpeg);
                    SheetImportImage(viewLable, logoPathFile);
                }

            }
            catch (Exception ex)
            {
                // In silent mode the exception is rethrown unchanged for the caller to handle.
                // Otherwise the message and stack trace are shown in an NX error box.
                if (silent) throw;
                NXOpen.UI.GetUI().NXMessageBox.Show("AddQRCode ", NXOpen.NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// 导入光栅图
        /// </summary>
        /// <param name="viewLable"></param>
        /// <param name="filePath"></param>
        public static void SheetImportImage(GalnoZo.Config.ViewLable viewLable, string filePath)//导入光栅图到Sheet 上
        {
            // Does nothing if the file is missing. Otherwise it places the image at the label's
            // position with z 0, and the label's FontSize is used as the image height.
            NXOpen.UF.UFSession ufSession = NXOpen.UF.UFSession.GetUFSession();
            if (System.IO.File.Exists(filePath))
            {
                NXOpen.Tag tag;
                double[] location = { viewLable.LabelPositionX, viewLable.LabelPositionY, 0 };
                // A null parent tag is passed, so the image is created directly, without a parent
                // object.
                ufSession.Drf.CreateImageFromFile(filePath, NXOpen.Tag.Null, location, out tag);
                ufSession.Drf.SetImageHeight(tag, viewLable.FontSize);
                // The file is deleted only after the image is created and sized; an exception from
                // either call leaves it on disk.
                System.IO.File.Delete(filePath);
            }
        }
        #endregion

        /// <summary>
        /// Creates a PMI note with a small-arrow leader in the current modeling work view.
        /// textOriginPoint and leaderPoint must each hold at least three coordinates, read as x, y
        /// and z. It returns the committed object or null on any exception.
        /// </summary>
        public static NXObject CreatePmiNote(string[] text1, double[] textOriginPoint, double[] leaderPoint, Annotations.LeaderSide LeaderSide, int colorId)
        {
            PmiNoteBuilder pmiNoteBuilder1 = null;
            try
            {
                Session theSession = Session.GetSession();
                Part workPart = theSession.Parts.Work;

                SimpleDraftingAid nullSimpleDraftingAid = null;
                pmiNoteBuilder1 = workPart.Annotations.CreatePmiNoteBuilder(nullSimpleDraftingAid);
                pmiNoteBuilder1.Text.TextBlock.SetText(text1);//文字
                // The text size is fixed at 3 and cannot be changed by callers.
                pmiNoteBuilder1.Style.LetteringStyle.GeneralTextSize = 3;//字体大小
                // This accepts colour IDs 1 through 216. One colour is applied to the text, arrow
                // line, arrowhead and extension line together.
                if (colorId >= 1 && !(colorId > 216))
                {
                    NXColor color = workPart.Colors.Find(colorId);
                    pmiNoteBuilder1.Style.LetteringStyle.GeneralTextColor = color;//尺寸文本颜色
                    pmiNoteBuilder1.Style.LineArrowStyle.FirstArrowLineColor = color;//第一标注箭头线颜色
                    pmiNoteBuilder1.Style.LineArrowStyle.FirstArrowheadColor = color;//第一标注箭头点颜色
                    pmiNoteBuilder1.Style.LineArrowStyle.FirstExtensionLineColor = color;//引出线颜色
                }
                //文本水平对齐方式。
                pmiNoteBuilder1.TextAlignment = Annotations.DraftingNoteBuilder.TextAlign.Right;

                LeaderData leaderData1;
                leaderData1 = workPart.Annotations.CreateLeaderData();

                Point3d arrowPoint = new Point3d(leaderPoint[0], leaderPoint[1], leaderPoint[2]);
                // The leader's point is taken in the work view of the modeling part, not a
                // drafting view.
                leaderData1.Leader.SetValue(null, workPart.ModelingViews.WorkView, arrowPoint);//设置指引线
                leaderData1.Arrowhead = Annotations.LeaderData.ArrowheadType.Small;//箭头样式
                pmiNoteBuilder1.Style.LineArrowStyle.DotArrowheadDiameter = 0.5;//箭头大小
                // The caller's LeaderSide decides which side of the text the stub leaves from.
                leaderData1.StubSide = LeaderSide;//指引线在文本的哪一侧
                pmiNoteBuilder1.Leader.Leaders.Append(leaderData1);

                View nullView = null;

                Point3d textPoint = new Point3d(textOriginPoint[0], textOriginPoint[1], textOriginPoint[2]);
                // The annotation plane runs through (0,0,z of the text) along the global X and Y
                // axes. For example, a text origin of (10,20,5) puts the note on the plane z = 5.
                Point3d origin1 = new Point3d(0.0, 0.0, textOriginPoint[2]);
                NXOpen.Vector3d xAxis1 = new Vector3d(1, 0, 0);
                NXOpen.Vector3d yAxis1 = new Vector3d(0, 1, 0);

                // The transform is made with scale 1.0 and updates after modeling, and it is used
                // only as the note's user-defined plane.
                NXOpen.Xform xform = workPart.Xforms.CreateXform(origin1, xAxis1, yAxis1, NXOpen.SmartObject.UpdateOption.AfterModeling, 1.0);

                pmiNoteBuilder1.Origin.Origin.SetValue(null, nullView, textPoint);
                pmiNoteBuilder1.Origin.Plane.PlaneMethod = NXOpen.Annotations.PlaneBuilder.PlaneMethodType.UserDefined;//指定平面
                pmiNoteBuilder1.Origin.Plane.UserDefinedPlane = xform;
                // Inference is switched on after the origin and plane are set, as in the
                // drafting-note methods.
                pmiNoteBuilder1.Origin.SetInferRelativeToGeometry(true);

                var result = pmiNoteBuilder1.Commit();  //结果
                return result;
            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (pmiNoteBuilder1 != null)
                {
                    pmiNoteBuilder1.Destroy();
                }
            }
            return null;
        }
    }
}
