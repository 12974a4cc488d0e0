/*
 * Places a fixture stack in the NX work part in three stacked stages: a clamping fixture at a
 * given point, an optional long pole on the fixture's top face, then an EDM head on top of
 * whichever of those is highest. DwgClampingBlock drives each stage from flags and points held in
 * the shared ElectrodeFixtureData. For each stage it imports a template part, moves the existing
 * body, or, for the fixture only, builds a plain block. Each imported body is found by a named
 * attribute, moved to the configured layer, unblanked and coloured, and its tag and point are
 * written back so the next call can move it rather than import it again.
 */
using GalnoZo.Config;
using ValvaNia.ElectrodeTools;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.CAM;
using NXOpen.UF;
using System;
using System.IO;

namespace ValvaNia.ElectrodeBase
{
    public class ElectrodeFixtureGraphic
    {
        private double baseLength;
        private double baseWidth;
        /// <summary>
        /// Shared state holding the tags, placement points, change flags and translucencies of all
        /// three parts; every method here reads or updates it.
        /// </summary>
        private ElectrodeFixtureData fixtureData;
        /// <summary>
        /// Block built when no fixture template is imported; it is reused by CreateClampingBlock
        /// while its body tag is still set.
        /// </summary>
        private CreateBlockGraphic blockGraphic;
        /// <summary>
        /// Layer that found bodies are moved to; the searches after each import still look on layer
        /// 246.
        /// </summary>
        private int layer;
        private UFSession ufSession;
        /// <summary>
        /// Takes the sizes and fixture data from Data and keeps layer 246.
        /// </summary>
        public ElectrodeFixtureGraphic(CreateElectrodeBaseData Data)
        {
            this.layer = 246;
            this.ufSession = NXOpen.UF.UFSession.GetUFSession();
            this.baseLength = Data.BaseLength;
            this.baseWidth = Data.BaseWidth;
            this.fixtureData = Data.FixtureData;
        }

        public ElectrodeFixtureGraphic(double length, double width, ElectrodeFixtureData fixtureData, int elelayer)
        {
            this.layer = 246;
            this.ufSession = NXOpen.UF.UFSession.GetUFSession();
            this.baseLength = length;
            this.baseWidth = width;
            this.fixtureData = fixtureData;
            // Overrides the default 246 set above, so the caller's layer wins.
            this.layer = elelayer;
        }

        /// <summary>
        /// Draws or removes the whole stack. CenterPoint is the fixture's placement point, and each
        /// later stage is placed at the previous body's WcsMaxZ at the same X and Y. For example,
        /// with CenterPoint (0,0,0), a fixture top at 20 and a pole top at 120, the pole goes to
        /// (0,0,20) and the head to (0,0,120).
        /// </summary>
        public void DwgClampingBlock(bool IsDwg, double[] CenterPoint)
        {
            // A null or short point ends the call with nothing drawn or removed, since three
            // coordinates are read below.
            if (CenterPoint == null || CenterPoint.Length < 3)
                return;
            // Any exception in a stage ends the update silently, so the parts after it keep their
            // old state.
            try
            {
                // Drawing switched off removes all three parts and drops the cached block, so the
                // next draw builds a new one.
                if (!IsDwg)
                {
                    this.fixtureData.DelFixtureTag();
                    this.blockGraphic = null;
                    this.DelEDMHeadtag();
                    return;
                }
                double[] b = CenterPoint;
                // FindFixtureOnLayer returns true unless it throws, so this branch runs whenever
                // IsChangeFixture is set. The fixture tag is deleted after the search, and the
                // cached block is dropped so CreateClampingBlock builds afresh.
                if (this.fixtureData.IsChangeFixture && this.FindFixtureOnLayer(null, this.layer))
                {
                    this.fixtureData.DelFixtureTag();
                    this.blockGraphic = null;
                    // The plain block is the fallback when no template is set, its file is
                    // missing, or the search after import fails.
                    if (!this.ImportFixture(b))
                        this.CreateClampingBlock(b);
                }
                else
                {
                    if (this.fixtureData.ElectrodeFixture != null)
                    {
                        // Equals on arrays compares references, so the body is moved whenever the
                        // stored point is a different array from b, even with equal coordinates.
                        if (this.fixtureData.FixturePoint != null && !this.fixtureData.FixturePoint.Equals(b))
                            BodyTools.MoveBodytag(this.fixtureData.FixtureTag, this.fixtureData.FixturePoint, b);
                    }
                    else
                    {
                        this.CreateClampingBlock(b);
                    }
                    // Stored after any move so the next call moves the body from here.
                    this.fixtureData.FixturePoint = b;
                }
                // The fixture's top height becomes the pole's placement Z; the fixture tag must be
                // set by one of the branches above.
                ValvaNia.Utils.Data.DetailedBox detailedBox = new ValvaNia.Utils.Data.DetailedBox(this.fixtureData.FixtureTag, Tag.Null);
                b = new double[3]
                {
                    b[0],
                    b[1],
                    detailedBox.WcsMaxZ
                };
                // When the import fails, b keeps the fixture top, so the head sits directly on the
                // fixture.
                if (this.fixtureData.IsChangeLongPole)
                {
                    this.fixtureData.DelLongPoleTag();
                    if (this.ImportLongPole(b))
                    {
                        detailedBox = new ValvaNia.Utils.Data.DetailedBox(this.fixtureData.LongPoleTag, Tag.Null);
                        b = new double[3]
                        {
                            b[0],
                            b[1],
                            detailedBox.WcsMaxZ
                        };
                    }
                }
                else
                {
                    // The pole is moved to the fixture top, and its own top is used only when a
                    // pole body exists.
                    if (this.fixtureData.LongPolePoint != null && !this.fixtureData.LongPolePoint.Equals(b))
                        BodyTools.MoveBodytag(this.fixtureData.LongPoleTag, this.fixtureData.LongPolePoint, b);
                    this.fixtureData.LongPolePoint = b;
                    if (this.fixtureData.LongPoleTag != Tag.Null)
                    {
                        detailedBox = new ValvaNia.Utils.Data.DetailedBox(this.fixtureData.LongPoleTag, Tag.Null);
                        b = new double[3]
                        {
                            b[0],
                            b[1],
                            detailedBox.WcsMaxZ
                        };
                    }
                }
                // The head is imported at b, which by now is the pole top or the fixture top.
                if (this.fixtureData.IsChangeEDM_Head)
                {
                    this.fixtureData.DelEDMHeadtag();
                    this.ImportEdmHead(b);
                }
                else
                {
                    // Same reference comparison as for the fixture; the point is stored even when
                    // no head tag exists.
                    if (this.fixtureData.EDMHeadPoint != null && !this.fixtureData.EDMHeadPoint.Equals(b))
                        BodyTools.MoveBodytag(this.fixtureData.EDMHeadTag, this.fixtureData.EDMHeadPoint, b);
                    this.fixtureData.EDMHeadPoint = b;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Imports the fixture template at point a with the WCS orientation and returns the result
        /// of the attribute search. It returns false when no template is set or its file is
        /// missing, and true after an import exception.
        /// </summary>
        private bool ImportFixture(double[] a)
        {
            if (this.fixtureData.ElectrodeFixture == null)
                return false;
            string fileTemplatePath = PubTools.GetFileTemplatePath(this.fixtureData.ElectrodeFixture.FixturePrtPath);
            if (!File.Exists(fileTemplatePath))
                return false;
            NXOpen.Part work = NXOpen.Session.GetSession().Parts.Work;
            NXOpen.Matrix3x3 element = work.WCS.CoordinateSystem.Orientation.Element;
            // Values are compared after rounding to two decimals, so 30.004 and 30.001 count as
            // equal and no rotation is applied. When width is larger, the orientation is read from
            // a WCS turned -90° about Z and the WCS is then turned back, so the fixture is
            // imported a quarter turn from the WCS while the WCS itself ends unchanged.
            if (Math.Round(this.baseWidth, 2) > Math.Round(this.baseLength, 2))
            {
                work.WCS.Rotate(NXOpen.WCS.Axis.ZAxis, -90.0);
                element = work.WCS.CoordinateSystem.Orientation.Element;
                work.WCS.Rotate(NXOpen.WCS.Axis.ZAxis, 90.0);
            }
            try
            {
                if (work.Layers.WorkLayer != this.layer)
                {
                    work.Layers.SetState(this.layer, Layer.State.Selectable);
                }
                double[] absPoint = CalcTools.GetAbsPoint(a);
                ImportPartModes importPartModes = new ImportPartModes();
                importPartModes.layer_mode = 1;
                // Scale 1.0, with the orientation rows taken from the matrix read above; the
                // returned group tag is discarded.
                this.ufSession.Part.Import(fileTemplatePath, ref importPartModes, new double[9]
                {
                    element.Xx,
                    element.Xy,
                    element.Xz,
                    element.Yx,
                    element.Yy,
                    element.Yz,
                    element.Zx,
                    element.Zy,
                    element.Zz
                }, absPoint, 1.0, out Tag _);
                // The search is on layer 246 with a known point, so FixturePoint becomes a rather
                // than a value derived from the body's box.
                return this.FindFixtureOnLayer(a, 246);
            }
            catch (Exception ex)
            {
            }
            return true;
        }

        /// <summary>
        /// Takes the first body on layer b with a "Clamping" property as the fixture, moves it to
        /// this.layer, unblanks and colours it, records its tag and point, clears IsChangeFixture
        /// and adds the ClampingBlock attribute. It returns true even when no such body exists, and
        /// false only on an exception.
        /// </summary>
        private bool FindFixtureOnLayer(double[] a, int b)
        {
            try
            {
                NXOpen.NXObject[] allObjectsOnLayer = NXOpen.Session.GetSession().Parts.Work.Layers.GetAllObjectsOnLayer(b);
                foreach (NXOpen.NXObject o in allObjectsOnLayer)
                {
                    if (o is NXOpen.Body)
                    {
                        if (PropertyTool.CheckPropertyExist(o.Tag, "Clamping"))
                        {
                            // With no point given, the point is derived from the body's box as the
                            // centre in X and Y at the bottom in Z. For example, WcsMinX 10 with
                            // WcsLength 40 gives X 30.
                            if (a == null)
                            {
                                ValvaNia.Utils.Data.DetailedBox detailedBox = new ValvaNia.Utils.Data.DetailedBox(o.Tag, Tag.Null);
                                a = new double[3]
                                {
                                    detailedBox.WcsMinX + detailedBox.WcsLength / 2.0,
                                    detailedBox.WcsMinY + detailedBox.WcsWidth / 2.0,
                                    detailedBox.WcsMinZ
                                };
                            }
                            ((NXOpen.Body)o).Layer = this.layer;
                            ((NXOpen.Body)o).Unblank();
                            this.fixtureData.FixtureTag = o.Tag;
                            this.fixtureData.FixturePoint = a;
                            this.fixtureData.IsChangeFixture = false;
                            SolidColorTool.SetObjColor(this.fixtureData.FixtureTag, 0, this.fixtureData.FixtureTranslucency);
                            PropertyTool.SetAttribute(this.fixtureData.FixtureTag, "ClampingBlock", "");
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false when there is no pole template, its file is missing or no pole body was
        /// found. In that case the caller keeps the fixture's top height for the head.
        /// </summary>
        private bool ImportLongPole(double[] a)
        {
            if (this.fixtureData.LongPole == null)
                return false;
            string fileTemplatePath = PubTools.GetFileTemplatePath(this.fixtureData.LongPole.FixturePrtPath);
            if (!File.Exists(fileTemplatePath))
                return false;
            NXOpen.Part work = NXOpen.Session.GetSession().Parts.Work;
            NXOpen.Matrix3x3 element = work.WCS.CoordinateSystem.Orientation.Element;
            try
            {
                double[] absPoint = new double[3];
                this.ufSession.Csys.MapPoint(NXOpen.UF.UFConstants.UF_CSYS_ROOT_WCS_COORDS, a, NXOpen.UF.UFConstants.UF_CSYS_ROOT_COORDS, absPoint);
                ImportPartModes importPartModes = new ImportPartModes();
                importPartModes.layer_mode = 1;
                this.ufSession.Part.Import(fileTemplatePath, ref importPartModes, new double[9]
                {
                    element.Xx,
                    element.Xy,
                    element.Xz,
                    element.Yx,
                    element.Yy,
                    element.Yz,
                    element.Zx,
                    element.Zy,
                    element.Zz
                }, absPoint, 1.0, out Tag _);
                // The list is read from layer 246 before the layer state changes; the import is
                // expected to have put the pole there.
                NXOpen.NXObject[] allObjectsOnLayer = NXOpen.Session.GetSession().Parts.Work.Layers.GetAllObjectsOnLayer(246);
                if (work.Layers.WorkLayer != this.layer)
                {
                    work.Layers.SetState(this.layer, NXOpen.Layer.State.Selectable);
                }
                foreach (NXOpen.NXObject o in allObjectsOnLayer)
                {
                    if (o is NXOpen.Body)
                    {
                        // Only the first body with this property is taken; later matches stay on
                        // layer 246.
                        if (PropertyTool.CheckPropertyExist(o.Tag, "ClampLengthen"))
                        {
                            ((NXOpen.Body)o).Layer = this.layer;
                            ((NXOpen.Body)o).Unblank();
                            this.fixtureData.LongPoleTag = o.Tag;
                            this.fixtureData.LongPolePoint = a;
                            this.fixtureData.IsChangeLongPole = false;
                            SolidColorTool.SetObjColor(this.fixtureData.LongPoleTag, 0, this.fixtureData.LongPoleTranslucency);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            // A tag left from before, if not cleared by DelLongPoleTag, would also make this true.
            return this.fixtureData.LongPoleTag != Tag.Null;
        }

        /// <summary>
        /// Same import, search and record steps as for the pole, keyed on the "EDMHEAD" property.
        /// Nothing is returned, so a missing template or body leaves the head unset without notice.
        /// </summary>
        private void ImportEdmHead(double[] a)
        {
            if (this.fixtureData.EDM_Head == null)
                return;
            string fileTemplatePath = PubTools.GetFileTemplatePath(this.fixtureData.EDM_Head.FixturePrtPath);
            if (!File.Exists(fileTemplatePath))
                return;
            NXOpen.Part work = NXOpen.Session.GetSession().Parts.Work;
            NXOpen.Matrix3x3 element = work.WCS.CoordinateSystem.Orientation.Element;
            try
            {
                double[] absPoint = new double[3];
                this.ufSession.Csys.MapPoint(NXOpen.UF.UFConstants.UF_CSYS_ROOT_WCS_COORDS, a, NXOpen.UF.UFConstants.UF_CSYS_ROOT_COORDS, absPoint);
                ImportPartModes importPartModes = new ImportPartModes();
                importPartModes.layer_mode = 1;
                this.ufSession.Part.Import(fileTemplatePath, ref importPartModes, new double[9]
                {
                    element.Xx,
                    element.Xy,
                    element.Xz,
                    element.Yx,
                    element.Yy,
                    element.Yz,
                    element.Zx,
                    element.Zy,
                    element.Zz
                }, absPoint, 1.0, out Tag _);
                NXOpen.NXObject[] allObjectsOnLayer = NXOpen.Session.GetSession().Parts.Work.Layers.GetAllObjectsOnLayer(246);
                if (work.Layers.WorkLayer != this.layer)
                {
                    work.Layers.SetState(this.layer, NXOpen.Layer.State.Selectable);
                }
                foreach (NXOpen.NXObject o in allObjectsOnLayer)
                {
                    if (o is NXOpen.Body)
                    {
                        if (PropertyTool.CheckPropertyExist(o.Tag, "EDMHEAD"))
                        {
                            ((NXOpen.Body)o).Layer = this.layer;
                            ((NXOpen.Body)o).Unblank();
                            this.fixtureData.EDMHeadTag = o.Tag;
                            this.fixtureData.EDMHeadPoint = a;
                            this.fixtureData.IsChangeEDM_Head = false;
                            SolidColorTool.SetObjColor(this.fixtureData.EDMHeadTag, 0, this.fixtureData.EDMHeadTranslucency);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Builds or resizes a plain box used when no fixture template is imported. Length and
        /// width swap when the base is wider than long, using an unrounded comparison. The point
        /// given to the block is a minus half the size in X and Y with Z unchanged: a=(0,0,5) with
        /// size 60×40 gives (-30,-20,5), which is then converted by CalcTools.GetAbsPoint.
        /// </summary>
        private void CreateClampingBlock(double[] a)
        {
            ValvaNia.Entity.BlockSize blockSize;
            if (this.baseWidth > this.baseLength)
            {
                blockSize = new ValvaNia.Entity.BlockSize(this.fixtureData.Width, this.fixtureData.Length, this.fixtureData.Height);
            }
            else
            {
                blockSize = new ValvaNia.Entity.BlockSize(this.fixtureData.Length, this.fixtureData.Width, this.fixtureData.Height);
            }
            double[] aPoint = new double[3]
            {
                a[0] - blockSize.Length / 2.0,
                a[1] - blockSize.Width / 2.0,
                a[2]
            };
            double[] absPoint = CalcTools.GetAbsPoint(aPoint);
            NXOpen.Part work = NXOpen.Session.GetSession().Parts.Work;
            NXOpen.Point3d boxCenterPosition = new NXOpen.Point3d(absPoint[0], absPoint[1], absPoint[2]);
            NXOpen.Matrix3x3 element = work.WCS.CoordinateSystem.Orientation.Element;
            // A new block gets the ClampingBlock attribute and becomes the fixture tag; an
            // existing one keeps its tag and is only resized and moved.
            if (this.blockGraphic == null || this.blockGraphic.BoxBodyTag == Tag.Null)
            {
                this.blockGraphic = new CreateBlockGraphic("ClampingBlock", blockSize, boxCenterPosition, element);
                PropertyTool.SetAttribute(this.blockGraphic.BoxBodyTag, "ClampingBlock", "");
                this.fixtureData.FixtureTag = this.blockGraphic.BoxBodyTag;
            }
            else
            {
                this.blockGraphic.BoxSize = blockSize;
                this.blockGraphic.BoxCenterPosition = boxCenterPosition;
                this.blockGraphic.UpDateGraphic();
            }
            // Colour and translucency are applied on both paths, and the fixture is marked as
            // unchanged at the centre point a.
            this.blockGraphic.BoxColor = 108;
            this.blockGraphic.Translucency = this.fixtureData.FixtureTranslucency;
            this.fixtureData.FixturePoint = a;
            this.fixtureData.IsChangeFixture = false;
        }
        /// <summary>
        /// 移除长柄及EDM Head特征
        /// </summary>
        public void DelEDMHeadtag()
        {
            // The fixture is left in place; DwgClampingBlock deletes it separately when drawing is
            // switched off.
            this.fixtureData.DelLongPoleTag();
            this.fixtureData.DelEDMHeadtag();
        }
    }
}
