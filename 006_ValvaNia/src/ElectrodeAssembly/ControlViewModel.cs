namespace ValvaNia.ElectrodeAssembly
{
    /// <summary>
    /// What the create-electrode-assembly dialog edits, under the names CreateElectrodeAssembly
    /// reads: the dialog's data (CreateElectrodeAssemblyData). The work path is the design root,
    /// the sub folder sits under it, and the electrode assembly name names the new part.
    /// </summary>
    class ControlViewModel : CreateElectrodeAssemblyData
    {
        public string MouldID { get { return Mold_Number; } set { Mold_Number = value; } }

        public string WorkPath { get { return Work_Path; } set { Work_Path = value; } }

        public string DesignRoot { get { return Work_Path; } }

        public string TemperatureParName { get { return Work_SubPath ?? string.Empty; } }

        public string AssemblyName { get { return Electrode_Number; } set { Electrode_Number = value; } }

        public string ComponentName { get { return Electrode_Number; } }

        public string SerialYear { get; set; }

        public bool Validate()
        {
            return CheckValue();
        }
    }
}
