/*
 * Drives the electrode block preview and then turns it into a final body. PreviewBlock
 * recalculates the data, creates or edits a CreateBlockGraphic block, and records its body tag
 * back into the data. CreateBodySubtract then subtracts the selected bodies from that block,
 * optionally moves it to a layer, and strips its feature parameters.
 */
using NXOpen;
using NXOpen.UF;
using ValvaNia.Utils;
using ValvaNia.Entity;

namespace ValvaNia.ElectrodeTools
{
    public class CreateElectrodeBodyDrawing
    {
        public CreateElectrodeBodyData Data { get; set; }
        private CreateBlockGraphic graphic;
        private UFSession UFS;

        public CreateElectrodeBodyDrawing(CreateElectrodeBodyData data)
        {
            UFS = UFSession.GetUFSession();

            Data = data;
        }
        public void PreviewBlock()
        {
            Data.CalcData();
            // A missing graphic or a null body tag means the block was cleared or finished, so a
            // new graphic is built. Otherwise only the size and position are pushed and applied.
            if (graphic == null || graphic.BoxBodyTag == Tag.Null)
            {
                graphic = new CreateBlockGraphic("EleBody", Data.Bsize, Data.P3, Data.M3);
            }
            else
            {
                graphic.BoxSize = Data.Bsize;
                graphic.BoxCenterPosition = Data.P3;
                graphic.UpDateGraphic();
            }
            graphic.BoxColor = Data.Color;
            graphic.Translucency = Data.BodyTransparent;
            Data.BoxBodyTag = graphic.BoxBodyTag;
        }

        public void CreateBodySubtract()
        {
            try
            {
                if (Data.BoolSubtract)
                {
                    foreach (Tag T in Data.SelectBodyTags)
                    {
                        // The block is the target and is not retained. Bodies from the work part
                        // are retained as tools, while component bodies below are not.
                        UFS.Modl.SubtractBodiesWithRetainedOptions(Data.BoxBodyTag, T,
                            false, true, out Tag t2);
                    }
                    foreach (Tag T in Data.SelectComponentBodyTags)
                    {
                        UFS.Modl.SubtractBodiesWithRetainedOptions(Data.BoxBodyTag, T,
                            false, false, out Tag t2);
                    }
                }
                if (Data.LayerOption == CreateElectrodeBodyData.LayerOptionType.AssignLayer)
                {
                    UFS.Obj.SetLayer(Data.BoxBodyTag, Data.Layer);
                }
            }
            catch (System.Exception)
            {
            }
            // This runs even if the subtraction or the layer step failed, because errors above are
            // caught and ignored.
            try
            {
                //移除实体的特征参数
                UFS.Modl.DeleteBodyParms(new Tag[] { Data.BoxBodyTag });
            }
            catch (System.Exception)
            {
            }
            // Dropping the graphic makes the next PreviewBlock build a new block instead of
            // editing the finished body.
            graphic = null;
        }
    }
}
