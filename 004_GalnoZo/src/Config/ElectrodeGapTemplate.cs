/*
 * Describes one electrode spark-gap template, named and numbered so that a list of them can be
 * kept and one picked. It covers three discharge stages, rough, fine and semi finish, and each has
 * an on/off switch, a gap, a count and an electrode material. Rough and fine start switched on,
 * while UseSemiFinish has no initializer and starts false. The default gaps are all negative:
 * −0.15 for rough, −0.1 for semi finish and −0.07 for fine, so the gap shrinks stage by stage
 * toward the finish. Every material defaults to "CU" and takes its choices from the list named by
 * SingleFromStrings. The Default* settings further down start as null because none has an
 * initializer.
 */
using DormeTia;
using System;

namespace GalnoZo.Config
{
    /// <summary>
    /// 电极火花间隙模板
    /// </summary>
    [Multilingual("Electrode spark gap template", "电极火花间隙模板", "Electrode spark gap template", "電極スパークギャップテンプレート")]
    [Serializable]
    public class ElectrodeGapTemplate : iClone
    {
        /// <summary>
        /// 编号
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { set; get; }

        /// <summary>
        /// Stays null until Name is set or first read. The getter then stores "None", so a template
        /// that was never named and one deliberately named "None" look the same once read. Clearing
        /// the name by assigning null only lasts until the next read, which puts "None" back in the
        /// field.
        /// </summary>
        private string _name;

        /// <summary>
        /// 名称
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name", "名称", "Name", "お名前")]
        [ShowOnColumn(true)]
        public string Name { get { if (_name == null) { _name = "None"; }; return _name; } set { _name = value; } }



        #region 粗放电
        /// <summary>
        /// 粗放电开关
        /// </summary>
        [ConfigType("Rough", "粗工", "Rough", "ラフ")]
        [Multilingual("Use Rough", "选择粗工", "Use Rough", "ユース・ラフ")]
        [ShowOnColumn(true)]
        public bool UseRough { set; get; } = true;

        /// <summary>
        /// 粗放电火花间隙
        /// </summary>
        [ConfigType("Rough", "粗工", "Rough", "ラフ")]
        [Multilingual("Rough Gap", "粗工火花间隙", "Rough Gap", "ラフ・ギャップ")]
        [IntegerDoubleRange(-1.5, 0, 3, false, 0.01)]
        [ShowOnColumn(true)]
        public double RoughGap { set; get; } = -0.15;



        /// <summary>
        /// 粗放电数量
        /// </summary>
        [ConfigType("Rough", "粗工", "Rough", "ラフ")]
        [Multilingual("Rough Count", "粗工数量", "Rough Count", "ラフ・カウント")]
        [IntegerDoubleRange(0, 100, 0, true, 1)]
        [ShowOnColumn(true)]
        public int RoughCount { set; get; } = 1;

        /// <summary>
        /// 粗放电材质
        /// </summary>
        [ConfigType("Rough", "粗工", "Rough", "ラフ")]
        [Multilingual("Rough Materials", "粗工材质", "Rough Materials", "ラフ素材")]
        [ShowOnColumn(false)]
        [SingleFromStrings("ElectrodeMaterialsBaseInformation")]
        public string RoughMaterials { set; get; } = "CU";
        #endregion

        #region 精放电
        /// <summary>
        /// 精放电开关
        /// </summary>
        [ConfigType("Fine", "精工", "Fine", "セイコー")]
        [Multilingual("Use Fine", "选择精工", "Use Fine", "ファインを使用")]
        [ShowOnColumn(true)]
        public bool UseFine { set; get; } = true;

        /// <summary>
        /// 精放电火花间隙
        /// </summary>
        [ConfigType("Fine", "精工", "Fine", "セイコー")]
        [Multilingual("Fine Gap Gap", "精工火花间隙", "Fine Gap", "ファインギャップ")]
        [IntegerDoubleRange(-1.5, 0, 3, false, 0.01)]
        [ShowOnColumn(true)]
        public double FineGap { set; get; } = -0.07;

        /// <summary>
        /// 精放电数量
        /// </summary>
        [ConfigType("Fine", "精工", "Fine", "セイコー")]
        [Multilingual("Fine Count", "精工数量", "Fine Count", "ファイン・カウント")]
        [IntegerDoubleRange(0, 100, 0, true, 1)]
        [ShowOnColumn(true)]
        public int FineCount { set; get; } = 1;

        /// <summary>
        /// 精放电材质
        /// </summary>
        [ConfigType("Fine", "精工", "Fine", "セイコー")]
        [Multilingual("Fine Materials", "精工材质", "Fine Materials", "ファイン素材")]
        [ShowOnColumn(false)]
        [SingleFromStrings("ElectrodeMaterialsBaseInformation")]
        public string FineMaterials { set; get; } = "CU";
        #endregion

        #region 中放电
        /// <summary>
        /// 中放电开关
        /// </summary>
        [ConfigType("Semi Finish", "中工", "Semi Finish", "半仕上げ")]
        [Multilingual("Use Semi Finish", "选择中工", "Use Semi Finish", "半仕上げを使用する")]
        [ShowOnColumn(true)]
        public bool UseSemiFinish { set; get; }
        /// <summary>
        /// 中放电火花间隙
        /// </summary>
        [ConfigType("Semi Finish", "中工", "Semi Finish", "半仕上げ")]
        [Multilingual("Semi Finish Gap", "中工火花间隙", "Semi Finish Gap", "半仕上げギャップ")]
        [IntegerDoubleRange(-1.5, 0, 3, false, 0.01)]
        [ShowOnColumn(true)]
        public double SemiFinishGap { set; get; } = -0.1;

        /// <summary>
        /// 中放电数量
        /// </summary>
        [ConfigType("Semi Finish", "中工", "Semi Finish", "半仕上げ")]
        [Multilingual("Semi Finish Count", "中工数量", "Semi Finish Count", "半仕上げカウント")]
        [IntegerDoubleRange(0, 100, 0, true, 1)]
        [ShowOnColumn(true)]
        public int SemiFinishCount { set; get; } = 1;

        /// <summary>
        /// 中放电电极材质
        /// </summary>
        [ConfigType("Semi Finish", "中工", "Semi Finish", "半仕上げ")]
        [Multilingual("Semi Finish Materials", "中工材质", "Semi Finish Materials", "半仕上げ材料")]
        [ShowOnColumn(false)]
        [SingleFromStrings("ElectrodeMaterialsBaseInformation")]
        public string SemiFinishMaterials { set; get; } = "CU";
        #endregion

        /// <summary>
        /// 默认粗糙度VDI
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Default Roughnes", "默认粗糙度VDI", "Default Roughnes", "デフォルトの粗さVDI")]

        [SingleFromStrings("RoughnesBase")]
        public string DefaultRoughnes { set; get; }


        /// <summary>
        /// 默认摇动方式
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Default OrbitMode", "默认摇动模式", "Default OrbitMode", "デフォルトのシェイクモード")]

        [SingleFromStrings("OrbitModeBase")]
        public string DefaultOrbitMode { set; get; }

        /// <summary>
        /// 默认当前加工方式
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Default Processing Method", "默认加工方式", "Default Processing Method", "デフォルトの処理方法")]

        [SingleFromStrings("ProcessingMethodBase")]
        public string DefaultProcessingMethod { set; get; }

        /// <summary>
        /// 默认形状类别
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Default Shape Category", "默认形状类别", "Default Shape Category", "デフォルトの処理方法")]

        [SingleFromStrings("ShapeCategoryBase")]
        public string DefaultShapeCategory { set; get; }







        /// <summary>
        /// 默认电极公差模板
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Default Electrode Tolerance Template", "默认电极公差模板", "デフォルト電極公差テンプレート")]
        [SingleFromList("Name", "Name", typeof(ElectrodeToleranceTemplate), nameof(ElectrodeBaseConfig.ElectrodeToleranceTemplates))]
        public string DefaultElectrodeToleranceTemplateConfigName
        {
            // Holds the Name of a template from
            // ElectrodeBaseConfig.ElectrodeToleranceTemplates, not its ID.
            // Because it is a plain string, renaming or removing that template leaves this value
            // pointing at a name no longer in the list. Two templates with the same Name cannot be
            // told apart here. The value starts as null, like the other Default* settings in this
            // class, which have no initializer.
            set; get;
        }
        #region 基本方法

        /// <summary>
        /// Returns object, which matches the single Clone method that iClone asks for. Callers have
        /// to cast the result back to ElectrodeGapTemplate.
        /// </summary>
        public object Clone()
        {
            // Passing the type argument means this parameterless instance method cannot match, so
            // the call goes to the generic Clone<T> extension from DormeTia and does not recurse.
            return this.Clone<ElectrodeGapTemplate>();
        }

        #endregion
    }
}
