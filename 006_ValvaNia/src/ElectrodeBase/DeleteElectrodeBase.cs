/*
 * Removes electrode base bodies, or only their markings, from the part. Main collects the
 * electrode body tags and passes them all to DeleteElectrodeBaseHelper.ToDelete.
 * MainDeleteProperty collects tags with the flag set to true and, for each body, only strips
 * engraving and attributes through DeleteBodyProperty, so the geometry stays. An empty tag list
 * ends either entry point without doing anything.
 */
using GalnoZo.Config;
using DormeTia;
using ValvaNia.ElectrodeInfo;
using ValvaNia.ElectrodeTools;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Linq;
using UFSession = NXOpen.UF.UFSession;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// 删除电极基准体
    /// </summary>
    public class DeleteElectrodeBase
    {
        /// <summary>
        /// 电极基准体删除入口
        /// </summary>
        public static void Main()
        {
            var data = ElectrodeInfoEntrance.GetElectrodeBodyTags();
            if (data.Count == 0)
            {
                return;
            }

            //删除操作
            var deleteHelper = new DeleteElectrodeBaseHelper(data.ToArray());

            deleteHelper.ToDelete();
        }

        public static void MainDeleteProperty()
        {
            var data = ElectrodeInfoEntrance.GetElectrodeBodyTags(true);
            if (data.Count == 0)
            {
                return;
            }
            foreach (var tag in data)
            {
                DeleteBodyProperty(NXOpen.Utilities.NXObjectManager.Get(tag) as Body);
            }

        }

        /// <summary>
        /// 删除电极基础体属性
        /// </summary>
        /// <param name="electrodeBody"></param>
        public static void DeleteBodyProperty(Body electrodeBody)
        {
            CarveCharacters.DeleteCarveCharacters(electrodeBody.Tag);
            var baseAttr = new ElectrodeAttribute();

            PropertyTool.DeleteAttribute(electrodeBody, "Object_Type");

            var faces = electrodeBody.GetFaces();
            foreach (var item in faces)
            {
                // Every member of DatumFaceEnum is tried as an attribute name on each face, so a
                // face loses any datum marking it carried without the code knowing which one was
                // set.
                foreach (var type in Enum.GetValues(typeof(GalnoZo.DatumFaceEnum)))
                {
                    PropertyTool.DeleteAttribute(item, type.ToString());
                }
                PropertyTool.DeleteAttribute(item, "WorkpiecePos");
            }
        }

    }
}
