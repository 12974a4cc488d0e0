/*
 * Describes one named electrode spark gap template, with a use flag, gap, electrode count and
 * material for each of the rough, semi finish and fine stages. Rough and fine are enabled by
 * default and semi finish is not, yet all three stages start with count 1 and material CU. Gaps
 * default to -0.15, -0.10 and -0.07, each lying between the first two IntegerDoubleRange
 * arguments, -1.5 and 0.0. Four default-choice strings have no initializer and start null; their
 * SingleFromStrings attributes only carry keys such as RoughnesBase. Setters do no checking of
 * their own.
 */
using System;

namespace GalnoZo.Config
{
    /// <summary>
    /// 电极火花间隙模板
    /// </summary>
    [Serializable]
    [DormeTia.Multilingual("Electrode spark gap template", "电极火花间隙模板", "Electrode spark gap template", "電極スパークギャップテンプレート")]
    public class ElectrodeGapTemplate : iClone
    {
        /// <summary>
        /// Backing store for Name; it has no initializer, and the getter supplies None. ID, by
        /// contrast, starts at 0 in this class.
        /// </summary>
        private string _name;
        /// <summary>
        /// 编号
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.Multilingual("Number", "编号", "Number", "番号")]
        [DormeTia.ShowOnColumn(false)]
        public int ID { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.Multilingual("Name", "名称", "Name", "お名前")]
        [DormeTia.ShowOnColumn(true)]
        public string Name
        {
            // The default is applied on read, so an object restored by serialization with a null
            // field still reports None.
            get
            {
                // Only null counts as unset; any other string, the empty one included, is returned
                // as stored.
                if (_name == null)
                {
                    // Writing the default into the field makes it part of the object state from
                    // then on, so later serialization saves None rather than null.
                    _name = "None";
                }
                // Unlike DesignInformationInterface, this class does not override ToString, so the
                // value returned here is not what a plain text conversion of the object gives.
                return _name;
            }
            // Null may be assigned, but it lasts only until the next read of Name replaces it with
            // None.
            set { _name = value; }
        }

        /// <summary>
        /// 复制页面
        /// </summary>
        /// <returns></returns>
        public object Clone() 
        {
            // Returns the result of PubClass.Clone typed as object, which callers cast back to
            // ElectrodeGapTemplate. The stage flags, gaps, counts and materials carry over only as
            // far as PubClass.Clone copies them.
            return PubClass.Clone(this);
        }


        /// <summary>
        /// 选择中工
        /// </summary>
        [DormeTia.ConfigType("Semi Finish", "中工", "Semi Finish", "半仕上げ")]
        [DormeTia.Multilingual("Use Semi Finish", "选择中工", "Use Semi Finish", "半仕上げを使用する")]
        [DormeTia.ShowOnColumn(true)]
        public bool UseSemiFinish { get; set; }

        /// <summary>
        /// 默认粗糙度VDI
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.Multilingual("Default Roughnes", "默认粗糙度VDI", "Default Roughnes", "デフォルトの粗さVDI")]
        [DormeTia.SingleFromStrings("RoughnesBase")]
        public string DefaultRoughnes { get; set; }

        /// <summary>
        /// 默认摇动模式
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.Multilingual("Default OrbitMode", "默认摇动模式", "Default OrbitMode", "デフォルトのシェイクモード")]
        [DormeTia.SingleFromStrings("OrbitModeBase")]
        public string DefaultOrbitMode { get; set; }

        /// <summary>
        /// 默认加工方式
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.Multilingual("Default Processing Method", "默认加工方式", "Default Processing Method", "デフォルトの処理方法")]
        [DormeTia.SingleFromStrings("ProcessingMethodBase")]
        public string DefaultProcessingMethod { get; set; }

        /// <summary>
        /// 默认形状类别
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.Multilingual("Default Shape Category", "默认形状类别", "Default Shape Category", "デフォルトの処理方法")]
        [DormeTia.SingleFromStrings("ShapeCategoryBase")]
        public string DefaultShapeCategory { get; set; }

        /// <summary>
        /// 选择粗工
        /// </summary>
        [DormeTia.ConfigType("Rough", "粗工", "Rough", "ラフ")]
        [DormeTia.Multilingual("Use Rough", "选择粗工", "Use Rough", "ユース・ラフ")]
        [DormeTia.ShowOnColumn(true)]
        public bool UseRough { get; set; } = true;

        /// <summary>
        /// 粗工火花间隙
        /// </summary>
        [DormeTia.ConfigType("Rough", "粗工", "Rough", "ラフ")]
        [DormeTia.Multilingual("Rough Gap", "粗工火花间隙", "Rough Gap", "ラフ・ギャップ")]
        [DormeTia.IntegerDoubleRange(-1.5, 0.0, 3, false, 0.01)]
        [DormeTia.ShowOnColumn(true)]
        public double RoughGap { get; set; } = -0.15;

        /// <summary>
        /// 粗工数量
        /// </summary>
        [DormeTia.ConfigType("Rough", "粗工", "Rough", "ラフ")]
        [DormeTia.Multilingual("Rough Count", "粗工数量", "Rough Count", "ラフ・カウント")]
        [DormeTia.IntegerDoubleRange(0, 100, 0, true, 1)]
        [DormeTia.ShowOnColumn(true)]
        public int RoughCount { get; set; } = 1;

        /// <summary>
        /// 粗工材质
        /// </summary>
        [DormeTia.ConfigType("Rough", "粗工", "Rough", "ラフ")]
        [DormeTia.Multilingual("Rough Materials", "粗工材质", "Rough Materials", "ラフ素材")]
        [DormeTia.ShowOnColumn(true)]
        [DormeTia.SingleFromStrings("ElectrodeMaterialsBaseInformation")]
        public string RoughMaterials { get; set; } = "CU";

        /// <summary>
        /// 选择精工
        /// </summary>
        [DormeTia.ConfigType("Fine", "精工", "Fine", "セイコー")]
        [DormeTia.Multilingual("Use Fine", "选择精工", "Use Fine", "ファインを使用")]
        [DormeTia.ShowOnColumn(true)]
        public bool UseFine { get; set; } = true;

        /// <summary>
        /// 精工火花间隙 
        /// </summary>
        [DormeTia.ConfigType("Fine", "精工", "Fine", "セイコー")]
        [DormeTia.Multilingual("Fine Gap Gap", "精工火花间隙", "Fine Gap", "ファインギャップ")]
        [DormeTia.IntegerDoubleRange(-1.5, 0.0, 3, false, 0.01)]
        [DormeTia.ShowOnColumn(true)]
        public double FineGap { get; set; } = -0.07;

        /// <summary>
        /// 精工数量
        /// </summary>
        [DormeTia.ConfigType("Fine", "精工", "Fine", "セイコー")]
        [DormeTia.Multilingual("Fine Count", "精工数量", "Fine Count", "ファイン・カウント")]
        [DormeTia.IntegerDoubleRange(0, 100, 0, true, 1)]
        [DormeTia.ShowOnColumn(true)]
        public int FineCount { get; set; } = 1;

        /// <summary>
        /// 精工材质
        /// </summary>
        [DormeTia.ConfigType("Fine", "精工", "Fine", "セイコー")]
        [DormeTia.Multilingual("Fine Materials", "精工材质", "Fine Materials", "ファイン素材")]
        [DormeTia.ShowOnColumn(true)]
        [DormeTia.SingleFromStrings("ElectrodeMaterialsBaseInformation")]
        public string FineMaterials { get; set; } = "CU";

        /// <summary>
        /// 中工火花间隙
        /// </summary>
        [DormeTia.ConfigType("Semi Finish", "中工", "Semi Finish", "半仕上げ")]
        [DormeTia.Multilingual("Semi Finish Gap", "中工火花间隙", "Semi Finish Gap", "半仕上げギャップ")]
        [DormeTia.IntegerDoubleRange(-1.5, 0.0, 3, false, 0.01)]
        [DormeTia.ShowOnColumn(true)]
        public double SemiFinishGap { get; set; } = -0.10;

        /// <summary>
        /// 中工数量
        /// </summary>
        [DormeTia.ConfigType("Semi Finish", "中工", "Semi Finish", "半仕上げ")]
        [DormeTia.Multilingual("Semi Finish Count", "中工数量", "Semi Finish Count", "半仕上げカウント")]
        [DormeTia.IntegerDoubleRange(0, 100, 0, true, 1)]
        [DormeTia.ShowOnColumn(true)]
        public int SemiFinishCount { get; set; } = 1;

        /// <summary>
        /// 中工材质
        /// </summary>
        [DormeTia.ConfigType("Semi Finish", "中工", "Semi Finish", "半仕上げ")]
        [DormeTia.Multilingual("Semi Finish Materials", "中工材质", "Semi Finish Materials", "半仕上げ材料")]
        [DormeTia.ShowOnColumn(true)]
        [DormeTia.SingleFromStrings("ElectrodeMaterialsBaseInformation")]
        public string SemiFinishMaterials { get; set; } = "CU";


    }
}
