namespace GalnoZo
{
    /// <summary>
    /// Electrode attributes of the Evdatro layout (marked by IsEleTopAss = "1"), one user attribute per property, named after it.
    /// </summary>
    public class EvdatroAttribute
    {
        public string ELE_SIZE { get; set; }

        public string ELE_BLANK_SIZE { get; set; }

        public string ELE_R_COUNT { get; set; }

        public string ELE_S_COUNT { get; set; }

        public string ELE_F_COUNT { get; set; }

        public string ELE_R_SG { get; set; }

        public string ELE_S_SG { get; set; }

        public string ELE_F_SG { get; set; }

        public string ELE_R_MATERIAL { get; set; }

        public string ELE_S_MATERIAL { get; set; }

        public string ELE_F_MATERIAL { get; set; }

        public string ELE_AREA { get; set; }

        public string ELE_BY_NAME { get; set; }

        public string ELE_REMARK { get; set; }

        public string ELE_CRAFT_PROCES { get; set; }

        public string ELE_EROWA_NAME { get; set; }
    }
}
