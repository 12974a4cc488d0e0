/*
 * Describes one electrode demand line, built from an electrode material bill row and its matching
 * mould resource record. The constructor takes the three counts and the material flags from the
 * bill row. It takes the name, spec, size, clamping block, class id and workstation info from the
 * resource. SumQuantity totals the counts on each read.
 */
using GalnoZo.Config;
using DormeTia.Server;
using System;

namespace DorlaRen
{
    public class SubmitPoleDemand
    {

        public string ResId { get; set; } = string.Empty;

        public string ResName { get; set; } = string.Empty;

        public string Spec { get; set; } = string.Empty;

        public string Material { get; set; } = string.Empty;

        public int ClassId { get; set; }

        public int Quantity { get; set; }

        public bool MaterialsDemanding { get; set; } = true;

        public bool ProduceDemanding { get; set; } = true;

        public int QuantityA { get; set; }

        public int QuantityB { get; set; }

        public string Remark { get; set; } = string.Empty;

        public string MouldId { get; set; } = string.Empty;

        public string ClassBill { get; set; } = string.Empty;

        public string PrTaskBillId { get; set; } = string.Empty;

        public string Supplier { get; set; } = string.Empty;

        /// <summary>
        /// 电极精加工直径
        /// </summary>
        public string ElectrodeFineSize { get; set; } = string.Empty;

        public string ClampingBlock { get; set; } = string.Empty;

        /// <summary>
        /// 这里放MES生成电极条码时的MesMakeAttribute属性列表
        /// </summary>
        public string WorkstationInfo { get; set; } = string.Empty;

        public bool OnlyEDM { get; set; }

        public DateTime PlanDate { get; set; }

        /// <summary>
        /// Adds the fine, rough and semi-finish counts as the constructor maps them, so 2, 1 and 3
        /// give 6; the total is recomputed on every read.
        /// </summary>
        public int SumQuantity { get { return Quantity + QuantityA + QuantityB; } }

        public SubmitPoleDemand()
        {

        }

        /// <summary>
        /// Both arguments must be non-null; Supplier, PlanDate, OnlyEDM, ClassBill and PrTaskBillId
        /// are not set here.
        /// </summary>
        public SubmitPoleDemand(ElectrodeMaterialBillList ele, Mk_MouldRes mr)
        {
            this.ResId = ele.Electorde_ID;
            this.Quantity = ele.Fine_Count;
            this.QuantityA = ele.Rough_Count;
            this.QuantityB = ele.Semi_Finish_Count;
            Remark = ele.Remarks;
            MouldId = ele.Mould_ID;
            Material = ele.Materials;
            MaterialsDemanding = ele.MaterialsDemand;
            ProduceDemanding = ele.ProduceDemand;
            // A resource without a name gets one of two fixed names, chosen by whether its
            // benchmark type string equals the Middle member's name under a case-sensitive
            // comparison.
            if (string.IsNullOrEmpty(mr.ResName))
            {
                if (mr.BenchmarkType == CheckPointCenterTypeEnum.Middle.ToString())
                {
                    ResName = "StandardEle";
                }
                else
                {
                    ResName = "NonStandardEle";
                }
            }
            else
            {
                ResName = mr.ResName;
            }
            Spec = mr.Spec;
            ElectrodeFineSize = mr.ElectrodeFineSize;
            ClampingBlock = mr.ClampingBlock;
            ClassId = mr.Id;
            WorkstationInfo = mr.WorkstationInfo;
        }
    }
}
