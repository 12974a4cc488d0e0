/*
 * Gathers the settings and state for post-processing one NX part: option switches copied from a
 * program bill template, the part wrapper, the output folder, warning messages and the candidate
 * machine list. Template must be set before InitPart is called, because InitPart reads it on its
 * first lines. InitPart makes the given part the displayed and work part, checks that it has a CAM
 * setup, starts the manufacturing application and CAM session, and builds a PostPart and
 * ProgramPath. It returns false with a message in WringInfos when the checks fail. Otherwise it
 * fills Machines through InitMachines, matching first by postprocess names on the part and then by
 * material type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Entity;
using ValvaNia.Utils;
using NXOpen;

namespace ValvaNia.PostProcess
{
    public class PostProcessData
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ProgramBillTemplateConfig _template;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<MachineTemplate> _machines;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _gougeCheck;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _toolCollisionCheck;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _shopDocumentation;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _package;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _deleteFileAfterCompleted;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _upLoad;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _batchProcessing;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _programPath;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PostPart _postPart;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> _wringInfos;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private OriginalPartStaus _originalPartState;

        public ProgramBillTemplateConfig Template
        {
            get
            {
                return _template;
            }
            set
            {
                _template = value;
            }
        }

        public List<MachineTemplate> Machines
        {
            get
            {
                return _machines;
            }
            set
            {
                _machines = value;
            }
        }

        public bool GougeCheck
        {
            get
            {
                return _gougeCheck;
            }
            set
            {
                _gougeCheck = value;
            }
        }

        public bool ToolCollisionCheck
        {
            get
            {
                return _toolCollisionCheck;
            }
            set
            {
                _toolCollisionCheck = value;
            }
        }

        public bool ShopDocumentation
        {
            get
            {
                return _shopDocumentation;
            }
            set
            {
                _shopDocumentation = value;
            }
        }

        public bool Package
        {
            get
            {
                return _package;
            }
            set
            {
                _package = value;
            }
        }

        public bool DeleteFileAfterCompleted
        {
            get
            {
                return _deleteFileAfterCompleted;
            }
            set
            {
                _deleteFileAfterCompleted = value;
            }
        }

        public bool UpLoad
        {
            get
            {
                return _upLoad;
            }
            set
            {
                _upLoad = value;
            }
        }

        public bool BatchProcessing
        {
            get
            {
                return _batchProcessing;
            }
            set
            {
                _batchProcessing = value;
            }
        }

        public string ProgramPath
        {
            get
            {
                return _programPath;
            }
            set
            {
                _programPath = value;
            }
        }

        public PostPart PostPart
        {
            get
            {
                return _postPart;
            }
            set
            {
                _postPart = value;
            }
        }

        public List<string> WringInfos
        {
            get
            {
                return _wringInfos;
            }
            set
            {
                _wringInfos = value;
            }
        }

        public OriginalPartStaus OriginalPartState
        {
            get
            {
                return _originalPartState;
            }
            set
            {
                _originalPartState = value;
            }
        }

        /// <summary>
        /// Tool collision check and shop documentation default to on, and the other switches
        /// default to false. Both lists start empty so later Add calls need no null checks.
        /// </summary>
        public PostProcessData()
        {
            _toolCollisionCheck = true;
            _shopDocumentation = true;
            _wringInfos = new List<string>();
            Machines = new List<MachineTemplate>();
        }

        /// <summary>
        /// Returns true only when the part has a CAM setup and at least one selected post bill.
        /// ShopDocumentation is not taken from the template and keeps whatever value it already
        /// had.
        /// </summary>
        public bool InitPart(Part workPart)
        {
            // A null workPart means the part currently on display is processed. BatchProcessing is
            // true only when a part is passed in explicitly.
            BatchProcessing = workPart != null;
            GougeCheck = Template.GougeCheck;
            ToolCollisionCheck = Template.ToolCollisionCheck;
            Package = Template.Packet;
            DeleteFileAfterCompleted = Template.DeleteFileAfterCompleted;

            Part display = Session.GetSession().Parts.Display;
            // The display and work part are switched only when a different, non-null part is
            // given. After this, display always refers to the part being processed.
            if (display != workPart && workPart != null)
            {
                PubTools.SetDisPlay(workPart);
                PubTools.SetWorkPart(workPart);
                display = workPart;
            }

            OriginalPartState = new OriginalPartStaus();
            OriginalPartState.OpenLayers.Add(Template.DrawingLayer);

            // An exception while reading CAMSetup is handled like a null setup, and so is a null
            // display part when nothing is on display. Both add the same message and return false
            // before any CAM session is created.
            try
            {
                if (display.CAMSetup == null)
                {
                    WringInfos.Add(PostProcessRes.The_electrode_is_not_programmed_and_the_program_sheet_cannot_be_generated);
                    return false;
                }
            }
            catch (Exception)
            {
                WringInfos.Add(PostProcessRes.The_electrode_is_not_programmed_and_the_program_sheet_cannot_be_generated);
                return false;
            }

            // The manufacturing application and CAM session are set up before PostPart is
            // constructed, so its construction runs with CAM data available.
            NXOpenAPI.ToUG_APP_MANUFACTURING();
            Session.GetSession().CreateCamSession();
            PostPart = new PostPart(display);
            // The path is built from the part's full path, with the configured NC export folder
            // and the part's ResId passed as the further name parts.
            ProgramPath = PubTools.GetFileFullNameByReferenceFile(display.FullPath, new string[]
            {
                ConfigData.Config.ElectrodeExportNcProgramFolder,
                PostPart.ResId
            });

            // The flag ends up true if any bill is selected. The loop does not stop early, but the
            // result is the same.
            bool flag = false;
            foreach (PostBill postBill in PostPart.PostBills)
            {
                if (postBill.Selected)
                {
                    flag = true;
                }
            }

            if (!flag)
            {
                WringInfos.Add(PostProcessRes.The_names_of_the_electrode_program_groups_are_inconsistent_and_the_program_sheet_cannot_be_generated);
                return false;
            }

            // Machines is filled only after every check passes. It is not cleared first, so a
            // repeated call adds only templates not already in it.
            InitMachines();
            return true;
        }

        /// <summary>
        /// Chooses machine templates in two stages. If the part's attribute lists postprocess names
        /// and any of them match, selection stops there. Otherwise templates are chosen by the
        /// material types found on the part.
        /// </summary>
        private void InitMachines()
        {
            List<MachineTemplate> machineTemplates = ConfigData.Config.MachineTemplates;
            List<MachineTemplate> list = null;

            // The cast throws InvalidCastException if ProgramAttribute is not an
            // ElectrodeAttribute.
            string postprocessName = ((ElectrodeAttribute)PostPart.ProgramAttribute).Postprocess_Name;
            if (!string.IsNullOrEmpty(postprocessName))
            {
                // Empty pieces are dropped, so "P1,,P2" gives ["P1", "P2"]. Names are not trimmed,
                // and each name must exactly equal a template's Name or PostName.
                List<string> postNames = postprocessName.Split(new char[]
                {
                    ','
                }, StringSplitOptions.RemoveEmptyEntries).ToList();
                if (postNames.Count > 0)
                {
                    foreach (string postName in postNames)
                    {
                        list = (from t in machineTemplates
                                where t.Name == postName || t.PostName == postName
                                select t).ToList();
                        foreach (MachineTemplate machineTemplate in list)
                        {
                            if (!Machines.Contains(machineTemplate))
                            {
                                Machines.Add(machineTemplate);
                            }
                        }
                    }

                    // If names were given but none matched any template, control falls through to
                    // selection by type rather than leaving Machines empty.
                    if (Machines.Count > 0)
                    {
                        return;
                    }
                }
            }

            // Bill types are collected without duplicates from every group of every post bill,
            // selected or not. A part that is not an electrode is treated as Steel only.
            List<PostBillTypeEnum> billTypes = new List<PostBillTypeEnum>();
            if (PostPart.IsElectorde)
            {
                foreach (PostBill postBill in PostPart.PostBills)
                {
                    foreach (GroupPostNXObject groupPostNXObject in postBill.GroupPostNXObjects)
                    {
                        if (!billTypes.Contains(groupPostNXObject.PostBillType))
                        {
                            billTypes.Add(groupPostNXObject.PostBillType);
                        }
                    }
                }
            }
            else
            {
                billTypes.Add(PostBillTypeEnum.Steel);
            }

            foreach (PostBillTypeEnum postBillTypeEnum in billTypes)
            {
                switch (postBillTypeEnum)
                {
                    case PostBillTypeEnum.Steel:
                        list = (from t in machineTemplates
                                where t.IsSteel
                                select t).ToList();
                        break;
                    case PostBillTypeEnum.CU:
                        list = (from t in machineTemplates
                                where t.IsCopper
                                select t).ToList();
                        break;
                    case PostBillTypeEnum.GR:
                        list = (from t in machineTemplates
                                where t.IsGraphite
                                select t).ToList();
                        break;
                }

                // The Contains check keeps each template once across all types. For example, with
                // types CU then GR, a template flagged both IsCopper and IsGraphite is added on
                // the CU pass and skipped on the GR pass. Machine order follows the order of the
                // types, then the order of the configuration list.
                if (list != null && list.Count != 0)
                {
                    foreach (MachineTemplate machineTemplate in list)
                    {
                        if (!Machines.Contains(machineTemplate))
                        {
                            Machines.Add(machineTemplate);
                        }
                    }
                }
            }
        }
    }
}
