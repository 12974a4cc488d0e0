/*
 * Builds and keeps up to date the NX solid features for an electrode. There are two blocks: a base
 * block, with a chamfer, a blend on the chamfer edges and a blend on the straight edges, and a
 * raw-material block with its own chamfer. One extrusion can also be added per listed face. Each
 * property setter compares the new value with the stored one and, only on a change, calls a create
 * routine. A create routine builds the feature when its tag field is Tag.Null, or otherwise edits
 * the named part expressions that drive it and calls Modl.Update. The private tag fields are the
 * shared state between create and clean methods: a clean method deletes the feature and resets its
 * tag to Null, so the next create call builds it anew.
 */
using DormeTia;
using ValvaNia.Entity;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Features;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// 电极图形
    /// 由一个去除倒角的基础形状和对应的材料外形形状组成
    /// </summary>
    public class ElectrodeGraphic
    {
        #region  基础形状参数(去除倒角)
        /// <summary>
        /// 基础形状的尺寸
        /// </summary>
        private BlockSize _BaseSize;
        /// <summary>
        /// On a change only the base body is rebuilt or edited through CreateBaseBody; the raw body
        /// is left alone, and ChangeColor is not called on this path.
        /// </summary>
        public BlockSize BaseSize
        {
            get { return _BaseSize; }
            set
            {
                if (!_BaseSize.Equals(value))
                {
                    _BaseSize = value;
                    CreateBaseBody();
                }
            }
        }
        /// <summary>
        /// 去除倒角的基础形状位置
        /// 基于几何中心
        /// </summary>
        private Point3d _BaseCenterPosition;
        public Point3d BaseCenterPosition
        {
            get { return _BaseCenterPosition; }
            set
            {
                if (!_BaseCenterPosition.Equals(value))
                {
                    _BaseCenterPosition = value;
                    CreateBaseBody();
                }
            }
        }
        /// <summary>
        /// 去除倒角的倒角尺寸
        /// </summary>
        private double _ChamferSize;
        /// <summary>
        /// Unlike the other base parameters, a change here runs CreateAllBody, which rebuilds or
        /// edits both the base and the raw bodies and reapplies the color.
        /// </summary>
        public double ChamferSize
        {
            get { return _ChamferSize; }
            set
            {
                if (_ChamferSize != value)
                {
                    _ChamferSize = value;
                    CreateAllBody();
                }
            }
        }
        /// <summary>
        /// 去除倒角的基础形状参数
        /// 倒圆角尺寸
        /// </summary>
        private double _ChamferBlendSize;
        public double ChamferBlendSize
        {
            get { return _ChamferBlendSize; }
            set
            {
                if (_ChamferBlendSize != value)
                {
                    _ChamferBlendSize = value;
                    CreateBaseBody();
                }
            }
        }
        /// <summary>
        /// 去除倒角的基础形状参数
        /// 直面倒圆角尺寸
        /// </summary>
        private double _BlendSize;
        public double BlendSize
        {
            get { return _BlendSize; }
            set
            {
                if (_BlendSize != value)
                {
                    _BlendSize = value;
                    CreateBaseBody();
                }
            }
        }
        /// <summary>
        /// 去除倒角的倒角方向
        /// </summary>
        private ChamferDirectionType _ChamferType;
        /// <summary>
        /// The chamfer direction decides which edges GetBodyBySideEdges returns. The create methods
        /// only edit expressions while a feature tag is non-null, so all four edge-based features
        /// are deleted first. They are then created again on the edges chosen for the new type,
        /// while the core blocks are kept and only edited.
        /// </summary>
        public ChamferDirectionType ChamferType
        {
            get { return _ChamferType; }
            set
            {
                if (_ChamferType != value)
                {
                    _ChamferType = value;
                    CleanRawChamferGraphic();
                    CleanChamferGraphic();
                    CleanChamferBlendGraphic();
                    CleanBaseBlendGraphic();
                    CreateAllBody();
                }
            }
        }
        #endregion 基础形状参数

        #region 材料外形形状参数
        /// <summary>
        /// 材料外形形状的尺寸
        /// </summary>
        private BlockSize _RawSize;
        public BlockSize RawSize
        {
            get { return _RawSize; }
            set
            {
                if (!_RawSize.Equals(value))
                {
                    _RawSize = value;
                    CreateRawBody();
                }
            }
        }
        /// <summary>
        /// 材料外形形状位置
        /// 基于几何中心
        /// </summary>
        private Point3d _RawCenterPosition;
        public Point3d RawCenterPosition
        {
            get { return _RawCenterPosition; }
            set
            {
                if (!_RawCenterPosition.Equals(value))
                {
                    _RawCenterPosition = value;
                    CreateRawBody();
                }
            }
        }
        /// <summary>
        /// 材料外形形状的倒角尺寸
        /// </summary>
        private double _RawChamferSize;
        public double RawChamferSize
        {
            get { return _RawChamferSize; }
            set
            {
                if (_RawChamferSize != value)
                {
                    _RawChamferSize = value;
                    CreateRawBody();
                }
            }
        }
        #endregion 材料外形形状参数

        #region 共用参数
        /// <summary>
        /// 坐标系方向
        /// </summary>
        private Matrix3x3 _Direction;
        /// <summary>
        /// Orientation is fixed into the block builder at creation and into the extrusion vector,
        /// so no expression edit can carry it. Everything is deleted and recreated. Each extrusion
        /// is then replayed with the item as sender; because CleanAllGraphic reset every
        /// ExtrudeFeature to Null, items with a positive distance are extruded again along the new
        /// Z axis.
        /// </summary>
        public Matrix3x3 Direction
        {
            get { return _Direction; }
            set
            {
                if (!_Direction.Equals(value))
                {
                    _Direction = value;
                    CleanAllGraphic();
                    CreateAllBody();
                    foreach (ExtrudeData item in ExtrudeFaces)
                    {
                        ExtrudeDistance(item, EventArgs.Empty);
                    }
                }
            }
        }
        /// <summary>
        /// 外延面
        /// </summary>
        private List<ExtrudeData> _ExtrudeFaces;
        /// <summary>
        /// The comparison is by reference, so only assigning a different list object triggers
        /// ExtrudeChanged. Only the items of the new list are named, subscribed and extruded here.
        /// </summary>
        public List<ExtrudeData> ExtrudeFaces
        {
            get { return _ExtrudeFaces; }
            set
            {
                if (_ExtrudeFaces != value)
                {
                    _ExtrudeFaces = value;
                    ExtrudeChanged();
                }
            }
        }
        /// <summary>
        /// 电极颜色
        /// </summary>
        private int _BoxColor;
        public int BoxColor
        {
            // The getter clamps the stored value into 1..216 and writes it back; for example, 0
            // becomes 1 and 300 becomes 216. The setter stores the raw value, so clamping takes
            // effect when ChangeColor reads this property.
            get
            {
                if (_BoxColor < 1)
                {
                    _BoxColor = 1;
                }
                else if (_BoxColor > 216)
                {
                    _BoxColor = 216;
                }
                return _BoxColor;
            }
            set
            {
                if (_BoxColor != value)
                {
                    _BoxColor = value;
                    ChangeColor();
                }
            }
        }
        #endregion 共用参数

        #region 内部变量
        /// <summary>
        /// Read only in GetBackFace, which sets the found back face fully translucent when this is
        /// true.
        /// </summary>
        private bool _TranslucencyOnTheBack; //背部面是否设为透明
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Tag _RawfeatureTag = Tag.Null; //材料外形的特征Tag
        private Tag _featureTag = Tag.Null; //基础形状的特征Tag
        private Tag _blendTag = Tag.Null;//基础形状的倒圆角
        /// <summary>
        /// Holds the base chamfer feature created by CreateBaseChamfer.
        /// </summary>
        private Tag _ChamferExps = Tag.Null; //基础形状的倒角
        /// <summary>
        /// Holds the blend feature created on the chamfer-edge list by CreateBaseChamferBlend.
        /// </summary>
        private Tag _BaseChamfercharacteristicTag = Tag.Null;//基础形状倒角边的倒圆角
        /// <summary>
        /// Holds the raw body's chamfer feature created by CreateRawChamfer.
        /// </summary>
        private Tag _Chamfermerge = Tag.Null; //材料外形的倒角
        /// <summary>
        /// 基础形状体TAG
        /// </summary>
        public Tag Base_body_tag { get; set; }
        /// <summary>
        /// 基础形状背部面TAG
        /// </summary>
        public Tag Base_BackFace_tag { get; set; }
        /// <summary>
        /// 材料外形形状体TAG
        /// </summary>
        public Tag Raw_body_tag { get; set; }
        /// <summary>
        /// 材料外形背部面TAG
        /// </summary>
        public Tag Raw_BackFace_tag { get; set; }
        /// <summary>
        /// NX会话
        /// </summary>
        private UFSession ufsession;
        #endregion 内部变量

        /// <summary>
        /// Arguments are written straight into the backing fields, so no setter fires a partial
        /// rebuild during setup. The bodies are then built once, and extrusions are added last
        /// because they need Direction and the extrude list. extrudeFaces must not be null, since
        /// ExtrudeChanged enumerates it, and an NX work part must be open.
        /// </summary>
        public ElectrodeGraphic(Matrix3x3 direction, BlockSize baseSize, Point3d baseCenterPosition, ChamferDirectionType chamferType, double chamferSize, double chamferBlendSize, double blendSize, Point3d rawCenterPosition, BlockSize rawSize, double rawChamferSize, List<ExtrudeData> extrudeFaces, bool TranslucencyOnTheBack)
        {
            // The UF session is kept for all Modl and Obj calls; NXOpen Session calls are fetched
            // again at each use.
            ufsession = UFSession.GetUFSession();
            _BaseSize = baseSize;
            _BaseCenterPosition = baseCenterPosition;
            _Direction = direction;
            _ExtrudeFaces = extrudeFaces;
            _ChamferType = chamferType;
            _ChamferSize = chamferSize;
            _BlendSize = blendSize;
            _RawCenterPosition = rawCenterPosition;
            _RawSize = rawSize;
            _ChamferBlendSize = chamferBlendSize;
            _RawChamferSize= rawChamferSize;
            _TranslucencyOnTheBack = TranslucencyOnTheBack;
            CreateAllBody();
            ExtrudeChanged();
        }
        /// <summary>
        /// 创建基础与材料形状体
        /// </summary>
        private void CreateAllBody()
        {
            // Base comes before raw, and color is last so that both body tags are already set when
            // ChangeColor reads them.
            CreateBaseBody();
            CreateRawBody();
            ChangeColor();
        }
        /// <summary>
        /// 创建基础形状体
        /// </summary>
        private void CreateBaseBody()
        {
            // If any base dimension is zero, the core call deletes the block and leaves
            // _featureTag Null, so the rest of this method is skipped.
            CreateCoreBaseBody();

            if (this._featureTag != Tag.Null)
            {
                Tag featureTag;
                // Turns the block feature into its solid body tag; edge lookups and the back face
                // work on the body, not on the feature.
                ufsession.Modl.AskFeatBody(this._featureTag, out featureTag);
                this.Base_body_tag = featureTag;

                List<Tag> blendTags, chamferCharacteristic;
                // Splits the body's side edges, according to ChamferType, into one list for the
                // chamfer and one for the chamfer-edge blend.
                ValvaNia.Utils.BodyTools.GetBodyBySideEdges(this.ChamferType, featureTag, out blendTags, out chamferCharacteristic);

                // Run in this order: chamfer, then chamfer-edge blend, then straight-edge blend.
                // Each step either creates its own feature or edits its own expression.
                CreateBaseChamfer(blendTags);
                CreateBaseChamferBlend(chamferCharacteristic);
                CreateCoreBlend();

                // Looked up again on each rebuild, because the face tags of the body can change
                // after the features are regenerated.
                this.Base_BackFace_tag = GetBackFace(featureTag);
            }
        }
        /// <summary>
        /// 获取基础体的背部面
        /// </summary>
        /// <param name="fTag"></param>
        /// <returns></returns>
        private Tag GetBackFace(Tag fTag)
        {
            // If no face matches, Tag.Null is returned and no translucency is set.
            Tag result = Tag.Null;
            Tag[] faceTags;
            // Takes the faces of the given body tag; the callers pass a body obtained from
            // AskFeatBody, not a feature.
            ufsession.Modl.AskBodyFaces(fTag, out faceTags);
            foreach (Tag faceitem in faceTags)
            {
                ValvaNia.Utils.Data.FaceData tempfacedata = new ValvaNia.Utils.Data.FaceData(faceitem);
                // Picks the first bounded plane whose third WcsDirection component rounds to 1 at
                // five decimals. For example, 0.999999 rounds to 1.0 and matches, while 0.99999
                // stays 0.99999 and does not.
                if (tempfacedata.FaceType == ValvaNia.Utils.Data.FaceTypeEnum.BoundedPlane && Math.Round(tempfacedata.WcsDirection[2], 5) == 1)
                {
                    result = faceitem;
                    break;
                }
            }
            if (_TranslucencyOnTheBack && result != Tag.Null)
            {
                ufsession.Obj.SetTranslucency(result, 100);
            }
            return result;
        }
        /// <summary>
        /// 创建基础形状体的核心部分
        /// 无倒角、倒圆角、不带拔模角
        /// </summary>
        private void CreateCoreBaseBody()
        {
            // Zero in any dimension removes the base block with its dependent features; negative
            // values are not caught by this test.
            if (BaseSize.Length == 0 || BaseSize.Width == 0 || BaseSize.Height == 0)
            {
                CleanCoreBaseGraphic();
                return;
            }
            #region 判断如何创建
            if (_featureTag == Tag.Null)
            {
                // CreateBlock registers expressions under these names. Later edits find them by
                // name, so the names must stay in step with the dictionary below. The "Raw" prefix
                // on the raw block keeps the two sets apart.
                _featureTag = CreateBlock(BaseCenterPosition, BaseSize, "BaseOriginPoint", "BaseLength", "BaseWidth", "BaseHeight");
            }
            else
            {
                Dictionary<string, object> exps = new Dictionary<string, object>
                {
                    { "BaseLength", BaseSize.Length },
                    { "BaseWidth", BaseSize.Width },
                    { "BaseHeight", BaseSize.Height },
                    { "BaseOriginPoint", BaseCenterPosition},
                };
                // EditExpression also runs Modl.Update, so the block and the features built on it
                // regenerate with the new values.
                EditExpression(exps);
            }
            #endregion 判断如何创建
        }
        /// <summary>
        /// 创建材料外形形状体
        /// </summary>
        private void CreateRawBody()
        {
            // As for the base, a zero raw dimension deletes the raw block and leaves
            // _RawfeatureTag Null, skipping the rest.
            CreateCoreRawBody();

            if (this._RawfeatureTag != Tag.Null)
            {
                Tag featureTag = Tag.Null;
                ufsession.Modl.AskFeatBody(this._RawfeatureTag, out featureTag);
                // The raw body is set fully translucent on every rebuild, whatever the back-face
                // flag is.
                ufsession.Obj.SetTranslucency(featureTag, 100);
                this.Raw_body_tag = featureTag;

                List<Tag> blendTags, chamferCharacteristic;
                // Only the first edge list is used for the raw body; the second list is ignored.
                ValvaNia.Utils.BodyTools.GetBodyBySideEdges(this.ChamferType, featureTag, out blendTags, out chamferCharacteristic);
                CreateRawChamfer(blendTags);

                this.Raw_BackFace_tag = GetBackFace(featureTag);
            }
        }
        /// <summary>
        /// 创建材料外形形状体的核心部分
        /// </summary>
        private void CreateCoreRawBody()
        {
            if (RawSize.Length == 0 || RawSize.Width == 0 || RawSize.Height == 0)
            {
                CleanRawGraphic();
                return;
            }

            if (_RawfeatureTag == Tag.Null)
            {
                _RawfeatureTag = CreateBlock(RawCenterPosition, RawSize, "RawBaseOriginPoint", "RawBaseLength", "RawBaseWidth", "RawBaseHeight");
            }
            else
            {
                Dictionary<string, object> exps = new Dictionary<string, object>
                {
                    { "RawBaseLength", RawSize.Length },
                    { "RawBaseWidth", RawSize.Width },
                    { "RawBaseHeight", RawSize.Height },
                    { "RawBaseOriginPoint", RawCenterPosition},
                };
                EditExpression(exps);
            }
        }
        /// <summary>
        /// 材料外形的倒角处理
        /// </summary>
        /// <param name="rChamfer"></param>
        private void CreateRawChamfer(List<Tag> rChamfer)
        {
            // A zero size removes the raw chamfer, so a later non-zero size creates it again
            // instead of editing.
            if (RawChamferSize == 0)
            {
                CleanRawChamferGraphic();
            }
            else
            {
                if (_Chamfermerge == Tag.Null)
                {
                    // If no edges were found, the tag stays Null and creation is tried again on
                    // the next rebuild.
                    if (rChamfer.Count > 0)
                    {
                        _Chamfermerge = this.CreateChamfer(rChamfer.ToArray(), RawChamferSize, "ExpRawChamferSize");
                    }
                }
                else
                {
                    // The chamfer already exists, so only its size expression is changed; the edge
                    // list passed in is not used on this path.
                    Dictionary<string, object> exps = new Dictionary<string, object>
                {
                    { "ExpRawChamferSize", RawChamferSize },
                };
                    EditExpression(exps);
                }
            }
        }
        /// <summary>
        /// 基础形状的倒角处理
        /// </summary>
        /// <param name="bChamfer"></param>
        private void CreateBaseChamfer(List<Tag> bChamfer)
        {
            // Same create-or-edit rule as the raw chamfer, but driven by ChamferSize and the
            // expression ExpChamferSize.
            if (ChamferSize == 0)
            {
                CleanChamferGraphic();
            }
            else
            {
                if (_ChamferExps == Tag.Null)
                {
                    if (bChamfer.Count > 0)
                    {
                        _ChamferExps = this.CreateChamfer(bChamfer.ToArray(), ChamferSize, "ExpChamferSize");
                    }
                }
                else
                {
                    Dictionary<string, object> exps = new Dictionary<string, object>
                {
                    { "ExpChamferSize", ChamferSize },
                };
                    EditExpression(exps);
                }
            }
        }
        /// <summary>
        /// 基础形状倒角边的倒圆角处理
        /// </summary>
        /// <param name="bBlend"></param>
        private void CreateBaseChamferBlend(List<Tag> bBlend)
        {
            // The blend radius on the chamfer-side edges is driven by ExpChamferBlendSize; a zero
            // value deletes the feature.
            if (ChamferBlendSize == 0)
            {
                CleanChamferBlendGraphic();
            }
            else
            {
                if (_BaseChamfercharacteristicTag == Tag.Null)
                {
                    if (bBlend.Count > 0)
                    {
                        _BaseChamfercharacteristicTag = this.CreateChamferBlend(bBlend.ToArray(), ChamferBlendSize, "ExpChamferBlendSize");
                    }
                }
                else
                {
                    Dictionary<string, object> exps = new Dictionary<string, object>
                {
                    { "ExpChamferBlendSize", ChamferBlendSize },
                };
                    EditExpression(exps);
                }
            }
        }
        /// <summary>
        /// 基础形状直面的倒圆角处理
        /// </summary>
        private void CreateCoreBlend()
        {
            if (BlendSize == 0)
            {
                CleanBaseBlendGraphic();
            }
            else
            {
                // Unlike the chamfer steps, creation here does not check that any datum edges were
                // found before calling CreateChamferBlend.
                if (_blendTag == Tag.Null)
                {
                    Tag bodyTag;
                    ufsession.Modl.AskFeatBody(this._featureTag, out bodyTag);
                    List<Tag> datumEdges;
                    ValvaNia.Utils.BodyTools.GetBodyByDatumEdges(bodyTag, out datumEdges);
                    _blendTag = this.CreateChamferBlend(datumEdges.ToArray(), BlendSize, "ExpBlendSize");
                }
                else
                {
                    Dictionary<string, object> exps = new Dictionary<string, object>
                {
                    { "ExpBlendSize", BlendSize },
                };
                    EditExpression(exps);
                }
            }
        }
        /// <summary>
        /// 清理基础形状体的核心部分
        /// 无倒角、倒圆角、未带拔模角
        /// </summary>
        private void CleanCoreBaseGraphic()
        {
            // Dependent features are cleared first so that their tags go back to Null. If stale
            // tags were left behind, the create methods would edit expressions of deleted features
            // instead of building new ones.
            if (_featureTag != Tag.Null)
            {
                CleanBaseBlendGraphic();
                CleanChamferBlendGraphic();
                CleanChamferGraphic();
                ufsession.Modl.DeleteFeature(new Tag[] { _featureTag });
                _featureTag = Tag.Null;
                Base_body_tag = Tag.Null;
            }
        }
        /// <summary>
        /// 清除材料外形的图形
        /// </summary>
        public void CleanRawGraphic()
        {
            // Public so callers can remove the raw block on its own; its chamfer tag is reset
            // before the block is deleted.
            if (_RawfeatureTag != Tag.Null)
            {
                CleanRawChamferGraphic();
                ufsession.Modl.DeleteFeature(new Tag[] { _RawfeatureTag });
                _RawfeatureTag = Tag.Null;
                Raw_body_tag = Tag.Null;
            }
        }
        /// <summary>
        /// 清理倒角
        /// </summary>
        private void CleanChamferGraphic()
        {
            if (_ChamferExps != Tag.Null)
            {
                ufsession.Modl.DeleteFeature(new Tag[] { _ChamferExps });
                _ChamferExps = Tag.Null;
            }
        }
        /// <summary>
        /// 清理材料外形的倒角
        /// </summary>
        private void CleanRawChamferGraphic()
        {
            if (_Chamfermerge != Tag.Null)
            {
                ufsession.Modl.DeleteFeature(new Tag[] { _Chamfermerge });
                _Chamfermerge = Tag.Null;
            }
        }
        /// <summary>
        /// 外延面有变更，刷新外延体
        /// </summary>
        private void ExtrudeChanged()
        {
            // Gives each item an expression name from its list index, so the first item uses
            // ExpExtrudeDistance0 and the second ExpExtrudeDistance1. It hooks DistanceChanged to
            // ExtrudeDistance, and extrudes any item whose distance is positive and that has no
            // feature yet.
            int itemCount = 0;
            foreach (ExtrudeData item in ExtrudeFaces)
            {
                item.DistanceChanged += ExtrudeDistance;
                item.ExpressionName = "ExpExtrudeDistance" + itemCount.ToString();
                itemCount++;
                if (item.ExtrudeDistance > 0 && item.ExtrudeFeature == Tag.Null)
                {
                    List<Face> faces = new List<Face>();
                    // The face tag is resolved to an NXOpen Face; a tag that is not a face gives a
                    // null entry.
                    faces.Add(this.ufsession.GetObjectManager().GetTaggedObject(item.ExtrudeFace) as Face);

                    // The extrusion runs along the Z axis of Direction, and its distance is bound
                    // to the item's expression name so later edits can drive it.
                    BodyFeature feature = ValvaNia.Utils.BodyTools.GetExtrudBodyFeature(faces.ToArray(), new Vector3d(this.Direction.Zx, this.Direction.Zy, this.Direction.Zz), "0", 0, item.ExpressionName, item.ExtrudeDistance);
                    // A null feature leaves ExtrudeFeature Null, so the face is extruded again on
                    // a later change.
                    if (feature!=null)
                    {
                        item.ExtrudeFeature=feature.Tag;
                    }
                }
            }
        }
        /// <summary>
        /// 外延面操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExtrudeDistance(object sender, EventArgs e)
        {
            // Called both by an item's DistanceChanged event and by the Direction setter; the
            // sender must be an ExtrudeData. A distance of zero or less deletes the extrusion, and
            // a positive distance either creates it or edits its expression.
            ExtrudeData edata = sender as ExtrudeData;
            if (edata.ExtrudeDistance <= 0)
            {
                if (edata.ExtrudeFeature != Tag.Null)
                {
                    DeleteOneFeature(edata.ExtrudeFeature);
                    // Resetting to Null lets a later positive distance create a new extrusion
                    // instead of editing a deleted one.
                    edata.ExtrudeFeature = Tag.Null;
                }
            }
            else
            {
                if (edata.ExtrudeFeature == Tag.Null)
                {
                    List<Face> faces = new List<Face>();
                    faces.Add(this.ufsession.GetObjectManager().GetTaggedObject(edata.ExtrudeFace) as Face);

                    BodyFeature feature = ValvaNia.Utils.BodyTools.GetExtrudBodyFeature(faces.ToArray(), new Vector3d(this.Direction.Zx, this.Direction.Zy, this.Direction.Zz), "0", 0, edata.ExpressionName, edata.ExtrudeDistance);
                    if (feature != null)
                    {
                        edata.ExtrudeFeature = feature.Tag;
                    }
                }
                else
                {
                    // The feature exists, so only the expression named in ExpressionName is
                    // changed, followed by a model update.
                    Dictionary<string, object> exps = new Dictionary<string, object>
                {
                    { edata.ExpressionName, edata.ExtrudeDistance },
                };
                    EditExpression(exps);
                }
            }
        }
        /// <summary>
        /// 清除所有已有图形
        /// </summary>
        public void CleanAllGraphic()
        {
            // Extrusions go first, then the base block with its dependent features, then the raw
            // block with its chamfer; every tag involved is left Null.
            foreach (ExtrudeData item in ExtrudeFaces)
            {
                DeleteOneFeature(item.ExtrudeFeature);
                item.ExtrudeFeature = Tag.Null;
            }
            CleanCoreBaseGraphic();
            CleanRawGraphic();
        }
        /// <summary>
        /// 删除单一特征
        /// </summary>
        /// <param name="fTag"></param>
        private void DeleteOneFeature(Tag fTag)
        {
            // A Null tag is skipped, so items that never had an extrusion can be passed without a
            // check.
            if (fTag != Tag.Null)
            {
                ufsession.Modl.DeleteFeature(new Tag[] { fTag });
            }
        }
        /// <summary>
        /// 清理倒圆角特征
        /// </summary>
        private void CleanBaseBlendGraphic()
        {
            if (_blendTag != Tag.Null)
            {
                ufsession.Modl.DeleteFeature(new Tag[] { _blendTag });
                _blendTag = Tag.Null;
            }
        }
        /// <summary>
        /// 清理倒角边的倒圆角特征
        /// </summary>
        private void CleanChamferBlendGraphic()
        {
            if (_BaseChamfercharacteristicTag != Tag.Null)
            {
                ufsession.Modl.DeleteFeature(new Tag[] { _BaseChamfercharacteristicTag });
                _BaseChamfercharacteristicTag = Tag.Null;
            }
        }
        /// <summary>
        /// 字符串数组删除已有的表达式
        /// </summary>
        /// <param name="exps"></param>
        private void DeleteExps(List<string> exps)
        {
            // For each name, the work part's expressions are scanned and a match is deleted. This
            // runs before each create, so the create call that follows does not meet a name
            // already in use.
            foreach (var item in exps)
            {
                foreach (Expression expressionold in NXOpen.Session.GetSession().Parts.Work.Expressions)
                {
                    if (expressionold.Name == item)
                    {
                        Expression workExpression = NXOpen.Session.GetSession().Parts.Work.Expressions.FindObject(item);
                        if (workExpression != null)
                        {
                            NXOpen.Session.GetSession().Parts.Work.Expressions.Delete(workExpression);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 修改表达式
        /// </summary>
        /// <param name="exps"></param>
        private void EditExpression(Dictionary<string, object> exps)
        {
            foreach (var item in exps)
            {
                // Passing a null unit leaves the unit choice to EditWithUnits.
                Unit unitMillimeter1 = null;
                Expression workExpression = NXOpen.Session.GetSession().Parts.Work.Expressions.FindObject(item.Key);
                if (workExpression != null)
                {
                    // A Point3d is written as a point expression, for example (1,2,3) becomes
                    // point(1,2,3). Any other value uses ToString, for example 12.5 becomes
                    // "12.5". Names with no matching expression are skipped.
                    if (item.Value.GetType() == typeof(Point3d))
                    {
                        Point3d pt = (Point3d)item.Value;
                        NXOpen.Session.GetSession().Parts.Work.Expressions.EditWithUnits(workExpression, unitMillimeter1, string.Format("point({0},{1},{2})", pt.X, pt.Y, pt.Z));
                    }
                    else
                    {
                        NXOpen.Session.GetSession().Parts.Work.Expressions.EditWithUnits(workExpression, unitMillimeter1, item.Value.ToString());
                    }
                }
            }

            // One update after all edits lets every affected feature regenerate together.
            ufsession.Modl.Update();
        }
        /// <summary>
        /// 创建长方体
        /// </summary>
        /// <param name="originPoint"></param>
        /// <param name="size"></param>
        /// <param name="pointname"></param>
        /// <param name="lengthname"></param>
        /// <param name="widthname"></param>
        /// <param name="heightname"></param>
        /// <returns></returns>
        private Tag CreateBlock(Point3d originPoint, BlockSize size, string pointname, string lengthname, string widthname, string heightname)
        {
            BlockFeatureBuilder blockFeatureBuilder1 = null;
            try
            {
                // Old expressions with the same four names are removed before they are created
                // again.
                DeleteExps(new List<string>() { pointname, lengthname, widthname, heightname });
                NXOpen.Part workPart = NXOpen.Session.GetSession().Parts.Work;
                // Length and point are created as normal expressions, while width and height are
                // created as system expressions.
                Expression exppoint = NXOpen.Session.GetSession().Parts.Work.Expressions.CreateExpression("Point", string.Format("{0}=point({1},{2},{3})", pointname, originPoint.X, originPoint.Y, originPoint.Z));
                Expression expLength = NXOpen.Session.GetSession().Parts.Work.Expressions.CreateExpression("Number", string.Format("{0}={1}", lengthname, size.Length));
                Expression expWidth = NXOpen.Session.GetSession().Parts.Work.Expressions.CreateSystemExpression("Number", string.Format("{0}={1}", widthname, size.Width));
                Expression expHeight = NXOpen.Session.GetSession().Parts.Work.Expressions.CreateSystemExpression("Number", string.Format("{0}={1}", heightname, size.Height));

                NXOpen.Features.Feature nullFeatures_Feature = null;
                blockFeatureBuilder1 = workPart.Features.CreateBlockFeatureBuilder(nullFeatures_Feature);

                NXOpen.Point point1 = workPart.Points.CreatePoint(exppoint, NXOpen.SmartObject.UpdateOption.AfterModeling);
                blockFeatureBuilder1.OriginPoint = point1;

                // Dimensions are given by expression name rather than by value, which links the
                // block to the expressions that EditExpression changes later.
                blockFeatureBuilder1.SetHeight(heightname);
                blockFeatureBuilder1.SetLength(lengthname);
                blockFeatureBuilder1.SetWidth(widthname);
                // The X and Y rows of Direction set the block's axes.
                blockFeatureBuilder1.SetOrientation(new Vector3d(this.Direction.Xx, this.Direction.Xy, this.Direction.Xz), new Vector3d(this.Direction.Yx, this.Direction.Yy, this.Direction.Yz));

                NXOpen.Features.Feature nXObject;
                nXObject = blockFeatureBuilder1.CommitFeature();

                return nXObject.Tag;
            }
            catch (Exception ex)
            {
                // On failure an error box is shown and Null is returned, which callers read as "no
                // block" and skip the dependent steps.
                NXOpen.UI.GetUI().NXMessageBox.Show("Create Base", NXOpen.NXMessageBox.DialogType.Error, ex.Message);
                return Tag.Null;
            }
            finally
            {
                // The builder is destroyed whether or not the commit succeeded.
                if (blockFeatureBuilder1 != null) blockFeatureBuilder1.Destroy();
            }
        }
        /// <summary>
        /// 创建倒圆角
        /// </summary>
        /// <param name="tags"></param>
        /// <param name="value"></param>
        /// <param name="expname"></param>
        /// <returns></returns>
        private Tag CreateChamferBlend(Tag[] tags, double value, string expname)
        {
            // The radius expression is created before the blend and its name is passed to
            // CreateBlend, so later edits to the expression change the blend.
            DeleteExps(new List<string>() { expname });
            Expression expression1 = NXOpen.Session.GetSession().Parts.Work.Expressions.CreateSystemExpression("Number", string.Format("{0}={1}", expname, value));

            try
            {
                Tag blendFeatureTag;
                // Returns the new blend feature tag, or Null after an error message when
                // CreateBlend throws.
                ufsession.Modl.CreateBlend(expname, tags, 0, 0, 0, 0.01, out blendFeatureTag);
                return blendFeatureTag;
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Create Base", NXOpen.NXMessageBox.DialogType.Error, ex.Message);
                return Tag.Null;
            }
        }
        /// <summary>
        /// 创建倒角
        /// </summary>
        /// <param name="tags"></param>
        /// <param name="value"></param>
        /// <param name="expname"></param>
        /// <returns></returns>
        private Tag CreateChamfer(Tag[] tags, double value, string expname)
        {
            try
            {
                // The chamfer size expression is created under the name expname, and the size is
                // also passed as a string to CreateChamfer.
                DeleteExps(new List<string>() { expname });
                Expression expression1 = NXOpen.Session.GetSession().Parts.Work.Expressions.CreateSystemExpression("Number", string.Format("{0}={1}", expname, value));
                int num = 1;
                Tag cTag;
                ufsession.Modl.CreateChamfer(num, expname, value.ToString(), "45", tags, out cTag);
                return cTag;
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Create Base", NXOpen.NXMessageBox.DialogType.Error, ex.Message);
                return Tag.Null;
            }

        }
        /// <summary>
        /// 创建拉伸
        /// </summary>
        /// <param name="tags"></param>
        /// <param name="distance"></param>
        /// <param name="expname"></param>
        /// <returns></returns>
        private Tag CreateExtrude2(Tag[] tags, double distance, string expname)
        {
            // Extrudes the given tags along the Z axis of Direction, from 0 up to the expression
            // expname, and returns the first feature tag produced.
            DeleteExps(new List<string>() { expname });
            Expression expression1 = NXOpen.Session.GetSession().Parts.Work.Expressions.CreateSystemExpression("Number", string.Format("{0}={1}", expname, distance));

            Tag[] fTags;
            string[] limits = new string[2] { "0", expname };
            double[] taper = new double[3] { 0, 0, 0 };
            double[] axis = new double[] { this.Direction.Zx, this.Direction.Zy, this.Direction.Zz };

            ufsession.Modl.CreateExtruded(tags, "0", limits, taper, axis, FeatureSigns.Nullsign, out fTags);

            return fTags[0];
        }
        /// <summary>
        /// 修改形状体颜色
        /// </summary>
        private void ChangeColor()
        {
            // Each body that exists is colored with the clamped BoxColor; a body whose tag is Null
            // is skipped.
            if (Base_body_tag != Tag.Null)
            {
                ufsession.Obj.SetColor(Base_body_tag, BoxColor);
            }
            if (Raw_body_tag != Tag.Null)
            {
                ufsession.Obj.SetColor(Raw_body_tag, BoxColor);
            }
        }

        /// <summary>
        /// 外延数据
        /// </summary>
        public class ExtrudeData
        {
            /// <summary>
            /// 外延尺寸
            /// </summary>
            private double _ExtrudeDistance;
            /// <summary>
            /// DistanceChanged is raised only when the value really changes, so setting the same
            /// distance does nothing.
            /// </summary>
            public double ExtrudeDistance
            {
                get { return _ExtrudeDistance; }
                set
                {
                    if (_ExtrudeDistance != value)
                    {
                        _ExtrudeDistance = value;
                        // With no subscriber the null-conditional call raises nothing; the outer
                        // class subscribes in ExtrudeChanged.
                        DistanceChanged?.Invoke(this, new EventArgs());
                    }
                }
            }
            /// <summary>
            /// 外延面
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Tag _ExtrudeFace;
            /// <summary>
            /// Tag of the face that is extruded.
            /// </summary>
            public Tag ExtrudeFace
            {
                get { return _ExtrudeFace; }
                set { _ExtrudeFace = value; }
            }
            /// <summary>
            /// 外延特征
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Tag _ExtrudeFeature;
            /// <summary>
            /// Tag of the extrusion feature, or Null when there is none.
            /// </summary>
            public Tag ExtrudeFeature
            {
                get { return _ExtrudeFeature; }
                set { _ExtrudeFeature = value; }
            }
            /// <summary>
            /// 表达式名称
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _ExpressionName;
            /// <summary>
            /// Set by ExtrudeChanged from the item's list position; it names the expression that
            /// drives the extrusion distance.
            /// </summary>
            public string ExpressionName
            {
                get { return _ExpressionName; }
                set { _ExpressionName = value; }
            }
            /// <summary>
            /// 更改事件
            /// </summary>
            public event EventHandler<EventArgs> DistanceChanged;
        }
    }
}
