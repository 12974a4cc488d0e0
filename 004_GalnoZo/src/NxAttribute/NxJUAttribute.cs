namespace GalnoZo
{
    /// <summary>
    /// Electrode attributes of the JU layout (marked by ELEC_MAT_NAME), one user attribute per property, named after it.
    /// </summary>
    public class NxJUAttribute
    {
        public string ELEC_MAT_NAME { get; set; }

        public int elec_rough_number { get; set; }

        public int ELEC_MIDDLE_NUMBER { get; set; }

        public int elec_finish_number { get; set; }

        public double elec_rough_space { get; set; }

        public double ELEC_MIDDLE_SPACE { get; set; }

        public double elec_finish_space { get; set; }

        public string ELEC_NOTE { get; set; }

        public string ELEC_MACH_TYPE { get; set; }
    }
}
