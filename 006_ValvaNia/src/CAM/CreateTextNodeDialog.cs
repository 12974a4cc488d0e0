/*
 * Collects the settings for engraved text notes through an NX Block Styler dialog, and builds the
 * engraving string from an electrode ID, spark gap and processing count. CreateTextNodeData holds
 * every dialog value, layout hints and the maps of created text tags. The dialog pushes Data into
 * its blocks in dialogShown_cb and pulls them back through GetData on every update and on apply;
 * each pull also re-orients the work part's WCS from the orientation manipulator. A
 * CreateTextNodeHelper built from Data in dialogShown_cb is asked to preview after each update.
 * UGFontStytle lazily builds, once per process, the font list shown in the font enumeration from
 * the files in the ugfonts folder beside the install. Data must be assigned before the dialog is
 * shown: without it no helper is created and GetData does nothing.
 */
using PelvaLio.Properties;
using DormeTia;
using ValvaNia.Base;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Drawings;
using NXOpen.Features;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ValvaNia.CAM
{
    /// <summary>
    /// Shared state between the dialog and its caller: the dialog reads these values when shown,
    /// overwrites the UI-backed ones on every update and apply, and on apply replaces the two tag
    /// maps with the helper's results.
    /// </summary>
    public class CreateTextNodeData
    {
        /// <summary>
        /// Prefix for auto-filled text: when a string field's toggle is turned on while the field
        /// is empty, update_cb writes this value plus "F", "S" or "R", so "E01" becomes "E01F".
        /// </summary>
        public string BaseElectrodeId { get; set; }
        public string StringF { get; set; }
        public string StringSF { get; set; }
        public string StringR { get; set; }
        public string Id { get; set; }
        public List<string> Ids { get; set; }
        public int Layer { get; set; }
        public bool IsNumIncrement { get; set; }
        public bool IsReverse { get; set; }
        public bool IsHorizontal { get; set; }
        public double TextSize { get; set; }
        public double TextSpacingFactor { get; set; }
        public double AspectRatio { get; set; }
        public double LineSpacingFactor { get; set; }
        public double FontAngle { get; set; }
        public string FontName { get; set; }
        public int FontColor { get; set; }
        /// <summary>
        /// These enable defaults decide the initial toggle states, because dialogShown_cb copies
        /// them into the toggles before the first preview.
        /// </summary>
        public bool IsFEnabled { get; set; } = true;
        public bool IsSFEnabled { get; set; } = false;
        public bool IsREnabled { get; set; } = true;
        public bool IsStringFModified { get; set; } = false;
        public bool IsStringSFModified { get; set; } = false;
        public bool IsStringRModified { get; set; } = false;
        public bool AutoUpdateText { get; set; } = true;
        /// <summary>
        /// VectorX, VectorY and P3d are overwritten from the manipulator's X axis, Y axis and
        /// origin by GetManip; they are not normalised.
        /// </summary>
        public Vector3d VectorX { get; set; }
        public Vector3d VectorY { get; set; }
        public Point3d P3d { get; set; }
        /// <summary>
        /// Read from the DoubleDXC, DoubleDYC, IntegerXitem and IntegerYRow blocks in GetData.
        /// </summary>
        public double Dxc { get; set; }
        public double Dyc { get; set; }
        public int XItem { get; set; }
        public int YRow { get; set; }

        public double FontWidth { get; set; }     // approximate character width
        public double FontMaxHeight { get; set; } // approximate character max height
        public double FontMinHeight { get; set; } // approximate character min height
        public double FontMargin { get; set; } = 0.2;   // character-to-character horizontal margin
        public double FontMinMargin { get; set; } = 2.5; // line-to-line vertical margin
        public bool AutoFindTwoLineEngravingSpace { get; set; } = true; // whether to search blank space for engraving text
        /// <summary>
        /// Replaced wholesale in apply_cb by the helper's maps, so a caller should read it only
        /// after apply; before that it holds whatever was set earlier or the empty default.
        /// </summary>
        public Dictionary<int, Tag> EleTypeTextTags { get; set; } = new Dictionary<int, Tag>();
        public Dictionary<int, List<Tag>> EleTypeTextTagGroups { get; set; } = new Dictionary<int, List<Tag>>();
        public Dictionary<int, string> EleTypeTextLayoutKeys { get; set; } = new Dictionary<int, string>();

        /// <summary>
        /// Ids starts as an empty list so callers can add to it without a null check.
        /// </summary>
        public CreateTextNodeData()
        {
            Ids = new List<string>();
        }

        /// <summary>
        /// Returns at most two lines joined by Environment.NewLine: the trimmed electrode ID, then
        /// a gap/count line. Example with all three flags set: " E01 ", 0.15, 2, "R" gives "E01"
        /// and "0.15/2R". With a processingCount of 0 and both gap and count flags set, the first
        /// branch fails and the gap-only branch gives "0.15/R".
        /// </summary>
        public static string BuildEngravingText(
            string electrodeId,
            double sparkGap,
            int processingCount,
            string stageSuffix,
            bool isStageSelected,
            ElectrodeProgramEngravingRangeType engravingRange)
        {
            // An unselected stage yields an empty string no matter which range flags are set.
            if (!isStageSelected)
                return string.Empty;

            var lines = new List<string>();

            // The ID line is left out when its flag is clear or the ID is null, empty or
            // whitespace, so the result can be just the gap/count line.
            if (engravingRange.HasFlag(ElectrodeProgramEngravingRangeType.ElectrodeID) &&
                !string.IsNullOrWhiteSpace(electrodeId))
            {
                lines.Add(electrodeId.Trim());
            }

            // ヘルパーフラグ
            bool sparkGapFlag = engravingRange.HasFlag(ElectrodeProgramEngravingRangeType.SparkGap);
            // The counting flag counts only when processingCount is positive; zero or a negative
            // count leaves the count out entirely.
            bool countingFlag = engravingRange.HasFlag(ElectrodeProgramEngravingRangeType.ProcessingCount);
            // A null suffix is treated as empty so concatenation never prints anything for it.
            string suffix = stageSuffix ?? string.Empty;

            string combinedSubstitution = string.Empty;

            // === 完全対応分岐 ===
            // A: combined (processingCount>0 && sparkGap && counting) -> "Gap/CountSuffix"
            // B: sparkGap only        -> "Gap/Suffix"
            // C: counting only        -> "CountSuffix"
            // D: none / invalid        -> empty
            if (processingCount > 0 && sparkGapFlag && countingFlag)
            {
                // Gap is formatted with at most three decimals and no trailing zeros under the
                // invariant culture: 0.1234 gives "0.123", 0.1 gives "0.1", 0 gives "0", always
                // with a dot.
                combinedSubstitution = string.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "{0}/{1}{2}",
                    sparkGap.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture),
                    processingCount,
                    suffix);
            }
            else if (sparkGapFlag)
            {
                // Gap-only form still ends with a slash, so a suffix of "R" gives "0.15/R" and an
                // empty suffix gives "0.15/".
                combinedSubstitution = sparkGap.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) + "/" + suffix;
            }
            else if (processingCount > 0 && countingFlag)
            {
                // Count-only form has no slash: count 3 with suffix "S" gives "3S".
                combinedSubstitution = processingCount.ToString(System.Globalization.CultureInfo.InvariantCulture) + suffix;
            }

            // Nothing is added when no branch matched, so the result can be an empty string even
            // when the stage is selected.
            if (!string.IsNullOrWhiteSpace(combinedSubstitution))
            {
                lines.Add(combinedSubstitution);
            }

            return string.Join(Environment.NewLine, lines);
        }
    }

    /// <summary>
    /// Describes one font choice for the dialog's font enumeration: its name, the bitmap shown
    /// beside it and the text script used with it.
    /// </summary>
    public class UGFontStytle
    {
        public string FontName { get; set; }

        /// <summary>
        /// Has no setter of its own; it changes only through FontCollectionType.
        /// </summary>
        private string _bitmap;
        public string Bitmap { get => _bitmap; }

        private FontCollection.Type _fontCollectionType;
        public FontCollection.Type FontCollectionType
        {
            get => _fontCollectionType;
            // Nx maps to bitmap "Nx_app" and Standard to "Note"; any other type leaves the
            // previous bitmap, which is null for a new instance.
            set
            {
                _fontCollectionType = value;
                if (_fontCollectionType == FontCollection.Type.Nx)
                {
                    _bitmap = "Nx_app";
                }
                else if (_fontCollectionType == FontCollection.Type.Standard)
                {
                    _bitmap = "Note";
                }
            }
        }

        /// <summary>
        /// Stays None unless InitUGFonts finds the font name in one of its two name lists.
        /// </summary>
        public TextBuilder.ScriptOptions TextScript { get; set; } = TextBuilder.ScriptOptions.None;

        /// <summary>
        /// Assigns through the property rather than the field so the bitmap is set at construction.
        /// </summary>
        public UGFontStytle(string fontName, FontCollection.Type fonttype)
        {
            this.FontName = fontName;
            this.FontCollectionType = fonttype;
        }

        /// <summary>
        /// Static cache shared by every dialog in the process; built on first access through
        /// UGFonts.
        /// </summary>
        private static List<UGFontStytle> _ugFonts;
        public static List<UGFontStytle> UGFonts
        {
            get
            {
                // The list is rebuilt when null or empty, so a font folder with no files is
                // rescanned on every access.
                if (_ugFonts == null || _ugFonts.Count == 0)
                    InitUGFonts();
                return _ugFonts;
            }
        }

        /// <summary>
        /// Scans the font folder and creates one Nx-type entry per file, in sorted filename order;
        /// that order becomes the enumeration order in the dialog.
        /// </summary>
        private static void InitUGFonts()
        {
            _ugFonts = new List<UGFontStytle>();

            List<string> westerns = new List<string>();
            List<string> gb2312s = new List<string>();

            westerns.AddRange(GenWesterns());
            gb2312s.AddRange(GenGB2312s());

            string sApplicationPath = System.Windows.Forms.Application.StartupPath;
            DirectoryInfo myDirInfo = new DirectoryInfo(sApplicationPath);
            string sMyParentPath = Path.Combine(myDirInfo.Parent.FullName, @"UGII\ugfonts");

            // Directory.GetFiles throws when the folder does not exist; the exception leaves
            // UGFonts and is caught by initialize_cb, which shows it in a message box.
            List<string> fileNames = Directory.GetFiles(sMyParentPath).ToList();
            fileNames.Sort();

            foreach (var fileName in fileNames)
            {
                FileInfo fileInfo = new FileInfo(fileName);
                string fontName = fileInfo.Name;

                // Strips the extension so "name.ext" becomes "name", which is the form compared
                // against the script lists and shown in the dialog.
                if (!String.IsNullOrEmpty(fileInfo.Extension))
                    fontName = fontName.Replace(fileInfo.Extension, "");

                UGFontStytle ugFont = new UGFontStytle(fontName, FontCollection.Type.Nx);

                // Exact, case-sensitive name match; a font in neither list keeps the None script.
                if (westerns.Contains(fontName))                
                    ugFont.TextScript = TextBuilder.ScriptOptions.Western;                
                else if (gb2312s.Contains(fontName))                
                    ugFont.TextScript = TextBuilder.ScriptOptions.Chinese;
                
                // Every file is added whether or not it matched a script list.
                _ugFonts.Add(ugFont);
            }
        }

        private static List<string> GenWesterns()
        {
            // Names are kept in one comma-separated string and split with empty entries removed,
            // so a stray double comma adds nothing.
            string fonts = "AcadEref,Arial Rounded MT Bold,BankGothic Lt BT,BankGothic Md BT,Batang,BatangChe,Bauhaus 93,Bell MT,Berlin Sans FB,Bodoni MT,Book Antiqua,Brush Script MT,Brush Script Std,Calibri,Calibri Light,Cambria";
            return fonts.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        private static List<string> GenGB2312s()
        {
            // Same comma-separated format as GenWesterns; matching names get the Chinese script
            // option.
            string fonts = "方正兰亭超细黑简体,方正舒体,方正姚体,仿宋,黑体,华文彩云,华文仿宋,华文楷体,华文隶书,华文宋体,华文细黑,华文新魏,华文行楷,华文中宋,华文琥珀,楷体,隶书,宋体,微软雅黑,新宋体,幼圆";
            return fonts.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }
    }

    /// <summary>
    /// Block Styler dialog whose layout comes from the embedded resource; it keeps Data in sync
    /// with the blocks and drives the preview helper.
    /// </summary>
    public class CreateTextNodeDialog : DialogBase
    {
        #region 控件
        /// <summary>
        /// Null until dialogShown_cb runs with Data set; apply_cb and update_cb skip it while it is
        /// null.
        /// </summary>
        public CreateTextNodeManage.CreateTextNodeHelper _createNoteHel;
        private Toggle toggleF;
        private StringBlock stringF;
        private Toggle toggleSF;
        private StringBlock stringSF;
        private Toggle toggleR;
        private StringBlock stringR;
        private Group group0;
        private IntegerBlock numberLayer;
        private Toggle toggleAdd;
        private Toggle toggleReverse;
        private Group group;
        private DoubleBlock doubleSize;
        private DoubleBlock doubleSpacingFactor;
        private DoubleBlock doubleAspectRatio;
        private DoubleBlock doubleLineSpacingFactor;
        private DoubleBlock doubleFontAngle;
        private Label label0;
        private Enumeration enumFont;
        private ObjectColorPicker colorPickerFont;
        private Group group1;
        private Group JHArrys;
        private SpecifyOrientation manip0;
        private Separator separator0;
        private DoubleBlock DoubleDXC;
        private DoubleBlock DoubleDYC;
        private IntegerBlock IntegerXitem;
        private IntegerBlock IntegerYRow;

        #endregion

        #region Data
        /// <summary>
        /// Must be assigned before the dialog is shown; with it null, no helper is created and
        /// GetData and GetManip return at once.
        /// </summary>
        public CreateTextNodeData Data { get; set; }
        #endregion

        /// <summary>
        /// Dialog layout bytes read from the project's embedded resources.
        /// </summary>
        protected override byte[] DlxResource
        {
            get
            {
                return Resources.CreateTextNodeDialog;
            }
        }

        /// <summary>
        /// Resource manager for the dialog's label texts.
        /// </summary>
        protected override System.Resources.ResourceManager DlxLableResource => CreateTextNodeRes.ResourceManager;

        //------------------------------------------------------------------------------
        // Callback Name: apply_cb
        //------------------------------------------------------------------------------
        public override int apply_cb()
        {
            try
            {
                // GetData runs first so Data, and the WCS set by GetManip, reflect the final UI
                // state before the tag maps are copied.
                GetData();
                if (_createNoteHel != null && Data != null)
                {
                    // Both maps come from the helper only when it and Data exist; otherwise the
                    // previous maps stay.
                    Data.EleTypeTextTags = _createNoteHel.GetEleTypeTagMap();
                    Data.EleTypeTextTagGroups = _createNoteHel.GetEleTypeTagGroupMap();
                }
                return 0;
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("错误", NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
                // After an error is shown the callback returns -1; success returns 0.
                return -1;
            }
        }

        public override void dialogShown_cb()
        {
            try
            {
                // ensure UI enable states are consistent before preview
                UpdateUIState();

                // Everything below, including creating the helper and the first preview, is
                // skipped when Data is null.
                if (Data != null)
                {
                    // populate the Specify Orientation manipulator to match loaded data
                    manip0.GetProperties().SetPoint("Origin", Data.P3d);
                    // X and Y axes come from Data as stored, unnormalised.
                    manip0.GetProperties().SetVector("XAxis", Data.VectorX);
                    manip0.GetProperties().SetVector("YAxis", Data.VectorY);

                    // make manipulator active so it's easy to find in the graphics area
                    manip0.Enable = true;

                    // apply toggles & strings
                    toggleF.GetProperties().SetLogical("Value", Data.IsFEnabled);
                    // Each toggle is set just before its string so the follow-up UpdateUIState
                    // sees the loaded states.
                    stringF.GetProperties().SetString("Value", Data.StringF);
                    toggleSF.GetProperties().SetLogical("Value", Data.IsSFEnabled);
                    stringSF.GetProperties().SetString("Value", Data.StringSF);
                    toggleR.GetProperties().SetLogical("Value", Data.IsREnabled);
                    stringR.GetProperties().SetString("Value", Data.StringR);

                    // Run again because the toggles were just changed from Data and the string
                    // blocks' Enable flags must follow them.
                    UpdateUIState();

                    // font name & color
                    if (!string.IsNullOrEmpty(Data.FontName) && enumFont != null)
                    {
                        // A font name missing from the enumeration is ignored, leaving the current
                        // selection in place.
                        try { enumFont.GetProperties().SetEnumAsString("Value", Data.FontName); }
                        catch { }
                    }
                    if (colorPickerFont != null)
                    {
                        // The color picker takes its value as an integer vector, here with the
                        // single color index from Data.
                        try { colorPickerFont.GetProperties().SetIntegerVector("Value", new int[] { Data.FontColor }); }
                        catch { }
                    }

                    // A new helper is built from the same Data object every time the dialog is
                    // shown, replacing any earlier one.
                    _createNoteHel = new CreateTextNodeManage.CreateTextNodeHelper(Data);
                    _createNoteHel.Preview(true);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        //------------------------------------------------------------------------------
        //Callback Name: initialize_cb
        //------------------------------------------------------------------------------
        public override void initialize_cb()
        {
            try
            {
                // Each lookup uses the block name from the dialog layout; a name not found there
                // leaves the field null and fails later when the block is used.
                group0 = (Group)theDialog.TopBlock.FindBlock("group0");
                toggleF = (Toggle)theDialog.TopBlock.FindBlock("toggleF");
                stringF = (StringBlock)theDialog.TopBlock.FindBlock("stringF");
                toggleR = (Toggle)theDialog.TopBlock.FindBlock("toggleR");
                stringR = (StringBlock)theDialog.TopBlock.FindBlock("stringR");
                toggleSF = (Toggle)theDialog.TopBlock.FindBlock("toggleSF");
                stringSF = (StringBlock)theDialog.TopBlock.FindBlock("stringSF");
                numberLayer = (IntegerBlock)theDialog.TopBlock.FindBlock("numberLayer");
                toggleAdd = (Toggle)theDialog.TopBlock.FindBlock("toggleAdd");
                toggleReverse = (Toggle)theDialog.TopBlock.FindBlock("toggleReverse");

                group = (Group)theDialog.TopBlock.FindBlock("group");
                doubleSize = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleSize");
                doubleSpacingFactor = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleSpacingFactor");
                doubleAspectRatio = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleAspectRatio");
                doubleLineSpacingFactor = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleLineSpacingFactor");
                doubleFontAngle = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleFontAngle");
                label0 = (Label)theDialog.TopBlock.FindBlock("label0");

                enumFont = (Enumeration)theDialog.TopBlock.FindBlock("enumFont");
                colorPickerFont = (ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPickerFont");

                group1 = (Group)theDialog.TopBlock.FindBlock("group1");
                JHArrys = (Group)theDialog.TopBlock.FindBlock("JHArrys");
                manip0 = (SpecifyOrientation)theDialog.TopBlock.FindBlock("manip0");
                separator0 = (Separator)theDialog.TopBlock.FindBlock("separator0");
                DoubleDXC = (DoubleBlock)theDialog.TopBlock.FindBlock("DoubleDXC");
                DoubleDYC = (DoubleBlock)theDialog.TopBlock.FindBlock("DoubleDYC");
                IntegerXitem = (IntegerBlock)theDialog.TopBlock.FindBlock("IntegerXitem");
                IntegerYRow = (IntegerBlock)theDialog.TopBlock.FindBlock("IntegerYRow");

                // Bitmaps and font names are built as parallel arrays, so entry i in one matches
                // entry i in the other.
                var bitmaps = new List<string>();
                var fonts = new List<string>();
                foreach (var p in UGFontStytle.UGFonts)
                {
                    bitmaps.Add(p.Bitmap);
                    fonts.Add(p.FontName);
                }
                // Reading UGFontStytle.UGFonts here is what first builds the font list.
                enumFont.GetProperties().SetEnumMembers("Value", fonts.ToArray());
                enumFont.GetProperties().SetStrings("Bitmaps", bitmaps.ToArray());

                // Brings the string blocks' Enable flags in line with the toggle values in the
                // dialog layout before any Data is applied.
                UpdateUIState();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        //------------------------------------------------------------------------------
        //Callback Name: update_cb
        //------------------------------------------------------------------------------
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                // Each toggle enables its string block; turning it on while the string is empty
                // fills it from BaseElectrodeId, so text already typed is never overwritten.
                if (block == toggleF)
                {
                    bool toggleFValue = toggleF.GetProperties().GetLogical("Value");
                    stringF.GetProperties().SetLogical("Enable", toggleFValue);
                    if (toggleFValue && string.IsNullOrEmpty(stringF.GetProperties().GetString("Value")) && !string.IsNullOrEmpty(Data?.BaseElectrodeId))
                    {
                        stringF.GetProperties().SetString("Value", Data.BaseElectrodeId + "F");
                    }
                }
                else if (block == toggleSF)
                {
                    bool toggleSFValue = toggleSF.GetProperties().GetLogical("Value");
                    stringSF.GetProperties().SetLogical("Enable", toggleSFValue);
                    if (toggleSFValue && string.IsNullOrEmpty(stringSF.GetProperties().GetString("Value")) && !string.IsNullOrEmpty(Data?.BaseElectrodeId))
                    {
                        stringSF.GetProperties().SetString("Value", Data.BaseElectrodeId + "S");
                    }
                }
                else if (block == toggleR)
                {
                    bool toggleRValue = toggleR.GetProperties().GetLogical("Value");
                    stringR.GetProperties().SetLogical("Enable", toggleRValue);
                    if (toggleRValue && string.IsNullOrEmpty(stringR.GetProperties().GetString("Value")) && !string.IsNullOrEmpty(Data?.BaseElectrodeId))
                    {
                        stringR.GetProperties().SetString("Value", Data.BaseElectrodeId + "R");
                    }
                }

                // Update data from UI and refresh preview (ensure UI state and Data are synced)
                GetData();
                // Runs for every block change, including manipulator moves, so each change also
                // re-sets the work part's WCS before the preview.
                _createNoteHel?.Preview(true);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Always returns 0, also after an error was shown.
            return 0;
        }

        //------------------------------------------------------------------------------
        // UI State Management
        //------------------------------------------------------------------------------
        private void UpdateUIState()
        {
            // The null checks let this run before initialize_cb has bound the blocks; any
            // exception inside is swallowed.
            try
            {
                if (toggleF != null && stringF != null)
                {
                    bool isFChecked = toggleF.GetProperties().GetLogical("Value");
                    stringF.GetProperties().SetLogical("Enable", isFChecked);
                }
                if (toggleSF != null && stringSF != null)
                {
                    bool isSFChecked = toggleSF.GetProperties().GetLogical("Value");
                    stringSF.GetProperties().SetLogical("Enable", isSFChecked);
                }
                if (toggleR != null && stringR != null)
                {
                    bool isRChecked = toggleR.GetProperties().GetLogical("Value");
                    stringR.GetProperties().SetLogical("Enable", isRChecked);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Copies every block value into Data, then the orientation; unlike UpdateUIState it
        /// assumes all blocks are bound.
        /// </summary>
        private void GetData()
        {
            if (Data == null) return;
            Data.IsFEnabled = toggleF.GetProperties().GetLogical("Value");
            Data.StringF = stringF.GetProperties().GetString("Value");
            Data.IsSFEnabled = toggleSF.GetProperties().GetLogical("Value");
            Data.StringSF = stringSF.GetProperties().GetString("Value");
            Data.IsREnabled = toggleR.GetProperties().GetLogical("Value");
            Data.StringR = stringR.GetProperties().GetString("Value");
            Data.Layer = numberLayer.GetProperties().GetInteger("Value");
            Data.IsNumIncrement = toggleAdd.GetProperties().GetLogical("Value");
            Data.IsReverse = toggleReverse.GetProperties().GetLogical("Value");
            Data.TextSize = doubleSize.GetProperties().GetDouble("Value");
            Data.TextSpacingFactor = doubleSpacingFactor.GetProperties().GetDouble("Value");
            Data.AspectRatio = doubleAspectRatio.GetProperties().GetDouble("Value");
            Data.LineSpacingFactor = doubleLineSpacingFactor.GetProperties().GetDouble("Value");
            Data.FontAngle = doubleFontAngle.GetProperties().GetDouble("Value");
            Data.FontName = enumFont.GetProperties().GetEnumAsString("Value");
            // Only the first entry of the color vector is kept.
            Data.FontColor = colorPickerFont.GetProperties().GetIntegerVector("Value")[0];
            Data.Dxc = DoubleDXC.GetProperties().GetDouble("Value");
            Data.Dyc = DoubleDYC.GetProperties().GetDouble("Value");
            Data.XItem = IntegerXitem.GetProperties().GetInteger("Value");
            Data.YRow = IntegerYRow.GetProperties().GetInteger("Value");

            // pull orientation from manipulator into Data
            GetManip();
        }

        /// <summary>
        /// Copies the manipulator's frame into Data and also applies it to the work part's WCS,
        /// which stays changed after the dialog.
        /// </summary>
        private void GetManip()
        {
            if (Data == null) return;
            //将控件上的manip坐标给Data
            Data.P3d = manip0.GetProperties().GetPoint("Origin");
            Data.VectorX = manip0.GetProperties().GetVector("XAxis");
            Data.VectorY = manip0.GetProperties().GetVector("YAxis");

            Part part = NXOpen.Session.GetSession().Parts.Work;
            // Starts from the current WCS matrix, but all nine entries are overwritten below, so
            // its old values do not matter.
            Matrix3x3 wcsMatrix = part.WCS.CoordinateSystem.Orientation.Element;
            wcsMatrix.Xx = Data.VectorX.X;
            wcsMatrix.Xy = Data.VectorX.Y;
            wcsMatrix.Xz = Data.VectorX.Z;
            wcsMatrix.Yx = Data.VectorY.X;
            wcsMatrix.Yy = Data.VectorY.Y;
            wcsMatrix.Yz = Data.VectorY.Z;
            // Z is the cross product X × Y, taken before any reversal. Example: X=(1,0,0),
            // Y=(0,1,0) gives Z=(0,0,1). The axes are not normalised here, so the result is only a
            // rotation when the manipulator gives unit, perpendicular axes.
            wcsMatrix.Zx = wcsMatrix.Xy * wcsMatrix.Yz - wcsMatrix.Xz * wcsMatrix.Yy;
            wcsMatrix.Zy = wcsMatrix.Xz * wcsMatrix.Yx - wcsMatrix.Xx * wcsMatrix.Yz;
            wcsMatrix.Zz = wcsMatrix.Xx * wcsMatrix.Yy - wcsMatrix.Xy * wcsMatrix.Yx;

            // Reversal flips the WCS X and Z axes, so the text reads mirrored from the
            // manipulator's side and the matrix stays right-handed. Data.VectorX keeps the
            // manipulator's unreversed direction.
            if (Data.IsReverse)
            {
                wcsMatrix.Xx = -wcsMatrix.Xx;
                wcsMatrix.Xy = -wcsMatrix.Xy;
                wcsMatrix.Xz = -wcsMatrix.Xz;
                wcsMatrix.Zx = -wcsMatrix.Zx;
                wcsMatrix.Zy = -wcsMatrix.Zy;
                wcsMatrix.Zz = -wcsMatrix.Zz;
            }
            // The WCS origin becomes the manipulator origin held in Data.P3d.
            part.WCS.SetOriginAndMatrix(Data.P3d, wcsMatrix);
        }

    }

}
