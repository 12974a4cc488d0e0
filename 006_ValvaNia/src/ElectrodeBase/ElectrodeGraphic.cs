/*
 * Builds and keeps in sync the NX features for an electrode: a base block and a raw block, both
 * oriented by a direction matrix, plus chamfer and blend features on their edges and one connector
 * feature (extrusion or face offset) per supplied face. Most sizes are held in named work-part
 * expressions, so a changed property usually edits an expression and calls a model update instead
 * of rebuilding. Feature tags are kept in fields, and Tag.Null means "not created"; the Clean
 * methods delete a feature and reset its tag so the next update recreates it. Edges for chamfers
 * and blends are read from a block body, so the block must exist before its dependent features.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using NXOpen;
using NXOpen.UF;

using ValvaNia.Entity;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;

using DormeTia;

namespace ValvaNia.ElectrodeBase
{
    //电解极料形体显示
    public class ElectrodeGraphic
    {
        //底料形体的尺寸长宽高
        private BlockSize _baseSize;
        //底料的中心全局坐标
        private Point3d _baseCenterPosition;
        //去毛边尺寸
        private double _chamferSize;
        //去毛edge blend size
        private double _chamferblendSize;
        //底料圆角blendsize
        private double _blendSize;
        //去毛边R角大小
        private double _rawChamferSize;
        //最大物料形体的尺寸长宽高
        private BlockSize _rawSize;
        //最大物料的中心全局坐标
        private Point3d _rawCenterPosition;
        //去毛边的方式
        private ChamferDirectionType _chamferType;
        //电解极方向矩阵
        private Matrix3x3 _direction;
        //拉伸线数据，此多段线的y值必须等于极料的y值，否则无法创建拉伸线
        private List<ExtrudeData> _extrudeFaces;
        //物料颜色
        private int _boxcolor;
        /// <summary>
        /// When true, SetBackFaceTran makes the found back face of each block body fully
        /// translucent; the raw body is made translucent either way.
        /// </summary>
        private bool IsTranslucencyOnTheBack;
        //底料
        private Tag BaseTag { get; set; } = Tag.Null;
        //底料边倒圆
        private Tag BlendTag = Tag.Null;
        //去毛边
        private Tag ChamferTag = Tag.Null;
        //去毛边倒Blend
        private Tag ChamferBlendTag = Tag.Null;
        //最大物料
        private Tag RawTag { get; set; } = Tag.Null;
        //毛坯毛边
        private Tag RawChamferTag = Tag.Null;

        //Nx表达式的名称
        private const string ExpBaseOriginPoint = "BaseOriginPoint";
        /// <summary>
        /// Each block is driven by four named expressions (origin point, length, width, height).
        /// Base and raw use separate name sets because CreateBlock deletes any expression of the
        /// same name before creating its own, so shared names would break the other block.
        /// </summary>
        private const string ExpBaseLength = "BaseLength";
        private const string ExpBaseWidth = "BaseWidth";
        private const string ExpBaseHeight = "BaseHeight";

        /// <summary>
        /// Each chamfer or blend feature has its own size expression, so editing one size never
        /// moves another feature.
        /// </summary>
        private const string ExpChamferSize = "ExpChamferSize";
        private const string ExpBlendSize = "ExpBlendSize";
        private const string ExpChamferBlendSize = "ExpChamferBlendSize";

        /// <summary>
        /// Raw block counterparts of the base expression names, edited by UpdateRaw.
        /// </summary>
        private const string ExpRawBaseOriginPoint = "RawBaseOriginPoint";
        private const string ExpRawBaseLength = "RawBaseLength";
        private const string ExpRawBaseWidth = "RawBaseWidth";
        private const string ExpRawBaseHeight = "RawBaseHeight";

        private const string ExpRawChamferSize = "ExpRawChamferSize";
        /// <summary>
        /// Used as a prefix only: UpdateExtrudeGraphic appends the face's list index, e.g.
        /// "ExpExtrudeDistance0", "ExpExtrudeDistance1".
        /// </summary>
        private const string ExpExtrudeDistance = "ExpExtrudeDistance";
        /// <summary>
        /// Cached once per instance and used for every UF modeling, object and color call below.
        /// </summary>
        private UFSession ufs = UFSession.GetUFSession();

        //底料尺寸
        public BlockSize BaseSize
        {
            get => _baseSize;
            set
            {
                // Rebuild only on a real change. UpdateAllBase either creates the block or edits
                // its expressions, then reapplies chamfers and blends.
                if (!_baseSize.Equals(value))
                {
                    _baseSize = value;
                    UpdateAllBase();
                }
            }
        }
        //底料中心位置
        public Point3d BaseCenterPosition
        {
            get => _baseCenterPosition;
            set
            {
                // Moving the centre only rewrites the origin point expression once the block
                // exists; orientation is untouched.
                if (!_baseCenterPosition.Equals(value))
                {
                    _baseCenterPosition = value;
                    UpdateAllBase();
                }
            }
        }
        //去毛边大小
        public double ChamferSize
        {
            get => _chamferSize;
            set
            {
                // Unlike the other base setters this runs UpdateAllGraphic, so the raw block and
                // colour are refreshed too.
                if (_chamferSize != value)
                {
                    _chamferSize = value;
                    UpdateAllGraphic();
                }
            }
        }
        //去毛边的edge blend大小
        public double ChamferBlendSize
        {
            get => _chamferblendSize;
            set
            {
                // Only edits the chamfer-blend expression if that feature exists; otherwise it
                // tries to create it on the current edge-round edges.
                if (_chamferblendSize != value)
                {
                    _chamferblendSize = value;
                    UpdateAllBase();
                }
            }
        }
        //底料倒圆大小
        public double BlendSize
        {
            get => _blendSize;
            set
            {
                // A value of 0 deletes the blend feature; a non-zero value creates or resizes it.
                if (_blendSize != value)
                {
                    _blendSize = value;
                    UpdateAllBase();
                }
            }
        }
        //毛坯料的大小
        public BlockSize RawSize
        {
            get => _rawSize;
            set
            {
                // Same pattern as BaseSize, but for the raw block and its chamfer only.
                if (!_rawSize.Equals(value))
                {
                    _rawSize = value;
                    UpdateAllRaw();
                }
            }
        }
        //毛坯料的中心位置
        public Point3d RawCenterPosition
        {
            get => _rawCenterPosition;
            set
            {
                // Rewrites the raw origin point expression when the raw block already exists.
                if (!_rawCenterPosition.Equals(value))
                {
                    _rawCenterPosition = value;
                    UpdateAllRaw();
                }
            }
        }

        //除毛边的方式
        public ChamferDirectionType ChamferType
        {
            get => _chamferType;
            set
            {
                // Edge selection in BodyTools depends on ChamferType. Existing chamfers and blends
                // are deleted first, because otherwise the Update methods would only resize
                // features sitting on the edges picked for the old type.
                if (_chamferType != value)
                {
                    _chamferType = value;
                    CleanRawChamferGraphic();
                    CleanChamferGraphic();
                    CleanChamferBlendGraphic();
                    CleanBlendGraphic();
                    UpdateAllGraphic();
                }
            }
        }
        //毛边大小
        public double RawChamferSize
        {
            get => _rawChamferSize;
            set
            {
                // 0 removes the raw chamfer; other values create or resize it.
                if (_rawChamferSize != value)
                {
                    _rawChamferSize = value;
                    UpdateAllRaw();
                }
            }
        }
        /// <summary>
        ///  底料的方向（电解作业方向）
        /// </summary>
        public Matrix3x3 Direction
        {
            get => _direction;
            set
            {
                // Orientation is set only when a block is created, and no expression carries it.
                // So every feature, connectors included, is deleted and rebuilt.
                if (!_direction.Equals(value))
                {
                    _direction = value;
                    CleanAllGraphic();
                    UpdateAllGraphic();
                    // CreateConnector is used instead of UpdateExtrudeGraphic, because that method
                    // would attach the DistanceChanged handler to each item a second time.
                    // Expression names assigned earlier are kept.
                    foreach (var item in ExtrudeFaces)
                    {
                        CreateConnector(item);
                    }
                }
            }
        }

        //拉伸线数据
        public List<ExtrudeData> ExtrudeFaces
        {
            get => _extrudeFaces;
            set
            {
                // Compares list references: only assigning a different list instance triggers
                // UpdateExtrudeGraphic, and adding or removing items in the current list does not.
                if (_extrudeFaces != value)
                {
                    _extrudeFaces = value;
                    UpdateExtrudeGraphic();
                }
            }
        }

        public int BoxColor
        {
            get
            {
                // The getter clamps the stored value into 1..216 and writes it back: 0 becomes 1,
                // 300 becomes 216. The setter compares the unclamped value.
                if (_boxcolor < 1)
                {
                    _boxcolor = 1;
                }
                else if (_boxcolor > 216)
                {
                    _boxcolor = 216;
                }
                return _boxcolor;
            }
            set
            {
                if (_boxcolor != value)
                {
                    _boxcolor = value;
                    UpdateColor();
                }
            }
        }
        /// <summary>
        /// Body and back-face tags are filled by UpdateAllBase and UpdateAllRaw after each rebuild.
        /// The body tags are reset to Tag.Null by the matching Clean methods.
        /// </summary>
        public Tag Base_body_tag { get; set; }
        public Tag Base_BackFace_tag { get; set; }
        public Tag Raw_body_tag { get; set; }
        public Tag Raw_BackFace_tag { get; set; }
        /// <param name="direction">物料方向矩阵</param>
        /// <param name="baseSize">底料尺寸</param>
        /// <param name="baseCenterPosition">底料中心全局坐标</param>
        /// <param name="chamferType">去毛边的方式</param>
        /// <param name="chamferSize">去毛边大小</param>
        /// <param name="blendSize">底料倒角大小</param>
        /// <param name="rawCenterPosition">毛坯料中心全局坐标</param>
        /// <param name="rawSize">毛坯料尺寸</param>
        /// <param name="rawChamferSize">毛边大小</param>
        /// <param name="extrudeFaces">拉伸线的数据</param>
        public ElectrodeGraphic(Matrix3x3 direction, BlockSize baseSize, Point3d baseCenterPosition,
            ChamferDirectionType chamferType, double chamferSize, double chamferBlendSize,
            double blendSize, Point3d rawCenterPosition, BlockSize rawSize, double rawChamferSize,
            List<ExtrudeData> extrudeFaces, bool TranslucencyOnTheBack)
        {
            // Backing fields are assigned directly, so no setter triggers a rebuild midway. A
            // single UpdateAllGraphic then builds everything from the complete state.
            _baseSize = baseSize;
            _baseCenterPosition = baseCenterPosition;

            _direction = direction;

            _extrudeFaces = extrudeFaces;

            _chamferType = chamferType;
            _chamferSize = chamferSize;

            _blendSize = blendSize;

            _rawCenterPosition = rawCenterPosition;

            _rawSize = rawSize;
            _chamferblendSize = chamferBlendSize;
            _rawChamferSize = rawChamferSize;
            this.IsTranslucencyOnTheBack = TranslucencyOnTheBack;
            // Blocks, edge features and colour are built first, then one connector per face.
            // UpdateExtrudeGraphic iterates _extrudeFaces, so a null list throws here.
            UpdateAllGraphic();

            UpdateExtrudeGraphic();

        }
        //更新所有图形
        private void UpdateAllGraphic()
        {
            // Colour comes last because UpdateColor reads Base_body_tag and Raw_body_tag, which
            // are set by the two calls before it.
            UpdateAllBase();
            UpdateAllRaw();
            UpdateColor();
        }
        /// <summary>
        /// Collects user-facing messages; the offset failure text is added at most once, however
        /// many faces fail.
        /// </summary>
        public List<string> ErrorInfos { get; set; } = new List<string>();

        /// <summary>
        /// Message recorded by RecordOffsetFailMessage when a face offset cannot be created.
        /// </summary>
        private const string OffsetFailMessage = "形体顶面烂面，无法偏置面，请重新修整顶面！";

        private void UpdateAllBase()
        {
            // If UpdateBase removed the block because a dimension is 0, BaseTag is Null and none
            // of the dependent features below are touched.
            UpdateBase();

            if (BaseTag != Tag.Null)
            {
                ufs.Modl.AskFeatBody(BaseTag, out Tag baseBodyTag);
                this.Base_body_tag = baseBodyTag;
                // Edges are re-read on every call, but they are used only when a feature is
                // created; an existing chamfer or blend keeps its original edges and has only its
                // size expression edited.
                BodyTools.GetBodyBySideEdges(ChamferType, baseBodyTag, out List<Tag> facevertexChamfers, out List<Tag> edgeRounds);

                // Chamfer first, then chamfer blend, then base blend. The base blend picks its
                // edges from the body as it is at that point, after the chamfer features exist.
                UpdateChamfer(facevertexChamfers);

                UpdateChamferBlend(edgeRounds);

                UpdateBlendGraphic();
                Base_BackFace_tag =SetBackFaceTran(baseBodyTag);


            }



        }
        /// <summary>
        /// Returns the first bounded planar face whose WCS direction Z component rounds to 1 at
        /// five decimals, or Tag.Null. For example, 0.999999 rounds to 1.00000 and matches, while
        /// 0.9999 does not.
        /// </summary>
        private Tag SetBackFaceTran(Tag tag)
        {
            Tag faceTag = Tag.Null;
            ufs.Modl.AskBodyFaces(tag, out Tag[] faceTags);
            foreach (Tag candidateTag in faceTags)
            {
                FaceData faceData = new FaceData(candidateTag);
                if (faceData.FaceType == FaceTypeEnum.BoundedPlane&& Math.Round(faceData.WcsDirection[2],5)==1)
                {
                    faceTag = candidateTag;
                    break;
                }
            }
            // Translucency is applied only when the flag is set, but the face tag is returned in
            // both cases so callers always get the back face.
            if (IsTranslucencyOnTheBack && faceTag != Tag.Null)
            {
                ufs.Obj.SetTranslucency(faceTag, 100);

            }
            return faceTag;


        }

        /// <summary>
        /// The raw block gets only an edge chamfer (its edge-round list is ignored), and its body
        /// is always set to translucency 100.
        /// </summary>
        private void UpdateAllRaw()
        {
            UpdateRaw();
            if (RawTag != Tag.Null)
            {
                ufs.Modl.AskFeatBody(RawTag, out Tag baseBodyTag);
                ufs.Obj.SetTranslucency(baseBodyTag, 100);
                this.Raw_body_tag = baseBodyTag;
                BodyTools.GetBodyBySideEdges(ChamferType, baseBodyTag, out List<Tag> facevertexChamfers, out List<Tag> edgeRounds);
                UpdateRawChamfer(facevertexChamfers);
                Raw_BackFace_tag = SetBackFaceTran(baseBodyTag);

            }
        }
        //更新毛边
        private void UpdateRawChamfer(List<Tag> edgeChamfers)
        {
            // Shared pattern of the Update* edge methods: size 0 deletes the feature. A missing
            // feature is created only if edges were found; otherwise the tag stays Null and the
            // next update tries again. An existing feature only has its expression edited.
            if (RawChamferSize == 0)
            {
                CleanRawChamferGraphic();
                return;
            }
            if (RawChamferTag == Tag.Null)
            {
                if (edgeChamfers.Count > 0)
                {
                    RawChamferTag = CreateChamfer(edgeChamfers.ToArray(), RawChamferSize, ExpRawChamferSize);
                }
            }

            else
            {
                Dictionary<string, object> keys = new Dictionary<string, object>();
                keys.Add(ExpRawChamferSize, RawChamferSize);
                UpdateExpression(keys);
            }
        }
        //更新底料形体
        private void UpdateBase()
        {
            // Any zero dimension removes the block together with its chamfers and blends. Other
            // values, including negative ones, pass on to the builder.
            if (BaseSize.Length == 0 || BaseSize.Width == 0 || BaseSize.Height == 0)
            {
                CleanBaseGraphic();
                return;
            }

            if (BaseTag == Tag.Null)
            {
                // First creation makes fresh expressions; later calls go through UpdateExpression,
                // which needs those same names to still exist.
                BaseTag = CreateBlock(BaseCenterPosition, BaseSize, ExpBaseOriginPoint, ExpBaseLength, ExpBaseWidth, ExpBaseHeight);
            }

            else
            {
                Dictionary<string, object> keys = new Dictionary<string, object>();
                keys.Add(ExpBaseLength, BaseSize.Length);
                keys.Add(ExpBaseWidth, BaseSize.Width);
                keys.Add(ExpBaseHeight, BaseSize.Height);
                // The Point3d value is turned into a point(x,y,z) formula by UpdateExpression.
                keys.Add(ExpBaseOriginPoint, BaseCenterPosition);

                UpdateExpression(keys);
            }
        }
        //更新毛坯料形体(显示)
        private void UpdateRaw()
        {
            // Mirrors UpdateBase for the raw block, using the Raw expression names.
            if (RawSize.Length == 0 || RawSize.Width == 0 || RawSize.Height == 0)
            {
                CleanRawGraphic();
                return;
            }

            if (RawTag == Tag.Null)
            {
                RawTag = CreateBlock(RawCenterPosition, RawSize, ExpRawBaseOriginPoint, ExpRawBaseLength, ExpRawBaseWidth, ExpRawBaseHeight);
            }
            else
            {
                Dictionary<string, object> keys = new Dictionary<string, object>();
                keys.Add(ExpRawBaseLength, RawSize.Length);
                keys.Add(ExpRawBaseWidth, RawSize.Width);
                keys.Add(ExpRawBaseHeight, RawSize.Height);
                keys.Add(ExpRawBaseOriginPoint, RawCenterPosition);

                UpdateExpression(keys);
            }
        }
        //更新去毛边
        private void UpdateChamfer(List<Tag> edgeChamfers)
        {
            // Zero chamfer size deletes the base chamfer feature.
            if (ChamferSize == 0)
            {
                CleanChamferGraphic();
                return;
            }
            if (ChamferTag == Tag.Null)
            {
                if (edgeChamfers.Count > 0)
                {
                    ChamferTag = CreateChamfer(edgeChamfers.ToArray(), ChamferSize, ExpChamferSize);
                }
            }

            else
            {
                Dictionary<string, object> keys = new Dictionary<string, object>();
                keys.Add(ExpChamferSize, ChamferSize);
                UpdateExpression(keys);
            }
        }
        //更新去毛边的edge blend
        private void UpdateChamferBlend(List<Tag> edgeRounds)
        {
            // Same create-or-resize pattern, using the edge-round list and a blend instead of a
            // chamfer.
            if (ChamferBlendSize == 0)
            {
                CleanChamferBlendGraphic();
                return;
            }
            if (ChamferBlendTag == Tag.Null)
            {
                if (edgeRounds.Count > 0)
                {
                    ChamferBlendTag = CreateBlends(edgeRounds.ToArray(), ChamferBlendSize, ExpChamferBlendSize);
                }
            }
            else
            {
                Dictionary<string, object> keys = new Dictionary<string, object>();
                keys.Add(ExpChamferBlendSize, ChamferBlendSize);
                UpdateExpression(keys);
            }
        }
        //更新底料的bland
        private void UpdateBlendGraphic()
        {
            // Unlike the chamfers, the base blend takes its edges from GetBodyByDatumEdges on the
            // current base body rather than from the list passed to UpdateAllBase.
            if (BlendSize == 0)
            {
                CleanBlendGraphic();
                return;
            }
            if (BlendTag == Tag.Null)
            {
                ufs.Modl.AskFeatBody(BaseTag, out Tag baseBodyTag);
                BodyTools.GetBodyByDatumEdges(baseBodyTag, out List<Tag> edgeRounds);
                BlendTag = CreateBlends(edgeRounds.ToArray(), BlendSize, ExpBlendSize);
            }

            else
            {
                Dictionary<string, object> keys = new Dictionary<string, object>();
                keys.Add(ExpBlendSize, BlendSize);
                UpdateExpression(keys);
            }
        }

        /// <summary>
        /// Per-face connector state. ExtrudeFace is the source face, and ExtrudeFeature or
        /// OffsetFeature holds whichever connector currently exists. DistanceChanged is handled by
        /// the owning ElectrodeGraphic, which rebuilds or resizes the connector.
        /// </summary>
        public class ExtrudeData
        {
            public event EventHandler<EventArgs> DistanceChanged;

            private double extrudeDistance;
            public double ExtrudeDistance
            {
                get => extrudeDistance;
                set
                {
                    if (extrudeDistance != value)
                    {
                        extrudeDistance = value;
                        // Raised only when the distance really changes; setting IsUseOffset alone
                        // raises nothing.
                        DistanceChanged?.Invoke(this, new EventArgs());
                    }
                }
            }

            public Tag ExtrudeFace { get; set; }
            public Tag ExtrudeFeature { get; set; }
            //表达式的名称
            public string ExpressionName { get; set; }
            /// <summary>
            /// 是否使用Offset功能创建料线连接块
            /// </summary>
            public bool IsUseOffset { get; set; } = false;
            /// <summary>
            /// Offset功能对应的特征Tag
            /// </summary>
            public Tag OffsetFeature { get; set; } = Tag.Null;
            /// <summary>
            /// 形体顶面烂面，无法偏置面
            /// </summary>
            public bool IsOffsetFailed { get; set; } = false;
            /// <summary>
            /// 一次性设置偏置距离与模式，只触发一次DistanceChanged事件
            /// </summary>
            public void SetConnection(double distance, bool useOffset)
            {
                // Writes the backing field rather than the property, so the setter's event does
                // not fire; a single DistanceChanged is then raised for both changes. Returns
                // early when neither value differs.
                if (extrudeDistance == distance && IsUseOffset == useOffset)
                {
                    return;
                }
                extrudeDistance = distance;
                IsUseOffset = useOffset;
                DistanceChanged?.Invoke(this, new EventArgs());
            }
        }
        private void RecordOffsetFailMessage(ExtrudeData data)
        {
            // The per-item flag stops repeat recording, and the Contains check keeps a single copy
            // of the message in ErrorInfos when several faces fail.
            if (!data.IsOffsetFailed)
            {
                data.IsOffsetFailed = true;
                if (!ErrorInfos.Contains(OffsetFailMessage))
                {
                    ErrorInfos.Add(OffsetFailMessage);
                }
            }
        }
        /// <summary>
        /// 尝试用Offset功能创建料线连接块
        /// </summary>
        private bool TryCreateOffsetConnector(ExtrudeData data)
        {
            // Returns true without work when an offset already exists or the distance is 0.
            // Otherwise it offsets the face by a literal distance. Any exception, or a Null result
            // tag, records the failure and returns false.
            if (data.OffsetFeature != Tag.Null)
            {
                return true;
            }
            if (data.ExtrudeDistance == 0)
            {
                return true;
            }
            try
            {
                // "F6" with the invariant culture always writes a dot decimal: 1.5 becomes
                // "1.500000". The distance is a literal here, so resizing an offset means deleting
                // and recreating it.
                ufs.Modl.CreateFaceOffset(data.ExtrudeDistance.ToString("F6", CultureInfo.InvariantCulture),
                                          new[] { data.ExtrudeFace },
                                          out Tag offsetTag);
                if (offsetTag != Tag.Null)
                {
                    data.OffsetFeature = offsetTag;
                    data.IsOffsetFailed = false;
                    return true;
                }
            }
            catch (Exception)
            {
            }

            RecordOffsetFailMessage(data);
            return false;
        }
        private void CreateExtrudeBridge(ExtrudeData data)
        {
            // An extrusion is built only for a positive distance and only when none exists. It
            // runs along the Z axis of Direction, with its length bound to the item's
            // ExpressionName so that later changes can edit the expression.
            if (data.ExtrudeDistance > 0 && data.ExtrudeFeature == Tag.Null)
            {
                List<Face> faces = new List<Face>();
                faces.Add(ufs.GetObjectManager().GetTaggedObject(data.ExtrudeFace) as Face);
                NXOpen.Features.BodyFeature features = BodyTools.GetExtrudBodyFeature(faces.ToArray(), new Vector3d(this.Direction.Zx, this.Direction.Zy, this.Direction.Zz), "0", 0, data.ExpressionName, data.ExtrudeDistance);

                // A null feature leaves ExtrudeFeature Null, so a later distance change or rebuild
                // will try to create it again.
                if (features != null)
                {
                    data.ExtrudeFeature = features.Tag;


                }
            }
        }
        // 更新拉伸体
        private void UpdateExtrudeGraphic()
        {
            // Subscribes each item and names its expression by list position, e.g. the third face
            // gets "ExpExtrudeDistance2". Each call subscribes again, so it should run once per
            // list.
            int i = 0;
            foreach (var item in ExtrudeFaces)
            {
                item.DistanceChanged += Item_DistanceChanged;
                item.ExpressionName = ExpExtrudeDistance + i;
                i++;

                CreateConnector(item);
            }

        }
        /// <summary>
        /// An offset face's connector, or otherwise its extrusion (made only for a positive
        /// distance and when none exists yet).
        /// </summary>
        private void CreateConnector(ExtrudeData item)
        {
            if (item.IsUseOffset)
            {
                TryCreateOffsetConnector(item);
            }
            else
            {
                CreateExtrudeBridge(item);
            }
        }
        /// <summary>
        /// 反应距离(ExtrudeData)或模式改变(index)的事件
        /// </summary>
        private void Item_DistanceChanged(object sender, EventArgs e)
        {
            // In offset mode everything is torn down and recreated, because offset distances are
            // literals with no expression to edit. The failure flag is reset so this new attempt
            // can record its own failure.
            var item = sender as ExtrudeData;
            if (item.IsUseOffset)
            {
                //切换成Offset模式
                if (item.ExtrudeFeature != Tag.Null)
                {
                    CleanExtrudeGraphic(item.ExtrudeFeature);
                    item.ExtrudeFeature = Tag.Null;
                }
                if (item.OffsetFeature != Tag.Null)
                {
                    CleanOffsetGraphic(item.OffsetFeature);
                    item.OffsetFeature = Tag.Null;
                }
                item.IsOffsetFailed = false;
                TryCreateOffsetConnector(item);
            }
            else
            {
                //切换成Extrude+Bridge模式
                if (item.OffsetFeature != Tag.Null)
                {
                    CleanOffsetGraphic(item.OffsetFeature);
                    item.OffsetFeature = Tag.Null;
                }
                // Extrude mode example: 2 to 0 deletes the extrusion; 0 to 3 creates a new one; 3
                // to 5 only sets the named expression to 5 and updates the model.
                if (item.ExtrudeDistance <= 0 && item.ExtrudeFeature != Tag.Null)
                {
                    CleanExtrudeGraphic(item.ExtrudeFeature);
                    item.ExtrudeFeature = Tag.Null;
                }
                if (item.ExtrudeFeature == Tag.Null)
                {
                    if (item.ExtrudeDistance > 0 )
                    {
                        // Same construction as CreateExtrudeBridge, along the Z axis of Direction.
                        List<Face> faces = new List<Face>();
                        faces.Add(ufs.GetObjectManager().GetTaggedObject(item.ExtrudeFace) as Face);
                        NXOpen.Features.BodyFeature features = BodyTools.GetExtrudBodyFeature(faces.ToArray(), new Vector3d(this.Direction.Zx, this.Direction.Zy, this.Direction.Zz), "0", 0, item.ExpressionName, item.ExtrudeDistance);

                        if (features != null)
                        {
                            item.ExtrudeFeature = features.Tag;


                        }
                    }

                }
                else
                {
                    Dictionary<string, object> keys = new Dictionary<string, object>();
                    keys.Add(item.ExpressionName, item.ExtrudeDistance);
                    UpdateExpression(keys);
                }
            }            
        }
        /// <summary>
        /// 销毁所有图形
        /// </summary>
        public void CleanAllGraphic()
        {
            // The feature tags stored on each ExtrudeData are cleared here.
            foreach (var item in ExtrudeFaces)
            {
                // Connector features are deleted before the blocks; the Clean helpers ignore Null
                // tags, so items without a connector are harmless.
                CleanExtrudeGraphic(item.ExtrudeFeature);
                CleanOffsetGraphic(item.OffsetFeature);
                item.ExtrudeFeature = Tag.Null;
                item.OffsetFeature = Tag.Null;
            }
            CleanBaseGraphic();
            CleanRawGraphic();
        }
        /// <summary>
        /// 清理方法
        /// </summary>

        //清理拉伸线
        private void CleanExtrudeGraphic(Tag tag)
        {
            // Deletes the feature only; the caller is responsible for resetting the tag it stored.
            if (tag != Tag.Null)
            {
                ufs.Modl.DeleteFeature(new Tag[] { tag });
            }
        }
        private void CleanOffsetGraphic(Tag tag)
        {
            if (tag != Tag.Null)
            {
                ufs.Modl.DeleteFeature(new Tag[] { tag });

            }
        }
        //清理底料料
        private void CleanBaseGraphic()
        {
            // Dependent blend and chamfer features are deleted and their tags reset before the
            // block, so the next update recreates them instead of editing deleted features.
            if (BaseTag != Tag.Null)
            {
                CleanBlendGraphic();
                CleanChamferBlendGraphic();
                CleanChamferGraphic();
                ufs.Modl.DeleteFeature(new Tag[] { BaseTag });
                BaseTag = Tag.Null;
                Base_body_tag = Tag.Null;
            }
        }
        //清理毛坯料
        public void CleanRawGraphic()
        {
            // Public so callers can drop the raw block on its own; its chamfer is removed first
            // and its tag reset.
            if (RawTag != Tag.Null)
            {
                CleanRawChamferGraphic();
                ufs.Modl.DeleteFeature(new Tag[] { RawTag });
                RawTag = Tag.Null;
                Raw_body_tag = Tag.Null;
            }
        }
        //清理底料倒圆
        private void CleanBlendGraphic()
        {
            // Deletes the base blend and resets BlendTag, so UpdateBlendGraphic will create a new
            // one.
            if (BlendTag != Tag.Null)
            {
                ufs.Modl.DeleteFeature(new Tag[] { BlendTag });
                BlendTag = Tag.Null;
            }
        }

        //清理去毛边
        private void CleanChamferGraphic()
        {
            if (ChamferTag != Tag.Null)
            {
                // Deletes the base chamfer and resets ChamferTag, so the next update recreates it
                // on freshly read edges.
                ufs.Modl.DeleteFeature(new Tag[] { ChamferTag });
                ChamferTag = Tag.Null;
            }
        }
        //清理毛坯料去毛边
        private void CleanRawChamferGraphic()
        {
            if (RawChamferTag != Tag.Null)
            {
                // Same as CleanChamferGraphic, for the chamfer on the raw block.
                ufs.Modl.DeleteFeature(new Tag[] { RawChamferTag });
                RawChamferTag = Tag.Null;
            }
        }
        //清理去毛边的edge blend
        private void CleanChamferBlendGraphic()
        {
            if (ChamferBlendTag != Tag.Null)
            {
                // Deletes the chamfer blend feature and resets its tag.
                ufs.Modl.DeleteFeature(new Tag[] { ChamferBlendTag });
                ChamferBlendTag = Tag.Null;
            }
        }
        //清理表达式
        private void DeleteExpressions(List<string> expressions)
        {
            // Removes any existing expression with each given name before the create methods add a
            // new one under that name. Names that are not found are skipped.
            foreach (var item in expressions)
            {
                foreach (Expression expression in Session.GetSession().Parts.Work.Expressions)
                {
                    if (expression.Name == item)
                    {
                        Expression expression1 = Session.GetSession().Parts.Work.Expressions.FindObject(item);
                        if (expression1 != null)
                        {
                            Session.GetSession().Parts.Work.Expressions.Delete(expression1);
                        }
                    }
                }
            }
        }
        //更新表达式
        private void UpdateExpression(Dictionary<string, object> keyValues)
        {
            // Missing expression names are skipped silently. A Point3d becomes "point(x,y,z)" with
            // three decimals, e.g. (10, 2.5, 0) gives "point(10.000,2.500,0.000)"; other values
            // use ToString(), e.g. 12.5 gives "12.5".
            foreach (var item in keyValues)
            {
                Unit fLUNIT_MilliMeter = null;

                Expression expression = Session.GetSession().Parts.Work.Expressions.FindObject(item.Key);
                if (expression != null)
                {
                    if (item.Value.GetType() == typeof(Point3d))
                    {
                        Point3d point = (Point3d)item.Value;
                        Session.GetSession().Parts.Work.Expressions.EditWithUnits(expression, fLUNIT_MilliMeter, string.Format("point({0},{1},{2})", point.X.ToString("f3"), point.Y.ToString("f3"), point.Z.ToString("f3")));
                    }
                    else
                    {
                        Session.GetSession().Parts.Work.Expressions.EditWithUnits(expression, fLUNIT_MilliMeter, item.Value.ToString());
                    }
                }
            }
            // One model update after all edits in the dictionary, so a block's four expressions
            // are applied in a single rebuild.
            ufs.Modl.Update();
        }

        //底料创建方法
        /// <summary>
        /// 根据底料的大小和坐标创建block
        /// </summary>
        /// <param name="point">底料坐标</param>
        /// <param name="size">底料尺寸</param>
        private Tag CreateBlock(Point3d point, BlockSize size, string baseOriginPoint, string baseLength,
                                      string baseWidth, string baseHeight)
        {
            NXOpen.Features.BlockFeatureBuilder blockFeatureBuilder = null;

            try
            {
                // Clearing old expressions with these names first lets the create calls below
                // reuse them after a delete-and-rebuild.
                DeleteExpressions(new List<string>() { baseOriginPoint, baseLength, baseWidth, baseHeight });
                Part workPart = (Session.GetSession().Parts.Work);
                // Gives, for example, "BaseOriginPoint=Point(10,20,5)". The block origin point is
                // built from this expression, so editing it moves the block.
                Expression expression = Session.GetSession().Parts.Work.Expressions.CreateExpression("Point", string.Format("{0}=Point({1},{2},{3})", baseOriginPoint, point.X, point.Y, point.Z));
                Expression expression1 = Session.GetSession().Parts.Work.Expressions.CreateExpression("Number", string.Format("{0}={1}", baseLength, size.Length));
                Expression expression2 = Session.GetSession().Parts.Work.Expressions.CreateSystemExpression("Number", string.Format("{0}={1}", baseWidth, size.Width));
                Expression expression3 = Session.GetSession().Parts.Work.Expressions.CreateSystemExpression("Number", string.Format("{0}={1}", baseHeight, size.Height));

                NXOpen.Features.Feature nullFeatures_Feature = null;
                blockFeatureBuilder = workPart.Features.CreateBlockFeatureBuilder(nullFeatures_Feature);

                Point point1 = workPart.Points.CreatePoint(expression, SmartObject.UpdateOption.AfterModeling);
                blockFeatureBuilder.OriginPoint = point1;

                // Dimensions are given as expression names, not values, so later edits to those
                // expressions resize the block without recreating it.
                blockFeatureBuilder.SetHeight(baseHeight ?? "");
                blockFeatureBuilder.SetLength(baseLength ?? "");
                blockFeatureBuilder.SetWidth(baseWidth ?? "");

                // 设置方向
                blockFeatureBuilder.SetOrientation(new Vector3d(Direction.Xx, Direction.Xy, Direction.Xz),
                                                   new Vector3d(Direction.Yx, Direction.Yy, Direction.Yz));

                NXOpen.Features.Feature feature = null;
                // Commit returns the block feature. On any exception a message box is shown and
                // Tag.Null is returned, which the Update methods treat as "no block".
                feature = blockFeatureBuilder.CommitFeature();



                // 返回特征的标签
                return feature.Tag;
            }
            catch (System.Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create Base", NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
                return Tag.Null;
            }
            finally
            {
                // The builder is destroyed on both the success path and the error path.
                if (blockFeatureBuilder != null) blockFeatureBuilder.Destroy();
            }
        }

        //底料倒角
        private Tag CreateBlends(Tag[] edgeTag, double r, string expressionName)
        {
            //先销毁表达式
            DeleteExpressions(new List<string>() { expressionName });

            // The radius lives in a named expression, and its name is passed as the blend radius,
            // so UpdateExpression can resize the blend later.
            Expression expression = Session.GetSession().Parts.Work.Expressions.CreateSystemExpression("Number", string.Format("{0}={1}", expressionName, r));
            try
            {
                // Returns the created blend feature tag, or Tag.Null after showing an error if the
                // call throws.
                ufs.Modl.CreateBlend(expressionName, edgeTag, 0, 0, 0, 0.01, out Tag feature_created);
                return feature_created;
            }
            catch (System.Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create Base", NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
                return Tag.Null;
            }
        }
        //创建Chamfer
        private Tag CreateChamfer(Tag[] edge_blks, double Chamfer, string expressionName)
        {
            try
            {
                //先销毁表达式
                DeleteExpressions(new List<string>() { expressionName });
                // The expression name is passed as the first chamfer offset, so editing that
                // expression resizes the chamfer.
                Expression expression = Session.GetSession().Parts.Work.Expressions.CreateExpression("Number", string.Format("{0}={1}", expressionName, Chamfer));
                int mode = 1;
                // Returns the chamfer feature tag, or Tag.Null after showing an error if the call
                // throws.
                ufs.Modl.CreateChamfer(mode, expressionName, Chamfer.ToString(), "45", edge_blks, out Tag feature);
                return feature;
            }
            catch (System.Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create Base", NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
                return Tag.Null;
            }


        }

        //创建拉伸体
        private Tag CreateExtrude(Tag[] edge_blks, double extrudeDistance, string expressionName)
        {
            //先销毁表达式
            DeleteExpressions(new List<string>() { expressionName });
            // The extrusion runs from 0 to the named expression along the Z axis of Direction, and
            // the first created feature tag is returned.
            Expression expression = Session.GetSession().Parts.Work.Expressions.CreateExpression("Number", string.Format("{0}={1}", expressionName, extrudeDistance));
            Tag[] users;
            string[] limits = new string[] { "0", expressionName };
            double[] point = new double[] { 0, 0, 0 };
            double[] direction = new double[] { Direction.Zx, Direction.Zy, Direction.Zz };
            ufs.Modl.CreateExtruded(edge_blks, "0", limits, point, direction, FeatureSigns.Nullsign, out users);
            return users[0];

        }
        /// <summary>
        /// 颜色设置
        /// </summary>
        private void UpdateColor()
        {
            // Applies the clamped BoxColor (1..216) to each block body that currently exists.
            if (Base_body_tag != Tag.Null)
            {
                ufs.Obj.SetColor(Base_body_tag, BoxColor);
            }
            if (Raw_body_tag != Tag.Null)
            {
                ufs.Obj.SetColor(Raw_body_tag, BoxColor);
            }
        }
    }
}
