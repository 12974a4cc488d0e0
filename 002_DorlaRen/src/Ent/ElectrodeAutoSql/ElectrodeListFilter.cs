/*
 * Query filter for the electrode task list, plus two comparers for El_vPoleInfoAndMouldRes rows.
 * The filter can be built from an ElectrodeInfoListFilter by copying its keyword and dates and
 * turning its date-type enum into the stage label that DateType holds. One comparer orders rows by
 * SortId; the other orders them by PoleType descending, then by PoleId and PoleName ascending.
 * Both comparers place null rows before non-null ones.
 */
using System;
using DormeTia;
using DormeTia.Server;
using DorlaRen;

namespace Ent.ElectrodeAutoSql
{
    /// <summary>
    ///  电极任务单
    /// </summary>
    public class ElectrodeListFilter
    {
        /// <summary>
        /// 模糊查询
        /// </summary>
        public string Keyword { get; set; }

        /// <summary>
        /// 条件种类
        /// </summary>
        public string LoadType { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// 时间类型(提交,备料,加工,检测,放电,入库,出库)
        /// </summary>
        public string DateType { get; set; }

        public ResDataTypeEnum ResDateType { get; set; }

        /// <summary>
        /// 加载RFID信息为Not Null的电极(主要用来查询RFID数据是否上传)
        /// </summary>
        public bool IsLoadRFIDNot { get; set; }

        public ElectrodeListFilter()
        {
        }

        /// <summary>
        /// Only Keyword, the two dates, DateType and LoadType are copied; ResDateType and
        /// IsLoadRFIDNot keep their defaults.
        /// </summary>
        public ElectrodeListFilter(ElectrodeInfoListFilter infoListFilter)
        {
            this.Keyword = infoListFilter.Keyword;
            this.StartDate = infoListFilter.StartDate.Value;
            this.EndDate = infoListFilter.EndDate.Value;
            // Each of the seven enum values maps to one stage label; any other value leaves
            // DateType null.
            switch (infoListFilter.DateType)
            {
                case ElectrodeListDateTypeEnum.Submit:
                    this.DateType = "提交";
                    break;
                case ElectrodeListDateTypeEnum.Preparation:
                    this.DateType = "备料";
                    break;
                case ElectrodeListDateTypeEnum.Processing:
                    this.DateType = "加工";
                    break;
                case ElectrodeListDateTypeEnum.Detection:
                    this.DateType = "检测";
                    break;
                case ElectrodeListDateTypeEnum.EDM:
                    this.DateType = "放电";
                    break;
                case ElectrodeListDateTypeEnum.Warehousing:
                    this.DateType = "入库";
                    break;
                case ElectrodeListDateTypeEnum.Outbound:
                    this.DateType = "出库";
                    break;
            }

            this.LoadType = infoListFilter.FilterType.ToString();


        }
    }

    /// <summary>
    /// 电极任务单排序（按Sort）
    /// </summary>
    public class El_vPoleInfoAndMouldResComparerBySort : System.Collections.Generic.IComparer<El_vPoleInfoAndMouldRes>
    {
        /// <summary>
        /// Null sorts first, then SortId ascending; for example, a row with SortId 3 comes before
        /// one with SortId 7.
        /// </summary>
        public int Compare(El_vPoleInfoAndMouldRes x, El_vPoleInfoAndMouldRes y)
        {
            if (x is null)
            {
                if (y is null)
                    return 0;
                else
                    return -1;
            }
            else if (y is null)
                return 1;
            else
                return x.SortId.CompareTo(y.SortId);
        }
    }

    /// <summary>
    /// 电极任务单排序
    /// </summary>
    public class El_vPoleInfoAndMouldResComparer : System.Collections.Generic.IComparer<El_vPoleInfoAndMouldRes>
    {
        public int Compare(El_vPoleInfoAndMouldRes x, El_vPoleInfoAndMouldRes y)
        {
            if (x is null)
            {
                if (y is null)
                    return 0;
                else
                    return -1;
            }
            else if (y is null)
                return 1;
            else
            {
                // This result is negated below, so PoleType sorts descending: "R".CompareTo("F")
                // is positive, the negation makes it negative, and the "R" row comes first.
                var comparison = x.PoleType.CompareTo(y.PoleType);
                if (comparison == 0)
                {
                    // Ties on PoleType are broken by PoleId and then PoleName, both ascending and
                    // not negated.
                    comparison = x.PoleId.CompareTo(y.PoleId);
                    if (comparison == 0)
                        return x.PoleName.CompareTo(y.PoleName);
                    return comparison;
                }
                else
                {
                    return -comparison;
                }

            }   
        }
    }
}
