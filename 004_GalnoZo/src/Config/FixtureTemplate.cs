/*
 * Describes a fixture template as a serializable, cloneable settings object. It holds an ID, a
 * name that falls back to "Template", a fixture type chosen from two enum values, and three lists
 * of component models that the constructor starts empty. Clone leaves the copying to
 * PubClass.Clone.
 */
using System;
using System.Collections.Generic;
using DormeTia;

namespace GalnoZo.Config
{
    [Serializable]
    [Multilingual("Fixture template", "夹具模板", "Fixture template", "クランプテンプレート")]
    public class FixtureTemplate: DormeTia.iClone
    {
        #region 常规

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
            get
            {
                // A null name is replaced with "Template" and stored, so reads never return null.
                if (_name == null)
                {
                    _name = "Template";
                }
                return _name;
            }
            set { _name = value; }
        }

        /// <summary>
        /// With no initializer this starts at ThreeR, the enum member with value 0.
        /// </summary>
        private FixtureTypeEnum _fixtureType;

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Fixture type", "夹具类型", "Fixture type", "クランプタイプ")]
        [ShowOnColumn(false)]
        public FixtureTypeEnum FixtureType
        {
            set { _fixtureType = value; }
            get { return _fixtureType; }
        }

        public enum FixtureTypeEnum
        {
            [Multilingual("Three R", "3R", "Three R", "Three R")]
            ThreeR,
            [Multilingual("Erowa", "Erowa", "Erowa", "Erowa")]
            Erowa
        }

        #endregion

        [Multilingual("Electrode fixture model", "电极夹具模型", "Electrode fixture model", "電極クランプモデル")]
        public List<ElectrodeFixtureTypeTemplate> ElectrodeFixtures { get; set; }

        [Multilingual("Long pole model", "加长杆模型", "Long pole model", "ロングロッドモデル")]
        public List<LongPoleTypeTemplate> LongPoles { get; set; }

        [Multilingual("EDM head model", "EDM机头模型", "EDM head model", "EDMヘッドモデル")]
        public List<EDMHeadTypeTemplate> EDM_Heads { get; set; }

        /// <summary>
        /// Starting the three lists empty means callers can add models without checking for null.
        /// </summary>
        public FixtureTemplate()
        {
            this.ElectrodeFixtures = new List<ElectrodeFixtureTypeTemplate>();
            this.LongPoles = new List<LongPoleTypeTemplate>();
            this.EDM_Heads = new List<EDMHeadTypeTemplate>();
        }

        public object Clone()
        {
            return PubClass.Clone(this);
        }
    }
}
