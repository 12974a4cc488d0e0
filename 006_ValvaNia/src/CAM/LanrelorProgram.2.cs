/*
 * Starts the program dialog with a data context holding one ProgramData of three items: workpiece
 * and electrode setup, manufacturing scheme and machine configuration, in that order. Main fills
 * the data before Show because the dialog builds its tree from ProgramDatas[0] when it is shown.
 */
using ValvaNia.Base;
using ValvaNia.CAM;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ValvaNia.CAM
{
    public class LanrelorProgram
    {
        public static void Main()
        {

            LanrelorProgramDialog dialogBase = new LanrelorProgramDialog();
            dialogBase.DataContext = new LanrelorProgramData();
            (dialogBase.DataContext as LanrelorProgramData).NewProgramData();
            dialogBase.Show();
        }
    }
    public class LanrelorProgramData
    {
        public List<GalnoZo.CAM.ProgramData> ProgramDatas { get; set; }
        public LanrelorProgramData()
        {
            ProgramDatas = new List<GalnoZo.CAM.ProgramData>();
        }
        /// <summary>
        /// Each call appends another ProgramData to the list; the dialog reads only the first one.
        /// </summary>
        public void NewProgramData()
        {
            GalnoZo.CAM.ProgramData programData = new GalnoZo.CAM.ProgramData();
            ProgramDatas.Add(programData);

            // These placeholder names are overwritten in the dialog's InitializeTree by display
            // names read from each ProgramDataType, so only the type and the order of the items
            // matter.
            programData.Items.Add(new GalnoZo.CAM.ProgramDataItem()
            {
                Name = "aa",
                ProgramDataType = GalnoZo.CAM.ProgramDataTypeEnum.WorkpieceElectrodeSetup
            });
            programData.Items.Add(new GalnoZo.CAM.ProgramDataItem()
            {
                Name = "bb",
                ProgramDataType = GalnoZo.CAM.ProgramDataTypeEnum.ManufacturingScheme
            });
            programData.Items.Add(new GalnoZo.CAM.ProgramDataItem()
            {
                Name = "cc",
                ProgramDataType = GalnoZo.CAM.ProgramDataTypeEnum.MachineConfiguration
            });
        }
    }
}
