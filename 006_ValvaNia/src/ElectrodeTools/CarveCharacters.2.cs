/*
 * Creates and removes engraved text ("Carve") on NX bodies. CreateCarveCharacters has the user
 * pick a face, puts the given lines and font size into a CarveCharactersData and calls
 * CarveCharactersGraphic.ManualCreate. ElectrodeCarveCharacters builds two text lines from
 * electrode attributes and turns the work WCS to the electrode back. It then picks the top face or
 * a side datum face according to config, sizes the font from that face's box and calls Create.
 * Deletion looks for faces tagged "Carve" on a body tagged "Carve", then removes the attribute,
 * the faces and the body parameters. The work part's WCS is shared state that these methods change
 * and do not put back on success.
 */
using GalnoZo;
using GalnoZo.Config;
using GalnoZo.Config.ConfigData;
using DormeTia;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Features;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ValvaNia.ElectrodeTools
{
    /// <summary>
    /// 电极雕刻铭牌
    /// </summary>
    public class CarveCharacters
    {
        /// <summary>
        /// 创建雕刻铭牌(手动板模式)
        /// </summary>
        /// <param name="texts">文字</param>
        /// <param name="fontSize">字号大小</param>
        public static void CreateCarveCharacters(string[] texts, double fontSize)
        {
            // The session is used to turn the picked tag into a Face object.
            UFSession session_ = UFSession.GetUFSession();
            //选择面
            Tag workfaceTag = SelectObjtctTools.SelectObject("Select face", "Select face",
                SelectObjtctTools.SelectTypeEnum.Face);
            // A cancelled selection gives Tag.Null, so nothing is created and the WCS is left as
            // it was.
            if (workfaceTag == Tag.Null)
            {
                return;
            }

            //备份激活WCS
            Part work = Session.GetSession().Parts.Work;
            // The WCS is saved before the try block so the catch can restore it, which happens
            // only when an exception is thrown.
            Point3d origin = work.WCS.Origin;
            Matrix3x3 element = work.WCS.CoordinateSystem.Orientation.Element;
            try
            {
                CarveCharactersData data = new CarveCharactersData();
                data.FontSize = fontSize;
                data.Texts.AddRange(texts);
                // The "as" cast leaves WorkFace null if the tag is not a Face.
                data.WorkFace = session_.GetObjectManager().GetTaggedObject(workfaceTag) as Face;
                CarveCharactersGraphic graphic = new CarveCharactersGraphic(data);
                graphic.ManualCreate();
            }
            catch (Exception)
            {
                // The exception is swallowed after the restore, so the caller never learns that
                // creation failed.
                work.WCS.SetOriginAndMatrix(origin, element);
            }
        }

        /// <summary>
        /// 删除雕刻
        /// </summary>
        public static void DeleteCarveCharacters()
        {
            // Null or empty means the user picked nothing or cancelled.
            Tag[] tags = SelectObjtctTools.SelectObjects(ToolsRes.Please_select_the_entity, ToolsRes.Please_select_the_entity, SelectObjtctTools.SelectTypeEnum.Body);
            if (tags == null || tags.Length == 0)
            {
                return;
            }
            foreach (Tag tag in tags)
            {
                // The overload swallows its own exceptions, so one failing body does not stop the
                // rest.
                DeleteCarveCharacters(tag);
            }
        }

        /// <summary>
        /// Does nothing unless the body carries a "Carve" attribute. It collects the body's faces
        /// that carry "Carve", removes the body attribute, deletes those faces and then removes the
        /// body's feature parameters.
        /// </summary>
        public static void DeleteCarveCharacters(Tag bodytag)
        {
            try
            {
                if (PropertyTool.CheckPropertyExist(bodytag, "Carve") == false)
                {
                    return;
                }
                Tag[] faces = null;
                UFSession session_ = UFSession.GetUFSession();
                session_.Modl.AskBodyFaces(bodytag, out faces);
                List<Face> deletefaces = new List<Face>();
                foreach (Tag face in faces)
                {
                    if (PropertyTool.CheckPropertyExist(face, "Carve"))
                    {
                        deletefaces.Add(NXObjectManager.Get(face) as Face);
                    }
                }

                // The marker is removed even when no tagged faces are found, so a later call skips
                // this body.
                PropertyTool.DeleteAttribute(bodytag, "Carve");
                if (deletefaces.Count > 0)
                {
                    BodyTools.DeleteFace(deletefaces.ToArray());
                    // Removing the parameters runs only after faces were deleted, leaving the body
                    // without its feature history.
                    session_.Modl.DeleteBodyParms(new Tag[] { bodytag });
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 电极雕刻铭牌
        /// </summary>
        /// <param name="electrodeTag">电极</param>
        /// <param name="eleAttribute">电极属性</param>
        public static void ElectrodeCarveCharacters(Tag electrodeTag, ElectrodeAttribute eleAttribute)
        {
            #region 文字
            //备注模式1
            List<string> sb = new List<string>();
            // Each process with a count above zero adds "gap/count" plus a suffix, in the order F,
            // R, S. For example, Fine_Gap 0.1 and Fine_Count 2 give "0.1/2F".
            if (eleAttribute.Fine_Count > 0)
            {
                sb.Add($"{eleAttribute.Fine_Gap}/{eleAttribute.Fine_Count}" + "F");
            }
            if (eleAttribute.Rough_Count > 0)
            {
                sb.Add($"{eleAttribute.Rough_Gap}/{eleAttribute.Rough_Count}" + "R");
            }
            if (eleAttribute.Semi_Finish_Count > 0)
            {
                sb.Add($"{eleAttribute.Semi_Finish_Gap}/{eleAttribute.Semi_Finish_Count}" + "S");
            }

            //备注模式后30个字符
            string text1 = PubTools.GetRegexByValue(eleAttribute.Electorde_ID, ".{30}$");
            //备注模式加数量
            string text2 = String.Join(" ", sb);

            //备份激活WCS
            Part work = Session.GetSession().Parts.Work;
            // Only the origin is kept: the new WCS pairs this origin with the back matrix, and
            // neither is restored later.
            Point3d origin = work.WCS.CoordinateSystem.Origin;
            //文字最大字符数(用电极标签和新备注模式比较取最大值)
            int textMaxLength = Math.Max(text1.Length, text2.Length);
            #endregion
            //电极背部WCS
            if (CalcTools.GetElectrodeBackM3x3(electrodeTag, out Matrix3x3 matrix3X3) == false)
            {
                // Returning here leaves the WCS unchanged.
                return;
            }
            work.WCS.SetOriginAndMatrix(origin, matrix3X3);
            //电极长宽颠倒
            DetailedBox detailedBox = new DetailedBox(electrodeTag, Tag.Null);
            //保留指定数字位数
            if (Math.Round(detailedBox.WcsWidth, 2) > Math.Round(detailedBox.WcsLength, 2))
            {
                // The box is measured after the WCS was set. When its width is larger than its
                // length, a 270° turn about Z is applied. For example, width 40 and length 25
                // trigger the turn.
                work.WCS.Rotate(WCS.Axis.ZAxis, 270);
            }
            
            //抓取电极顶部面
            Tag workfaceTag = Utils.BodyTools.GetBodyTopFaceTag(electrodeTag);
            // The WCS has already been changed when this return is taken.
            if (workfaceTag == Tag.Null)
            {
                return;
            }

            //背板基准面特征1上 2侧
            List<Tag> datafaceTags = GetDataFaces(electrodeTag);
            
            #region 电极面  
            FaceData face = null;
            // Only Side uses the datum faces; Top and any other value engrave on the top face.
            switch (GalnoZo.Config.ConfigData.Config.DefaultElectrodeBaseConfig.CarveFaceEnum)
            {
                //顶部
                case ElectrodeBaseCarveFaceEnum.Top:
                    {
                        face = new FaceData(workfaceTag);
                        break;
                    }
                //侧边
                case ElectrodeBaseCarveFaceEnum.Side:
                    {
                        if (datafaceTags.Count == 0)
                        {
                            return;
                        }
                        // The WCS is turned 90° about X, then 180° about Z, before the side-face
                        // normals are tested in it.
                        work.WCS.Rotate(WCS.Axis.XAxis, 90);
                        work.WCS.Rotate(WCS.Axis.ZAxis, 180);

                        //循环所有侧边面，取得正确Z向
                        foreach (Tag tag in datafaceTags)
                        {
                            face = new FaceData(tag);
                            // The first datum face whose WCS Z direction, rounded to 7 places, is
                            // positive is kept. If none passes, face is the last one tested.
                            if (Math.Round(face.WcsDirection[2], 7) > 0)
                            {
                                break;
                            }
                        }
                        break;
                    }

                default:
                    face = new FaceData(workfaceTag);
                    break;
            }
            #endregion

            //基础长度（铝料长宽大值）
            DetailedBox workfaceDetailedBox = new DetailedBox(face.NxTag, Tag.Null);
            //计算铝料长宽大值
            int basicLength = (int)Math.Max(workfaceDetailedBox.WcsLength, workfaceDetailedBox.WcsWidth);

            //计算字号大小（铝料大值/文字大值）
            double fontSize = (double)basicLength / textMaxLength;

            //字号大小小于0.3，设置为1
            if (fontSize < 0.3)
            {
                // fontSize is basicLength / textMaxLength, with basicLength truncated to an int.
                // 8/30 ≈ 0.27 is raised to 1, 60/30 stays 2, and 60/0 is +Infinity, which is cut
                // to 5.
                fontSize = 1;
            }
            //字号大小超过5设置为5
            else if (fontSize > 5)
            {
                fontSize = 5;
            }
            //字号大小超过底宽一半减1，设置为底宽一半减1
            if (fontSize > workfaceDetailedBox.WcsWidth / 2 - 1)
            {
                // This cap runs after the clamp, so it can bring the size below 0.3 again. A face
                // width of 3 gives 0.5, and a width under 2 gives a negative size.
                fontSize = workfaceDetailedBox.WcsWidth / 2 - 1;
            }
            //雕刻实体创建数据
            CarveCharactersData data = new CarveCharactersData();
            // The ID tail comes first and the gap/count line second, one entry per text line.
            data.FontSize = fontSize;
            data.Texts.Add(text1);
            data.Texts.Add(text2);
            // The point comes from the chosen face. The matrix is the WCS after all the turns
            // above, so the order of the earlier Rotate calls decides the text orientation.
            data.WorkP3 = new Point3d(face.AbsPoint[0], face.AbsPoint[1], face.AbsPoint[2]);
            data.WorkM3 = work.WCS.CoordinateSystem.Orientation.Element;
            // The face is looked up from the box built on the chosen face; the "as" cast gives
            // null if that tag is not a Face.
            data.WorkFace = NXObjectManager.Get(workfaceDetailedBox.Tag) as Face;
            CarveCharactersGraphic graphic = new CarveCharactersGraphic(data);
            // Unlike CreateCarveCharacters, this path calls Create and fills in WorkP3 and WorkM3.
            graphic.Create();
        }

        /// <summary>
        /// Returns the planar faces tagged "DatumFace", in GetFaces order. A face that also has
        /// "DatumPlan" is skipped.
        /// </summary>
        private static List<Tag> GetDataFaces(Tag electrodeTag)
        {
            //从电极上抓取面
            Body body = NXObjectManager.Get(electrodeTag) as Body;
            Face[] faces = body.GetFaces();
            List<Tag> list = new List<Tag>();
            foreach (Face face in faces)
            {
                if (face.SolidFaceType != Face.FaceType.Planar)
                {
                    continue;
                }
                Tag tag = face.Tag;
                //跳过基准平面
                if (PropertyTool.CheckPropertyExist(face, "DatumPlan"))
                {
                    continue;
                }
                if (PropertyTool.CheckPropertyExist(face, "DatumFace"))
                {
                    list.Add(tag);
                }
            }
            return list;
        }
    }

    /// <summary>
    /// 雕刻铭牌数据
    /// </summary>
    public class CarveCharactersData
	{
        /// <summary>
        /// 倒铭牌基准
        /// </summary>
		public bool IsReverse { get; set; }
        /// <summary>
        /// 字体名
        /// </summary>
		public string FontName { get; set; }
        /// <summary>
        /// 字体大小
        /// </summary>
		public double FontSize { get; set; }
        /// <summary>
        /// 字体雕刻深度
        /// </summary>
        public double Depth { get; set; }
        /// <summary>
        /// 基础点（雕刻红星点位）
        /// </summary>
        public Point3d WorkP3 { get; set; }
        /// <summary>
        /// 基础矩阵
        /// </summary>
		public Matrix3x3 WorkM3 { get; set; }
        /// <summary>
        /// 基础面（雕刻星号面）
        /// </summary>
        public Face WorkFace { get; set; }
        /// <summary>
        /// 多行文本
        /// </summary>
		public List<string> Texts { get; set; }

        /// <summary>
        /// The defaults are Verdana, size 3.2, depth 0.5, not reversed, and an empty Texts list
        /// that callers fill.
        /// </summary>
        public CarveCharactersData()
		{
			IsReverse = false;
			FontName = "Verdana";
			FontSize = 3.2;
			Depth = 0.5;
			Texts = new List<string>();
		}

        /// <summary>
        /// A 12-point GDI font is built only to read its GdiCharSet. Charset 0 maps to English, and
        /// 134 or any other value maps to Chinese.
        /// </summary>
        public TextBuilder.ScriptOptions GetScript()
        {
            System.Drawing.Font font = new System.Drawing.Font(FontName, 12f);
            switch (font.GdiCharSet)
            {
                case 0:
                    return NXOpen.Features.TextBuilder.ScriptOptions.English;
                case 134:
                    return NXOpen.Features.TextBuilder.ScriptOptions.Chinese;
                default:
                    return NXOpen.Features.TextBuilder.ScriptOptions.Chinese;
            }
        }
    }
}
