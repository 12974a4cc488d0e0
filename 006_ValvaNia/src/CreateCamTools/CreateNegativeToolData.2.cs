/*
 * Holds the inputs for creating a negative tool: a tool template, search text, list items, a gap
 * toggle, three named gap values and a gap list. Initdata fills EleProperty by reading attributes
 * from the current session's work part and always returns true.
 */
using System.Collections.Generic;
using DormeTia;
using ValvaNia.Utils;
using NXOpen;

namespace ValvaNia.CreateCamTools
{
    public class CreateNegativeToolData
    {
        public ToolTemplate ToolInfoTemplate { get; set; }

        public string ToolTemplate { get; set; }

        public string Search { get; set; }

        public string[] Listbox { get; set; }

        public bool ToggleNotGap { get; set; }

        public double RoughGap { get; set; }

        public double FinishGap { get; set; }

        public double SemiFinishGap { get; set; }

        public List<double> _Gap { get; set; }

        public ElectrodeAttribute EleProperty { get; set; }

        public CreateNegativeToolData()
        {
            // Creating the list here means callers can add gaps right after construction without
            // first checking _Gap for null.
            this._Gap = new List<double>();
        }

        public bool Initdata()
        {
            this.EleProperty = PropertyTool.GetProperty<ProgramBillAttribute>((NXObject)Session.GetSession().Parts.Work);
            return true;
        }
    }
}
