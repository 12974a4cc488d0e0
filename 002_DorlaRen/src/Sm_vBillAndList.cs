/*
 * Describes one row of the Sm_vBillAndList view. The constants give the column list and view name
 * for building queries, and the properties hold the mapped values in the same order as the select
 * list. CraftBoolean and Dynamic are the exceptions: they appear in neither query, so they stay at
 * their defaults when a row is read through these statements.
 */
namespace DorlaRen
{
    public class Sm_vBillAndList
    {
        /// <summary>
        /// Has no WHERE or ORDER BY clause, so on its own it returns every row of the view in no
        /// guaranteed order.
        /// </summary>
        public const string SqlText = "select BillId,BillType,State,WorkBill,WorkDate,Audit,AuditDate,Depot,ClassObject,Partaker,Remark,CountSum,MoneySum,MoneySumA,MoneySumB,PlanDate,ClassBill,BillGui,BillListId,ResId,ResType,ResName,Spec,Material,Unit,Quantity,UnitPrice,MoneySums,Tax,NotTaxMoney,ListState,ListRemark,ClassId,QuantityA,QuantityB,QuantityC,ClassResId,ClassCount,ClassBit,ClassDate,ClosedState,AccountsType,ServerBill,CountSumA,EndDate,StartDate,Effective,BatchNo,DecimalA,DecimalB,DecimalC,DecimalD,DecimalE,IntA,RemarkB,IsBatch,Currency,ExchangeRate,BarcodeId,ListPlanDate,ListCurrentSiteUser,DecimalF,DecimalG,ListClassDate,RemarkD,RemarkC From Sm_vBillAndList";
        /// <summary>
        /// A format template where {0} is the row limit: string.Format(SqlTextTop, 50) yields
        /// select top 50 followed by the same columns, and TOP is SQL Server syntax.
        /// </summary>
        public const string SqlTextTop = "select top {0} BillId,BillType,State,WorkBill,WorkDate,Audit,AuditDate,Depot,ClassObject,Partaker,Remark,CountSum,MoneySum,MoneySumA,MoneySumB,PlanDate,ClassBill,BillGui,BillListId,ResId,ResType,ResName,Spec,Material,Unit,Quantity,UnitPrice,MoneySums,Tax,NotTaxMoney,ListState,ListRemark,ClassId,QuantityA,QuantityB,QuantityC,ClassResId,ClassCount,ClassBit,ClassDate,ClosedState,AccountsType,ServerBill,CountSumA,EndDate,StartDate,Effective,BatchNo,DecimalA,DecimalB,DecimalC,DecimalD,DecimalE,IntA,RemarkB,IsBatch,Currency,ExchangeRate,BarcodeId,ListPlanDate,ListCurrentSiteUser,DecimalF,DecimalG,ListClassDate,RemarkD,RemarkC From Sm_vBillAndList";
        /// <summary>
        /// The view name, matching the FROM clause of both queries.
        /// </summary>
        public const string TableName = "Sm_vBillAndList";
        /// <summary>
        /// String properties with an initializer start as string.Empty and keep it when JsonHelper
        /// ignores a JSON null, so such rows hold empty strings rather than null.
        /// </summary>
        public string BillId { get; set; } = string.Empty;
        public string BillType { get; set; } = string.Empty;
        public string State { get; set; } = string.Empty;
        public string WorkBill { get; set; } = string.Empty;
        /// <summary>
        /// DateTime properties have no initializer and read as DateTime.MinValue when unset;
        /// decimal and int properties start at 0.
        /// </summary>
        public System.DateTime WorkDate { get; set; }
        public string Audit { get; set; } = string.Empty;
        public System.DateTime AuditDate { get; set; }
        public string Depot { get; set; } = string.Empty;
        public string ClassObject { get; set; } = string.Empty;
        public string Partaker { get; set; } = string.Empty;
        public string Remark { get; set; } = string.Empty;
        public decimal CountSum { get; set; }
        public decimal MoneySum { get; set; }
        public decimal MoneySumA { get; set; }
        public decimal MoneySumB { get; set; }
        public System.DateTime PlanDate { get; set; }
        public string ClassBill { get; set; } = string.Empty;
        public string BillGui { get; set; } = string.Empty;
        public string BillListId { get; set; } = string.Empty;
        public string ResId { get; set; } = string.Empty;
        public string ResType { get; set; } = string.Empty;
        public string ResName { get; set; } = string.Empty;
        public string Spec { get; set; } = string.Empty;
        public string Material { get; set; } = string.Empty;
        public string Unit { get; set; } = string.Empty;
        public decimal Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal MoneySums { get; set; }
        public decimal Tax { get; set; }
        public decimal NotTaxMoney { get; set; }
        public string ListState { get; set; } = string.Empty;
        public string ListRemark { get; set; } = string.Empty;
        public string ClassId { get; set; } = string.Empty;
        public decimal QuantityA { get; set; }
        public decimal QuantityB { get; set; }
        public decimal QuantityC { get; set; }
        public string ClassResId { get; set; } = string.Empty;
        public int ClassCount { get; set; }
        /// <summary>
        /// The explicit false matches the type's default value.
        /// </summary>
        public bool ClassBit { get; set; } = false;
        public System.DateTime ClassDate { get; set; }
        public string ClosedState { get; set; } = string.Empty;
        public string AccountsType { get; set; } = string.Empty;
        public string ServerBill { get; set; } = string.Empty;
        public decimal CountSumA { get; set; }
        public System.DateTime EndDate { get; set; }
        public System.DateTime StartDate { get; set; }
        public int Effective { get; set; }
        public string BatchNo { get; set; } = string.Empty;
        public decimal DecimalA { get; set; }
        public decimal DecimalB { get; set; }
        public decimal DecimalC { get; set; }
        public decimal DecimalD { get; set; }
        public decimal DecimalE { get; set; }
        public int IntA { get; set; }
        public string RemarkB { get; set; } = string.Empty;
        public bool IsBatch { get; set; }
        public string Currency { get; set; } = string.Empty;
        public decimal ExchangeRate { get; set; }
        /// <summary>
        /// Unlike most string properties, BarcodeId has no initializer and starts as null.
        /// </summary>
        public string BarcodeId { get; set; }
        public System.DateTime ListPlanDate { get; set; }
        public string ListCurrentSiteUser { get; set; } = string.Empty;
        public decimal DecimalF { get; set; }
        public decimal DecimalG { get; set; }
        public System.DateTime ListClassDate { get; set; }
        public bool CraftBoolean { get; set; } = false;
        /// <summary>
        /// Dynamic also has no initializer and starts as null.
        /// </summary>
        public string Dynamic { get; set; }
        public string RemarkD { get; set; } = string.Empty;
        public string RemarkC { get; set; } = string.Empty;
        /// <summary>
        /// The parameterless constructor lets Json.NET and reflection-based mappers create an
        /// instance and then assign its properties.
        /// </summary>
        public Sm_vBillAndList()
        {
        }
    }
}
