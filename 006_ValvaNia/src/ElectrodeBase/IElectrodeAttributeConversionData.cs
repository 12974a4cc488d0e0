using System.Collections.Generic;
using NXOpen;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// What the attribute conversion dialog works on, whichever way the attributes are converted
    /// (from another system's electrodes, or to another system's attributes).
    /// </summary>
    public interface IElectrodeAttributeConversionData
    {
        /// <summary>True once the dialog has been applied.</summary>
        bool Applied { get; set; }

        /// <summary>Close the electrode layers when the conversion is done.</summary>
        bool IsCloseLayerAfterCompletion { get; set; }

        /// <summary>The electrodes chosen for conversion.</summary>
        List<OtherElectrodeData> OtherElectrodes { get; }

        /// <summary>The work coordinate origin when the dialog opened.</summary>
        Point3d CurWorkPoint3d { get; }

        /// <summary>The work coordinate orientation when the dialog opened.</summary>
        Matrix3x3 CurWorkMM3X3 { get; }

        /// <summary>The coordinate system the selected electrodes are converted in.</summary>
        CartesianCoordinateSystem CurCoordinate { get; set; }

        /// <summary>Adds the bodies currently selected as electrodes.</summary>
        void AddSelectBody();

        /// <summary>Removes an electrode from the list.</summary>
        void RemoveElectrode(OtherElectrodeData electrode);
    }
}
