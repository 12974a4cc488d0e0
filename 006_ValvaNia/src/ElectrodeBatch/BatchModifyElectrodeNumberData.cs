/*
 * Holds the dialog state for renumbering electrodes in a batch. initData fills Electrodeles,
 * either from every electrode or from the selection only, and seeds the layer range and number
 * from that list. ChangeElectrodeles must be non-empty for VerifyData to pass. ToRename then
 * writes each new ID to the bodies' attributes and names, and can also rename matching layer
 * categories in the work part.
 */
using GalnoZo.Utils;
using DormeTia;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Utils;
using NXOpen;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.ElectrodeBatch
{
    public class BatchModifyElectrodeNumberData
    {
        public ProcessTypeEnum ProcessType { get; set; }

        public List<TaggedObject> SelectElectrodes { get; set; }
        public bool CreateLayerName { get; set; }
        public int StartLayer { get; set; }
        public int EndLayer { get; set; }
        public bool SkipNullLayer { get; set; }
        public string ElectrodeNumber { get; set; }

        public List<ElectrodeleBodyData> Electrodeles { get; set; }
        public List<ElectrodeleBodyData> ChangeElectrodeles { get; set; }
        public BatchModifyElectrodeNumberData()
        {
            SelectElectrodes = new List<TaggedObject>();
            Electrodeles = new List<ElectrodeleBodyData>();
            ChangeElectrodeles = new List<ElectrodeleBodyData>();
        }

        /// <summary>
        /// SpecifyLayer takes every electrode from ElectrodeBodyClass, and any other process type
        /// uses SelectElectrodes only.
        /// </summary>
        public void initData()
        {
            ElectrodeBodyClass eClass = new ElectrodeBodyClass();
            if (this.ProcessType == ProcessTypeEnum.SpecifyLayer)
            {
                this.Electrodeles.Clear();
                this.Electrodeles.AddRange(eClass.GetAllElectrodes());
            }
            else
            {
                this.Electrodeles.Clear();
                this.Electrodeles.AddRange(eClass.GetAllElectrodes(this.SelectElectrodes));
            }
            if (this.Electrodeles != null && this.Electrodeles.Count > 0)
            {
                // The defaults come from the first and last list entries, so the range follows the
                // list's order rather than a sorted minimum and maximum.
                StartLayer = this.Electrodeles[0].Layer;
                EndLayer = this.Electrodeles[this.Electrodeles.Count - 1].Layer;
                ElectrodeNumber = this.Electrodeles[0].Attribute.Electorde_ID;
            }
        }

        public bool VerifyData()
        {
            return this.ChangeElectrodeles.Count > 0;
        }

        public void ToRename()
        {
            var renamedCategories = new HashSet<Tag>();
            foreach (var item in this.ChangeElectrodeles)
            {
                string oldName = item.Attribute.Electorde_ID;
                // Only the copy gets the new ID, and oldName was read before the change, so it can
                // still be matched against categories below.
                var copyAtt = CloneTool.ToClone<ElectrodeAttribute>(item.Attribute);
                copyAtt.Electorde_ID = item.NewName;
                foreach (var bodyItem in item.Bodys)
                {
                    PropertyTool.SetProperty(copyAtt, bodyItem);
                    bodyItem.SetName(item.NewName);
                }
                if (this.CreateLayerName)
                {
                    // The categories are scanned again for each changed electrode.
                    foreach (Layer.Category layerItem in Session.GetSession().Parts.Work.LayerCategories)
                    {
                        // Only a category whose name equals the old ID is renamed, and each
                        // category is renamed at most once per run.
                        if (layerItem.Name == oldName && !renamedCategories.Contains(layerItem.Tag))
                        {
                            // Because the name equals oldName, the replace gives exactly
                            // item.NewName.
                            string newLayerName = layerItem.Name.Replace(oldName, item.NewName);
                            layerItem.SetName(newLayerName);
                            renamedCategories.Add(layerItem.Tag);
                        }
                    }
                }
            }
        }
    }
}
