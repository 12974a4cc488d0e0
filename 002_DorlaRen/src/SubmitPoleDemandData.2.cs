/*
 * Builds a submission from an electrode material bill. The bill number, demand date and remark are
 * copied. Each listed electrode is paired with the Mk_MouldRes whose ResId equals its id, forming
 * one SubmitPoleDemand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DormeTia.Server;

namespace DorlaRen
{
    public class SubmitPoleDemandData
    {
        /// <summary>
        /// 备料单ID
        /// </summary>
        public string BillId { get; set; } = string.Empty;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; } = string.Empty;

        /// <summary>
        /// 需求数量
        /// </summary>
        public List<SubmitPoleDemand> SubmitPoleDemands { get; set; }

        /// <summary>
        /// 是否打印生产需求单
        /// </summary>
        public bool IsPrintProduceDemand { get; set; }

        /// <summary>
        /// 需求日期
        /// </summary>
        public DateTime? MaterialsDemandDate { get; set; }

        /// <summary>
        /// With this constructor, SubmitPoleDemands stays null until it is set.
        /// </summary>
        public SubmitPoleDemandData()
        {
        }

        public SubmitPoleDemandData(ElectrodeMaterialBill emb, List<Mk_MouldRes> mrs)
        {
            SubmitPoleDemands = new List<SubmitPoleDemand>();
            BillId = emb.OrderNumber;
            MaterialsDemandDate = emb.DemandDate;
            Remark = emb.Remark;
            foreach (ElectrodeMaterialBillList ele in emb.Electrodes)
            {
                // If ids repeat, the first matching resource is used; a missing one throws, and
                // the demands already built are lost with the failed construction.
                Mk_MouldRes m = mrs.Where(t => t.ResId == ele.Electorde_ID).FirstOrDefault();
                if (m == null)
                {
                    throw new Exception(emb.Mould_ID + "电极清单不存在!" + ele.Electorde_ID);
                }
                SubmitPoleDemands.Add(new SubmitPoleDemand(ele, m));
            }
        }
    }

}
