/*
 * Three comparers for sorting FaceData: by the third WcsPoint component and then area, by one
 * component of WcsDirection, or by area alone. Sort direction comes from SortTypeEnum, where only
 * Desc reverses the order, or from SortDirectionTypeEnum in the location comparer.
 */
using GalnoZo;
using System;
using System.Collections.Generic;

namespace ValvaNia.Utils.Data.Compare
{
    /// <summary>
    /// 根据面的型心Z值和面积排序
    /// </summary>
    public class FaceDataComparer : IComparer<FaceData>
    {
        /// <summary>
        /// Ascending unless the constructor receives Desc; any other value also sorts ascending.
        /// </summary>
        private SortTypeEnum _SortType = SortTypeEnum.Asc;
        public FaceDataComparer()
        {
            _SortType = SortTypeEnum.Asc;
        }
        public FaceDataComparer(SortTypeEnum SortType)
        {
            _SortType = SortType;
        }
        #region IComparer<T> 成员

        /// <summary>
        /// IComparer<T>实现的方法，根据传入的SortTypeEnum来决定是升序(Asc)还是降序(Des)
        /// </summary>
        /// <param name="x">FaceData</param>
        /// <param name="y">FaceData</param>
        /// <returns></returns>
        public int Compare(FaceData x, FaceData y)
        {
            // WcsPoint[2] is compared first and FaceArea only on an exact tie, with no rounding:
            // two faces at Z 5.0 with areas 12 and 30 put the area 12 face first in Asc.
            int result = x.WcsPoint[2].CompareTo(y.WcsPoint[2]);
            if (result == 0) result = x.FaceArea.CompareTo(y.FaceArea);
            // Desc negates the combined result, so the Z order and the area tie-break are both
            // reversed.
            if (_SortType == SortTypeEnum.Desc) result = -result;
            return result;
        }

        #endregion
    }
    /// <summary>
    /// 根据面的位置排序实现类
    /// </summary>
    public class FaceDataLocationComparer : IComparer<FaceData>
    {
        /// <summary>
        /// Chosen at construction; Compare reads only the matching component of WcsDirection, so
        /// faces with equal components compare as 0 with no tie-break.
        /// </summary>
        private SortDirectionTypeEnum SortDirectionType;
        public FaceDataLocationComparer()
        {
            // With no argument the comparer uses Left.
            SortDirectionType = SortDirectionTypeEnum.Left;
        }
        public FaceDataLocationComparer(SortDirectionTypeEnum sortDirectionType)
        {
            SortDirectionType = sortDirectionType;
        }
        #region IComparer<T> 成员

        /// <summary>
        /// IComparer<T>实现的方法，根据传入的SortDirectionType来决定排序的方式
        /// </summary>
        /// <param name="x">FaceData</param>
        /// <param name="y">FaceData</param>
        /// <returns></returns>
        public int Compare(FaceData x, FaceData y)
        {
            int result = 0;
            // As the cases below are written, Left, Front and Bottom put smaller direction components
            // first, while Right, Back and Top put larger ones first. A value not listed returns
            // 0.
            switch (SortDirectionType)
            {
                case SortDirectionTypeEnum.Left:
                    result = x.WcsDirection[0].CompareTo(y.WcsDirection[0]);
                    break;
                case SortDirectionTypeEnum.Right:
                    result = x.WcsDirection[0].CompareTo(y.WcsDirection[0]);
                    result = -result;
                    break;
                case SortDirectionTypeEnum.Front:
                    result = x.WcsDirection[1].CompareTo(y.WcsDirection[1]);
                    break;
                case SortDirectionTypeEnum.Back:
                    result = x.WcsDirection[1].CompareTo(y.WcsDirection[1]);
                    result = -result;
                    break;
                case SortDirectionTypeEnum.Top:
                    result = x.WcsDirection[2].CompareTo(y.WcsDirection[2]);
                    result = -result;
                    break;
                case SortDirectionTypeEnum.Bottom:
                    result = x.WcsDirection[2].CompareTo(y.WcsDirection[2]);
                    break;
            }
            return result;
        }

        #endregion
    }
    /// <summary>
    /// 根据面积冲倒序排序
    /// </summary>
    public class FaceDataAreaComparer : IComparer<FaceData>
    {
        /// <summary>
        /// Ascending by default; only Desc negates the area comparison.
        /// </summary>
        private SortTypeEnum _SortType = SortTypeEnum.Asc;
        public FaceDataAreaComparer(SortTypeEnum SortType)
        {
            _SortType = SortType;
        }
        #region IComparer<T> 成员

        /// <summary>
        /// IComparer<T>实现的方法，根据传入的SortTypeEnum来决定是升序(Asc)还是降序(Des)
        /// </summary>
        /// <param name="x">FaceData</param>
        /// <param name="y">FaceData</param>
        /// <returns></returns>
        public int Compare(FaceData x, FaceData y)
        {
            // Areas 4.5 and 9.0 give -1 here, which Desc turns into 1, putting the larger face
            // first.
            int result = x.FaceArea.CompareTo(y.FaceArea);
            if (_SortType == SortTypeEnum.Desc) result = -result;
            return result;
        }

        #endregion
    }
}
