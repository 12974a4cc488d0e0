/*
 * Turns an existing solid into a non-standard electrode. The constructor copies the non-standard
 * data into the inherited Data, GraphicData and EDMDirection fields, which the preview and drawing
 * methods read. PreviewBaseBox computes the clamp and centre points and runs the EDM side-distance
 * check on the shape boxes. DrawingMain clears the temporary fixture and EDM objects, takes the
 * first shape's body as the electrode and resets its properties. It then labels datum faces with
 * FindFaces before SetDatumshape, removes the collected bodies from the original part state,
 * measures the box, rebuilds the layer categories and calls FinishCreate.
 */
using GalnoZo;
using GalnoZo.ElectrodePara;
using GalnoZo.ElectrodePara.GeneratePara;
using DormeTia;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// 生成非标准实体电极
    /// </summary>
    public class ElectrodeNonStandardHelper : ElectrodeStandardHelper
    {
        private ElectrodeNonStandardData NonStandardData { get; set; }
        /// <summary>
        /// Data, GraphicData and EDMDirection are inherited, and they must be set here before any
        /// preview or drawing call.
        /// </summary>
        public ElectrodeNonStandardHelper(ElectrodeNonStandardData data) : base()
        {
            NonStandardData = data;
            Data = data.EleData;
            GraphicData = data.EleData.ElectrodeData.GraphicData;
            EDMDirection = new ElectrodeEDMDirectionPreview(data.EleData);
        }

        /// <summary>
        /// 预览
        /// </summary>
        public void PreviewBaseBox()
        {
            PreviewBlank();
           PreviewFixture();
            PreviewEDMDirection();
        }
        /// <summary>
        /// 显示夹持位置
        /// </summary>
        private void PreviewBlank()
        {
            // The clamp point is the lower-left corner of the blank in WCS. For example, BaseXC 0,
            // BlankLength 40, BaseYC 10 and BlankWidth 20 give (-20, 0, BaseClampZC). The centre
            // point uses the shape box's minimum Z.
            GraphicData.ClampWcsp = new double[] { Data.BaseXC - Data.BlankLength / 2, Data.BaseYC - Data.BlankWidth / 2, Data.BaseClampZC };
            GraphicData.ClampAbsp3d = CalcTools.GetAbsPoint3d(GraphicData.ClampWcsp);
            GraphicData.EleCenterPoint3d = CalcTools.GetAbsPoint3d(new double[] { Data.BaseXC, Data.BaseYC, Data.ShapeBox.WcsMinZ });
        }
        /// <summary>
        /// 绘制放电方向关系
        /// </summary>

        public void PreviewEDMDirection()
        {
            List<Tag> bodys = new List<Tag>();
            foreach (ElectrodeShape shape in Data.Shapes)
            {
                bodys.Add(shape.ShapeBox.Tag);
            }
            // The box of each shape is handed to the preview as a temporary block for the
            // side-distance check.
            EDMDirection.TmpEleBlocks = bodys;
            EDMDirection.SideDistanceIsInterfere();
        }

        /// <summary>
        /// 绘制模型
        /// </summary>
        /// <returns></returns>
        public bool DrawingMain()
        {
            // The fixture tag is deleted only when fixture generation is off; the EDM head and the
            // temporary blocks are always removed.
            if (!Data.FixtureData.IsFixtureGenerate)
                Data.FixtureData.DelFixtureTag();
            Data.FixtureData.DelEDMHeadtag();
            EDMDirection.DelTmpEleBlocks();

            // The first shape's box body is taken as the electrode body, so Data.Shapes must not
            // be empty.
            Tag ModelBodyTag = Data.Shapes[0].ShapeBox.Tag;
            Data.ElectrodeData.BodyObject = ufs.GetObjectManager().GetTaggedObject(ModelBodyTag) as Body;
            DeleteElectrodeBase.DeleteBodyProperty(Data.ElectrodeData.BodyObject);
            // FindFaces must run first, because it deletes every face attribute before labelling.
            // The Side and Plane attributes that SetDatumshape adds afterwards would be erased if
            // the order were reversed.
            FindFaces();
            SetDatumshape();
            //获取所有部件下的所有实体对象进行处理
            foreach (Tag bodytag in Data.Body_tags)
            {
                NXObject body = ufs.GetObjectManager().GetTaggedObject(bodytag) as NXObject;
                Data.OriginalPartState.RemoveObj(body);
            }
            Data.EleMaxBox = new DetailedBox(Data.ElectrodeData.BodyObject.Tag, Tag.Null);
            // Both sides are rounded to 0.1 before comparing, so a width of 30.04 against a length
            // of 30.0 compares 30.0 with 30.0 and gives false.
            Data.ElectrodeData.GraphicData.BoxYAxisIsBig = Math.Round(Data.EleMaxBox.WcsWidth, 1) > Math.Round(Data.EleMaxBox.WcsLength, 1);
            Data.ElectrodeData.GraphicData.Base_Back_tag = Data.Shapes[0].TopFaceData.NxTag;

            // The back face is made translucent only when the config asks for it and the electrode
            // is not being edited.
            if (Data.BaseConfig.IsTranslucencyOnTheBack && !Data.IsEdit)
            {
                ufs.Obj.SetTranslucency(Data.Shapes[0].TopFaceData.NxTag, 100);
            }
            // The categories are the electrode id, then Tip or On_the_right_hand_side, then
            // Fixture. The layer's old categories are deleted before the new ones are created.
            List<string> types = new List<string>() { Data.ElectrodeId };

            if (Data.SideDirectionType == EDMSideDirectionEnum.RightSideUp || NonStandardData.EleData.SelectMiddleType == NonStandardMiddleTypeEnum.NotBest)
            {
                types.Add(LayerCategoriesType.Tip.ToString());
            }
            else
            {
                types.Add(LayerCategoriesType.On_the_right_hand_side.ToString());
            }
            types.Add(LayerCategoriesType.Fixture.ToString());

            CreateElectrodeBase.DeletelayerCategories(Data.EleLayer);
            foreach (string type in types)
            {
                CreateElectrodeBase.CreateLayerCategories(Data.EleLayer, type);
            }
            FinishCreate();
            return true;
        }
        /// <summary>
        /// 定义模型的制造坐标系并标记基准面和基准平面
        /// </summary>
        private void SetDatumshape()
        {
            // The WCS uses WorkM3 only for RightSideUp and BaseM3 otherwise; after the faces are
            // labelled, it is set back to BaseM3 in both cases.
            if (Data.SideDirectionType != EDMSideDirectionEnum.RightSideUp)
            {
                Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(Data.WorkP3, Data.BaseM3);
            }
            else
            {
                Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(Data.WorkP3, Data.WorkM3);
            }
            foreach (Tag face in NonStandardData.DatumFaces)
            {
                PropertyTool.SetAttribute(face, DatumFaceEnum.Side.ToString(), 1);
                int colNum = Data.BaseConfig.DatumSideFaceColor;
                // A colour is applied only when the configured number lies in 1..216; otherwise
                // the face keeps its colour.
                if (colNum > 0 && colNum <= 216)
                    ufs.Obj.SetColor(face, colNum);
            }
            foreach (Tag face in NonStandardData.DatumPlans)
            {
                PropertyTool.SetAttribute(face, DatumFaceEnum.Plane.ToString(), 1);
                int colNum = Data.BaseConfig.DatumPlaneColor;
                if (colNum > 0 && colNum <= 216)
                    ufs.Obj.SetColor(face, colNum);
            }

            Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(Data.WorkP3, Data.BaseM3);
        }
        /// <summary>
        /// 查找实体中的基准平面
        /// </summary>
        /// <returns></returns>
       
        private bool FindFaces()
        {
            // Labels the first bounded planar face found for each axis direction. Directions are
            // read from FaceData.WcsDirection against the WCS in effect before SetDatumshape
            // changes it. A component rounded to seven decimals must equal exactly ±1. Because of
            // the else-if chain, each face gets at most one label, and Y is tested before X, and X
            // before Z.
            bool createYFace = false;
            bool createYFace1 = false;
            bool createXFace = false;
            bool createXFace1 = false;
            bool createZFace = false;
            bool createZFace1 = false;
            Tag[] faces;
            ufs.Modl.AskBodyFaces(Data.ElectrodeData.BodyObject.Tag, out faces);
            List<Tag> datumSideTags = new List<Tag>();
            // Existing attributes on every face are cleared first, so labels from an earlier run
            // cannot remain.
            PropertyTool.DeleteAllAttributes(faces.ToList());
            foreach (Tag face in faces)
            {
                FaceData data = new FaceData(face);
                if (data.FaceType != FaceTypeEnum.BoundedPlane) continue;
                if (!createYFace && Math.Round(data.WcsDirection[1], 7) == -1)
                {
                    PropertyTool.SetAttribute(face, DatumFaceEnum.Backside.ToString(), 1);
                    datumSideTags.Add(face);
                    createYFace = true;
                }
                else if (!createYFace1 && Math.Round(data.WcsDirection[1], 7) == 1)
                {
                    PropertyTool.SetAttribute(face, DatumFaceEnum.Frontside.ToString(), 1);
                    datumSideTags.Add(face);
                    createYFace1 = true;
                }
                else if (!createXFace && Math.Round(data.WcsDirection[0], 7) == -1)
                {
                    PropertyTool.SetAttribute(face, DatumFaceEnum.Leftside.ToString(), 1);
                    datumSideTags.Add(face);
                    createXFace = true;
                }
                else if (!createXFace1 && Math.Round(data.WcsDirection[0], 7) == 1)
                {
                    PropertyTool.SetAttribute(face, DatumFaceEnum.Rightside.ToString(), 1);
                    datumSideTags.Add(face);
                    createXFace1 = true;
                }
                else if (!createZFace && Math.Round(data.WcsDirection[2], 7) == 1)
                {
                    PropertyTool.SetAttribute(face, DatumFaceEnum.Down.ToString(), 1);
                    createZFace = true;
                }
                else if (!createZFace1 && Math.Round(data.WcsDirection[2], 7) == -1)
                {
                    PropertyTool.SetAttribute(face, DatumFaceEnum.Up.ToString(), 1);
                    createZFace1 = true;
                }

            }
            // Only the four X and Y side faces go into BaseSideFaces; the Up and Down faces are
            // left out.
            GraphicData.BaseSideFaces = datumSideTags;
            int i = 1;
            // Chamfer faces are numbered from 1 in the order they are listed.
            foreach (Tag face in NonStandardData.DatumChamfers)
            {
                PropertyTool.SetAttribute(face, DatumFaceEnum.Chamfer.ToString(), i);
                i++;
            }
            // | binds tighter than &&, so this needs at least one face on each of the Y, X and Z
            // axes.
            if (createYFace | createYFace1 && createXFace | createXFace1 && createZFace | createZFace1)
            {
                return true;
            }
            else if (NonStandardData.CylinderBoxs.Count > 0)
            {
                // Without a full set of axis faces, the first cylinder box is marked OnlyOne
                // instead.
                DetailedBox cyclindBox = NonStandardData.CylinderBoxs[0];
                PropertyTool.SetAttribute(cyclindBox.Tag, DatumFaceEnum.OnlyOne.ToString(), 1);
                return true;
            }
            return false;
        }
    }
}
