/*
 * Builds electrode or program component parts under the display part and wraps each as an
 * MtComponent node. Main repeats CreateComponentMain until it returns null. Each round shows the
 * dialog with a fresh CreateComponentData and shows it again while validation fails. NewCompoent
 * then creates and saves the part, places the prototypes of the selected components inside it,
 * writes attribute sets and registers the node with ElectrodeAssemblyData. AddComponent wraps
 * existing part files, added at the absolute origin, in the same way, and GetFileName decides the
 * folder each new part is saved in.
 */
using DormeTia;
using ValvaNia.Utils;
using NXOpen.Assemblies;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.ElectrodeAssembly
{
    /// <summary>
    /// A node of a component tree. Parent and subassemblys link the nodes, NxComponent holds the NX
    /// occurrence, and ObjectProerty holds the attribute values read from or written to it.
    /// </summary>
    public class MtComponent
    {
        public MtComponent Parent { get; set; }

        public string ComponentName { get; set; }

        public List<MtComponent> subassemblys { get; set; }

        public MtComponentTypeEnum ComponentType { get; set; }

        public Component NxComponent { get; set; }

        public PartAssemblyComponents ObjectProerty { get; set; }

        public MtComponent()
        {
            // The child list is created here so callers can add to it without a null check.
            subassemblys = new List<MtComponent>();
        }

    }

    public class CreateComponent
    {
        /// <summary>
        /// Each pass creates at most one component. The loop stops at the first null, which comes
        /// from a cancelled dialog or from a failure caught in NewCompoent. Nothing runs unless the
        /// work-part check passes.
        /// </summary>
        public static void Main(bool isElectrode)
        {
            if (!ValvaNia.Utils.PubTools.CheckWorkPrtExist())
            {
                return;
            }
            MtComponent component = null;
            do
            {
                component = CreateComponentMain(isElectrode);
            }
            while (component != null);
        }
        public static MtComponent CreateComponentMain(bool isElectrode)
        {

            var dialog = new CreateComponentDialog();
            // A new data object is built on every round. Its exclusion lists therefore include the
            // part saved in the previous round, so that name cannot be used again.
            dialog.Data = new CreateComponentData();
            dialog.Data.IsElectrode = isElectrode;
            bool apply = false;
            // Only OK followed by a passing CheckData sets apply. Any other response leaves the
            // loop with apply still false, and null is returned.
            while (dialog.Show() == NXOpen.Selection.Response.Ok)
            {
                if (dialog.Data.CheckData())
                {
                    apply = true;
                    break;
                }
            }
            if (apply)
            {
                return NewCompoent(dialog.Data);
            }
            return null;
        }

        /// <summary>
        /// 新建组件
        /// </summary>
        /// <param name="data"></param>
        private static MtComponent NewCompoent(CreateComponentData data)
        {
            try
            {
                // The display part is made the work part again at the end, after the new part has
                // been created and saved.
                NXOpen.Part displayPart = NXOpen.Session.GetSession().Parts.Display;
                System.IO.FileInfo info = new System.IO.FileInfo(displayPart.FullPath);

                var fileName = GetFileName(data);

                // 创建part并重命名

                var uFSession = NXOpen.UF.UFSession.GetUFSession();
                var work = uFSession.Assem.AskWorkPart();
                var referenceSetName = "Entire Part";
                int topLvlRefOption = 1;
                int ipartOccNum = -1;
                double[] origin = new double[3];
                // Identity orientation, given as the X and Y axis directions, with origin (0,0,0).
                // The new part therefore sits at the absolute origin of the display part.
                double[] csys = new double[] { 1.0, 0.0,0.0,0.0,1.0,0.0 };
                NXOpen.Tag[] existingOccs = new NXOpen.Tag[0];
                NXOpen.Tag existingPartOcc = NXOpen.Tag.Null;
                // The preview name is used both as the new part's name and as its instance name.
                // No existing occurrences are passed (count 0), so the new part starts empty.
                uFSession.Assem.CreateComponentPart(displayPart.Tag, data.PreviewFileName,
                    referenceSetName, data.PreviewFileName, topLvlRefOption, ipartOccNum, origin, csys,
                   0, existingOccs, ref existingPartOcc);
                // The created occurrence is resolved to its prototype part. That part is the
                // object that gets saved and carries the attributes.
                var occTag = uFSession.Assem.AskChildOfInstance(existingPartOcc);
                // The component is found by display name among the root's direct children. First
                // throws if nothing matches, and the catch below turns that into an error message
                // and a null result.
                var component = displayPart.ComponentAssembly.RootComponent.GetChildren().Where(com => com.DisplayName == data.PreviewFileName).First();
                var part = NXOpen.Utilities.NXObjectManager.Get(occTag) as NXOpen.Part;


                // The part is saved to the path from GetFileName before any instances are added to
                // it.
                part.SaveAs(fileName);
                foreach (NXOpen.TaggedObject selectObject in data.SelectObjects)
                {
                    // Because the test compares exact types, only objects whose runtime type is
                    // Component itself are handled. Every other selected object is ignored, as is
                    // any component whose prototype is not loaded.
                    if (selectObject.GetType() == typeof(NXOpen.Assemblies.Component))
                    {
                        var selectedComponent = selectObject as NXOpen.Assemblies.Component;
                        if (selectedComponent.Prototype != null)
                        {
                            NXOpen.Point3d point = default(NXOpen.Point3d);
                            NXOpen.Matrix3x3 orient = default(NXOpen.Matrix3x3);
                            // The selected component's position and orientation matrix are read
                            // here and passed as the placement of its prototype inside the new
                            // part.
                            selectedComponent.GetPosition(out point, out orient);
                            origin = new double[] { point.X, point.Y, point.Z };
                            csys = new double[] { orient.Xx, orient.Xy, orient.Xz, orient.Yx, orient.Yy, orient.Yz, orient.Zx, orient.Zy, orient.Zz };
                            var sprototypePart = selectedComponent.Prototype as NXOpen.Part;
                            var instanceTag = NXOpen.Tag.Null;
                            var layer = GalnoZo.Config.ConfigData.Config.ElectrodeComponentLayer;
                            NXOpen.UF.UFPart.LoadStatus loadStatus;
                            // The prototype's Name is used as the instance name.
                            uFSession.Assem.AddPartToAssembly(part.Tag, sprototypePart.FullPath, referenceSetName, sprototypePart.Name, origin, csys, layer, out instanceTag, out loadStatus);
                            var instance = (NXOpen.NXObject)NXOpen.Utilities.NXObjectManager.Get(instanceTag);

                            // The added instance is tagged, through the property tool, with the
                            // prototype's full path and the design-component object type.
                            var designComponent = new DesignComponent();
                            designComponent.Project_Path = sprototypePart.FullPath;
                            designComponent.Object_Type = ObjectTypeEnum.DesingAssemblyComponents;
                            ValvaNia.Utils.PropertyTool.SetProperty(designComponent, instance);

                        }
                    }
                }

                // The dialog values are copied into the new part's attribute set. Creation and
                // modification times are both set to the current time, and the creator comes from
                // the configured default name.
                var partProperties = new PartAssemblyComponents();
                partProperties.Mould_ID = data.MouldID;
                partProperties.Part_ID = data.PartNumber;
                partProperties.Number_Of_Parts = Convert.ToInt32(data.PartQuantity);
                partProperties.Object_Name = data.PartName;
                partProperties.Customer = data.CustomerInformation;
                partProperties.Designer = data.Designers;
                partProperties.Materials = data.PartMaterial;
                partProperties.Object_Type = ObjectTypeEnum.ElectrodeAssemblyComponents;
                partProperties.Creator = GalnoZo.Config.ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
                partProperties.CreateAt = DateTime.Now;
                partProperties.DateModified = DateTime.Now;
                PropertyTool.SetProperty(partProperties, part);
                var mtComponent = new MtComponent();
                mtComponent.ComponentName = component.DisplayName;
                mtComponent.NxComponent = component;
                mtComponent.ComponentType = MtComponentTypeEnum.ElectrodeComponent;
                mtComponent.ObjectProerty = partProperties;
                // The node refers to the occurrence in the display part, not to the saved part, so
                // its name is the display name matched above.
                ElectrodeAssemblyData.CreateComponent(mtComponent);

                NXOpen.Session.GetSession().Parts.SetWork(displayPart);
                return mtComponent;
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Create Component", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
                return null;
            }
        }
        /// <summary>
        /// Places each file at the absolute origin on the configured electrode layer, using the
        /// MODEL reference set. A node is returned only for a file that resolves to a part and to a
        /// root child with the same display name. Other files are skipped, so the result can be
        /// shorter than files.
        /// </summary>
        public static List<MtComponent> AddComponent(string[] files)
        {
            List<MtComponent> list = new List<MtComponent>();
            var work = NXOpen.Session.GetSession().Parts.Display;
            var layer = GalnoZo.Config.ConfigData.Config.ElectrodeComponentLayer;
            var uFSession = NXOpen.UF.UFSession.GetUFSession();
            var referenceSetName = "MODEL";
            double[] origin = new double[3];
            double[] csys = new double[] { 1.0, 0.0, 0.0, 0.0, 1.0, 0.0 };
            foreach (var file in files)
            {
                NXOpen.Tag tag = NXOpen.Tag.Null;
                NXOpen.UF.UFPart.LoadStatus loadStatus;
                uFSession.Assem.AddPartToAssembly(work.Tag, file, referenceSetName, "", origin, csys, layer, out tag, out loadStatus);
                var occTag = uFSession.Assem.AskChildOfInstance(tag);
                var part = NXOpen.Utilities.NXObjectManager.Get(occTag) as NXOpen.Part;
                Component component = GetComponentByPart(part);
                if (component != null)
                {
                    list.Add(GetMtComponent(component));
                }
            }
            return list;
        }
        /// <summary>
        /// Returns null for a null part, or when no direct child of the root has a display name
        /// equal to the part name. If several children match, the first in GetChildren order is
        /// returned.
        /// </summary>
        private static Component GetComponentByPart(NXOpen.Part part)
        {
            var work = NXOpen.Session.GetSession().Parts.Display;
            if (part == null)
            {
                return null;
            }
            else
            {
                foreach (var com in work.ComponentAssembly.RootComponent.GetChildren())
                {
                    if (com.DisplayName == part.Name)
                    {
                        return com;
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Reads the attribute set already on the component instead of writing one, then registers
        /// the node the same way NewCompoent does.
        /// </summary>
        private static MtComponent GetMtComponent(Component component)
        {
            var info = PropertyTool.GetProperty<PartAssemblyComponents>(component);
            var mtComponent = new MtComponent();
            mtComponent.ComponentName = component.DisplayName;
            mtComponent.NxComponent = component;
            mtComponent.ComponentType = MtComponentTypeEnum.ElectrodeComponent;
            mtComponent.ObjectProerty = info;
            ElectrodeAssemblyData.CreateComponent(mtComponent);
            return mtComponent;
        }
        /// <summary>
        /// Example: the display part sits in folder Job\Elec and the preview name is E01. An
        /// electrode is saved to Job\Elec\E01.prt. Anything else goes to
        /// Job\&lt;ProgramFolderName&gt;\E01.prt, and that folder is created on first use.
        /// </summary>
        private static string GetFileName(CreateComponentData data)
        {
            var work = NXOpen.Session.GetSession().Parts.Display;
            var work_file = new System.IO.FileInfo(work.FullPath);
            if (data.IsElectrode)
            {
                return System.IO.Path.Combine(work_file.Directory.FullName, data.PreviewFileName + ".prt");
            }
            else
            {
                var config = GalnoZo.Config.ConfigData.Config;
                var path = System.IO.Path.Combine(work_file.Directory.Parent.FullName, config.ProgramFolderName);

                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }
                return System.IO.Path.Combine(path, data.PreviewFileName + ".prt");
            }
        }

        /// <summary>
        /// 复制实体体为link体
        /// </summary>
        private static NXOpen.Tag CopyBody(NXOpen.Tag bodyTAG)
        {
            try
            {
                NXOpen.UF.UFSession uFSession = NXOpen.UF.UFSession.GetUFSession();
                NXOpen.Tag solidBodyTAG = NXOpen.Tag.Null;
                NXOpen.Tag workPartTAG = uFSession.Assem.AskWorkPart();
                bool make_links_to_all_owning_annotations = true;
                NXOpen.Tag linkedBodysTAG = NXOpen.Tag.Null;
                // Links the given body into the current work part. On an exception the error is
                // shown and Tag.Null is returned.
                uFSession.Wave.CreateLinkedBody(bodyTAG, solidBodyTAG, workPartTAG, make_links_to_all_owning_annotations, out linkedBodysTAG);
                return linkedBodysTAG;
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Create Linked Body", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
                return NXOpen.Tag.Null;
            }
        }

        /// <summary>
        /// 添加组件到装配体中
        /// </summary>
        /// <param name="workPartTAG"></param>
        /// <returns></returns>
        private static NXOpen.Tag AddAssem(NXOpen.Tag workPartTAG, string PartName)
        {
            try
            {
                NXOpen.UF.UFSession uFSession = NXOpen.UF.UFSession.GetUFSession();
                string path = Utils.PubTools.GetPartPath();

                // The part file is looked up as PartName inside the folder returned by
                // GetPartPath. On an exception the error is shown and Tag.Null is returned.
                var savePath = System.IO.Path.Combine(path, PartName);

                string fileSpec = "MODEL"; ;


                string referenceSetName = "12-10";
                double[] origin = new double[3];   // 原点坐标
                double[] refcset = new double[] { 1.0, 0.0, 0.0, 0.0, 1.0, 0.0 };  // 绝对CSYS系
                int layer = -1;      // 添加到那个图层 - -1 默认工作图层

                NXOpen.Tag partToAdd = NXOpen.Tag.Null;  // 返回部件的Tag
                NXOpen.UF.UFPart.LoadStatus loadStatus;  // 返回添加可能的错误的信息
                loadStatus = new NXOpen.UF.UFPart.LoadStatus();
                uFSession.Assem.AddPartToAssembly(workPartTAG, savePath, fileSpec, referenceSetName, origin, refcset, layer, out partToAdd, out loadStatus);
                return partToAdd;
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Add Part To Assembly", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
                return NXOpen.Tag.Null;
            }
        }

        /// <summary>
        /// 移除实体参数
        /// </summary>
        private static void RemoveParameter()
        {
            NXOpen.UF.UFSession uFSession = NXOpen.UF.UFSession.GetUFSession();
            NXOpen.Tag partTag = uFSession.Assem.AskWorkPart();
            NXOpen.Tag objSlected = NXOpen.Tag.Null;
            // Starting from Null, this call returns the first solid-type object. Each later call
            // continues from the previous object, and the loop ends when Null comes back.
            uFSession.Obj.CycleObjsInPart1(partTag, NXOpen.UF.UFConstants.UF_solid_type, ref objSlected);
            NXOpen.Tag[] solidBodies;
            uFSession.Modl.CreateList(out solidBodies);
            while (objSlected != 0)
            {
                int type;
                int subtype;
                uFSession.Obj.AskTypeAndSubtype(objSlected, out type, out subtype);
                // The solid type also covers faces and edges, so only objects of the body subtype
                // are collected.
                if (subtype == NXOpen.UF.UFConstants.UF_solid_body_subtype)
                {
                    uFSession.Modl.PutListItem(ref solidBodies, objSlected);
                }
                uFSession.Obj.CycleObjsInPart1(partTag, NXOpen.UF.UFConstants.UF_solid_type, ref objSlected);
            }
            // The parameters of all collected bodies are removed in a single call.
            uFSession.Modl.DeleteObjectParms(solidBodies);
        }

        private static NXOpen.Tag[] ConverTagObjectsToTags(NXOpen.TaggedObject[] taggedObjects)
        {
            // Null and empty input both give an empty array. Otherwise the tags keep the input
            // order.
            if (taggedObjects == null || taggedObjects.Length == 0)
            {
                return new NXOpen.Tag[0];
            }
            NXOpen.Tag[] tags = new NXOpen.Tag[taggedObjects.Length];
            for (int i = 0; i < tags.Length; i++)
            {
                tags[i] = taggedObjects[i].Tag;
            }
            return tags;
        }
    }
}
