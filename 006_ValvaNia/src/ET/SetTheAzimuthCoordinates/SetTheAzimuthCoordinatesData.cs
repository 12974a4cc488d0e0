/*
 * Holds the settings edited by the azimuth-coordinates dialog: the selected bodies, a mode, two
 * toggles, a manipulator point, a rotation angle and an axis. The dialog copies changed block
 * values into these properties and writes several of them back into its blocks when it is shown.
 */
using System.Security.AccessControl;
using DocumentFormat.OpenXml.Spreadsheet;
using  NXOpen;
using NXOpen.CAM;
using NXOpen.UF;


namespace ValvaNia.ET.SetTheAzimuthCoordinates
{
    public class SetTheAzimuthCoordinatesData
    {
        /// <summary>
        /// Starts as an empty array rather than null, so its Length can be read before any
        /// selection.
        /// </summary>
        public NXOpen.TaggedObject[] ChooseBody = new NXOpen.TaggedObject[0];
        /// <summary>
        /// The dialog casts its enumeration index to this type, so index 0 is Easy and index 1 is
        /// Complex.
        /// </summary>
        public enum ModeEnum
        {
            Easy,
            Complex,
        }
        /// <summary>
        /// Index 0 is XC, 1 is YC and 2 is ZC, matching the order of the dialog's enumeration
        /// block.
        /// </summary>
        public enum AxialEnum
        {
            XC,
            YC,
            ZC
        }
        public SetTheAzimuthCoordinatesData.ModeEnum Mode { get; set; }
        public bool KeepTheLastSelectedObject { get; set; }
        public bool MoveTheObjectToAbsoluteCoordinates { get; set; }
        public NXOpen.Point3d Manipulator { get; set; }
        public double RotationAngle { get; set; }
        public SetTheAzimuthCoordinatesData.AxialEnum Axial { get; set; }

    }
}
