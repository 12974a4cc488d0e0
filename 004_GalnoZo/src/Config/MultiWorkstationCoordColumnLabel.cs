/*
 * Defines serializable configuration models and attribute metadata for an EDM setup: column labels
 * for a multi-workstation coordinate table, a set of static loader classes, and fixture templates.
 * Each property carries a config category, four-language labels and a column-visibility flag
 * through attributes, for code outside this file to read. The column label class pairs a fixed key
 * table with a default-width table of the same length. A FixtureTemplate holds three lists of part
 * templates, and each part template derives from FixtureTypeTemplate, which supplies a part file
 * path and dimensions. Every model implements iClone by passing itself to PubClass.Clone.
 */
using System;
using System.Collections.Generic;
using DormeTia;
namespace GalnoZo.Config
{
    /// <summary>
    /// One column header of the multi-workstation coordinate table, with text styling inherited
    /// from TextStyleBase. Name is the internal key that ties a label to an entry in Keys.
    /// </summary>
    [Serializable]
    [Multilingual("Multi-station coordinate table column", "多工位坐标表列标签", "Multi-station coordinate table column", "マルチステーション座標表の列ラベル")]
    public class MultiWorkstationCoordColumnLabel : TextStyleBase, iClone
    {
        /// <summary>
        /// 字段编号 ID
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }

        /// <summary>
        /// 字段英文名称（内部 key，不会显示在表格里）
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Parameter", "参数", "Parameter", "パラメータ")]
        [ShowOnColumn(false)]
        public string Name { get; set; }

        /// <summary>
        /// 表格标题文本
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Display text", "显示文本", "Display text", "表示テキスト")]
        [ShowOnColumn(false)]
        public string DisplayText { get; set; }        

        /// <summary>
        /// 表格单元格宽度
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Column width", "列宽", "Column width", "列幅")]
        [ShowOnColumn(false)]
        public double Width { get; set; }

        /// <summary>
        /// Sets FontName to an empty string, so a new label does not keep whatever value
        /// TextStyleBase would otherwise leave.
        /// </summary>
        public MultiWorkstationCoordColumnLabel()
        {
            FontName = string.Empty;
        }

        public object Clone()
        {
            return PubClass.Clone(this);
        }

        /// <summary>
        /// Column keys in table order. Both this array and DefaultWidths have 17 entries, so each
        /// index pairs a key with its width. For example, index 1, "EDM_X", pairs with width 9, and
        /// the last, "Workstation", with width 6. Adding or removing a key without doing the same
        /// in DefaultWidths breaks that pairing.
        /// </summary>
        public static readonly string[] Keys = new string[]
            {
                "NO",
                "EDM_X",
                "EDM_Y",
                "EDM_Z",
                "Direction",
                "EDM_C_Angle",
                "Angle",
                "Rough_Gap",
                "Rough_Count",
                "Semi_Finish_Gap",
                "Semi_Finish_Count",
                "Fine_Gap",
                "Fine_Count",
                "OrbitPattern",
                "EDM_Roughness",
                "EDM_Direction",
                "Workstation"
            };
        /// <summary>
        /// Default column widths, index-aligned with Keys; see the pairing described there.
        /// </summary>
        public static readonly double[] DefaultWidths = new double[]
            {
                6, 9, 9, 9, 8, 7, 9, 8, 6, 8, 6, 8, 6, 9, 7, 8, 6
            };
    }

    /// <summary>
    /// Static loader that returns whatever ConfigData.InitMultiWorkstationCoordColumnLabels
    /// returns, with no filtering or copying here. The loader classes below follow the same
    /// one-line forwarding pattern, each for a different list type.
    /// </summary>
    public class LoadMultiWorkstationCoordColumnLabelsData
    {
        public static List<MultiWorkstationCoordColumnLabel> LoadDataStaticMethod()
        {
            return ConfigData.InitMultiWorkstationCoordColumnLabels();
        }
    }

    public class LoadViewLabelsData
    {
        public static List<ViewLable> LoadDataStaticMethod()
        {
            return ConfigData.LoadViewLabelsData();
        }
    }

    public class LoadDimensionStylesData
    {
        public static List<DimensionTextStyleBase> LoadDataStaticMethod()
        {
            return ConfigData.InitDimensionTextStyleConfigs();
        }
    }

    public class LoadElectrodeAssemblyLabel
    {
        public static List<ElectrodeDrawings.ElectrodeAssemblyLabel> LoadDataStaticMethod()
        {
            return ConfigData.InitElectrodeAssemblyLabel();
        }
    }

    public class LoadListOfAssemblyDrawings
    {
        public static List<ElectrodeDrawings.ElectrodeAssemblyColumnLabel> LoadDataStaticMethod()
        {
            return ConfigData.InitListOfAssemblyDrawings();
        }
    }

    public class LoadEDMListLineArrowStyleTemplatesData
    {
        public static List<LineArrowStyleClass> LoadDataStaticMethod()
        {
            return ConfigData.InitEDMListLineArrowStyleTemplates();
        }
    }

    /// <summary>
    /// Groups one fixture setup: its clamping system plus the electrode fixture, long pole and EDM
    /// head models that belong to it.
    /// </summary>
    [Serializable]
    [Multilingual("Fixture template", "夹具模板", "Fixture template", "クランプテンプレート")]
    public class FixtureTemplate : iClone
    {
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }

        /// <summary>
        /// Backing field for Name. It stays null until it is either set or first read.
        /// </summary>
        private string _name;

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name", "名称", "Name", "お名前")]
        [ShowOnColumn(true)]
        public string Name
        {
            // Lazily fills in "Template" when no name has been set. Assigning null later makes the
            // next read return "Template" again, while an empty string is kept as is.
            get
            {
                if (_name is null)
                {
                    _name = "Template";
                }
                return _name;
            }
            set => _name = value;
        }

        /// <summary>
        /// 装夹类型（3R 或 Erowa）
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Fixture type", "夹具类型", "Fixture type", "クランプタイプ")]
        [ShowOnColumn(false)]
        public FixtureTypeEnum FixtureType { get; set; }

        [Multilingual("Electrode fixture model", "电极夹具模型", "Electrode fixture model", "電極クランプモデル")]
        public List<ElectrodeFixtureTypeTemplate> ElectrodeFixtures { get; set; }

        [Multilingual("Long pole model", "加长杆模型", "Long pole model", "ロングロッドモデル")]
        public List<LongPoleTypeTemplate> LongPoles { get; set; }

        [Multilingual("EDM head model", "EDM机头模型", "EDM head model", "EDMヘッドモデル")]
        public List<EDMHeadTypeTemplate> EDM_Heads { get; set; }

        /// <summary>
        /// Creates the three lists empty, so code can add items to a new template without checking
        /// for null first.
        /// </summary>
        public FixtureTemplate()
        {
            ElectrodeFixtures = new List<ElectrodeFixtureTypeTemplate>();
            LongPoles = new List<LongPoleTypeTemplate>();
            EDM_Heads = new List<EDMHeadTypeTemplate>();
        }

        public object Clone()
        {
            return PubClass.Clone(this);
        }

        /// <summary>
        /// The two clamping systems a template can use. The Multilingual attribute on each member
        /// supplies its display text.
        /// </summary>
        public enum FixtureTypeEnum
        {
            [Multilingual("Three R", "3R", "Three R", "Three R")]
            ThreeR,
            [Multilingual("Erowa", "Erowa", "Erowa", "Erowa")]
            Erowa
        }
    }

    /// <summary>
    /// An electrode fixture model, adding a flat-lock flag, a maximum electrode size and blank
    /// length and width limits to the inherited part dimensions.
    /// </summary>
    [Serializable]
    public class ElectrodeFixtureTypeTemplate : FixtureTypeTemplate, iClone
    {
        /// <summary>
        /// Declares its own ID, hiding FixtureTypeTemplate.ID. The value read therefore depends on
        /// whether the object is reached through this type or through the base type. Name below
        /// works the same way.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }

        private string _name;

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name", "名称", "Name", "お名前")]
        [ShowOnColumn(true)]
        public string Name
        {
            // Returns "FixtureName" when no name has been stored, caching it in _name. A null
            // assignment resets it to that default on the next read.
            get
            {
                if (_name is null)
                {
                    _name = "FixtureName";
                }
                return _name;
            }
            set => _name = value;
        }

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Flat lock screw", "平板锁螺丝", "Flat lock screw", "フラットロックねじ")]
        [ShowOnColumn(true)]
        public bool IsFlat { get; set; }

        /// <summary>
        /// Free-text size in the length*width*height form given by its label, starting at
        /// "1000*1000*1000". It is stored as a string and is not parsed here.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Electrode maximum (length * width * height)", "电极最大(长*宽*高)", "Electrode maximum (length * width * height)", "最大電極（長さ×幅×高さ）")]
        [ShowOnColumn(true)]
        public string ElectrodeMaxSize { get; set; } = "1000*1000*1000";

        /// <summary>
        /// Lower and upper blank length and width limits, each bounded by an IntegerDoubleRange
        /// attribute. Nothing here checks that a minimum stays below its maximum.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Blank length min", "备料长下限", "Blank length min", "ブランク長さ下限")]
        [IntegerDoubleRange(0, 10000, 3, false, 1)]
        [ShowOnColumn(true)]
        public double BlankLengthMin { get; set; }

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Blank length max", "备料长上限", "Blank length max", "ブランク長さ上限")]
        [IntegerDoubleRange(0, 10000, 3, false, 1)]
        [ShowOnColumn(true)]
        public double BlankLengthMax { get; set; }

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Blank width min", "备料宽下限", "Blank width min", "ブランク幅下限")]
        [IntegerDoubleRange(0, 10000, 3, false, 1)]
        [ShowOnColumn(true)]
        public double BlankWidthMin { get; set; }

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Blank width max", "备料宽上限", "Blank width max", "ブランク幅上限")]
        [IntegerDoubleRange(0, 10000, 3, false, 1)]
        [ShowOnColumn(true)]
        public double BlankWidthMax { get; set; }

        public object Clone()
        {
            return PubClass.Clone(this);
        }
    }

    /// <summary>
    /// A long pole model that adds only an ID and a defaulted name to the inherited path and
    /// dimensions.
    /// </summary>
    [Serializable]
    public class LongPoleTypeTemplate : FixtureTypeTemplate, iClone
    {
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }

        /// <summary>
        /// Same pattern as the other templates: a null name reads as "LongPoleName", and the ID and
        /// Name here hide the base class's own.
        /// </summary>
        private string _name;

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name", "名称", "Name", "お名前")]
        [ShowOnColumn(true)]
        public string Name
        {
            get
            {
                if (_name is null)
                {
                    _name = "LongPoleName";
                }
                return _name;
            }
            set => _name = value;
        }

        public object Clone()
        {
            return PubClass.Clone(this);
        }
    }

    /// <summary>
    /// An EDM head model with the same structure as LongPoleTypeTemplate.
    /// </summary>
    [Serializable]
    public class EDMHeadTypeTemplate : FixtureTypeTemplate, iClone
    {
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }

        private string _name;

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name", "名称", "Name", "お名前")]
        [ShowOnColumn(true)]
        public string Name
        {
            // Substitutes "EDMHeadName" when _name is null and stores it, so a later assignment
            // can replace it.
            get
            {
                if (_name is null)
                {
                    _name = "EDMHeadName";
                }
                return _name;
            }
            set => _name = value;
        }

        public object Clone()
        {
            return PubClass.Clone(this);
        }
    }

    /// <summary>
    /// Base for the three part templates, holding the part file path and the outer dimensions that
    /// appear as table columns.
    /// </summary>
    [Serializable]
    [Multilingual("Fixture type template", "夹具类型模板", "Fixture type template", "クランプタイプテンプレート")]
    public class FixtureTypeTemplate : iClone
    {
        /// <summary>
        /// Path to the part's prt model file. The FilePath attribute marks it for path editing, and
        /// no check on the file is made here.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Fixture prt path", "夹具prt路径", "Fixture prt path", "フィクスチャprtパス")]
        [FilePath]
        public string FixturePrtPath { get; set; }

        /// <summary>
        /// Length, Width and Height each carry IntegerDoubleRange(10, 1000, 3, false, 1). This
        /// differs from the (0, 10000, ...) arguments used on the blank limits.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Length", "长度", "Length", "長さ")]
        [IntegerDoubleRange(10, 1000, 3, false, 1)]
        [ShowOnColumn(true)]
        public double Length { get; set; }

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Width", "宽度", "Width", "幅")]
        [IntegerDoubleRange(10, 1000, 3, false, 1)]
        [ShowOnColumn(true)]
        public double Width { get; set; }

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Height", "高度", "Height", "高さ")]
        [IntegerDoubleRange(10, 1000, 3, false, 1)]
        [ShowOnColumn(true)]
        public double Height { get; set; }
        /// <summary>
        /// Plain auto-properties with no default name. The derived templates declare their own ID
        /// and Name, which hide these two.
        /// </summary>
        public string Name { get; set; }
        public int ID { get; set; }

        /// <summary>
        /// Clones through PubClass.Clone. A derived template calls its own Clone when reached as
        /// its own type, but this one when reached through a FixtureTypeTemplate reference.
        /// </summary>
        public object Clone()
        {
            return PubClass.Clone(this);
        }
    }
}
