/*
 * Three comparers sort FaceData. The first sorts by the WCS Z of the face point with area as a
 * tie-breaker, the second by one component of the WCS direction, and the third by area alone. The
 * two that take a SortTypeEnum reverse the finished result for FromHighToLow. Arguments must be
 * non-null FaceData, as none of the three checks for null.
 */
using System;
using System.Collections.Generic;
using GalnoZo;
using TreeNode = ValvaNia.ADO.PsImsDal.TreeNode;

namespace ValvaNia.Utils.Data.Compare
{
    /// <summary>
    /// 自定义的比较类， 面数据。
    /// </summary>
    public class FaceDataComparer : IComparer<FaceData>
    {
        private SortTypeEnum sortType;
        public FaceDataComparer()
        {
            sortType = SortTypeEnum.FromLowToHigh;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="SortType"></param>
        public FaceDataComparer(SortTypeEnum SortType)
        {
            sortType = SortTypeEnum.FromLowToHigh;
            sortType = SortType;
        }

        /// <summary>
        /// WcsPoint[2] is the Z of the AskFaceData point mapped to WCS. Reading FaceArea for a tie
        /// may compute the area through CalcTools on first use.
        /// </summary>
        public int Compare(FaceData x, FaceData y)
        {
            int result = x.WcsPoint[2].CompareTo(y.WcsPoint[2]);
            if (result == 0)
                result = x.FaceArea.CompareTo(y.FaceArea);

            // Negating after the tie-break reverses both keys: with FromHighToLow the highest face
            // comes first and, at equal height, the larger face.
            if (sortType == SortTypeEnum.FromHighToLow)
            {
                result = -result;
            }
            return result;
        }
    }

    public class FaceDataLocationComparer : IComparer<FaceData>
    { 
        private SortDirectionTypeEnum SortDirectionType;
        public FaceDataLocationComparer()
        {

        }
        public FaceDataLocationComparer(SortDirectionTypeEnum sortDirectionType) {

            SortDirectionType = sortDirectionType;
        }


        /// <summary>
        /// Compares raw components of WcsDirection, already rounded to seven decimals in FaceData,
        /// without rounding again. East, North and Up negate, so the face whose direction points
        /// most along +X, +Y or +Z comes first; for East, x of 1 sorts before 0, which sorts before
        /// -1. Values with no case return 0.
        /// </summary>
        public int Compare(FaceData x, FaceData y)
        {
            int result = 0;
            switch (SortDirectionType) {

                case SortDirectionTypeEnum.East:
                  
                    result = x.WcsDirection[0].CompareTo(y.WcsDirection[0]);
                    result = -result;
                    break;
                case SortDirectionTypeEnum.West:
                    result = x.WcsDirection[0].CompareTo(y.WcsDirection[0]);
                    break;
                case SortDirectionTypeEnum.North:
                    
                    result = x.WcsDirection[1].CompareTo(y.WcsDirection[1]);
                    result = -result;
                    break;
                case SortDirectionTypeEnum.South:

                    result = x.WcsDirection[1].CompareTo(y.WcsDirection[1]);
                    break;
                case SortDirectionTypeEnum.Up:

                    result = x.WcsDirection[2].CompareTo(y.WcsDirection[2]);
                    result = -result;
                    break;
                case SortDirectionTypeEnum.Down:

                    result = x.WcsDirection[2].CompareTo(y.WcsDirection[2]);

                    break;
            }
            return result;
        }
    }

    public class FaceDataAreaComparer : IComparer<FaceData>
    {
        private SortTypeEnum sortType;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="SortType"></param>
        public FaceDataAreaComparer(SortTypeEnum SortType)
        {
            sortType = SortTypeEnum.FromLowToHigh;
            sortType = SortType;
        }

        public int Compare(FaceData x, FaceData y)
        {
            // Reads FaceArea of both faces, which computes and caches each area the first time it
            // is needed.
            int result = x.FaceArea.CompareTo(y.FaceArea);
           
            if (sortType == SortTypeEnum.FromHighToLow)
            {
                result = -result;
            }
            return result;
        }
    }
}
