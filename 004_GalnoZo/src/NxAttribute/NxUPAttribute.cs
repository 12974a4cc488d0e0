namespace GalnoZo
{
    /// <summary>
    /// Electrode attributes of the UP layout (marked by UP_PART_MOLD_BADY_TYPE), one user attribute per property, named after it.
    /// </summary>
    public class NxUPAttribute
    {
        public string UP_ELECTRODE_SPECIFICATION { get; set; }

        public string UP_PART_WP_SPECIFICATION { get; set; }

        public string UP_ELECTRODE_ROUGH_MATERIAL { get; set; }

        /// <summary>
        /// Spaces are doubles and quantities are ints, so these attributes hold numbers rather than
        /// text.
        /// </summary>
        public double UP_ELECTRODE_ROUGH_SPACE { get; set; }

        public int UP_ELECTRODE_ROUGH_QUANTITY { get; set; }

        public string UP_ELECTRODE_SUITABLE_MATERIAL { get; set; }

        public double UP_ELECTRODE_SUITABLE_SPACE { get; set; }

        public int UP_ELECTRODE_SUITABLE_QUANTITY { get; set; }

        public string UP_ELECTRODE_FINE_MATERIAL { get; set; }

        public double UP_ELECTRODE_FINE_SPACE { get; set; }

        public int UP_ELECTRODE_FINE_QUANTITY { get; set; }

        /// <summary>
        /// The presence of this attribute marks the UP layout, and its value is an int.
        /// </summary>
        public int UP_PART_MOLD_BADY_TYPE { get; set; }

        public string UP_PART_WP_REMARK { get; set; }

        public string UP_EDM_OBJ_NAME { get; set; }

        public string UP_EDM_OBJ_HANDLE { get; set; }

        public string UP_PART_WP_TECHNICAL_RM { get; set; }

        public string UP_PART_WP_PROCESS_RM { get; set; }

        public string UP_ELECTRODE_EDM_POSITION { get; set; }
    }
}
