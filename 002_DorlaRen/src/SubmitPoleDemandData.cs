/*
 * Turns an electrode material bill into a list of demands, one per electrode, each matched to its
 * mould resource by id, with the bill's class and task ids stamped on each; SubmitPoleDemandResult
 * carries a bill type and barcode data.
 */
using GalnoZo.Server;
using DormeTia.Server;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DorlaRen
{
    public class SubmitPoleDemandData
    {
        public List<SubmitPoleDemand> SubmitPoleDemands { get; set; }

        public string BillId { get; set; } = string.Empty;

        public string Remark { get; set; } = string.Empty;

        public bool IsPrintProduceDemand { get; set; }

        public DateTime? MaterialsDemandDate { get; set; }

        /// <summary>
        /// Leaves SubmitPoleDemands null.
        /// </summary>
        public SubmitPoleDemandData()
        {

        }
        public SubmitPoleDemandData(ElectrodeMaterialBill emb, List<Mk_MouldRes> mrs)
        {
            SubmitPoleDemands = new List<SubmitPoleDemand>();
            this.BillId = emb.OrderNumber;
            this.MaterialsDemandDate = emb.DemandDate;
            this.Remark = emb.Remark;
            foreach (var ele in emb.Electrodes)
            {
                // Takes the first resource whose ResId equals the electrode id by ordinal
                // comparison; a missing one throws with the mould and electrode ids and no object
                // is returned.
                var mr = mrs.Where(m => m.ResId == ele.Electorde_ID).FirstOrDefault();
                if (mr == null)
                {
                    throw new Exception(string.Concat(emb.Mould_ID, "电极清单不存在!", ele.Electorde_ID));
                }
                var demand = new SubmitPoleDemand(ele, mr);
                demand.ClassBill = emb.ClassBill;
                demand.PrTaskBillId = emb.PrTaskBillId;
                SubmitPoleDemands.Add(demand);
            };

        }
    }

    public class SubmitPoleDemandResult
    {
        public string BillType { get; set; }

        public BarcodeDataDTO PrintBarcodeData { get; set; }
    }
}
