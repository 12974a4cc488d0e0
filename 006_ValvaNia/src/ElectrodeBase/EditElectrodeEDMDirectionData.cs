/*
 * Loads an electrode's stored retreat-direction and fixture attributes into the inherited
 * direction data, finds the electrode body, and derives the working origin, matrices, box sizes
 * and fixture point from that body. The body is either the selected body itself or a wave-linked
 * copy of the first body owned by the selected component. Initrial must run LoadData before
 * LoadBodyData, because LoadBodyData reads PartASM and ElectrodeData.Attribute, which LoadData
 * sets; it then makes unrelated layers inactive. LoadBodyData moves the WCS twice, so box values
 * and WCS point conversions are taken in the electrode's top-centre frame. CheckData writes edited
 * values back into the same attribute object, and DelTmpEleBlocks deletes the preview bodies made
 * during loading.
 */
using GalnoZo;
using DormeTia;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.CAM;
using NXOpen.Features;
using NXOpen.UF;
using System;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// 编辑电极放电方向数据
    /// </summary>
    public class EditElectrodeEDMDirectionData : ElectrodeRetreatDirectionData
    {
        /// <summary>
        /// 原点的状态
        /// </summary>
        public OriginalPartStaus OriginalPartState { get; set; }

        /// <summary>
        /// Either a Body or a Component: LoadData and LoadBodyData branch on its type, and for any
        /// other type LoadBodyData finds no body and returns false.
        /// </summary>
        public NXObject ElectrodeNxObject { get; set; }

        /// <summary>
        /// 预览用的临时实体
        /// </summary>
        public List<Tag> PreviewTempBodyTags { get; set; } = new List<Tag>();

        /// <summary>
        /// 多实体电极的实体
        /// </summary>
        public List<Body> MultiBodyElectrodeBodys { get; set; }

        /// <summary>
        /// Read once per instance; supplies the preview translucency values and BaseClampingHeight
        /// used for flat fixtures.
        /// </summary>
        UFSession theUfSession = UFSession.GetUFSession();
        GalnoZo.Config.ElectrodeBaseConfig mElectrodeBaseConfig = GalnoZo.Config.ConfigData.Config.DefaultElectrodeBaseConfig;

        public EditElectrodeEDMDirectionData(NXObject electrodeNxObject)
        {
            ElectrodeNxObject = electrodeNxObject;
            MultiBodyElectrodeBodys = new List<Body>();
        }

        /// <summary>
        /// Returns false when no electrode body is found, and in that case the layer states are
        /// left unchanged.
        /// </summary>
        public bool Initrial()
        {
            LoadData();
            if (!LoadBodyData())
            {
                return false;
            }
            HideOtherElectrodeLayer();

            return true;
        }

        protected void LoadData()
        {
            PartASM = Session.GetSession().Parts.Work;

            NXObject baseNxObject;
            if (ElectrodeNxObject is Component)
            {
                // For a component, the attributes are read from its prototype part rather than
                // from the occurrence.
                baseNxObject = (ElectrodeNxObject.Prototype as Part);
            }
            else
            {
                baseNxObject = ElectrodeNxObject;
            }

            ElectrodeAttribute attribute = PropertyTool.GetProperty<ElectrodeAttribute>(baseNxObject);
            ElectrodeData.Attribute = attribute;

            // CheckData writes these three values back, so an unedited vector is stored back
            // unchanged.
            ZvectorWcs = new double[] { attribute.Retreat_Vector_X, attribute.Retreat_Vector_Y, attribute.Retreat_Vector_Z };
            
            ProcessingRetractDistance = attribute.Processing_Retreat_Distance;
            FixtureName = attribute.Clamping_Block_Name;
            SideDirectionType = attribute.Processing_Side_Direction;

            FixtureData.IsFixturePreview = mElectrodeBaseConfig.IsFixturePreview;
            FixtureData.FixtureTranslucency = mElectrodeBaseConfig.FixtureTranslucency;
            FixtureData.LongPoleTranslucency = mElectrodeBaseConfig.LongPoleTranslucency;
            FixtureData.EDMHeadTranslucency = mElectrodeBaseConfig.EDMHeadTranslucency;
        }

        protected bool LoadBodyData()
        {
            Body eleBody = null;
            // The current WCS origin is kept so that the first box below is measured from the same
            // origin but with the electrode's orientation; m3 is replaced in either branch below.
            Point3d originP0 = PartASM.WCS.Origin;
            Matrix3x3 m3 = PartASM.WCS.CoordinateSystem.Orientation.Element;

            if (ElectrodeNxObject is Body)
            {
                eleBody = (ElectrodeNxObject as Body);
                EleLayer = (ElectrodeNxObject as Body).Layer;
                CalcTools.GetElectrodeBackM3x3(eleBody.Tag, out m3);
                // Replaces the list built in the constructor with the bodies returned for this
                // body.
                MultiBodyElectrodeBodys = EditElectrodeEDMDirection.GetIdenticalBody(eleBody);
            }
            else if (ElectrodeNxObject is Component)
            {
                ElectrodeData.ComponentObject = (ElectrodeNxObject as Component);
                EleLayer = (ElectrodeNxObject as Component).Layer;
                // The component's bodies are found by scanning every object on the component's
                // layer in the work part, keeping only bodies whose owning component is this one.
                var layerObjs = PartASM.Layers.GetAllObjectsOnLayer(EleLayer);
                if (layerObjs.Length > 0)
                {

                    foreach (var layerObject in layerObjs)
                    {
                        if (layerObject is Body)
                        {
                            // Only the first owned body becomes the preview body: its occurrence
                            // is wave-linked, its parameters are removed, and its tag is recorded
                            // so DelTmpEleBlocks can delete it later.
                            if (layerObject.OwningComponent == ElectrodeNxObject && eleBody == null)
                            {
                                //获取电极的矩阵
                                CalcTools.GetEleComponentM3x3(ElectrodeData.ComponentObject, out m3);
                                var occBody = layerObject.Prototype as Body;
                                // FindOccurrence maps the prototype body back to its occurrence
                                // inside this component.
                                var occTag = theUfSession.Assem.FindOccurrence(ElectrodeNxObject.Tag, occBody.Tag);
                                var waveBodyTag = BodyTools.GetWaveLinkBody(occTag);
                                theUfSession.Modl.DeleteBodyParms(new Tag[] { waveBodyTag });
                                PreviewTempBodyTags.Add(waveBodyTag);
                                eleBody = theUfSession.GetObjectManager().GetTaggedObject(waveBodyTag) as Body;
                            }
                            // Every body on the layer owned by this component is added as an
                            // occurrence of it, including the one used for the preview.
                            if (layerObject.OwningComponent == ElectrodeNxObject)
                            {
                                var occBody = layerObject.Prototype as Body;
                                var occTag = theUfSession.Assem.FindOccurrence(ElectrodeNxObject.Tag, occBody.Tag);
                                var occBodyWithComponent = theUfSession.GetObjectManager().GetTaggedObject(occTag) as Body;
                                MultiBodyElectrodeBodys.Add(occBodyWithComponent);
                            }
                        }
                    }
                }
            }
            if (eleBody == null)
            {
                return false;
            }
            ElectrodeData.BodyObject = eleBody;
            // From here the WCS has the electrode orientation, so WcsMin/Max values are along the
            // electrode's own axes.
            PartASM.WCS.SetOriginAndMatrix(originP0, m3);
            DetailedBox bodyBBox = new DetailedBox(eleBody.Tag, Tag.Null);
            // Top-centre point of the body in WCS: for WcsMinX -10, length 20, WcsMinY 0, width 30
            // and WcsMaxZ 15 it is (0, 15, 15), which is then converted to absolute coordinates.
            double[] tempBase = new double[3]
            {
                 bodyBBox.WcsMinX + bodyBBox.WcsLength / 2,
                 bodyBBox.WcsMinY + bodyBBox.WcsWidth / 2,
                 bodyBBox.WcsMaxZ
             };
            double[] point_abs = CalcTools.GetAbsPoint(tempBase);
            var tempP3 = new Point3d(point_abs[0], point_abs[1], point_abs[2]);
            WorkP3 = tempP3;
            // WorkM3 differs from BaseM3 only when GetFinalM3 finds a datum face; CheckSameZVec
            // compares their Z axes.
            WorkM3 = GetFinalM3(eleBody, m3);
            BaseM3 = m3;

            // Moving the WCS origin to the top centre makes the second box, XC/YC and ZC relative
            // to that point.
            PartASM.WCS.SetOriginAndMatrix(tempP3, m3);
            EleMaxBox = new DetailedBox(eleBody.Tag, Tag.Null);
            BaseLength = EleMaxBox.WcsLength;
            BaseWidth = EleMaxBox.WcsWidth;
            // XC/YC are the box centre; the stored fixture offsets are added to the fixture point
            // only, and CheckData subtracts XC/YC again, so an unmoved fixture keeps its offset.
            XC = EleMaxBox.WcsMinX + EleMaxBox.WcsLength / 2;
            YC = EleMaxBox.WcsMinY + EleMaxBox.WcsWidth / 2;
            // ZC is the top Z of the first side datum face found, or 0 when no such face exists.
            ZC = GetZC(eleBody);

            // The fixture point is the box centre plus the stored offsets, at height ZC; it is
            // stored in absolute coordinates and converted back to WCS by
            // UpdateFixtureCenterPoint.
            double[] tempP4 = new double[3] { XC + ElectrodeData.Attribute.Fixture_Center_Offset_X, YC + ElectrodeData.Attribute.Fixture_Center_Offset_Y, ZC };
            double[] abs_temp_p4 = CalcTools.GetAbsPoint(tempP4);
            FixturePoint = new Point3d(abs_temp_p4[0], abs_temp_p4[1], abs_temp_p4[2]);

            UpdateFixtureCenterPoint();
            return true;
        }

        /// <summary>
        /// Uses the first planar face tagged with the name of the enum's default value: that face's
        /// matrix is turned 180 degrees about Y. When no such face exists, the electrode matrix is
        /// returned unchanged.
        /// </summary>
        Matrix3x3 GetFinalM3(Body eleBody, Matrix3x3 eleM3)
        {
            var bodyfaces = eleBody.GetFaces();
            Face sideFace = null;
            foreach (var bodyface in bodyfaces)
            {
                if (bodyface.SolidFaceType == Face.FaceType.Planar)
                {
                    if (PropertyTool.CheckPropertyExist(bodyface, default(DatumFaceEnum).ToString()))
                    {
                        sideFace = bodyface; break;
                    }
                }
            }
          
            if (sideFace != null)
            {
                Matrix3x3 finalM3 = CalcTools.GetFaceM3(sideFace.Tag);
                finalM3 = CalcTools.GetYAxisRotate180(finalM3);
                return finalM3;
            }
            else
                return eleM3;
        }

        /// <summary>
        /// Scans the planar faces for the first one tagged with any of the four side datum names
        /// and returns the top Z of its box in the current WCS.
        /// </summary>
        double GetZC(Body eleBody)
        {
            var bodyfaces = eleBody.GetFaces();
            foreach (var bodyface in bodyfaces)
            {
                if (bodyface.SolidFaceType == Face.FaceType.Planar)
                {
                    if (PropertyTool.CheckPropertyExist(bodyface, DatumFaceEnum.DatumLeft.ToString()) ||
                        PropertyTool.CheckPropertyExist(bodyface, DatumFaceEnum.DatumRight.ToString()) ||
                        PropertyTool.CheckPropertyExist(bodyface, DatumFaceEnum.DatumBack.ToString()) ||
                        PropertyTool.CheckPropertyExist(bodyface, DatumFaceEnum.DatumFront.ToString()))
                    {
                        var boundbox = new DetailedBox(bodyface.Tag, Tag.Null);
                        return boundbox.WcsMaxZ;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Rounding to 5 decimals absorbs small numeric noise: 0.999999 and 1.0 both round to 1.0
        /// and count as equal.
        /// </summary>
        public bool CheckSameZVec()
        {
            return Math.Round(WorkM3.Zx, 5) == Math.Round(BaseM3.Zx, 5)
                && Math.Round(WorkM3.Zy, 5) == Math.Round(BaseM3.Zy, 5)
                && Math.Round(WorkM3.Zz, 5) == Math.Round(BaseM3.Zz, 5);
        }

        /// <summary>
        /// The electrode layer, the work layer and, unless hideSteel is set, every steel body's
        /// layer stay as they are; every other layer from 1 to 255 is made inactive.
        /// </summary>
        public void HideOtherElectrodeLayer(bool hideSteel = false)
        {
            List<int> excludeLayers = new List<int>() { EleLayer };
            theUfSession.Layer.AskWorkLayer(out int work_layer);
            excludeLayers.Add(work_layer);
            if (!hideSteel)
                foreach (var steelBodyTag in SteelBodyTags)
                {
                    Body steelBody = theUfSession.GetObjectManager().GetTaggedObject(steelBodyTag) as Body;
                    if (!excludeLayers.Contains(steelBody.Layer))
                        excludeLayers.Add(steelBody.Layer);
                }
            for (int i = 1; i < 256; i++)
            {
                if (!excludeLayers.Contains(i))
                    theUfSession.Layer.SetStatus(i, UFConstants.UF_LAYER_INACTIVE_LAYER);
            }
        }

        public void UpdateFixtureCenterPoint()
        {
            double[] wcsPoint = new double[3];
            Point3d temp_p0 = FixturePoint;
            // A fixture point equal to the default (0,0,0) is not converted, so wcsPoint stays at
            // zero.
            if (!temp_p0.Equals(default(Point3d)))
            {
                wcsPoint = CalcTools.GetWCSPoint(FixturePoint);
            }
            // For a flat fixture the centre is raised by the configured clamping height, for
            // example a WCS Z of 12 with height 5 gives 17.
            if(FixtureData.IsFlatFixture)
            {
                FixtureCentetPoint = new double[] { wcsPoint[0], wcsPoint[1], wcsPoint[2] + mElectrodeBaseConfig.BaseClampingHeight };
            }
            else
            {
                FixtureCentetPoint = wcsPoint;
            }
        }

        /// <summary>
        /// Returns false while the direction interferes. Otherwise it only updates the in-memory
        /// attribute object shared with ElectrodeData and writes nothing to the part itself.
        /// </summary>
        public bool CheckData()
        {
            if (IsEDMDirectionInterfere)
            {
                return false;
            }

            var attribute = ElectrodeData.Attribute;
            attribute.Clamping_Block_Name = FixtureData.GetSelectedFixtureName();
            attribute.Clamping_Block_Height = FixtureData.Height;
            attribute.Fixture_Center_Offset_X = FixtureCentetPoint[0] - XC;
            attribute.Fixture_Center_Offset_Y = FixtureCentetPoint[1] - YC;
            attribute.Processing_Side_Direction = SideDirectionType;
            // Stored to 2 decimals, so 3.14159 becomes 3.14.
            attribute.Processing_Retreat_Distance = Math.Round(ProcessingRetractDistance, 2);
            attribute.Retreat_Vector_X = ZvectorWcs[0];
            attribute.Retreat_Vector_Y = ZvectorWcs[1];
            attribute.Retreat_Vector_Z = ZvectorWcs[2];
            attribute.EDM_Retreat_DistanceRemark = GetSideDirectioin(SideDirectionType);//添加回退方向备注

            return true;
        }
        /// <summary>
        /// A tag that fails to delete is skipped, and the list is cleared afterwards, so a second
        /// call does nothing.
        /// </summary>
        public void DelTmpEleBlocks()
        {
            foreach (var previewBodyTag in PreviewTempBodyTags)
            {
                try
                {
                    theUfSession.Obj.DeleteObject(previewBodyTag);
                }
                catch (Exception) { }
            }
            PreviewTempBodyTags.Clear();
        }
    }
}
