namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// Assembly attributes of the Evdatro layout kept on the top part, one user attribute per
    /// property, named after it.
    /// </summary>
    public class EvdatroAssAttribute
    {
        /// <summary>The mould number of the assembly.</summary>
        public string Moldnum { get; set; }
    }
}
