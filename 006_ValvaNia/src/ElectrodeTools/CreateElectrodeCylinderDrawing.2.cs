/*
 * Drives the electrode cylinder preview from CreateElectrodeCylinderData and then finishes it.
 * PreviewBlock recalculates the data, creates or updates one CreateCylinderGraphic, and copies its
 * body tag back into the data. CreateBodySubtract then uses that tag to subtract against the
 * selected bodies, optionally sets the layer, and removes the parameters. PreviewBlock must run
 * first so that Data.CylinderBodyTag is set.
 */
using ValvaNia.Utils;
using ValvaNia.Utils.Entity;
using NXOpen;
using NXOpen.UF;
using System;

namespace ValvaNia.ElectrodeTools
{
    /// <summary>
    /// 创建端面点定义柱体
    /// </summary>
    public class CreateElectrodeCylinderDrawing
    {
        public CreateElectrodeCylinderData Data { get; set; }

        CreateCylinderGraphic _createCylinderGraphic;

        private UFSession theUfSession;

        public CreateElectrodeCylinderDrawing(CreateElectrodeCylinderData data)
        {
            
            theUfSession = UFSession.GetUFSession();
            Data = data;
        }
        public void PreviewBlock()
        {
            Data.CyCalcData();
            // A graphic with no body, e.g. after a non-positive size, is replaced by a new one
            // rather than updated.
            if (_createCylinderGraphic == null || _createCylinderGraphic.CylinderBodyTag == Tag.Null)
            {
                _createCylinderGraphic = new CreateCylinderGraphic(
                    "EleCylinder",Data.Cysize, Data.CylinderP3, Data.CylinderM3);
            }
            else
            {
                _createCylinderGraphic.CylinderSize = Data.Cysize;
                _createCylinderGraphic.CylinderCenterPosition = Data.CylinderP3;
                _createCylinderGraphic.UpdateDirection(Data.CylinderM3);
                _createCylinderGraphic.UpdateGraphic();
            }
            // ForceUpdateAppearance reapplies colour and translucency even when the setters saw no
            // change, which covers a body that was just rebuilt.
            _createCylinderGraphic.CylinderColor=Data.Color;
            _createCylinderGraphic.Translucency=Data.BodyTransparent;
            Data.CylinderBodyTag = _createCylinderGraphic.CylinderBodyTag;
            _createCylinderGraphic.ForceUpdateAppearance();
        }
        /// <summary>
        /// 相减预览的柱体到电极
        /// </summary>
        public void CreateBodySubtract()
        {
            try
            {
                if (Data.BoolSubtract)
                {
                    Tag substrctedBodyTag;
                    foreach (var tag in Data.SelectBodyTags)
                    {
                        // The cylinder body is the first argument and each selected body the
                        // second; the last flag retains the selected bodies but not the component
                        // bodies.
                        theUfSession.Modl.SubtractBodiesWithRetainedOptions(Data.CylinderBodyTag,tag,false,true,out substrctedBodyTag);
                    }
                    foreach (var tag in Data.SelectComponentBodyTags){
                        theUfSession.Modl.SubtractBodiesWithRetainedOptions(Data.CylinderBodyTag,tag,false,false,out substrctedBodyTag);
                    }
                }
                if (Data.LayerOption == CreateElectrodeCylinderData.LayerOptionType.AssignLayer)
                {
                    theUfSession.Obj.SetLayer(Data.CylinderBodyTag, Data.Layer);
                }
            }
            catch (Exception) { }
            try
            {
                // Runs in its own try, so parameters are removed even when the subtraction threw.
                theUfSession.Modl.DeleteBodyParms(new Tag[1] { Data.CylinderBodyTag });
            }
            catch (Exception) { }
            // Dropping the helper leaves the finished cylinder in the part; the next PreviewBlock
            // builds a fresh one.
            _createCylinderGraphic=null;
        }
    }
}
