using System.Collections.Generic;

namespace ValvaNia.MouldDesign
{
    /// <summary>
    /// Row order of a pin hole list: with isYComp (part longer in Y) top row first, left to right
    /// within a row; otherwise left column first, top to bottom within a column.
    /// </summary>
    public class PinHoleDataComparer : IComparer<PinHoleBase>
    {
        private readonly bool isYComp;

        public PinHoleDataComparer(bool isYComp)
        {
            this.isYComp = isYComp;
        }

        public int Compare(PinHoleBase a, PinHoleBase b)
        {
            if (ReferenceEquals(a, b)) return 0;
            if (a == null) return -1;
            if (b == null) return 1;
            if (isYComp)
            {
                int byY = b.Y.CompareTo(a.Y);
                return byY != 0 ? byY : a.X.CompareTo(b.X);
            }
            int byX = a.X.CompareTo(b.X);
            return byX != 0 ? byX : b.Y.CompareTo(a.Y);
        }
    }
}
