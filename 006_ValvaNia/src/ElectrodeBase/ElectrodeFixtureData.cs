/*
 * Holds the state needed to generate an electrode fixture in NX: the fixture, long pole and EDM
 * head templates looked up by name in the default electrode base configuration, the fixture size,
 * translucency values, placement points and the tags of the created models. The Select methods
 * resolve a name against the configured lists, store the match and set the matching IsChange flag.
 * The Del methods delete the created object through the UF session, reset its tag to Tag.Null and
 * also set the flag. Nothing in this class sets the flags back to false.
 */
using GalnoZo.Config;
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// 治具产生所需的数据
    /// </summary>
    public class ElectrodeFixtureData
    {
        /// <summary>
        /// 选中电极产生基准点
        /// </summary>
        public bool IsModifyFixtureCenterPoint { get; set; }

        /// <summary>
        /// 是否进行治具产生
        /// </summary>
        public bool IsFixtureGenerate { get; set; }

        /// <summary>
        /// 是否启用治具预览
        /// </summary>
        public bool IsFixturePreview { get; set; }

        /// <summary>
        /// 治具长度
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// 治具宽度
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// 治具高度
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// 治具透明度 0-100
        /// </summary>
        public int FixtureTranslucency { get; set; }

        /// <summary>
        /// 长极柱透明度 0-100
        /// </summary>
        public int LongPoleTranslucency { get; set; }

        /// <summary>
        /// 放电镜透明度 0-100
        /// </summary>
        public int EDMHeadTranslucency { get; set; }

        /// <summary>
        /// 选中的治具名称
        /// </summary>
        public string SelectedFixtureName { get; set; }

        /// <summary>
        /// 选中的长极柱
        /// </summary>
        public string SelectedLongPoleName { get; set; }

        /// <summary>
        /// Each flag is set to true by its Select or Del method; IsChangeFixture also starts true
        /// from the constructor, the other two start false.
        /// </summary>
        public bool IsChangeFixture { set; get; }
        public bool IsChangeLongPole { set; get; }
        public bool IsChangeEDM_Head { set; get; }

        /// <summary>
        /// 治具模型
        /// </summary>
        public Tag FixtureTag { set; get; }
        /// <summary>
        /// Tag.Null means no model exists; the Del methods delete the object and then reset the
        /// tag.
        /// </summary>
        public Tag LongPoleTag { set; get; }
        public Tag EDMHeadTag { set; get; }

        /// <summary>
        /// 治具中心点，x,y,z
        /// </summary>
        public double[] FixturePoint { set; get; }

        /// <summary>
        /// 长极柱底部中心点,x,y,z
        /// </summary>
        public double[] LongPolePoint { set; get; }

        /// <summary>
        /// 放电镜底部中心点,x,y,z
        /// </summary>
        public double[] EDMHeadPoint { set; get; }

        /// <summary>
        /// Set only through the Select methods. The fixture is stored as the result of Clone, while
        /// the long pole and EDM head store the configured entry itself.
        /// </summary>
        private ElectrodeFixtureTypeTemplate _ElectrodeFixture;//治具
        private LongPoleTypeTemplate _LongPole;//长极柱
        private EDMHeadTypeTemplate _EDM_Head;//放电镜

        /// <summary>
        /// Read-only; null until a fixture is selected, and again after a name with no match.
        /// </summary>
        public ElectrodeFixtureTypeTemplate ElectrodeFixture
        {
            get
            {
                return _ElectrodeFixture;
            }
        }
        public LongPoleTypeTemplate LongPole
        {
            get
            {
                return _LongPole;
            }
        }
        public EDMHeadTypeTemplate EDM_Head
        {
            get
            {
                return _EDM_Head;
            }
        }


        /// <summary>
        /// 标记治具是否为平板
        /// </summary>
        public bool IsFlatFixture { get; set; }

        //返回所有的治具列表
        private FixtureTemplate MyElectrodeCollection => ConfigData.Config.DefaultElectrodeBaseConfig.DefaultFixtureTemplate; 
        //返回电极柱配置
        private ElectrodeBaseConfig EDMBaseConfig => ConfigData.Config.DefaultElectrodeBaseConfig;

        /// <summary>
        /// Obtained once in the constructor and used only to delete model objects.
        /// </summary>
        private UFSession theUfSession;

        /// <summary>
        /// The constructor reads ConfigData.Config, so the configuration must be loaded before an
        /// instance is created.
        /// </summary>
        public ElectrodeFixtureData()
        {
            //初次生成时的默认设置
            Length = 51;
            Width = 51;
            Height = 42;
            SelectedFixtureName = string.Empty;
            SelectedLongPoleName = string.Empty;
            IsChangeFixture = true;
            theUfSession = UFSession.GetUFSession();

            //使用正常值
            Length = EDMBaseConfig.SimpleFixtureLength;
            Width = EDMBaseConfig.SimpleFixtureWidth;
            Height = EDMBaseConfig.SimpleFixtureHeight;
        }
        /// <summary>
        /// 取得选中的治具名称
        /// </summary>
        /// <returns></returns>
        public string GetSelectedFixtureName()
        {
            // Example: fixture "A" with long pole "B" gives "A/B", fixture "A" alone gives "A",
            // and a long pole with no fixture gives an empty string.
            List<string> names = new List<string>();
            if (_ElectrodeFixture != null)
            {
                names.Add(_ElectrodeFixture.Name);
            }
            if (_ElectrodeFixture != null && _LongPole != null)
            {
                names.Add(_LongPole.Name);
            }
            if (names.Count>0)
            {
                return string.Join("/", names);
            }
            else return string.Empty;
        }
        /// <summary>
        /// 设置选中的治具
        /// </summary>
        /// <param name="FixtureName"></param>
        public void SelectFixture(string FixtureName)
        {
            // Takes the first entry with an exactly equal name; an unknown or null name yields
            // null.
            var haveElectrodeFixture = (from f in MyElectrodeCollection.ElectrodeFixtures where f.Name == FixtureName select f).FirstOrDefault<ElectrodeFixtureTypeTemplate>();
            // The flag is raised on no match even when nothing was selected before; otherwise it
            // is raised when the stored template differs from the found entry under !=.
            if (haveElectrodeFixture == null || _ElectrodeFixture != haveElectrodeFixture)
            {
                IsChangeFixture = true;
            }

            // On a match, the size and the flat marker are copied from the template into the
            // editable properties.
            if (haveElectrodeFixture != null)
            {
                IsFlatFixture = haveElectrodeFixture.IsFlat;
                Length = haveElectrodeFixture.Length;
                Width = haveElectrodeFixture.Width;
                Height = haveElectrodeFixture.Height;

                _ElectrodeFixture = haveElectrodeFixture.Clone() as ElectrodeFixtureTypeTemplate;
                SelectedFixtureName = _ElectrodeFixture.Name;
            }
            else
            {
                // With no match, the size falls back to the configured simple fixture size and the
                // selection is cleared.
                IsFlatFixture = false;
                Length = EDMBaseConfig.SimpleFixtureLength;
                Width = EDMBaseConfig.SimpleFixtureWidth;
                Height = EDMBaseConfig.SimpleFixtureHeight;

                _ElectrodeFixture = null;
                SelectedFixtureName = string.Empty;
            }

        }

        /// <summary>
        /// 设置选中的长极柱
        /// </summary>
        /// <param name="LongPoleName"></param>
        public void SelectLongPole(string LongPoleName)
        {
            var haveLongPole = (from f in MyElectrodeCollection.LongPoles where f.Name == LongPoleName select f).FirstOrDefault();
            // Same rule as SelectFixture: no match or a different template raises
            // IsChangeLongPole.
            if (haveLongPole == null || _LongPole != haveLongPole)
            {
                IsChangeLongPole = true;
            }
            if (haveLongPole != null)
            {
                SelectedLongPoleName = haveLongPole.Name;
            }
            else
            {
                SelectedLongPoleName = string.Empty;
            }
            // Assigned in both branches, so an unknown name clears the long pole.
            // GetSelectedFixtureName then drops it from the joined name.
            _LongPole = haveLongPole;
        }

        /// <summary>
        /// 设置选中的放电镜螺丝
        /// </summary>
        /// <param name="EDMHeadName"></param>
        public void SelectEDMHead(string EDMHeadName)
        {
            // Unlike the other two selections, no name property is kept for the EDM head; only the
            // template is stored.
            var haveEDMHead = (from f in MyElectrodeCollection.EDM_Heads where f.Name == EDMHeadName select f).FirstOrDefault();
            if (haveEDMHead == null || _EDM_Head != haveEDMHead)
            {
                IsChangeEDM_Head = true;
            }
            _EDM_Head = haveEDMHead;
        }

        /// <summary>
        /// 删除治具模型
        /// </summary>
        public void DelFixtureTag()
        {
            // Does nothing when there is no model. Any exception from the delete is swallowed.
            if (FixtureTag != Tag.Null)
            {
                try
                {
                    theUfSession.Obj.DeleteObject(FixtureTag);
                }
                catch (Exception)
                {
                }
                finally
                {
                    // In finally, so the tag is cleared whether or not the delete succeeded.
                    FixtureTag = Tag.Null;
                }
                IsChangeFixture = true;
            }

        }

        /// <summary>
        /// 删除长极柱模型
        /// </summary>
        public void DelLongPoleTag()
        {
            if (LongPoleTag != Tag.Null)
            {
                try
                {
                    // Here the tag is reset only after a successful delete. A failed delete leaves
                    // the tag set, and a later call tries again.
                    theUfSession.Obj.DeleteObject(LongPoleTag);
                    LongPoleTag = Tag.Null;
                }
                catch (Exception)
                {
                }
                IsChangeLongPole = true;
            }

        }
        /// <summary>
        /// 删除放电镜模型
        /// </summary>
        public void DelEDMHeadtag()
        {
            if (EDMHeadTag != Tag.Null)
            {
                try
                {
                    theUfSession.Obj.DeleteObject(EDMHeadTag);
                    // Same pattern as DelLongPoleTag: the tag is kept if the delete throws.
                    EDMHeadTag = Tag.Null;
                }
                catch (Exception)
                {
                }
                IsChangeEDM_Head = true;
            }

        }
        /// <summary>
        /// 删除治具和长极柱的模型和标记
        /// </summary>
        public void ClearAllTags()
        {
            // Runs fixture, long pole, then EDM head. Each call is a no-op when its tag is already
            // Tag.Null, and each one that deletes raises its own IsChange flag.
            DelFixtureTag();
            DelLongPoleTag();
            DelEDMHeadtag();
        }
    }




}
