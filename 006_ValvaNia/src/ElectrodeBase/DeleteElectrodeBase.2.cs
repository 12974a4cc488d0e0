/*
 * Removes electrode data from the bodies returned by ElectrodeInfoEntrance.GetElectrodeBodyTags.
 * Main hands every found body to DeleteElectrodeBaseHelper for deletion. MainDeleteProperty keeps
 * the bodies and strips each one through DeleteBodyProperty: its carved text, its Object_Type
 * attribute, and the datum and WorkpiecePos attributes on every face. Both entry points do nothing
 * when no body is found.
 */
using GalnoZo;
using DormeTia;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using static ValvaNia.Utils.PubTools.MtElectrodeModeling;

namespace ValvaNia.ElectrodeBase
{

    /// <summary>
    /// 删除电极
    /// </summary>
    public class DeleteElectrodeBase
    {
        /// <summary>
        /// 入口
        /// </summary>
        public static void Main()
        {
            List<Tag> tags = ElectrodeInfoEntrance.GetElectrodeBodyTags();
            if (tags.Count == 0)
            {
                return;
            }
            DeleteElectrodeBaseHelper helper = new DeleteElectrodeBaseHelper(tags.ToArray());
            helper.ToDelete();
        }

        /// <summary>
        /// 清除电极的属性
        /// </summary>
        public static void MainDeleteProperty()
        {
            // Passes true, unlike Main, and the bodies found are then cleaned one by one instead
            // of being deleted.
            List<Tag> tags = ElectrodeInfoEntrance.GetElectrodeBodyTags(true);
            if (tags.Count == 0)
            {
               
                return;
            }

            //删除属性
            foreach (var item in tags)
            {
                DeleteBodyProperty(NXObjectManager.Get(item) as Body);
            }
        }

        public static void DeleteBodyProperty(Body electrodeBody)
        {
            //清除文字雕刻
            ValvaNia.ElectrodeTools.CarveCharacters.DeleteCarveCharacters(electrodeBody.Tag);
            //清除电极属性
            ElectrodeAttribute attribute = new ElectrodeAttribute();
            PropertyTool.DeleteAttribute(electrodeBody, "Object_Type");
            //属性类型
            Face[] faces = electrodeBody.GetFaces();
            foreach (var faceItem in faces)
            {
                //基准 DatumFaceEnum：装夹面、定位面、基准面
                foreach (var item in Enum.GetValues(typeof(DatumFaceEnum)))
                {
                    PropertyTool.DeleteAttribute(faceItem, item.ToString());
                }
                PropertyTool.DeleteAttribute(faceItem, "WorkpiecePos");
            }

        }

    }
}
