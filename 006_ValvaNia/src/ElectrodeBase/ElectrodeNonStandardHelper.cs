/*
 * Builds a non-standard electrode base on top of the shared standard helper. The constructor
 * copies the electrode data, graphics data and an EDM direction preview from the given
 * ElectrodeNonStandardData. PreviewBaseBox computes the clamp point and the electrode centre, then
 * shows the fixture and the EDM direction blocks. DrawingMain removes the temporary preview
 * objects and takes the first shape's box as the electrode body. It then tags that body's faces by
 * WCS direction, marks the chosen datum faces, records box and graphics data, and rebuilds the
 * layer categories before FinishCreate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Policy;
using GalnoZo;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.UF;

namespace ValvaNia.ElectrodeBase
{
    public class ElectrodeNonStandardHelper : ElectrodeStandardHelper
    {
        #region Properties

        /// <summary>
        /// Holds the non-standard inputs, the datum faces, planes, chamfers and cylinder boxes,
        /// that are used when faces are tagged.
        /// </summary>
        private ElectrodeNonStandardData DataNonSTD { get; set; }

        #endregion

        #region Constructors
        public ElectrodeNonStandardHelper(ElectrodeNonStandardData data)
        {
            DataNonSTD = data;
            // Data, GraphicData and EDMDirection are inherited members that the preview and
            // drawing methods read, so all of them are set here.
            Data = data.EleData;

            //结构体赋值
            GraphicData = data.EleData.ElectrodeData.GraphicData;
            EDMDirection = new ElectrodeEDMDirectionPreview(data.EleData);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// 预览WCS坐标位置
        /// </summary>
        public void PreviewBaseBox()
        {
            //1.创建义电极底座方块
            CreateBaseBox();

            //2.显示夹持以及基准夹具

            PreviewFixture();

            //3.显示放电方向
            PreviewEDMDirection();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// 创建电极底坐方块
        /// </summary>
        private void CreateBaseBox()
        {
            //夹持
            GraphicData.ClampWcsp = new[] { Data.BaseXC - Data.BlankLength / 2, Data.BaseYC - Data.BlankWidth / 2, Data.BaseClampZC };
            // The clamp corner sits half the blank size from the base centre in WCS X and Y, at
            // the clamp Z: BaseXC 10 with BlankLength 40 gives X = -10. The point is then
            // converted to absolute coordinates.
            GraphicData.ClampAbsp3d = CalcTools.GetAbsPoint3d(GraphicData.ClampWcsp);

            //电极中心点没有偏置之前
            GraphicData.EleCenterPoint3d = CalcTools.GetAbsPoint3d(new[]
                { Data.BaseXC, Data.BaseYC, Data.ShapeBox.WcsMinZ });

        }

        public void PreviewEDMDirection()
        {
            List<Tag> temp_blks = new List<Tag>();
            foreach (ElectrodeShape eleshape in Data.Shapes)
            {
                temp_blks.Add(eleshape.ShapeBox.Tag);
            }

            // Every shape box tag is handed over as a temporary block, so the side-distance
            // interference check covers all shapes.
            EDMDirection.TmpEleBlocks = temp_blks;
            EDMDirection.SideDistanceIsInterfere();
        }

        #region Drawing

        /// <summary>
        /// 画图开始
        /// </summary>
        public bool DrawingMain()
        {
            //1.删除临时图形
            //删除夹具避空方块
            if (!Data.FixtureData.IsFixtureGenerate)
                Data.FixtureData.DelFixtureTag();

            //2.删除EDM Head
            Data.FixtureData.DelEDMHeadtag();

            //3.删除临时的预览放电方向刀具
            EDMDirection.DelTmpEleBlocks();

            //4.开始画图
            Tag mainBlock = Data.Shapes[0].ShapeBox.Tag;
            // The first shape's box becomes the electrode body, so Data.Shapes must hold at least
            // one shape. Its earlier base properties are removed next, so a body that was already
            // a base does not keep them.
            Data.ElectrodeData.BodyObject = ufs.GetObjectManager().GetTaggedObject(mainBlock) as Body;

            //删除原主体属性(重复成支撑台时,把属性删除)
            DeleteElectrodeBase.DeleteBodyProperty(Data.ElectrodeData.BodyObject);

            //5.创建属性--把面在电极定向系的方向作为属性存储到面身上
            SetDatumFaceDirection();

            //6.设置基准面
            SetDatumFace();

            //删除原几何体和电极
            foreach (Tag t in Data.Body_tags)
            {
                // The original body tags and, when editing, the previous electrode component are
                // removed from OriginalPartState.
                var bodyObject = ufs.GetObjectManager().GetTaggedObject(t) as NXObject;
                Data.OriginalPartState.RemoveObj(bodyObject);
            }

            if (Data.EditEleCom!=null)
            {
                Data.OriginalPartState.RemoveObj(Data.EditEleCom);
            }
           

            Data.EleMaxBox = new DetailedBox(Data.ElectrodeData.BodyObject.Tag, Tag.Null);

            // Width and length are compared after rounding to 0.1: 30.04 against 30.0 becomes 30.0
            // against 30.0, so the flag stays false.
            Data.ElectrodeData.GraphicData.BoxYAxisIsBig =
                Math.Round(Data.EleMaxBox.WcsWidth, 1) > Math.Round(Data.EleMaxBox.WcsLength, 1);

            //保存参考曲线上平面的ID到图像属性中 后面创建基座图层时使用
            Data.ElectrodeData.GraphicData.Base_Back_tag = Data.Shapes[0].TopFaceData.NxTag;

            //设置反面面板为透明
            if (Data.BaseConfig.IsTranslucencyOnTheBack && !Data.IsEdit)
            {
                // The top face is made translucent only when the config asks for it and a new
                // electrode is being made, not while editing.
                ufs.Obj.SetTranslucency(Data.Shapes[0].TopFaceData.NxTag, 100);
            }
    

            List<string> categories = new List<string>()
            {
                Data.ElectrodeId
            };

            // A three-axis side direction or a steel middle type puts the layer in the Steel
            // category, and every other case in Copper; ElectrodeId and Graph are added in both
            // cases.
            if (Data.SideDirectionType == EDMSideDirectionEnum.ThreeAxis ||
                DataNonSTD.EleData.SelectMiddleType == NonStandardMiddleTypeEnum.GenerateSteelMiddleType)
            {
                categories.Add( LayerCategoriesType.Steel.ToString());
            }
            else
            {
                categories.Add(LayerCategoriesType.Copper.ToString());
            }

             categories.Add(LayerCategoriesType.Graph.ToString());
            
            //存储到图层分类中
            CreateElectrodeBase.DeletelayerCategories(Data.EleLayer);
            // Categories on the electrode layer are removed first and then created again, one per
            // name.
            foreach (string category in categories)
            {
                CreateElectrodeBase.CreateLayerCategories(Data.EleLayer,category);
            }
          
            //7. 完成删除临时对象
            FinishCreate();
            return true;
        }

        private void SetDatumFace()
        {
            // The WCS is moved to BaseM3 unless the side direction is three-axis, which uses
            // WorkM3 while the datum faces are tagged; both paths end on BaseM3 at the last line.
            if (Data.SideDirectionType != EDMSideDirectionEnum.ThreeAxis)
            {
                Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(Data.WorkP3, Data.BaseM3);
            }
            else
            {
                Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(Data.WorkP3, Data.WorkM3);
            }

            //基准边
            foreach (Tag t in DataNonSTD.DatumFaces)
            {
                PropertyTool.SetAttribute(t, DatumFaceEnum.FaceDatumSide.ToString(), 1);
                var colorInd = Data.BaseConfig.DatumSideFaceColor;
                // Only colour indices 1 to 216 are applied; 0 or any value outside that range
                // leaves the face colour as it is.
                if (colorInd > 0 && colorInd <= 216)
                {
                    ufs.Obj.SetColor(t, colorInd);
                }
            }

            //基准面
            foreach (Tag t in DataNonSTD.DatumPlans)
            {
                PropertyTool.SetAttribute(t, DatumFaceEnum.FaceB.ToString(), 1);
                var colorInd = Data.BaseConfig.DatumPlaneColor;
                if (colorInd > 0 && colorInd <= 216)
                {
                    ufs.Obj.SetColor(t, colorInd);
                }
            }
           
            Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(Data.WorkP3, Data.BaseM3);
        }

        
        #endregion

        #region 创建属性
        /// <summary>
        /// 创建正负方向属性
        /// </summary>
        private bool SetDatumFaceDirection()
        {
            // Each flag lets only the first planar face found in its direction receive that
            // marker.
            bool hasFaceA = false, hasFaceAA = false, hasFaceF = false, hasFaceFF = false, hasFaceD = false, hasFaceDD = false;

            Tag[] faces;

            ufs.Modl.AskBodyFaces(Data.ElectrodeData.BodyObject.Tag, out faces);

            List<Tag> selectFaces = new List<Tag>();

            // All attributes on the body's faces are cleared before the new markers are set.
            PropertyTool.DeleteAllAttributes(faces.ToList());
            foreach (Tag t in faces)
            {
                FaceData face = new FaceData(t);
                if (face.FaceType != FaceTypeEnum.BoundedPlane)
                    continue;

              // Normals are read in the WCS in effect at call time, which DrawingMain has not yet
              // changed through SetDatumFace, and are rounded to 7 decimals. Faces map as -Y to
              // FaceA, +Y to FaceAA, -X to FaceF, +X to FaceFF, +Z to FaceD and -Z to FaceDD. A
              // second face with an already marked direction gets no marker.
              if (!hasFaceA && Math.Round(face.WcsDirection[1], 7) == -1)
                {
                    PropertyTool.SetAttribute(t, DatumFaceEnum.FaceA.ToString(), 1);
                    selectFaces.Add(t);
                    hasFaceA = true;
                }
                else if (!hasFaceAA && Math.Round(face.WcsDirection[1], 7) == 1)
                {
                    PropertyTool.SetAttribute(t, DatumFaceEnum.FaceAA.ToString(), 1);
                    selectFaces.Add(t);
                    hasFaceAA = true;
                }
                else if (!hasFaceF && Math.Round(face.WcsDirection[0], 7) == -1)
                {
                    PropertyTool.SetAttribute(t, DatumFaceEnum.FaceF.ToString(), 1);
                    selectFaces.Add(t);
                    hasFaceF = true;
                }
                else if (!hasFaceFF && Math.Round(face.WcsDirection[0], 7) == 1)
                {
                    PropertyTool.SetAttribute(t, DatumFaceEnum.FaceFF.ToString(), 1);
                    selectFaces.Add(t);
                    hasFaceFF = true;
                }
                else if (!hasFaceD && Math.Round(face.WcsDirection[2], 7) == 1)
                {
                    // Top and bottom faces get markers but, unlike the four side faces, are not
                    // added to BaseSideFaces.
                    PropertyTool.SetAttribute(t, DatumFaceEnum.FaceD.ToString(), 1);
                    hasFaceD = true;
                }
                else if (!hasFaceDD && Math.Round(face.WcsDirection[2], 7) == -1)
                {
                    PropertyTool.SetAttribute(t, DatumFaceEnum.FaceDD.ToString(), 1);
                    hasFaceDD = true;
                }
            }
          
            GraphicData.BaseSideFaces = selectFaces;

            //创建基准斜度面
            int i = 1;
            // The chosen chamfer faces get FaceReference numbered from 1 in list order, so three
            // faces get 1, 2 and 3.
            foreach (Tag t in DataNonSTD.DatumChamfers)
            {
                PropertyTool.SetAttribute(t, DatumFaceEnum.FaceReference.ToString(),i);
                i++;
            }

            // Success needs a marked face along each of the three axes; failing that, the first
            // cylinder box, if there is one, is marked FaceAuxiliary; with neither, false is
            // returned.
            if ((hasFaceA || hasFaceAA) && (hasFaceF || hasFaceFF) && (hasFaceD || hasFaceDD))
            {
                return true;
            }

           
            else if (DataNonSTD.CylinderBoxs.Count > 0)
            {
                DetailedBox cylinderBox = DataNonSTD.CylinderBoxs[0];
                PropertyTool.SetAttribute(cylinderBox.Tag, DatumFaceEnum.FaceAuxiliary.ToString(), 1);
                return true;
            }
            
            return false;
        }

        #endregion
        #endregion
    }
}
