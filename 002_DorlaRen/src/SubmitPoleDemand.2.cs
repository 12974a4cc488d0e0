using System;
using DormeTia.Server;

namespace DorlaRen
{
    public class SubmitPoleDemand
    {
        /// <summary>
        /// 制造ID
        /// </summary>
        public string ResId { get; set; } = string.Empty;
        /// <summary>
        /// 电极名称
        /// </summary>
        public string ResName { get; set; } = string.Empty;
        /// <summary>
        /// 规格
        /// </summary>
        public string Spec { get; set; } = string.Empty;
        /// <summary>
        /// 材料
        /// </summary>
        public string Material { get; set; } = string.Empty;
        /// <summary>
        /// Filled from the mould resource's Id, not from a class table.
        /// </summary>
        public int ClassId { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public int Quantity { get; set; }
        /// <summary>
        /// 粗数量
        /// </summary>
        public int QuantityA { get; set; }
        /// <summary>
        /// 中数量
        /// </summary>
        public int QuantityB { get; set; }
        /// <summary>
        /// 物料需求
        /// </summary>
        public bool MaterialsDemanding { get; set; } = true;
        ///<summary>
        ///生产需求
        ///</summary>
        public bool ProduceDemanding { get; set; } = true;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; } = string.Empty;
        ///<summary>
        ///模具ID
        ///</summary>
        public string MouldId { get; set; } = string.Empty;
        /// <summary>
        /// 备料单号
        /// </summary>
        public string ClassBill { get; set; } = string.Empty;
        /// <summary>
        /// 供应商
        /// </summary>
        public string Supplier { get; set; } = string.Empty;
        /// <summary>
        /// 电极精度
        /// </summary>
        public string ElectrodeFineSize { get; set; } = string.Empty;
        /// <summary>
        /// 基准夹具
        /// </summary>
        public string ClampingBlock { get; set; } = string.Empty;
        /// <summary>
        /// 工位信息
        /// </summary>
        public string WorkstationInfo { get; set; } = string.Empty;

        /// <summary>
        /// 默认构造
        /// </summary>
        public SubmitPoleDemand()
        {

        }

        /// <summary>
        /// Fine, rough and semi-finished counts go to Quantity, QuantityA and QuantityB
        /// respectively. The name, spec and clamping data come from the matching mould resource.
        /// </summary>
        public SubmitPoleDemand(ElectrodeMaterialBillList ele, Mk_MouldRes mr)
        {
            ResId = ele.Electorde_ID;
            Quantity = ele.Fine_Count;
            QuantityA = ele.Rough_Count;
            QuantityB = ele.Semi_Finish_Count;
            Remark = ele.Remarks;
            MouldId = ele.Mould_ID;
            Material = ele.Materials;
            ResName = mr.ResName;
            Spec = mr.Spec;
            ElectrodeFineSize = mr.ElectrodeFineSize;
            ClampingBlock = mr.ClampingBlock;
            ClassId = mr.Id;
            WorkstationInfo = mr.WorkstationInfo;
        }
        /// <summary>
        /// 数量总计
        /// </summary>
        public int SumQuantity => Quantity + QuantityA + QuantityB;

        ///<summary>
        ///只有电火花
        ///</summary>
        public bool OnlyEDM { get; set; }

        ///<summary>
        ///计划生日期
        ///</summary>
        public DateTime PlanDate { get; set; }
    }
}
