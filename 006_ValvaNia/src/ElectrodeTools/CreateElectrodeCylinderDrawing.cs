/*
 * Keeps the preview cylinder graphic in step with the shared data and turns it into the final
 * body. PreviewBlock recomputes the data, then either creates a CreateCylinderGraphic or updates
 * the existing one, and records its body tag in the data for selection filtering and Apply.
 * CreateBodySubtract optionally subtracts the cylinder from the selected bodies, moves it to the
 * chosen layer, removes its feature parameters and drops the graphic.
 */
using NXOpen;
using NXOpen.UF;
using static ValvaNia.ElectrodeTools.CreateElectrodeCylinderData;

namespace ValvaNia.ElectrodeTools
{
    public class CreateElectrodeCylinderDrawing
    {
        public CreateElectrodeCylinderData Data
        {
            get; set;
        }

        private CreateCylinderGraphic cCylinderGDI;
        private UFSession ufs = UFSession.GetUFSession();

        public CreateElectrodeCylinderDrawing(CreateElectrodeCylinderData data)
        {
            Data = data;
        }

        public void PreviewBlock()
        {
            Data.CyCalcData();

            // A graphic whose body tag is null is rebuilt rather than updated.
            if (cCylinderGDI == null || cCylinderGDI.CylinderBodyTag == Tag.Null)
            {
                cCylinderGDI = new CreateCylinderGraphic("EleCylinder", Data.Cysize, Data.CylinderP3, Data.CylinderM3);
            }
            else
            {
                cCylinderGDI.CylinderSize = Data.Cysize;
                cCylinderGDI.CylinderCenterPosition = Data.CylinderP3;
                cCylinderGDI.UpdateDirection(Data.CylinderM3);
                cCylinderGDI.UpdateGraphic();
            }

            cCylinderGDI.CylinderColor = Data.Color;
            cCylinderGDI.Translucency = Data.BodyTransparent;
            // The tag is copied back on every preview, so filter_cb and Apply refer to the body
            // currently shown.
            Data.CylinderBodyTag = cCylinderGDI.CylinderBodyTag;
            cCylinderGDI.ForceUpdateAppearance();
        }

        public void CreateBodySubtract()
        {
            Tag boolResultTag;
            try
            {
                if (Data.BoolSubtract)
                {
                    // The cylinder is passed as the target and each selected body as the tool. The
                    // local and component loops differ only in the last retain flag.
                    foreach (Tag t in Data.SelectBodyTags)
                    {
                        ufs.Modl.SubtractBodiesWithRetainedOptions(Data.CylinderBodyTag, t, false, true, out boolResultTag);
                    }
                    foreach (Tag t in Data.SelectComponentBodyTags)
                    {
                        ufs.Modl.SubtractBodiesWithRetainedOptions(Data.CylinderBodyTag, t, false, false, out boolResultTag);
                    }
                }
                // With WorkLayer, the body keeps whatever layer it was created on.
                if (Data.LayerOption == LayerOptionType.AssignLayer)
                {
                    ufs.Obj.SetLayer(Data.CylinderBodyTag, Data.Layer);
                }
            }
            catch (System.Exception)
            {

            }
            // This runs even when the block above threw, since each block catches its own
            // exceptions and continues.
            try
            {
                ufs.Modl.DeleteBodyParms(new[] { Data.CylinderBodyTag });
            }
            catch (System.Exception)
            {
            }
            // Dropping the graphic makes the next PreviewBlock build a new cylinder instead of
            // updating the finished one.
            cCylinderGDI = null;
        }
    }
}
