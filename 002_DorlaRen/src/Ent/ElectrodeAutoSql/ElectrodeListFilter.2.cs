/*
 * Query filter for electrode lists. It can be filled directly or built from a
 * DormeTia.Server.ElectrodeInfoListFilter. In that case the source's date-type enum becomes a
 * Chinese stage label stored as a string: submit, material, process, check, discharge, in or out.
 * The source's filter type is stored by its enum name.
 */
using System;
using DorlaRen;

namespace Ent.ElectrodeAutoSql
{
    /// <summary>
    /// 电极制造列表查询
    /// </summary>
    public class ElectrodeListFilter
    {
        /// <summary>
        /// 关键字
        /// </summary>
        public string Keyword { get; set; }
        public string LoadType { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string DateType { get; set; }
        public ResDataTypeEnum ResDateType { get; set; }
        /// <summary>
        /// 是否导出不带RFID的
        /// </summary>
        public bool IsLoadRFIDNot { get; set; }
        /// <summary>
        /// 筛选器。
        /// </summary>
        public ElectrodeListFilter()
        {
        }
        public ElectrodeListFilter(DormeTia.Server.ElectrodeInfoListFilter infoListFilter)
        {
            Keyword = infoListFilter.Keyword;
            // The source's StartDate and EndDate are nullable and read with .Value, so both must
            // be set or construction throws InvalidOperationException.
            StartDate = infoListFilter.StartDate.Value;
            EndDate = infoListFilter.EndDate.Value;
            // A date type not listed below leaves DateType null.
            switch (infoListFilter.DateType)
            {
                case DormeTia.ElectrodeListDateTypeEnum.Submit:
                    DateType = "提交";
                    break;
                case DormeTia.ElectrodeListDateTypeEnum.Material:
                    DateType = "备料";
                    break;
                case DormeTia.ElectrodeListDateTypeEnum.Process:
                    DateType = "加工";
                    break;
                case DormeTia.ElectrodeListDateTypeEnum.Check:
                    DateType = "检测";
                    break;
                case DormeTia.ElectrodeListDateTypeEnum.Discharge:
                    DateType = "放电";
                    break;
                case DormeTia.ElectrodeListDateTypeEnum.In:
                    DateType = "入库";
                    break;
                case DormeTia.ElectrodeListDateTypeEnum.Out:
                    DateType = "出库";
                    break;
            }
            // ToString gives the enum member's name, or its number if the value has no named
            // member.
            LoadType = infoListFilter.FilterType.ToString();
        }
    }
}
