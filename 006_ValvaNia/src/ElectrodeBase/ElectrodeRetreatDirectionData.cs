/*
 * Holds the settings for retracting one electrode along its discharge direction. Changing
 * SideDirectionType recomputes ProcessingRetractDistance from the dimensions of ShapeBox. The
 * top-face axis is stored in WCS form and converted to absolute coordinates on demand through
 * CalcTools. Fixture, long pole and EDM head names are forwarded to FixtureData as they are set.
 * GetOffsetPoint and GetSideDirectioin turn the direction and distance into an offset vector and a
 * display string, so ShapeBox should be assigned before the direction if the default distance is
 * wanted.
 */
using DormeTia;
using ValvaNia.Entity;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeBase
{
    public class ElectrodeRetreatDirectionData
    {
        public Entity.Electrode ElectrodeData { get; set; } = new Entity.Electrode();

        public NXOpen.Part PartASM { get; set; }

        private EDMSideDirectionEnum sideDirectionType = EDMSideDirectionEnum.MinusZ;

        public EDMSideDirectionEnum SideDirectionType
        {
            get => sideDirectionType;
            set
            {
                sideDirectionType = value;
                // Setting the direction always overwrites any manually entered
                // ProcessingRetractDistance, so assign the distance after the direction.
                ResetDefaultProcessingRetractDistance();
            }
        }

        public void ResetDefaultProcessingRetractDistance()
        {
            // Without a box the distance keeps its current value, which is 10 on a new instance.
            if (ShapeBox == null)
                return;

            // Three-axis case: with WcsHeight 20 the result is 20 + 0.5 + 0 = 20.5 in this class.
            if (UsesThreeAxisRetraction)
                ProcessingRetractDistance = ShapeBox.WcsHeight + 0.5 + ThreeAxisAdditionalRetractDistance;
            else
                switch (sideDirectionType)
                {
                    // Side feeds along X clear the box length plus 0.5. For example, WcsLength 30
                    // gives 30.5.
                    case EDMSideDirectionEnum.MinusX:
                    case EDMSideDirectionEnum.PlusX:
                        ProcessingRetractDistance = ShapeBox.WcsLength + 0.5;
                        break;
                    case EDMSideDirectionEnum.MinusY:
                    case EDMSideDirectionEnum.PlusY:
                        ProcessingRetractDistance = ShapeBox.WcsWidth + 0.5;
                        break;
                    // MinusZ and any other value fall back to the box height plus 0.5.
                    default:
                        ProcessingRetractDistance = ShapeBox.WcsHeight + 0.5;
                        break;
                }
        }

        /// <summary>
        /// 退刀距离
        /// </summary>
        public double ProcessingRetractDistance { get; set; } = 10d;

        public bool IsPreviewDischargeRetractDirection { get; set; }

        public bool IsEDMDirection { get; set; } = false;

        /// <summary>
        /// Overridable hooks let a subclass add extra clearance or decide when the three-axis
        /// formula applies.
        /// </summary>
        virtual protected double ThreeAxisAdditionalRetractDistance => 0;
        virtual protected bool UsesThreeAxisRetraction => (SideDirectionType == EDMSideDirectionEnum.ThreeAxis);

        /// <summary>
        /// 顶面-Z方向绝对膜轴向量，默认为0,0,1
        /// </summary>
        public double[] ZvectorWcs { get; set; } = new double[]{0,0,1};
        
        /// <summary>
        /// The getter converts the stored WCS vector to absolute coordinates, and the setter
        /// converts back. Only ZvectorWcs is stored.
        /// </summary>
        public NXOpen.Vector3d Zvector3d
        {
            get
            {
                var _zvector = CalcTools.WcsDirToAbsDir(ZvectorWcs);

                return new NXOpen.Vector3d(_zvector[0], _zvector[1], _zvector[2]);
            }
            set
            {
                ZvectorWcs = (CalcTools.AbsDirToWcsDir(new double[3] { value.X, value.Y, value.Z }));
            }
        }

        public ElectrodeFixtureData FixtureData { get; } = new ElectrodeFixtureData();

        private string _FixtureName;
        private string _LongPoleName;
        private string _EDMHeadName;

        public string FixtureName
        {
            // A null or empty name reads back as "None", but the raw value, null included, is what
            // the setter passes to FixtureData.
            get => string.IsNullOrEmpty(_FixtureName) ? "None" : _FixtureName;
            set
            {
                _FixtureName = value;
                FixtureData.SelectFixture(_FixtureName);
            }
        }
        public string LongPoleName
        {
            get => string.IsNullOrEmpty(_LongPoleName) ? "None" : _LongPoleName;
            set
            {
                _LongPoleName = value;
                FixtureData.SelectLongPole(_LongPoleName);
            }
        }

        public string EDMHeadName
        {
            get => string.IsNullOrEmpty(_EDMHeadName) ? "None" : _EDMHeadName;
            set
            {
                _EDMHeadName = value;
                FixtureData.SelectEDMHead(_EDMHeadName);
            }
        }
        
        /// <summary>
        /// 输出放电方向检查的时候,如果当前根据方向构建的电极方向已存在极简碰撞,这个值将标记为true
        /// </summary>
        public bool IsEDMDirectionInterfere { get; set; }

        /// <summary>
        /// 电极基准点
        /// </summary>
        public NXOpen.Point3d WorkP3 { get; set; }

        /// <summary>
        /// 电极的轴向量
        /// </summary>
        public NXOpen.Matrix3x3 WorkM3 { get; set; }

        /// <summary>
        /// 基准的3个轴向
        /// </summary>
        public NXOpen.Matrix3x3 BaseM3 { get; set; }

        /// <summary>
        /// 基准属性,calcbox
        /// </summary>
        public DetailedBox ShapeBox { get; set; }

        public double BaseLength { get; set; }
        public double BaseWidth { get; set; }
        public double BaseHeight { get; set; }

        /// <summary>
        /// 最大尺寸电极属性,calcbox
        /// </summary>
        public DetailedBox EleMaxBox { get; set; }


        public List<Tag> EleBodyTags { get; set; } = new List<Tag>();


        public List<NXOpen.Tag> SteelBodyTags { get; set; }= new List<NXOpen.Tag>();

        public double XC { get; set; }
        public double YC { get; set; }
        public double ZC { get; set; }
        public double[] FixtureCentetPoint { get; set; }


        /// <summary>
        /// 长极身正中心点
        /// </summary>
        public NXOpen.Point3d FixturePoint { get; set; }




        /// <summary>
        /// Returns the retract offset in WCS. A minus feed direction retracts toward plus along
        /// that axis, and a plus direction toward minus. For example, MinusX with distance 10.5
        /// gives {10.5, 0, 0}. Enum values not listed return null.
        /// </summary>
        public double[] GetOffsetPoint()
        {
            double[] pt1 = null;
            switch (SideDirectionType)
            {
                case EDMSideDirectionEnum.ThreeAxis:
                    double[] zvector = this.ZvectorWcs;
                    // The offset length equals the distance times the length of ZvectorWcs, so it
                    // matches the distance only for a unit vector.
                    pt1 = new double[3] { this.ProcessingRetractDistance * zvector[0], this.ProcessingRetractDistance * zvector[1], this.ProcessingRetractDistance * zvector[2] };
                    break;
                case EDMSideDirectionEnum.MinusZ:
                    pt1 = new double[3] { 0, 0, this.ProcessingRetractDistance };
                    break;
                case EDMSideDirectionEnum.MinusX:
                    pt1 = new double[3] { this.ProcessingRetractDistance, 0, 0 };
                    break;
                case EDMSideDirectionEnum.PlusX:
                    pt1 = new double[3] { -this.ProcessingRetractDistance, 0, 0 };
                    break;
                case EDMSideDirectionEnum.MinusY:
                    pt1 = new double[3] { 0, this.ProcessingRetractDistance, 0 };
                    break;
                case EDMSideDirectionEnum.PlusY:
                    pt1 = new double[3] { 0, -this.ProcessingRetractDistance, 0 };
                    break;

            }
            return pt1;
        }

        /// <summary>
        /// Builds the user-facing label from a localized format string with the direction text and
        /// the distance formatted to two decimals. For example, 10.5 becomes "10.50".
        /// </summary>
        public string GetSideDirectioin(EDMSideDirectionEnum sideEdmDirection)
        {
            string _direction = "-Z";

            switch (sideEdmDirection)
            {
                case EDMSideDirectionEnum.MinusZ:
                    _direction = "-Z";
                    break;
                case EDMSideDirectionEnum.MinusX:
                    _direction = "-X";
                    break;
                case EDMSideDirectionEnum.PlusX:
                    _direction = "+X";
                    break;
                case EDMSideDirectionEnum.MinusY:
                    _direction = "-Y";
                    break;
                case EDMSideDirectionEnum.PlusY:
                    _direction = "+Y";
                    break;
                case EDMSideDirectionEnum.ThreeAxis:
                    _direction = "XYZ";
                    break;
                // Unlisted values return an empty string without formatting.
                default:
                    return "";
            }

            return string.Format(ToolsRes.EDM_direction_Retract_distance, _direction, ProcessingRetractDistance.ToString("f2"));
        }
        int eleLayer;
        public int EleLayer { get => eleLayer; set => eleLayer = value; }
    }
}
