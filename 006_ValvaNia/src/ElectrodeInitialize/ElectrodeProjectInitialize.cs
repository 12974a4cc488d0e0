/*
 * Runs project initialisation for electrodes. Main shows the initialisation dialog until the user
 * cancels or confirms data that passes CheckData, and ToInitialize then writes the project
 * information into the part. The configured management type picks the route. In assembly mode, a
 * part without an assembly gets a new parent part wrapping it; otherwise, properties and the
 * Materials attribute go onto the existing display part and its electrode components, or onto the
 * work part's electrode bodies. GetMouldBaseInformation returns mould data stored on the display
 * part, or derives it from the part identifier.
 */
using System.Text.RegularExpressions;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.BlockStyler;
using NXOpen.UF;
using NXOpen.Utilities;
using ValvaNia.ElectrodeInfo;
using ValvaNia.ElectrodeInitialize;
using ValvaNia.ElectrodeInputOut;
using ValvaNia.Utils;
using GalnoZo.Config;

namespace ValvaNia.ElectrodeInitialize
{
    /// <summary>
    /// 初始化 数据
    /// </summary>
    public class ElectrodeProjectInitialize
    {
        /// <summary>
        /// 主函数
        /// </summary>
        public static void Main()
        {
            ElectrodeProjectInitializeDialog theDialog = new ElectrodeProjectInitializeDialog();
            theDialog.ProjectData = new ElectrodeProjectInitializeData();
            theDialog.ProjectData.ProjectInformaion = ValvaNia.ElectrodeInfo.ElectrodeInfoEntrance.GetElectrodeProjectInformaion();

            // The same dialog and data object are reshown after a failed check, so the user's
            // entries are kept. Only OK with valid data sets IsOK; any other response ends the
            // loop without initialising.
            bool IsOK = false;
            while (true)
            {
                if (theDialog.Show() == NXOpen.Selection.Response.Ok)
                {
                    if (theDialog.ProjectData.CheckData())
                    {
                        IsOK = true;
                        break;
                    }
                }
                else
                {
                    break;
                }
            }

            if (IsOK)
            {
                ToInitialize(theDialog.ProjectData);
            }
        }

        /// <summary>
        /// 开始初始化
        /// </summary>
        public static void ToInitialize(ElectrodeProjectInitializeData data)
        {
            Session theSession = Session.GetSession();
            Part wpart = theSession.Parts.Display;

            //保存
            wpart.Save(BasePart.SaveComponents.True, BasePart.CloseAfterSave.False);

            // The display part and its components are saved before anything is changed. Assembly
            // mode with no root component creates a new part named Component_Name and adds the
            // display part to it at the absolute origin and orientation on the current work layer.
            // The properties are written there, and the part is saved to
            // ParentPartComponentFileName, which CheckData must have filled in first.
            if (GalnoZo.Config.ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.Assemble)//装配电极
            {
                if (wpart.ComponentAssembly.RootComponent == null)
                {
                    int layer = wpart.Layers.WorkLayer;
                    UFSession theUFSession = UFSession.GetUFSession();
                    Tag newPart;
                    theUFSession.Part.New(data.ProjectInformaion.Component_Name, UFConstants.UF_PART_METRIC, out newPart);

                    Point3d origin = new Point3d(0, 0, 0);
                    Matrix3x3 matrix = ValvaNia.Utils.CalcTools.GetAbsMatrix();

                    Part newPartObject = (Part)NXObjectManager.Get(newPart);
                    PartLoadStatus loadStatus;
                    newPartObject.ComponentAssembly.AddMasterPartComponent(wpart, "None", "", origin, matrix, layer, out loadStatus);

                    //设置属性
                    PropertyTool.SetProperty(data.ProjectInformaion, newPartObject);
                    newPartObject.SaveAs(data.ParentPartComponentFileName);
                }
                else
                {
                    //设置属性
                    PropertyTool.SetProperty(data.ProjectInformaion, wpart);

                    SetAssemblyElectrodeMaterial(data.ProjectInformaion);
                }
            }
            else
            {
                //设置属性
                PropertyTool.SetProperty(data.ProjectInformaion, wpart);

                //设置实体材料
                Set_SolidElectrodeMaterial(data.ProjectInformaion);
            }
        }

        /// <summary>
        /// 设置装配电极材料
        /// </summary>
        /// <param name="value"></param>
        static void SetAssemblyElectrodeMaterial(DormeTia.ElectrodeProjectInformaion value)
        {
            Part wpart = Session.GetSession().Parts.Display;
            //设置非实体电极材料 
            if (wpart.ComponentAssembly.RootComponent != null)
            {
                // Only direct children of the root component are visited. Components without a
                // loaded prototype, and suppressed ones, are skipped. The attribute is written on
                // the component's prototype part, not on the component.
                foreach (Component component in wpart.ComponentAssembly.RootComponent.GetChildren())
                {
                    if (component.Prototype == null || component.Prototype.OwningPart == null)
                    {
                        continue;
                    }

                    if (component.IsSuppressed)
                    {
                        continue;
                    }

                    if (PropertyTool.IsElectrode(component.Prototype.OwningPart))
                    {
                        PropertyTool.SetAttribute(component.Prototype.OwningPart, "Materials", value.Materials);
                    }
                }
            }
        }

        /// <summary>
        /// 设置实体电极材料
        /// </summary>
        /// <param name="value"></param>
        static void Set_SolidElectrodeMaterial(DormeTia.ElectrodeProjectInformaion value)
        {
            // Solid electrodes are bodies of the work part, whereas the assembly route starts from
            // the display part. Each body that PropertyTool recognises as an electrode gets the
            // Materials value.
            Part wpart = Session.GetSession().Parts.Work;
            //设置实体材料
            foreach (Body body in wpart.Bodies.ToArray())
            {
                if (PropertyTool.IsElectrode(body))
                {
                    PropertyTool.SetAttribute(body, "Materials", value.Materials);
                }
            }
        }

        /// <summary>
        /// 得到模架基础信息
        /// </summary>
        /// <returns></returns>
        public static DormeTia.PartAssemblyComponents GetMouldBaseInformation()
        {
            NXOpen.NXObject wpart = Session.GetSession().Parts.Display;
            DormeTia.PartAssemblyComponents mouldBase = PropertyTool.GetProperty<DormeTia.PartAssemblyComponents>(wpart);
            // A stored object of the right type is returned as is. Otherwise the mould and part
            // IDs are derived from the part's journal identifier using the configured regular
            // expressions.
            if (mouldBase != null && mouldBase.Object_Type == DormeTia.ObjectTypeEnum.PartAssemblyComponents)
            {
                return mouldBase;
            }
            else
            {
                SystemConfig ConfigData = GalnoZo.Config.ConfigData.Config;

                // Groups[0] is the whole match; for example, the pattern \d+ on identifier A123_B
                // yields 123. When the regex fails or matches empty text, the full identifier is
                // used instead.
                Match match = Regex.Match(wpart.JournalIdentifier, ConfigData.RegularExpressionForMoldNumber);
                if (match.Success)
                {
                    mouldBase.Mould_ID = match.Groups[0].Value;
                }

                if(string.IsNullOrEmpty(mouldBase.Mould_ID)) 
                {
                    mouldBase.Mould_ID = wpart.JournalIdentifier;
                }

                match = Regex.Match(wpart.JournalIdentifier, ConfigData.RegularExpressionForPartNumber);
                if (match.Success)
                {
                    mouldBase.Part_ID = match.Groups[0].Value;
                }

                if(string.IsNullOrEmpty(mouldBase.Part_ID)) 
                {
                    mouldBase.Part_ID = wpart.JournalIdentifier;
                }
                // New records are stamped with the current time for both creation and
                // modification, the configured default creator and a part count of zero.
                mouldBase.CreateAt = System.DateTime.Now;
                mouldBase.DateModified = System.DateTime.Now;
                mouldBase.Creator = ConfigData.DefaultAutomationServerConfig.DefaultCreatorName;
                mouldBase.Number_Of_Parts = 0;

                return mouldBase;
            }
        }
    }
}
