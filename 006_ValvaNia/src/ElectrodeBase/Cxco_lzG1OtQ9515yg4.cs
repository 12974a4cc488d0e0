namespace ValvaNia.ElectrodeBase
{
    using DormeTia;
    using ValvaNia.Entity;
    using ValvaNia.Utils;
    using ValvaNia.Utils.Data;
    using NXOpen;
    using System.Collections.Generic;

    /// <summary>   An electrode shape information to display. </summary>
    public class ElectrodeShape
    {
        /// <summary>   Gets or sets information describing the top face. </summary>
        ///
        /// <value> Information describing the top face. </value>
        public FaceData TopFaceData { get; set; }

        /// <summary>   Gets or sets the top face bounding box. </summary>
        ///
        /// <value> The top face bounding box. </value>
        public DetailedBox TopFaceBox { get; set; }

        /// <summary>   Gets or sets the shape bounding box. </summary>
        ///
        /// <value> The shape bounding box. </value>
        public DetailedBox ShapeBox { get; set; }

        /// <summary>   Gets or sets the offset feature. </summary>
        ///
        /// <value> The offset feature. </value>
        public NXOpen.Tag OffsetFeature { get; set; }

        /// <summary>   Gets or sets the extrud bodys. </summary>
        ///
        /// <value> The extrud bodys. </value>
        public List<NXOpen.Tag> ExtrudBodys { get; set; }


        /// <summary>   Initializes a new instance of the <see cref="ElectrodeShape"/> class. </summary>
        public ElectrodeShape() 
        {
            // The list is created up front so callers can add bodies without a null check.
            ExtrudBodys = new List<NXOpen.Tag>();

        }
    }

    /// <summary>   数据存储上端面坐标系（电极数据提取放电方向有关）. </summary>
    public class ElectrodeRetreatDirectionData
    {
        /// <summary>
        /// The default of -Z matches the default of ZvectorWcs, which points along +Z.
        /// </summary>
        private EDMSideDirectionEnum sideDirectionType = EDMSideDirectionEnum.Z_NEGATIVE;
        private string sFixtureName;
        private string sLongPoleName;
        private string sEDMHeadName;

        /// <summary>   Gets or sets the part ASM. </summary>
        ///
        /// <value> The part ASM. </value>
        public NXOpen.Part PartASM { get; set; }                                                                             // 显示部件

        /// <summary>   Gets or sets the Electrode data. </summary>
        ///
        /// <value> The Electrode data. </value>
        public Electrode ElectrodeData { get; set; } = new Electrode();                                                      // 电极表格数据
        /// <summary>   Gets or sets the ele layer. </summary>
        ///
        /// <value> The ele layer. </value>
        public int EleLayer { get; set; }


        /// <summary>   Gets or sets a value indicating whether this object is edm direction. </summary>
        ///
        /// <value> True if this object is edm direction, false if not. </value>
        public bool IsEDMDirection { get; set; }                                                                       // 是否放电方向
        /// <summary>   Gets or sets the type of the side direction. </summary>
        ///
        /// <value> The type of the side direction. </value>
        public EDMSideDirectionEnum SideDirectionType                                                                 // 放电方向 0：-Z；1：-X；2：+X；3：-Y；4：+Y；5：自定义
        {
            get => this.sideDirectionType;
            set
            {
                // The field is stored before the null check, so the direction always changes even
                // when no distance can be derived.
                this.sideDirectionType = value;
                // The distance is derived only when ShapeBox is already set. If the direction is
                // assigned before ShapeBox, ProcessingRetractDistance keeps its previous value (10
                // by default), and setting ShapeBox later does not recompute it. So assign
                // ShapeBox first, then the direction.
                if (ShapeBox is null) return;
                // The distance is the box extent along the discharge axis plus a 0.5 clearance.
                // For example, a WcsLength of 30 with X_NEGATIVE gives 30.5. Custom and unlisted
                // directions use the height, just as -Z does.
                switch (sideDirectionType)
                {
                    case EDMSideDirectionEnum.Z_NEGATIVE:
                    case EDMSideDirectionEnum.ZYX_CUSTOM:
                        this.ProcessingRetractDistance = this.ShapeBox.WcsHeight + 0.5;
                        break;
                    case EDMSideDirectionEnum.X_NEGATIVE:
                    case EDMSideDirectionEnum.X_POSITIVE:
                        this.ProcessingRetractDistance = this.ShapeBox.WcsLength + 0.5;
                        break;
                    case EDMSideDirectionEnum.Y_NEGATIVE:
                    case EDMSideDirectionEnum.Y_POSITIVE:
                        this.ProcessingRetractDistance = this.ShapeBox.WcsWidth + 0.5;
                        break;
                    default:
                        this.ProcessingRetractDistance = this.ShapeBox.WcsHeight + 0.5;
                        break;
                }
            }
        }

        /// <summary>   Gets or sets a value indicating whether this object is preview discharge retract direction. </summary>
        ///
        /// <value> True if this object is preview discharge retract direction, false if not. </value>
        public bool IsPreviewDischargeRetractDirection { get; set; } = false;                                          // 是否显示退刀方向
        /// <summary>   Gets or sets the processing retract distance. </summary>
        ///
        /// <value> The processing retract distance. </value>
        public double ProcessingRetractDistance { get; set; } = 10;

        //计算完的放电方向
        public Vector3d Zvector3d
        {
            get
            {
                // The direction is stored in WCS, so each read converts it to absolute coordinates
                // again. Writes convert the other way, keeping ZvectorWcs as the single stored
                // value.
                var temp = CalcTools.WcsDirToAbsDir(ZvectorWcs);
                return new Vector3d(temp[0], temp[1], temp[2]);
            }
            set
            {
                // The incoming absolute vector is converted to WCS before storing. Reading it back
                // goes through the reverse conversion rather than returning this exact value.
                ZvectorWcs = CalcTools.AbsDirToWcsDir(new[] { value.X, value.Y, value.Z });
            }
        }

        //表格数据放电方向
        public double[] ZvectorWcs { get; set; } = { 0, 0, 1 };                                                        // XYZ

        //夹具数据
        public ElectrodeFixtureData FixtureData { get; } = new ElectrodeFixtureData();

        //夹具类型
        public string FixtureName
        {
            get
            {
                // A null or empty name reads back as "None", but the raw value is what was passed
                // to FixtureData.
                return string.IsNullOrEmpty(this.sFixtureName) ? "None" : this.sFixtureName;
            }
            set
            {
                // The field is assigned first because SelectFixture receives the new name. The
                // fixture parameters are refreshed on every assignment, including null or empty
                // names.
                this.sFixtureName = value;

                //更新夹具参数
                this.FixtureData.SelectFixture(sFixtureName);
            }
        }

        //电极长棒名称
        public string LongPoleName
        {
            get
            {
                // A null or empty name reads back as "None".
                return string.IsNullOrEmpty(this.sLongPoleName) ? "None" : this.sLongPoleName;
            }
            set
            {
                // The field is assigned first so SelectLongPole receives the new name on every
                // assignment.
                this.sLongPoleName = value;

                //更新夹具参数
                this.FixtureData.SelectLongPole(sLongPoleName);

            }
        }

        //电极头名称
        public string EDMHeadName
        {
            get
            {
                // A null or empty name reads back as "None".
                return string.IsNullOrEmpty(this.sEDMHeadName) ? "None" : this.sEDMHeadName;
            }
            set
            {
                // The field is assigned first so SelectEDMHead receives the new name on every
                // assignment.
                this.sEDMHeadName = value;

                //更新夹具参数
                this.FixtureData.SelectEDMHead(sEDMHeadName);
            }
        }

        /// <summary>   Gets or sets a value indicating whether this object is edm direction interfere. </summary>
        ///
        /// <value> True if this object is edm direction interfere, false if not. </value>
        public bool IsEDMDirectionInterfere { get; set; } = false;                                                             // 计算不干涉的放电方向


        /// <summary>   Gets or sets the work p 3. </summary>
        ///
        /// <value> Work p coordinate-3. </value>
        public NXOpen.Point3d WorkP3 { get; set; }                                                                        // 实际加工上表面中心点
        /// <summary>   Gets or sets the work m 3. </summary>
        ///
        /// <value> The work m 3. </value>
        public Matrix3x3 WorkM3 { get; set; }                                                                                // 实际加工上表面坐标系
        /// <summary>   Gets or sets the base m 3. </summary>
        ///
        /// <value> The base m 3. </value>
        public Matrix3x3 BaseM3 { get; set; }                                                                                // 电极上表面坐标系
        /// <summary>   Gets or sets the shape box. </summary>
        ///
        /// <value> The shape box. </value>
        public DetailedBox ShapeBox { get; set; }                                                                           // 电极包围框信息（修型前）


        /// <summary>   Gets or sets a list of identifiers for the ele bodies. </summary>
        ///
        /// <value> A list of identifiers for the ele bodies. </value>
        public List<NXOpen.Tag> EleBodyTags { get; set; } = new List<NXOpen.Tag>();                                        // 电极-实体
        /// <summary>   Gets or sets the length of the base. </summary>
        ///
        /// <value> The length of the base. </value>
        public double BaseLength { get; set; }                                                                       // 长制底座长度
        /// <summary>   Gets or sets the width of the base. </summary>
        ///
        /// <value> The width of the base. </value>
        public double BaseWidth { get; set; }                                                                      // 长制底座宽度
        /// <summary>   Gets or sets the height of the base. </summary>
        ///
        /// <value> The height of the base. </value>
        public double BaseHeight { get; set; }                                                                      // 长制底座高度
        /// <summary>   Gets or sets the ele maximum box. </summary>
        ///
        /// <value> The ele maximum box. </value>
        public DetailedBox EleMaxBox { get; set; }                                                                          // 电极和长制底座的最大包围框


        /// <summary>   Gets or sets a list of identifiers for the steel bodies. </summary>
        ///
        /// <value> A list of identifiers for the steel bodies. </value>
        public List<NXOpen.Tag> SteelBodyTags { get; set; } = new List<NXOpen.Tag>();                                      // 夹具-实体
        /// <summary>   Gets or sets the x coordinate of the fixture center. </summary>
        ///
        /// <value> The x coordinate. </value>
        public double XC { get; set; }                                                                             // 夹具中心点
        /// <summary>   Gets or sets the y coordinate of the fixture center. </summary>
        ///
        /// <value> The y coordinate. </value>
        public double YC { get; set; }                                                                             // 夹具中心点
        /// <summary>   Gets or sets the z coordinate. </summary>
        ///
        /// <value> The z coordinate. </value>
        public double ZC { get; set; }                                                                             // 夹具中心点
        /// <summary>   Gets or sets the fixture center point. </summary>
        ///
        /// <value> The fixture center point. </value>
        public double[] FixtureCentetPoint { get; set; }
        /// <summary>   Gets or sets the fixture point. </summary>
        ///
        /// <value> The fixture point. </value>
        public NXOpen.Point3d FixturePoint { get; set; }
        /// <summary>   Gets the offset point. </summary>
        ///
        /// <returns>   null if it fails, else the offset point. </returns>
        public double[] GetOffsetPoint()
        {
            // The result is built in WCS and is null for any enum value not listed below, so
            // callers must check for null before using it.
            double[] retractDirectionWCS = null;
            // For the fixed axes the retract runs opposite to the discharge direction: discharging
            // toward -Z retracts toward +Z, and +X retracts toward -X. For example, with
            // X_POSITIVE and a distance of 20.5 the result is {-20.5, 0, 0}.
            switch (SideDirectionType)
            {
                case EDMSideDirectionEnum.Z_NEGATIVE:
                    retractDirectionWCS = new[] { 0, 0, this.ProcessingRetractDistance };
                    break;
                case EDMSideDirectionEnum.X_NEGATIVE:
                    retractDirectionWCS = new[] { this.ProcessingRetractDistance, 0, 0 };
                    break;
                case EDMSideDirectionEnum.X_POSITIVE:
                    retractDirectionWCS = new[] { -this.ProcessingRetractDistance, 0, 0 };
                    break;
                case EDMSideDirectionEnum.Y_NEGATIVE:
                    retractDirectionWCS = new[] { 0, this.ProcessingRetractDistance, 0 };
                    break;
                case EDMSideDirectionEnum.Y_POSITIVE:
                    retractDirectionWCS = new[] { 0, -this.ProcessingRetractDistance, 0 };
                    break;
                case EDMSideDirectionEnum.ZYX_CUSTOM:
                    // In the custom case the vector is ZvectorWcs itself scaled by the distance,
                    // with no sign flip. Its length equals the distance only when ZvectorWcs has
                    // unit length.
                    double[] dir = this.ZvectorWcs;
                    retractDirectionWCS = new[] { dir[0] * this.ProcessingRetractDistance, dir[1] * this.ProcessingRetractDistance, dir[2] * this.ProcessingRetractDistance};
                    break;
            }
            return retractDirectionWCS;
        }
        /// <summary>   Gets side direction. </summary>
        ///
        /// <param name="sideEdmDirection"> The side edm direction. </param>
        ///
        /// <returns>   The side direction. </returns>
        public string GetSideDirectioin(EDMSideDirectionEnum sideEdmDirection)
        {
            // The label is the axis text passed into the localized retract-distance format.
            string str = "-Z";
            switch (sideEdmDirection)
            {
                case EDMSideDirectionEnum.Z_NEGATIVE:
                    str = "-Z";
                    break;
                case EDMSideDirectionEnum.X_NEGATIVE:
                    str = "-X";
                    break;
                case EDMSideDirectionEnum.X_POSITIVE:
                    str = "+X";
                    break;
                case EDMSideDirectionEnum.Y_NEGATIVE:
                    str = "-Y";
                    break;
                case EDMSideDirectionEnum.Y_POSITIVE:
                    str = "+Y";
                    break;
                case EDMSideDirectionEnum.ZYX_CUSTOM:
                    str = "XYZ";
                    break;
                // Unknown directions return an empty string and skip the formatting entirely.
                default:
                    return "";
            }
            // The distance is shown with two decimals. For example, 20.5 appears as "20.50"
            // alongside the axis label such as "+X".
            return string.Format(ToolsRes.EDM_direction_Retract_distance, str, this.ProcessingRetractDistance.ToString("f2"));
        }
    }
}
