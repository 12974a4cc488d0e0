/*
 * Applies a drawing style from an ElectrodeDrawingConfig to the current NX work part.
 * InitNxToolDrawingStyle sets view and visualization preferences, then calls SetAnnotation.
 * SetAnnotation changes the line-and-arrow preferences and then fills a PreferencesBuilder through
 * SetDimensionStyle and SetTextStyle before committing it. SetNxToolDwgBackColor is a separate
 * public entry that writes an RGB value into the display color table. Each step catches its own
 * exceptions and shows them in an NX error box, so a failure in one step does not stop the next.
 */
using GalnoZo.Config;
using GalnoZo.Config.NxColorDialog;
using NXOpen;
using NXOpen.Annotations;
using NXOpen.Drafting;
using NXOpen.Preferences;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// Holds one configuration and reads the work part from the session on every call, so settings
    /// go to whatever part is the work part when a method runs.
    /// </summary>
    public class DrawingStyleSetting
    {
        /// <summary>
        /// Set once by the constructor; every setting below is read from it.
        /// </summary>
        private ElectrodeDrawingConfig _drawingConfig;

        public DrawingStyleSetting(ElectrodeDrawingConfig drawingConfig)
        {
            _drawingConfig = drawingConfig;
        }

        public void InitNxToolDrawingStyle()
        {
            // A Default (NX default) style type means the part preferences are not touched at all.
            if (_drawingConfig.DrawingStyleType == DrawingStyleEnum.Default) return;
            var workPart = Session.GetSession().Parts.Work;
            try
            {
                // Hidden-line display is always turned on; none and unknown types leave the
                // hidden-line font as it is.
                workPart.ViewPreferences.HiddenLines.Hiddenline = true;
                switch (_drawingConfig.DashedShowType)
                {
                    case DashedShowTypeEnum.none:
                        break;
                    case DashedShowTypeEnum.Dashed:
                        workPart.ViewPreferences.HiddenLines.HiddenlineFont = NXOpen.Preferences.Font.Dashed;
                        break;
                    case DashedShowTypeEnum.Invisible:
                        workPart.ViewPreferences.HiddenLines.HiddenlineFont = NXOpen.Preferences.Font.Invisible;
                        break;
                    default:
                        break;
                }
                workPart.ViewPreferences.HiddenLines.SelfHidden = _drawingConfig.IsDashedSelfHidden;
                // The remaining assignments copy config flags directly onto part preferences.
                // IsShowWidths feeds both SetWidthOptions and the color-visualization ShowWidths
                // flag.
                workPart.ViewPreferences.General.Centerlines = _drawingConfig.IsCenterlines;
                ((BasePart)workPart).Preferences.LineVisualization.SetWidthOptions(_drawingConfig.IsShowWidths, 1);
                ((BasePart)workPart).Preferences.ColorSettingVisualization.MonochromeDisplay = _drawingConfig.IsMonochromeDisplay;
                ((BasePart)workPart).Preferences.ColorSettingVisualization.ShowWidths = _drawingConfig.IsShowWidths;
                ((BasePart)workPart).Preferences.Drafting.DisplayBorders = _drawingConfig.IsDisplayBorders;
            }
            catch (Exception ex)
            {
                // After the error box, execution continues to SetAnnotation.
                UI.GetUI().NXMessageBox.Show("InitNxToolDrawingStyle", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Runs even when the preference block above threw, because the catch does not return.
            SetAnnotation();
        }

        private void SetAnnotation()
        {
            var workPart = Session.GetSession().Parts.Work;
            // 注解尺寸文本风格预设
            LineAndArrowPreferences pref = null;
            try
            {
                // Changes are made on this preferences object and only take effect when it is
                // passed back to SetLineAndArrowPreferences.
                pref = ((BasePart)workPart).Annotations.Preferences.GetLineAndArrowPreferences();
                pref.ArrowheadLength = 2.0;
                // A single color/font/width value is reused for all six extension, arrowhead and
                // arrow-line parts, so they all look the same.
                var lineCfw = new LineCfw(186, DisplayableObject.ObjectFont.Solid, NXOpen.Annotations.LineWidth.Undefined);
                pref.SetFirstExtensionLineCfw(lineCfw);
                pref.SetFirstArrowheadCfw(lineCfw);
                pref.SetFirstArrowLineCfw(lineCfw);
                pref.SetSecondExtensionLineCfw(lineCfw);
                pref.SetSecondArrowheadCfw(lineCfw);
                pref.SetSecondArrowLineCfw(lineCfw);
                ((BasePart)workPart).Annotations.Preferences.SetLineAndArrowPreferences(pref);
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("SetAnnotation LineCfw", NXMessageBox.DialogType.Error, ex.ToString());
            }
            finally
            {
                // Disposed on success and on failure. If the Get call itself threw, pref is still
                // null and nothing is disposed.
                if (pref != null) pref.Dispose();
            }
            // This second phase runs even if the line-and-arrow phase failed.
            PreferencesBuilder preferencesBuilder = null;
            try
            {
                preferencesBuilder = workPart.SettingsManager.CreatePreferencesBuilder();
                preferencesBuilder.AnnotationStyle.DimensionStyle.DimensionValuePrecision = _drawingConfig.DimensionDecimalPlaces;
                preferencesBuilder.TableSection.ApplyToAllSections = true;
                preferencesBuilder.AnnotationStyle.UnitsStyle.DisplayTrailingZeros = _drawingConfig.IsDisplayTrailingZeros;
                preferencesBuilder.AnnotationStyle.UnitsStyle.DecimalPointCharacter = DecimalPointCharacter.Period;
                preferencesBuilder.ViewStyle.ViewStyleVisibleLines.VisibleWidth = Width.Normal;
                preferencesBuilder.ViewStyle.ViewStyleHiddenLines.Width = Width.Normal;
                // Only the first entry of each kind is used, and later duplicates are ignored. A
                // missing kind skips that setter.
                var dimensionStyle = _drawingConfig.DimensionStyles.Where(d => d.DimensionTextStyle == DimensionTextStyleEnum.DimensionStyle).FirstOrDefault();
                if (dimensionStyle != null)
                {
                    // Exceptions thrown by SetDimensionStyle or SetTextStyle outside their own try
                    // blocks end up in the catch below. In that case Commit is skipped, so none of
                    // the builder's changes are applied.
                    SetDimensionStyle(preferencesBuilder, dimensionStyle);
                }
                var textStyle = _drawingConfig.DimensionStyles.Where(d => d.DimensionTextStyle == DimensionTextStyleEnum.TextStyle).FirstOrDefault();
                if (textStyle != null)
                {
                    SetTextStyle(preferencesBuilder, textStyle);
                }
                preferencesBuilder.Commit();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("SetAnnotation PreferencesBuilder", NXMessageBox.DialogType.Error, ex.ToString());
            }
            finally
            {
                // The builder is destroyed whether or not Commit ran.
                if (preferencesBuilder != null) preferencesBuilder.Destroy();
            }
        }

        /// <summary>
        /// Works in two ways. First it writes lettering and character-space values straight to the
        /// part's annotation preferences. Then it sets dimension, appended and tolerance text
        /// fields on the caller's builder, which take effect only when the caller commits.
        /// </summary>
        private void SetDimensionStyle(PreferencesBuilder builder, DimensionTextStyleBase textstyle)
        {
            var workPart = Session.GetSession().Parts.Work;
            LetteringPreferences pref = null;
            try
            {
                // The lettering object follows the same get, modify, set, dispose cycle as the
                // line-and-arrow preferences. Its failure is reported, but the builder fields
                // below are still set.
                pref = ((BasePart)workPart).Annotations.Preferences.GetLetteringPreferences();
                pref.DimDimLineSpaceFactor = textstyle.GeneralTextLineSpaceFactor;
                CharacterSpaceFactor charppr;
                // The same factor is copied into all four fields, so general, dimension, tolerance
                // and appended text get equal spacing. The struct is then applied to both standard
                // and NX fonts.
                charppr.General = textstyle.GeneralTextCharSpaceFactor;
                charppr.Dimension = textstyle.GeneralTextCharSpaceFactor;
                charppr.Tolerance = textstyle.GeneralTextCharSpaceFactor;
                charppr.Appended = textstyle.GeneralTextCharSpaceFactor;
                ((BasePart)workPart).Annotations.Preferences.SetStandardFontCharacterSpaceFactor(charppr);
                ((BasePart)workPart).Annotations.Preferences.SetNxFontCharacterSpaceFactor(charppr);
                ((BasePart)workPart).Annotations.Preferences.SetLetteringPreferences(pref);
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("SetDimensionStyle DimensionStyle", NXMessageBox.DialogType.Error, ex.ToString());
            }
            finally
            {
                if (pref != null) pref.Dispose();
            }
            // FontSize, the aspect ratio and the line-space factor are each shared by the
            // dimension, appended and tolerance text.
            builder.AnnotationStyle.LetteringStyle.DimensionTextSize = textstyle.FontSize;
            builder.AnnotationStyle.LetteringStyle.DimensionNxTextCharacterSpaceFactor = textstyle.GeneralTextCharSpaceFactor;
            builder.AnnotationStyle.LetteringStyle.DimLineSpaceFactor = textstyle.GeneralTextCharSpaceFactor;
            builder.AnnotationStyle.LetteringStyle.DimensionTextAspectRatio = textstyle.GeneralTextAspectRatio;
            builder.AnnotationStyle.LetteringStyle.DimensionTextSymbolAspectRatio = textstyle.GeneralTextAspectRatio;
            builder.AnnotationStyle.LetteringStyle.DimensionTextLineSpaceFactor = textstyle.GeneralTextLineSpaceFactor;
            // 附加文本
            builder.AnnotationStyle.LetteringStyle.AppendedTextSpaceFactor = textstyle.GeneralTextCharSpaceFactor;
            builder.AnnotationStyle.LetteringStyle.AppendedTextSize = textstyle.FontSize;
            // 公差文本
            builder.AnnotationStyle.LetteringStyle.ToleranceTextSize = textstyle.FontSize;
            builder.AnnotationStyle.LetteringStyle.TwoLineToleranceTextSize = textstyle.FontSize;
            builder.AnnotationStyle.LetteringStyle.AppendedNxTextCharacterSpaceFactor = textstyle.GeneralTextCharSpaceFactor;
            builder.AnnotationStyle.LetteringStyle.ToleranceNxTextCharacterSpaceFactor = textstyle.GeneralTextCharSpaceFactor;
            builder.AnnotationStyle.LetteringStyle.AppendedTextAspectRatio = textstyle.GeneralTextAspectRatio;
            builder.AnnotationStyle.LetteringStyle.ToleranceTextAspectRatio = textstyle.GeneralTextAspectRatio;
            builder.AnnotationStyle.LetteringStyle.AppendedTextSymbolAspectRatio = textstyle.GeneralTextAspectRatio;
            builder.AnnotationStyle.LetteringStyle.ToleranceTextSymbolAspectRatio = textstyle.GeneralTextAspectRatio;
            builder.AnnotationStyle.LetteringStyle.AppendedTextLineSpaceFactor = textstyle.GeneralTextLineSpaceFactor;
            builder.AnnotationStyle.LetteringStyle.ToleranceTextLineSpaceFactor = textstyle.GeneralTextLineSpaceFactor;
            // Color ids are used only when they are in 1..216 inclusive. For example, 0 or 217
            // leaves the text colors unchanged. The line-color check below uses the same range.
            if (textstyle.TextColorId > 0 && textstyle.TextColorId <= 216)
            {
                builder.AnnotationStyle.LetteringStyle.AppendedTextColor = ((BasePart)workPart).Colors.Find(textstyle.TextColorId);
                builder.AnnotationStyle.LetteringStyle.DimensionTextColor = ((BasePart)workPart).Colors.Find(textstyle.TextColorId);
                builder.AnnotationStyle.LetteringStyle.ToleranceTextColor = ((BasePart)workPart).Colors.Find(textstyle.TextColorId);
            }
            if (textstyle.LineColorId > 0 && textstyle.LineColorId <= 216)
            {
                builder.AnnotationStyle.LineArrowStyle.FirstArrowheadColor = ((BasePart)workPart).Colors.Find(textstyle.LineColorId);
                builder.AnnotationStyle.LineArrowStyle.FirstExtensionLineColor = ((BasePart)workPart).Colors.Find(textstyle.LineColorId);
                builder.AnnotationStyle.LineArrowStyle.SecondExtensionLineColor = ((BasePart)workPart).Colors.Find(textstyle.LineColorId);
                builder.AnnotationStyle.LineArrowStyle.SecondArrowheadColor = ((BasePart)workPart).Colors.Find(textstyle.LineColorId);
                builder.AnnotationStyle.LineArrowStyle.FirstArrowLineColor = ((BasePart)workPart).Colors.Find(textstyle.LineColorId);
                builder.AnnotationStyle.LineArrowStyle.SecondArrowLineColor = ((BasePart)workPart).Colors.Find(textstyle.LineColorId);
            }
            try
            {
                // AddFont returns an int font index that is assigned to all three text kinds. If
                // it throws, the fonts are left unchanged and the rest of the method still runs.
                int font = ((BasePart)workPart).Fonts.AddFont(textstyle.FontName, FontCollection.Type.Nx);
                builder.AnnotationStyle.LetteringStyle.DimensionTextFont = font;
                builder.AnnotationStyle.LetteringStyle.AppendedTextFont = font;
                builder.AnnotationStyle.LetteringStyle.ToleranceTextFont = font;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("SetDimensionStyle FontName", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // The config value is cast directly to the NX enum. Undefined leaves the three widths
            // unchanged rather than forcing a default.
            var varLineWidth = (NXOpen.Annotations.LineWidth)textstyle.LineWidth;
            if (varLineWidth != NXOpen.Annotations.LineWidth.Undefined)
            {
                builder.AnnotationStyle.LetteringStyle.DimensionTextLineWidth = varLineWidth;
                builder.AnnotationStyle.LetteringStyle.AppendedTextLineWidth = varLineWidth;
                builder.AnnotationStyle.LetteringStyle.ToleranceTextLineWidth = varLineWidth;
            }
        }

        /// <summary>
        /// Sets only the general-text fields on the builder. It keeps the same color-range and font
        /// handling as SetDimensionStyle, but it does not write part preferences directly.
        /// </summary>
        private static void SetTextStyle(PreferencesBuilder builder, DimensionTextStyleBase textstyle)
        {
            var workPart = Session.GetSession().Parts.Work;
            if (textstyle.TextColorId > 0 && textstyle.TextColorId <= 216)
                builder.AnnotationStyle.LetteringStyle.GeneralTextColor = ((BasePart)workPart).Colors.Find(textstyle.TextColorId);
            try
            {
                int font = ((BasePart)workPart).Fonts.AddFont(textstyle.FontName, FontCollection.Type.Nx);
                builder.AnnotationStyle.LetteringStyle.GeneralTextFont = font;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("SetTextStyle FontName", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Unlike SetDimensionStyle, an Undefined width here is replaced with Normal instead of
            // being skipped.
            var varLineWidth = (NXOpen.Annotations.LineWidth)textstyle.LineWidth;
            if (varLineWidth != NXOpen.Annotations.LineWidth.Undefined)
                builder.AnnotationStyle.LetteringStyle.GeneralTextLineWidth = varLineWidth;
            else
                builder.AnnotationStyle.LetteringStyle.GeneralTextLineWidth = NXOpen.Annotations.LineWidth.Normal;
            // A single GeneralTextCharSpaceFactor feeds both the NX-font and the general
            // character-space fields.
            builder.AnnotationStyle.LetteringStyle.GeneralTextSize = textstyle.FontSize;
            builder.AnnotationStyle.LetteringStyle.GeneralNxTextCharacterSpaceFactor = textstyle.GeneralTextCharSpaceFactor;
            builder.AnnotationStyle.LetteringStyle.GeneralTextCharSpaceFactor = textstyle.GeneralTextCharSpaceFactor;
            builder.AnnotationStyle.LetteringStyle.GeneralTextAspectRatio = textstyle.GeneralTextAspectRatio;
            builder.AnnotationStyle.LetteringStyle.GeneralTextSymbolAspectRatio = textstyle.GeneralTextAspectRatio;
            builder.AnnotationStyle.LetteringStyle.GeneralTextLineSpaceFactor = textstyle.GeneralTextLineSpaceFactor;
        }

        /// <summary>
        /// Independent of InitNxToolDrawingStyle; the caller decides whether and when to call it.
        /// </summary>
        public void SetNxToolDwgBackColor()
        {
            // The same Default check as in InitNxToolDrawingStyle keeps the background unchanged when
            // no style is selected.
            if (_drawingConfig.DrawingStyleType == DrawingStyleEnum.Default)
                return;
            // Monochrome display or a color id of 0 or below leaves the color table untouched.
            // Otherwise the id is looked up through NxColorDataHelper to get its RGB bytes.
            if (!_drawingConfig.IsMonochromeDisplay && _drawingConfig.DwgBackColorId > 0)
            {
                var color = NxColorDataHelper.GetColorByid(_drawingConfig.DwgBackColorId).NxColor;
                SetBackgroundcolor(color.R, color.G, color.B);
            }
        }

        /// <summary>
        /// Converts 0..255 bytes into the 0..1 doubles the UF display call takes. For example,
        /// R=255, G=128, B=0 gives 1.0, about 0.502 and 0.0.
        /// </summary>
        private void SetBackgroundcolor(byte R, byte G, byte B)
        {
            var theUfSession = UFSession.GetUFSession();
            List<double> rgbList = new List<double>();
            // Dividing by 255.0 keeps the result a double; dividing by 255 would do integer
            // division and give 0 for every byte below 255.
            rgbList.Add(R / 255.0);
            rgbList.Add(G / 255.0);
            rgbList.Add(B / 255.0);
            // Writes the three values into color-table entry 0 with an empty name. The array must
            // stay in R, G, B order.
            theUfSession.Disp.SetColor(0, 0, string.Empty, rgbList.ToArray());
            // The updated color table is loaded only after the entry is written, so the change
            // takes effect on the display.
            theUfSession.Disp.LoadColorTable();
        }
    }
}
