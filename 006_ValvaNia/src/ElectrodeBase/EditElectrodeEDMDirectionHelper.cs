/*
 * Applies the edits made in the electrode direction dialog and manages the preview objects drawn
 * for it. The helper holds the shared data and an ElectrodeEDMDirectionPreview built from it. The
 * dialog calls PreviewFixture and PreviewEDMDirection as values change. EDMDirCore calls Apply
 * after a valid OK, or ClearAllTags otherwise. Apply deletes temporary objects, then writes the
 * electrode ID as a name and adds discharge direction and fixture attributes, either in the
 * component's prototype part or on matching bodies in the work part.
 */
using GalnoZo.Utils;
using DormeTia;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeBase
{
    public class EditElectrodeEDMDirectionHelper
    {
        /// <summary>
        /// Used by Apply to set body names to the electrode ID.
        /// </summary>
        NXOpen.UF.UFSession theUFSession;
        public EditElectrodeEDMDirectionHelper(EditElectrodeEDMDirectionData data)
        {
            IsApplyed = false;
            theUFSession = NXOpen.UF.UFSession.GetUFSession();
            Data = data;

            EDMDirection = new ElectrodeEDMDirectionPreview(data);
        }

        EditElectrodeEDMDirectionData Data { get; set; }

        public ElectrodeEDMDirectionPreview EDMDirection { get; set; }

        public bool IsApplyed { get; set; }

        /// <summary>
        /// Removes preview objects first, then writes attributes. The fixture tag is kept only when
        /// fixture generation is on; the long pole and EDM head tags are always deleted.
        /// </summary>
        public void Apply()
        {
            if (!Data.FixtureData.IsFixtureGenerate)
            {
                Data.FixtureData.DelFixtureTag();
            }
            Data.FixtureData.DelLongPoleTag();
            Data.FixtureData.DelEDMHeadtag();
            EDMDirection.DelTmpEleBlocks();

            ElectrodeAttribute elecAtrributeEDM = Data.ElectrodeData.Attribute;
            MultiBodyElectrodeAttribute multiBodyElectrodeAttribute = null;
            // The multi-body attribute is read only for multi-body electrodes. It stays null
            // otherwise, and the body loop below tests for that.
            if (elecAtrributeEDM.Object_Type == ObjectTypeEnum.MultiBodiesElectrode)
            {
                multiBodyElectrodeAttribute = PropertyTool.GetProperty<MultiBodyElectrodeAttribute>(Data.ElectrodeNxObject);
            }

            ElectrodeFixtureAttribute electrodeFixtureAttribute = null;
            ElectrodeAttributeEDMDirection electrodeDischargeDirectionAttribute = null;
            // Both attribute objects are filled by CloneTool.Clone from the electrode's own
            // attribute.
            CloneTool.Clone(elecAtrributeEDM, ref electrodeFixtureAttribute);
            CloneTool.Clone(elecAtrributeEDM, ref electrodeDischargeDirectionAttribute);
            // For a component, the fixture attribute goes on the prototype part. The prototype is
            // made the work part while its layer 1 is searched, and Data.PartASM is restored as
            // the work part afterwards.
            if (Data.ElectrodeNxObject is NXOpen.Assemblies.Component)
            {
                Part asmComponent = Data.ElectrodeNxObject.Prototype as Part;
                PropertyTool.SetProperty(electrodeFixtureAttribute, asmComponent);
                PubTools.SetWorkPart(asmComponent);
                // Only the first body found on layer 1 is named and given the discharge direction
                // and fixture attributes.
                foreach (NXObject compBodyNxObject in asmComponent.Layers.GetAllObjectsOnLayer(1))
                {
                    if (compBodyNxObject is Body)
                    {
                        theUFSession.Obj.SetName(compBodyNxObject.Tag, elecAtrributeEDM.Electorde_ID);
                        PropertyTool.SetProperty(electrodeDischargeDirectionAttribute, compBodyNxObject);
                        PropertyTool.SetProperty(electrodeFixtureAttribute, compBodyNxObject);
                        break;
                    }
                }
                PubTools.SetWorkPart(Data.PartASM);
            }
            else
            {
                // Every same-layer electrode body gets the ID name and the fixture attribute. For
                // a multi-body electrode, only bodies with the same WorkpiecePosition also get the
                // direction. Example: a source at position 2 with bodies at positions 1 and 2
                // gives the direction to the position 2 body only.
                List<Body> bodies = EditElectrodeEDMDirection.GetIdenticalBody(Data.ElectrodeNxObject as Body);
                foreach (Body body in bodies)
                {
                    if (multiBodyElectrodeAttribute != null)
                    {
                        MultiBodyElectrodeAttribute multiBodyAttribute = PropertyTool.GetProperty<MultiBodyElectrodeAttribute>(body);
                        if (multiBodyAttribute.WorkpiecePosition == multiBodyElectrodeAttribute.WorkpiecePosition)
                        {
                            PropertyTool.SetProperty(electrodeDischargeDirectionAttribute, body);
                        }
                    }
                    else
                    {
                        PropertyTool.SetProperty(electrodeDischargeDirectionAttribute, body);
                    }
                    theUFSession.Obj.SetName(body.Tag, elecAtrributeEDM.Electorde_ID);
                    PropertyTool.SetProperty(electrodeFixtureAttribute, body);
                }

            }
        }

        public void PreviewFixture()
        {
            // Whether the fixture block is shown follows FixtureData.IsFixturePreview.
            EDMDirection.DwgFixtureBlock(Data.FixtureData.IsFixturePreview);
        }

        public void PreviewEDMDirection()
        {
            // Replaces the preview's body list with a single entry, the electrode body, before the
            // side-distance interference check is run.
            List<Tag> tags = new List<Tag>();
            tags.Add(Data.ElectrodeData.BodyObject.Tag);
            EDMDirection.TmpEleBlocks = tags;
            EDMDirection.SideDistanceIsInterfere();
        }

        public void ClearAllTags()
        {
            // After apply_cb has set IsApplyed, this method leaves every preview object in place.
            if (IsApplyed)
                return;
            EDMDirection.DelTmpEleBlocks();
            Data.FixtureData.ClearAllTags();
        }
    }
}
