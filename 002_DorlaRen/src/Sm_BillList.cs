/*
 * Holds one line row of the Sm_BillList table, with SqlText listing the columns read and TableName
 * the table. Besides the mapped columns it carries properties SqlText does not read, among them
 * Stock, DataState for change tracking through IDataState, selection flags, craft text and three
 * electrode counts. EDMDataInfo is its only computed member and formats those three counts into
 * one text.
 */
using System;
using DorlaRen.Interface;

namespace DorlaRen
{
    public class Sm_BillList : IDataState
    {
        /// <summary>
        /// Each column named here matches a property of the same name; there is no WHERE clause, so
        /// callers must add their own filter to read one bill's lines.
        /// </summary>
        public const string SqlText = "select BillListId,BillGui,ResId,ResType,ResName,Spec,Material,Unit,Quantity,UnitPrice,MoneySum,Tax,NotTaxMoney,State,Remark,ClassId,QuantityA,QuantityB,QuantityC,StartDate,EndDate,BatchNo,Effective,DecimalA,DecimalB,DecimalC,DecimalD,DecimalE,IntA,RemarkB,IsBatch,BarcodeId,CurrentSiteUser,PlanDate,DecimalF,DecimalG,RemarkC,RemarkD From Sm_BillList";
        public const string TableName = "Sm_BillList";
        public Sm_BillList()
        {
        }
        public string BillListId { get; set; } = string.Empty;
        public string BillGui { get; set; } = string.Empty;
        public string ResId { get; set; } = string.Empty;
        public string ResType { get; set; } = string.Empty;
        /// <summary>
        /// 电极 选择料号 需要去除 [电极] 否则工艺资源获取失败
        /// </summary>
        public string ResName { get; set; } = string.Empty;
        public string Spec { get; set; } = string.Empty;
        public string Material { get; set; } = string.Empty;
        public string Unit { get; set; } = string.Empty;
        public decimal Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal MoneySum { get; set; }
        public decimal Tax { get; set; }
        public decimal NotTaxMoney { get; set; }
        public string State { get; set; } = string.Empty;
        public string Remark { get; set; } = string.Empty;
        public decimal QuantityA { get; set; }
        public decimal QuantityB { get; set; }
        public decimal QuantityC { get; set; }
        public string ClassId { get; set; } = string.Empty;
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string BatchNo { get; set; } = string.Empty;
        public decimal Effective { get; set; }
        public decimal DecimalA { get; set; }
        public decimal DecimalB { get; set; }
        public decimal DecimalC { get; set; }
        public decimal DecimalD { get; set; }
        public decimal DecimalE { get; set; }
        public int IntA { get; set; }
        public string RemarkB { get; set; } = string.Empty;
        /// <summary>
        /// IsBatch starts false, and BarcodeId and CurrentSiteUser start empty until read from
        /// their columns.
        /// </summary>
        public bool IsBatch { get; set; } = false;
        public string BarcodeId { get; set; } = string.Empty;
        public string CurrentSiteUser { get; set; } = string.Empty;
        public object Tag { get; set; }
        public decimal Stock { get; set; }
        /// <summary>
        /// DataState starts as None and is not a column, so rows read through SqlText are not
        /// marked as changed.
        /// </summary>
        public DataStateEnum DataState { get; set; } = DataStateEnum.None;
        public int Average { get; set; }
        public bool Selected { get; set; }
        public DateTime? PlanDate { get; set; }
        public DateTime? InSiteDate { get; set; }
        public string Equipment { get; set; }
        public string ClassStaff { get; set; }
        public DateTime? ClassDate { get; set; }
        public bool IsMainMaterial { get; set; }
        public int isOld { get; set; }
        public string CraftRemark { get; set; }
        public string CraftContent { get; set; }
        public bool IsPlan { get; set; }
        public decimal UserTime { get; set; }
        public string AccountsType { get; set; }
        /// <summary>
        /// IsChekRes and IsMake start true and are not columns, so they stay true unless code
        /// clears them.
        /// </summary>
        public bool IsChekRes { get; set; } = true;
        public bool IsMake { get; set; } = true;
        public string MouldId { get; set; }
        public decimal DecimalF { get; set; }
        public decimal DecimalG { get; set; }
        public string RemarkC { get; set; } = string.Empty;
        public string RemarkD { get; set; } = string.Empty;
        /// <summary>
        /// The three electrode counts are not columns and start at zero; they feed EDMDataInfo.
        /// </summary>
        public int ElectrodeAll { get; set; }
        public int ElectrodeOK { get; set; }
        public int ElectrodeEDM { get; set; }
        /// <summary>
        /// Rebuilt on every read from the three counts, slash-separated in all, OK, EDM order.
        /// Example: 10, 7 and 3 give "10/7/3"; an untouched row gives "0/0/0".
        /// </summary>
        public string EDMDataInfo
        {
            get
            {
                return $"{ElectrodeAll}/{ElectrodeOK}/{ElectrodeEDM}";
            }
        }
        /// <summary>
        /// ElectrodeBarcodeId is not a column in SqlText and starts as an empty string.
        /// </summary>
        public string ElectrodeBarcodeId { get; set; } = string.Empty;
    }
}
