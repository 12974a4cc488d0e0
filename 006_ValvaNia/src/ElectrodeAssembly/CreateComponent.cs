/*
 * Splits selected components out of the display assembly into a new child part. A dialog collects
 * and checks the input. BlockOkFunc then creates the child part under the display part, saves it
 * to a folder chosen by the electrode flag, and re-adds each selected component inside it at the
 * same position. It also writes attribute sets onto the new part and onto each re-added instance.
 * Main repeats this dialog-and-create cycle until a pass returns null, and every resulting
 * MtComponent is registered with CurrentComponentManager. AddComponent instead loads existing part
 * files into the display part and wraps the matching root children the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using System.IO;
using GalnoZo.Config;
using NXOpen.Utilities;
using NXOpen.Preferences;

using DormeTia;
using GalnoZo.Entity.Configurations;

namespace ValvaNia.ElectrodeAssembly
{
    /// <summary>
    /// 拆件，整体创建
    /// </summary>
    public  class CreateComponent
    {
        /// <summary>
        /// 激活入口
        /// </summary>
        /// <param name="isElectrode">判断是否是电极拆件</param>
        public static void Main(bool isElectrode)
        {
            // A false result ends the command before any dialog opens; only a true result lets the
            // create loop start.
            bool isnull = ValvaNia.Utils.PubTools.CheckWorkPrtExist();
            if (!isnull)
            {
                return;
            }
            MtComponent res = null;
            // Each pass builds a fresh dialog and data object; the loop ends when a pass returns
            // null, which happens when the dialog is closed without Ok or when BlockOkFunc catches
            // an exception.
            do
            {               
                res = CreateComponentMain(isElectrode);
            } while (res != null);    
        }
        /// <summary>
        /// 拆件入口
        /// </summary>
        /// <param name="isElectrode"></param>
        /// <returns></returns>
        public static MtComponent CreateComponentMain(bool isElectrode)
        {
            MtBlockDialog myDlg = new MtBlockDialog();        
            // The new CreateComponentData collects its exclusion name lists from the session at
            // this moment, so parts created in earlier passes of Main's loop are already in them.
            myDlg.InitMoBan(new CreateComponentData());
           
            // BlockOkFunc and GetNewPrtFilePath later read this flag from the same data object to
            // decide where the new part file is saved.
            myDlg.GetData().IsElectrode = isElectrode;
            bool isok = false;
            //模式对话
            while (myDlg.Show()== Selection.Response.Ok)
            {
                if (myDlg.GetData().CheckData())
                {
                    isok = true;
                    break;
                } 
            }
            if (isok)
            {
                return BlockOkFunc(myDlg.GetData());
            }
            else
            {
                return null ;
            }

        }

        /// <summary>
        /// Any exception in the steps below is shown in an error box and turned into a null result,
        /// which also stops Main's loop.
        /// </summary>
        private static MtComponent BlockOkFunc(CreateComponentData data)
        {
            try
            {
                //Get the current display part
                Part displayPart = Session.GetSession().Parts.Display;
                FileInfo file = new FileInfo(displayPart.FullPath);

                // The target path is worked out before the part exists; in the non-electrode case
                // this can already create the program folder on disk.
                string fileName = GetNewPrtFilePath(data);
                //Create a new component and add it to the assembly
                UFSession ufsess = NXOpen.UF.UFSession.GetUFSession();

                Tag work =  ufsess.Assem.AskWorkPart();
                string partSpec = "Entire Part";
                int[] refSets = { 1, -1 };
                double[] origin = new double[3];
                double[] cSys = new double[6] { 1, 0, 0, 0, 1, 0 };
                Tag[] prmLinks = new Tag[] { };
                Tag newcomponent = Tag.Null;
                // PreviewFileName serves as both the new part name and its instance name; the
                // component sits at the origin with identity axes, since cSys holds the X row
                // 1,0,0 and the Y row 1,0,0 / 0,1,0.
                ufsess.Assem.CreateComponentPart(displayPart.Tag, data.PreviewFileName, partSpec,
                   data.PreviewFileName, 
                    refSets[0], refSets[1],
                    origin, cSys, 0, prmLinks, out newcomponent);

                // Resolves the returned instance tag to its prototype part tag, which is needed to
                // save the part and to use it as the parent of the moved components.
                Tag partid = ufsess.Assem.AskChildOfInstance(newcomponent);

                //获取新的instance实例
                Component newinstance = displayPart.ComponentAssembly.RootComponent.GetChildren().
                    Where(com => com.DisplayName == data.PreviewFileName).First();

                Part objpart2 = (Part)NXObjectManager.Get(partid);

                // Writes the new part to the path from GetNewPrtFilePath.
                objpart2.SaveAs(fileName);//保存文件

                //把其他的组件放到新的组件里面去
                foreach (var com in data.SelectObjects)
                {
                    // Only objects whose runtime type is exactly Component are moved, and of those
                    // only ones with a Prototype; any other selected object is skipped silently.
                    if (com.GetType() == typeof(Component))
                    {
                        Component subcom = com as Component;
                        if (subcom.Prototype != null)
                        {
                            //子组件变换矩阵
                            subcom.GetPosition(out Point3d position, out Matrix3x3 orientation);

                            // The selected instance's position and full nine-value orientation are
                            // copied, so its instance under objpart2 gets the same placement
                            // values.
                            origin = new double[] { position.X,
                           position.Y,position.Z};   
                            cSys = new double[] {
                                orientation.Xx,orientation.Xy,orientation.Xz,
                            orientation.Yx,orientation.Yy,orientation.Yz,
                            orientation.Zx,orientation.Zy,orientation.Zz};
                            Part sourcepart = subcom.Prototype as Part;
                            Tag addcom;
                            int layer = ConfigData.Config.ElectrodeComponentLayer;
                            // Adds the source part file under the new part on the configured
                            // electrode layer, naming the instance after the source part.
                            ufsess.Assem.AddPartToAssembly(objpart2.Tag,
                               sourcepart.FullPath, partSpec, sourcepart.Name,
                              origin, cSys, layer, out addcom, out var status);
                            NXObject newcominstance = (NXObject)NXObjectManager.Get(addcom);

                            // Each re-added instance is tagged with a DesignComponent attribute
                            // set that points back to its source file path.
                            DesignComponent designCom = new DesignComponent();
                            designCom.Project_Path = sourcepart.FullPath;
                            designCom.Object_Type = ObjectTypeEnum.DesignComponent;

                            ValvaNia.Utils.PropertyTool.SetProperty(designCom, newcominstance);
                        }
                    }

                }
                // The new part's attributes come from the dialog data; CreateAt and DateModified
                // are both stamped with the current time.
                PartAssemblyComponents properties = new PartAssemblyComponents();
                properties.Mould_ID = data.MouldID;
                properties.Part_ID = data.PartNumber;
                properties.Number_Of_Parts = data.PartQuantity;
                properties.Object_Name = data.PartName;
                properties.Customer = data.CustomerInformation;
                properties.Designer = data.Designers;
                properties.Materials = data.PartMaterial;
                properties.Object_Type = ObjectTypeEnum.ElectrodeAssemblyComponents;
                properties.Creator = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
                properties.CreateAt = DateTime.Now;
                properties.DateModified = DateTime.Now;
                ValvaNia.Utils.PropertyTool.SetProperty(properties, objpart2);
             
                MtComponent mtComponent = new MtComponent()
                {
                    ComponentName = newinstance.DisplayName,
                    NxComponent = newinstance,
                    ComponentType = MtComponentTypeEnum.ElectrodeComponent,
                    ObjectProerty= properties
                };
                // Registration happens before the work part is reset, so the manager holds the
                // component even if the following call throws.
                CurrentComponentManager.Instance.Register(mtComponent);
                // Makes the display part the work part again before returning.
                Session.GetSession().Parts.SetWork(displayPart);
                return mtComponent;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create Component", NXMessageBox.DialogType.Error, ex.ToString());
                return null;
            }
        }
        /// <summary>
        /// Part2 拆件会调用此方法
        /// </summary>
        /// <param name="files"></param>
        /// <returns></returns>
        public static List<MtComponent> AddComponent(string[] files)
        {
            // Each file is added to the display part at the origin with identity axes on the
            // electrode layer. A null tag or no matching root child skips that file, so the list
            // can be shorter than files, and an empty array gives an empty list.
            List<MtComponent> mtComponents = new List<MtComponent>();
            //Get the current display part
            Part displayPart = Session.GetSession().Parts.Display;
            int layer = ConfigData.Config.ElectrodeComponentLayer;
       
            UFSession ufsess = NXOpen.UF.UFSession.GetUFSession();
            string partSpec = "MODEL";
            double[] origin = new double[3];
            double[] cSys = new double[6] {1,0,0,0,1,0 };
            foreach (var file in files)
            {
                //完全装载（可编辑）
                Tag addcom;
                ufsess.Assem.AddPartToAssembly(displayPart.Tag,
                   file, partSpec, "",
                  origin, cSys, layer, out addcom, out var status);
                if (addcom == Tag.Null)
                {
                    continue;
                }
                // Goes from the instance to its part so the part's Name can be matched against the
                // root children.
                Tag partid = ufsess.Assem.AskChildOfInstance(addcom);
                Part objpart2 = (Part)NXObjectManager.Get(partid);
                Component child_component = GetPropertyFormPart(objpart2);
                // If no child matches the part name, the file is skipped.
                if (child_component == null)
                {
                    continue;
                }
                mtComponents.Add(CreateNew(child_component));
            }
            return mtComponents;
        }


        /// <summary>
        /// Returns the first direct child of the root whose DisplayName equals the part's Name
        /// exactly (case-sensitive). A null part or no match gives null, and with duplicate names
        /// the earliest child in GetChildren order wins.
        /// </summary>
        private static Component GetPropertyFormPart(Part objpart2)
        {
            //Get the current display part
            Part displayPart = Session.GetSession().Parts.Display;
            //对objpart进行处理
            if (objpart2 == null)
            {
                return null;
            }
            Component[] children = displayPart.ComponentAssembly.RootComponent.GetChildren();
            var child_component = children.Where(com => com.DisplayName ==
            objpart2.Name ).FirstOrDefault();
             return child_component;
        }
        /// <summary>
        /// 创建新的综合类
        /// </summary>
        /// <param name="child_component"></param>
        /// <returns></returns>
        private static MtComponent CreateNew(Component child_component)
        {
          
            // Reads back the PartAssemblyComponents attributes on the component, the same set
            // BlockOkFunc writes onto new parts, then registers it like a newly created one.
            var property = ValvaNia.Utils.PropertyTool.GetProperty
                <PartAssemblyComponents>(child_component);
            MtComponent mtComponent = new MtComponent()
            {
                ComponentName = child_component.DisplayName,
                NxComponent = child_component,
                ComponentType = MtComponentTypeEnum.ElectrodeComponent,
                ObjectProerty = property
            };
            CurrentComponentManager.Instance.Register(mtComponent);
            
            return mtComponent;
        }

        /// <summary>
        /// 返回一个
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static string GetNewPrtFilePath(CreateComponentData data)
        {
            // Example: display part dir\sub\asm.prt with PreviewFileName E1 gives dir\sub\E1.prt
            // for an electrode, and otherwise dir\<ProgramFolderName>\E1.prt, the folder being
            // created if missing.
            Part displayPart = Session.GetSession().Parts.Display;
            FileInfo file = new FileInfo(displayPart.FullPath);
            if (data.IsElectrode)
            {
                return Path.Combine(file.Directory.FullName, data.PreviewFileName + ".prt");
            }
            var syt = ConfigData.Config;
            string p_g_folder_path = Path.Combine(file.Directory.Parent.FullName, syt.ProgramFolderName);
            if (!Directory.Exists(p_g_folder_path))
            {
                Directory.CreateDirectory(p_g_folder_path);
            }
            return Path.Combine(p_g_folder_path, data.PreviewFileName + ".prt");

        }

 
        /// <summary>
        /// 创建link body,获取tag
        /// </summary>
        /// <param name="body"></param>
        /// <returns></returns>
        private static Tag AddLinkBody(Tag body)
        {
            // Creates an associative WAVE linked copy of the body in the current work part; on
            // error it shows the message and returns Tag.Null.
            try
            {
                UFSession ufsess = NXOpen.UF.UFSession.GetUFSession();
                Tag parentData = Tag.Null;
                Tag work = ufsess.Assem.AskWorkPart();
                bool associatives = true;
                ufsess.Wave.CreateLinkedBody(body, parentData, work, associatives, out Tag outputBody);

                return outputBody;
            }
            catch (Exception ex)
            {

                UI.GetUI().NXMessageBox.Show("Create Linked Body", NXMessageBox.DialogType.Error, ex.ToString());
                return Tag.Null;
            }
        }
        /// <summary>
        /// 添加子部件
        /// </summary>
        /// <param name="instancetag"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        private static Tag AddPartToAssembly(Tag instancetag, string filename)
        {
            try
            {
                UFSession ufsession = UFSession.GetUFSession();
                // The file is looked up in the folder from PubTools.GetPartPath and added under
                // instancetag at the origin with identity axes; on error it returns Tag.Null.
                string partpath = ValvaNia.Utils.PubTools.GetPartPath();

                string filepath = Path.Combine(partpath, filename);
                string partSpec = "MODEL";
                string refset = "12-10";
                double[] origin = new double[3] { 0, 0, 0 };
                double[] cSys = new double[6] { 1, 0, 0, 0, 1, 0 };
                int layer = -1;
                Tag outputTag = Tag.Null;
                UFPart.LoadStatus loadStatus = new UFPart.LoadStatus();
                ufsession.Assem.AddPartToAssembly(instancetag, filepath, partSpec, refset,
                    origin, cSys, layer, out outputTag, out loadStatus);
                return outputTag;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Add Part To Assembly", NXMessageBox.DialogType.Error, ex.ToString());
                return Tag.Null;
            }
        }

   
        private static void DelGuideCurvesAndPoints()
        {

            int type = 0;
            int subtype = 0;

            UFSession ufsess = NXOpen.UF.UFSession.GetUFSession();

            Tag workpart = ufsess.Assem.AskWorkPart();


            Tag obj = Tag.Null;
            // Starting from Tag.Null, each call advances obj to the next object of type 70 in the
            // work part, and Tag.Null again marks the end.
            ufsess.Obj.CycleObjsInPart1(workpart, 70, ref obj);
            ufsess.Modl.CreateList(out Tag[] list);
            while (obj != Tag.Null)
            {
                ufsess.Obj.AskTypeAndSubtype(obj, out type, out subtype);

                // Only subtype 0 objects are collected; others of the same type stay.
                if (subtype == 0)
                {
                    //populate a list that we'll delete all at once

                    ufsess.Modl.PutListItem(ref list, obj);   //list object to be deleted


                }
                ufsess.Obj.CycleObjsInPart1(workpart, 70, ref obj);
            }
            // Deleting the whole list after the walk avoids removing objects while the cycle is
            // still stepping through them.
            ufsess.Modl.DeleteObjectParms(list);  //delete all items in list

        }

        private static Tag[] GetTagsAry(TaggedObject[] ary)
        {
            // A null or empty input gives an empty array; otherwise the tags come out in the same
            // order as the objects.
            if (ary == null || ary.Length == 0)
            {
                return new Tag[0];
            }
            Tag[] tdata = new Tag[ary.Length];
            for (int i = 0; i < tdata.Length; i++)
            {
                tdata[i] = ary[i].Tag;
            }
            return tdata;
        }


    }


}
