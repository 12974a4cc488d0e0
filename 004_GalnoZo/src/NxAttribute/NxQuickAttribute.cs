namespace GalnoZo
{
    /// <summary>
    /// Electrode attributes of the quick layout (marked by ELE_BLANK_SIZE or ATTR_NAME_MARK = ELECTRODE), one user attribute per property, named after it.
    /// </summary>
    public class NxQuickAttribute
    {
        /// <summary>
        /// Roles of the quick layout's base faces: the attribute BASE_FACE of a face holds one of
        /// these names; ELE_CHAMFER_QUA holds the number of the chamfer role.
        /// </summary>
        public enum QuickBaseFaceTypeEnum
        {
            QUICK_BASE_FACE_TYPE,
            BASE_FACE,
            BASE_TOP,
            BASE_SIDE_5,
            BASE_CURVE_5,
            BASE_CHAMFER3,
            BASE_CHAMFER5
        }

        public string PART_NAME { get; set; }

        public string ELE_SIZE { get; set; }

        public string ELE_BLANK_SIZE { get; set; }

        public string ELE_MATERIAL { get; set; }

        public string ELE_BY_NAME { get; set; }

        public string ELE_R_SG { get; set; }

        public string ELE_R_COUNT { get; set; }

        public string ELE_S_SG { get; set; }

        public string ELE_S_COUNT { get; set; }

        public string ELE_F_SG { get; set; }

        public string ELE_F_COUNT { get; set; }

        public string ELE_REMARK { get; set; }

        public string EROWA_NAME { get; set; }

        public string ELE_CHAMFER_QUA { get; set; }
    }
}
