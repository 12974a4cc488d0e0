/*
 * Two comparers for sorting CamFace lists: one by FaceArea, one by a chosen coordinate of
 * WcsPoint. Each gets an ascending result from the value's CompareTo and flips its sign when the
 * stored SortType is Desc. The sort direction of an instance is therefore fixed when it is
 * constructed.
 */
using GalnoZo;
using ValvaNia.CAM.Data;
using System;
using System.Collections.Generic;

namespace ValvaNia.CAM.Compare
{
    /// <summary>
    /// CamFace面积比较器
    /// </summary>
    public class CamFaceAreaComparer : IComparer<CamFace>
    {
        /// <summary>
        /// The ascending default is always overwritten by the constructor.
        /// </summary>
        SortTypeEnum SortType = SortTypeEnum.Asc;
        public CamFaceAreaComparer(SortTypeEnum sortType)
        {
            SortType =  sortType;
        }
        public int Compare(CamFace x, CamFace y)
        {
            // Descending order comes from flipping the sign of this result. Areas 2 and 5 give a
            // negative value, which Desc turns positive, so the face with area 5 sorts first.
            int result = x.FaceArea.CompareTo(y.FaceArea);
            if (SortType == SortTypeEnum.Desc)
            {
                result = -result;
            }
            return result;
        }
    }

    /// <summary>
    /// CamFace位置比较器 - 支持沿三个坐标轴的排序
    /// </summary>
    public class CamFaceLocationComparer : IComparer<CamFace>
    {
        private readonly SortAxisTypeEnum SortAxisType;
        private readonly SortTypeEnum SortType = SortTypeEnum.Asc;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sortType">排序类型（升序/降序）</param>
        /// <param name="sortAxisType">排序轴类型（X轴/Y轴/Z轴）</param>
        public CamFaceLocationComparer(SortTypeEnum sortType, SortAxisTypeEnum sortAxisType)
        {
            SortType = sortType;
            SortAxisType = sortAxisType;
        }

        /// <summary>
        /// 比较两个CamFace的位置
        /// </summary>
        public int Compare(CamFace x, CamFace y)
        {
            // 根据指定轴获取对应坐标值进行比较
            int result;
            // Index 0, 1 or 2 of WcsPoint is read for X, Y or Z, so a Z sort needs every face's
            // WcsPoint to hold at least three entries.
            switch (SortAxisType)
            {
                case SortAxisTypeEnum.X:
                    result = x.WcsPoint[0].CompareTo(y.WcsPoint[0]);
                    break;
                case SortAxisTypeEnum.Y:
                    result = x.WcsPoint[1].CompareTo(y.WcsPoint[1]);
                    break;
                case SortAxisTypeEnum.Z:
                    result = x.WcsPoint[2].CompareTo(y.WcsPoint[2]);
                    break;
                default: //默认为X轴排序
                    result = x.WcsPoint[0].CompareTo(y.WcsPoint[0]);
                    break;
            }

            // 根据排序类型调整结果
            if (SortType == SortTypeEnum.Desc)
            {
                result = -result;
            }
            return result;
        }
    }
}
