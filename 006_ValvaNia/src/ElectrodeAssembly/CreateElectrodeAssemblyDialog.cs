/*
 * Holds and checks the inputs for creating an electrode assembly, shows them in an NX Block UI
 * dialog, and models the electrode assemblies in the display part as a tree of MtComponent objects
 * that can be edited. The dialog finds its blocks in initialize_cb and pushes the values of its
 * bound CreateElectrodeAssemblyData into them when shown. In update_cb it copies each edited block
 * back into that same object, so a caller reads the result from the data object, not from the
 * dialog. ComponentManager.Main opens the manager dialog after building an ElectrodeAssemblyData
 * from the display part's assembly. That tree is walked by switching the NX work part into each
 * component's prototype, and GetmCompnonts makes the display part the work part again when it is
 * done; RemoveComponent and AddPart change the NX assembly and the lists of that tree together.
 */
using System;
using System.Collections.Generic;
using NXOpen;
using NXOpen.BlockStyler;
using System.Diagnostics;
using NXOpen.Utilities;
using NXOpen.Assemblies;
using System.Linq;
using DormeTia;
using GalnoZo.Config;
using NXOpen.UF;
using ValvaNia.ElectrodeAssembly;

/*-----------------------------------------------------------
类 名称：CreateElectrodeAssemblyDialog
类 描述：创建电极总装【dlx】
功能描述：创建电极总装
------------------------------------------------------------*/
namespace ValvaNia.ElectrodeAssembly
{
    /// <summary>
    /// Holder for the dialog's inputs. The dialog reads and writes this same instance, so a caller
    /// sees the edits without any copy step.
    /// </summary>
    class CreateElectrodeAssemblyData
    {
        public string Mold_Number { get; set; }
        public string Electrode_Number { get; set; }
        public string Work_Path { get; set; }
        public string Work_SubPath { get; set; }
        public string Customer { get; set; }

        /// <summary>
        /// Returns true only when the mold number, electrode number and work path are all set; the
        /// sub path and customer are not checked. On failure it shows a warning box itself, so
        /// callers only need to stop on false. Example: Mold_Number null with the other two set
        /// gives false and one warning.
        /// </summary>
        public Boolean CheckValue()
        {
            // A value made only of spaces passes this check, because IsNullOrEmpty does not trim.
            if (!String.IsNullOrEmpty(Mold_Number) && !String.IsNullOrEmpty(Electrode_Number)
                 && !String.IsNullOrEmpty(Work_Path))
            {
                return true;
            }
            else
            {
                UI.GetUI().NXMessageBox.Show(Utils.ToolsRes.Prompt,
                      NXMessageBox.DialogType.Warning,
                      CreateElectrodeAssemblyRes.Data_cannot_be_empty);
                return false;
            }
        }
    }

}

namespace ValvaNia.ElectrodeAssembly
{
    /// <summary>
    /// The Dialog created through the New Dialog wizard is styled after the
    /// examples shown in the Block UI Styler Users Guide and the Block UI Styler
    /// Customization Guide, but you are free to use other Block UI styles in your
    /// dialog.
    /// </summary>
    class CreateElectrodeAssemblyDialog : Base.DialogBase
    {
        /// <summary>
        /// The bound model. It must be set before the dialog is shown, because Init and update_cb
        /// dereference it without a null check.
        /// </summary>
        public CreateElectrodeAssemblyData data { get; set; }

        /// <summary>
        /// Because of the as cast, this returns null when the bound object is not a
        /// ControlViewModel.
        /// </summary>
        public ControlViewModel Data { get { return data as ControlViewModel; } }

        /// <summary>
        /// Replaces the bound object. Call it before Show so that Init fills the blocks from the
        /// new values.
        /// </summary>
        public void BindData(ControlViewModel viewModel)
        {
            data = viewModel;
        }

        #region Private Members


        // --------------------------------------------
        // Managed UI Block declarations
        //
        // These declarations will be managed by the NX Block UI
        // at initialization and disposal time.  You should not
        // dispose them yourself.
        // --------------------------------------------

        /// <summary>
        /// Managed Block for Group
        /// </summary>
        NXOpen.BlockStyler.Group group;// Block type: Group

        /// <summary>
        /// Managed Block for String
        /// </summary>
        NXOpen.BlockStyler.StringBlock stringMoldNumber;// Block type: String

        /// <summary>
        /// Managed Block for String
        /// </summary>
        NXOpen.BlockStyler.StringBlock stringElectrodeAssembly;// Block type: String

        /// <summary>
        /// Managed Block for Group
        /// </summary>
        NXOpen.BlockStyler.Group group1;// Block type: Group

        /// <summary>
        /// Managed Block for Folder Selection
        /// </summary>
        NXOpen.BlockStyler.FolderSelection nativePath;// Block type: Folder Selection

        /// <summary>
        /// Managed Block for String
        /// </summary>
        NXOpen.BlockStyler.StringBlock stringSubFolder;// Block type: String
        #endregion

        #region Callback Methods



        /// <summary>
        /// Returns 0 without touching data. Each block's value has already been copied into data by
        /// update_cb as it changed, so apply has nothing left to collect.
        /// </summary>
        public override int apply_cb()
        {
            int errorCode = 0;
            return errorCode;
        }


        /// <summary>
        /// Layout bytes handed to the base class. Every block ID looked up in initialize_cb has to
        /// exist in this layout.
        /// </summary>
        protected override byte[] DlxResource
        {
            get
            {
                return PelvaLio.Properties.Resources.CreateElectrodeAssemblyDialog;
            }
        }
        /// <summary>
        /// The resource manager given to the base class for label text. It is the same one that
        /// backs CreateElectrodeAssemblyRes.
        /// </summary>
        protected override System.Resources.ResourceManager DlxLableResource
        {
            get { return ValvaNia.ElectrodeAssembly.CreateElectrodeAssemblyRes.ResourceManager; }
        }

        /// <summary>
        /// Copies four bound values into their blocks. Customer has no block and is not shown. It
        /// runs from dialogShown_cb, after initialize_cb has assigned the block fields.
        /// </summary>
        private void Init()
        {
            stringMoldNumber.GetProperties().SetString("Value", data.Mold_Number);
            stringElectrodeAssembly.GetProperties().SetString("Value", data.Electrode_Number);
            nativePath.GetProperties().SetString("Path", data.Work_Path);
            // The sub folder block is written and read through WideValue, while the other two text
            // blocks use Value. update_cb must use the same property name as this method.
            stringSubFolder.GetProperties().SetString("WideValue", data.Work_SubPath);
        }

        /// <summary>
        /// This callback is invoked whenever a BlockStyler block's state (value)
        /// changes.  Handle UI changes here.
        /// 
        /// You can retrieve the value via the properties of the BlockStyler block.
        /// </summary>
        /// <param name="block">the block being changed</param>
        /// <returns>0 to indicate success</returns>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            // Matches the changed block by reference and copies only that block's value into data,
            // leaving the other fields as they were.
            try
            {
                if (block == stringMoldNumber)
                {
                    data.Mold_Number = stringMoldNumber.GetProperties().GetString("Value");

                }
                else if (block == stringElectrodeAssembly)
                {
                    data.Electrode_Number = stringElectrodeAssembly.GetProperties().GetString("Value");
                }
                else if (block == nativePath)
                {
                    data.Work_Path = nativePath.GetProperties().GetString("Path");

                }
                else if (block == stringSubFolder)
                {
                    data.Work_SubPath = stringSubFolder.GetProperties().GetString("WideValue");
                }
            }
            catch (Exception ex)
            {
                // The error is shown in a box and swallowed. The method still returns 0, so the
                // dialog stays open and the field keeps the value it had before the failed read.
                Base.DialogBase.theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
        // ------------------------------------------------------------------------------
        // This callback method is executed each time a new dialog object is created.
        // Use this callback to further modify the initial state of the dialog blocks
        // (e.g. values, titles, etc.)
        // ------------------------------------------------------------------------------
        public override void initialize_cb()
        {
            try
            {
                // These IDs are the block names in the layout. Renaming a block in the layout must
                // be matched here.
                group = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group");
                stringMoldNumber = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringMoldNumber");
                stringElectrodeAssembly = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringElectrodeAssembly");
                group1 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group1");
                nativePath = (NXOpen.BlockStyler.FolderSelection)theDialog.TopBlock.FindBlock("nativePath");
                stringSubFolder = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringSubFolder");

            }
            catch (Exception ex)
            {
                Base.DialogBase.theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());

            }
        }


        /// This callback is called when the dialog is launched.
        public override void dialogShown_cb()
        {
            // By now initialize_cb has assigned every block field, so Init can write values into
            // them.
            Init();
        }
        #endregion

        public CreateElectrodeAssemblyDialog() { }
    }
}
namespace ValvaNia
{
    namespace ElectrodeAssembly
    {
        /// <summary>
        /// Strongly typed access to localized strings. Each string property below looks up its key
        /// on every call.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        internal class CreateElectrodeAssemblyRes
        {

            /// <summary>
            /// Created on first access and then reused.
            /// </summary>
            private static global::System.Resources.ResourceManager resourceMan;

            /// <summary>
            /// Stays null unless Culture is set. A null culture makes GetString use the current UI
            /// culture.
            /// </summary>
            private static global::System.Globalization.CultureInfo resourceCulture;

            [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            internal CreateElectrodeAssemblyRes()
            {
            }

            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            internal static global::System.Resources.ResourceManager ResourceManager
            {
                get
                {
                    // Built once from the embedded resources named after this class.
                    if (object.ReferenceEquals(resourceMan, null))
                    {
                        global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ValvaNia.ElectrodeAssembly.CreateElectrodeAssemblyRes", typeof(CreateElectrodeAssemblyRes).Assembly);
                        resourceMan = temp;
                    }
                    return resourceMan;
                }
            }

            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            internal static global::System.Globalization.CultureInfo Culture
            {
                get
                {
                    return resourceCulture;
                }
                // Setting a culture here overrides the UI culture for every string property below.
                set
                {
                    resourceCulture = value;
                }
            }

            internal static string Create_Top_Assembly
            {
                get
                {
                    return ResourceManager.GetString("Create_Top_Assembly", resourceCulture);
                }
            }

            /// <summary>
            /// The warning text that CreateElectrodeAssemblyData.CheckValue shows.
            /// </summary>
            internal static string Data_cannot_be_empty
            {
                get
                {
                    return ResourceManager.GetString("Data_cannot_be_empty", resourceCulture);
                }
            }

            internal static string Electrode_Assembly
            {
                get
                {
                    return ResourceManager.GetString("Electrode_Assembly", resourceCulture);
                }
            }

            internal static string Electrode_assembly_already_exists
            {
                get
                {
                    return ResourceManager.GetString("Electrode_assembly_already_exists", resourceCulture);
                }
            }

            internal static string Mold_Number
            {
                get
                {
                    return ResourceManager.GetString("Mold_Number", resourceCulture);
                }
            }

            internal static string Number_Rule
            {
                get
                {
                    return ResourceManager.GetString("Number_Rule", resourceCulture);
                }
            }

            internal static string The_electrode_assembly_exists
            {
                get
                {
                    return ResourceManager.GetString("The_electrode_assembly_exists", resourceCulture);
                }
            }

            internal static string The_file_already_exists
            {
                get
                {
                    return ResourceManager.GetString("The_file_already_exists", resourceCulture);
                }
            }

            internal static string Work_Path
            {
                get
                {
                    return ResourceManager.GetString("Work_Path", resourceCulture);
                }
            }
        }
    }
}
namespace ValvaNia.ElectrodeAssembly
{
    /*****************************************************************************
    ** 类名：              ComponentManager
    ** 功能描述：          电极总装管理
    *****************************************************************************/

    public class ComponentManager
    {
        /// <summary>
        /// Returns without doing anything when there is no work part. Otherwise it builds the tree
        /// and opens the manager dialog in Edit mode.
        /// </summary>
        public  static void Main()
        {
            if (!Utils.PubTools.CheckWorkPrtExist())
            {
                return;
            }
            NXOpen.Session theSession = NXOpen.Session.GetSession();
            ComponentManagerDialog theDialog = new ComponentManagerDialog();
            // The constructor already collects the display part's child names. GetmCompnonts then
            // builds the electrode tree into the same object.
            theDialog.AssemblyComponent = new ElectrodeAssemblyData();
            // Must run before Show so the dialog sees a filled tree. It also leaves the display
            // part as the work part.
            theDialog.AssemblyComponent.GetmCompnonts();
            theDialog.Show(NXOpen.BlockStyler.BlockDialog.DialogMode.Edit);
        }
    }
}
namespace ValvaNia.ElectrodeAssembly
{
    /// <summary>
    /// In-memory view of the display part's electrode assemblies. Top-level electrode assemblies
    /// sit in mtComponents, and their part children hang below them through subassemblys and
    /// Parent.
    /// </summary>
    class ElectrodeAssemblyData
    {
        /// <summary>
        /// Lower-cased display names of the display part's direct children, so any lookup in it
        /// must lower its key as well.
        /// </summary>
        public List<String> namelist { get; set; }

        public List<MtComponent> mtComponents { get; set; }

       

        /// <summary>
        /// Only the name list is filled here. The electrode tree stays empty until GetmCompnonts is
        /// called.
        /// </summary>
        public ElectrodeAssemblyData()
        {
            namelist = new List<string>();
            mtComponents = new List<MtComponent>();
            GetPartCompnonts();
         }

    
        public void GetPartCompnonts()
        {
             
            // The display part is dereferenced without a null check, so a part must be displayed
            // before construction.
            Part workPart = Session.GetSession().Parts.Display;
            if (workPart.ComponentAssembly.RootComponent != null)
            {
                // Only direct children are listed. Deeper components are not visited.
                foreach (Component comp in workPart.ComponentAssembly.RootComponent.GetChildren())
                {
                    namelist.Add(comp.DisplayName.ToLower());
                }

            }

           
        }

        /// <summary>
        /// Returns true only when the component is found in the tree and then deleted from NX. A
        /// top-level entry is deleted from the current work part, so that part must own it. A child
        /// entry is deleted after its parent becomes the work part. A component in neither list
        /// returns false and changes nothing.
        /// </summary>
        public bool RemoveComponent(MtComponent component)
        {
            if (mtComponents.Contains(component))
            {
                // The tree entry is dropped before the NX delete, so it stays out of mtComponents
                // even when the delete fails.
                mtComponents.Remove(component);
                return Deletecomponent(component.NxComponent);
            }
            else
            {
                if (component.Parent != null && component.Parent.subassemblys.Contains(component))
                {
                    PartLoadStatus loadstatus;
                    component.Parent.subassemblys.Remove(component);
                    // Makes the parent's prototype the work part, because Deletecomponent removes
                    // from Parts.Work.
                    Session.GetSession().Parts.SetWorkComponent(component.Parent.NxComponent, out loadstatus);
                    return Deletecomponent(component.NxComponent);
                }
                
            }

            return false;
        }
     

        /// <summary>
        /// For an electrode assembly component, the prototype part is closed first, and
        /// CloseModified closes it even when modified. Any other component is only removed. An
        /// exception is shown in an error box and the method returns false.
        /// </summary>
        private bool Deletecomponent(Component component)
        {
            try
            {
                UFSession theUFSession = UFSession.GetUFSession();
                PartAssemblyComponents property = Utils.PropertyTool.GetProperty<PartAssemblyComponents>(component);
                if (property != null && property.Object_Type == ObjectTypeEnum.ElectrodeAssemblyComponents)
                {
                    if (component.Prototype != null)
                    {
                        Part part = component.Prototype as Part;
                        part.Close(BasePart.CloseWholeTree.False, BasePart.CloseModified.CloseModified, null);
                    }


                }
                // Removes the instance from whichever part is the work part at this moment.
                Session.GetSession().Parts.Work.ComponentAssembly.RemoveComponent(component);
                return true;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Delete Component", NXMessageBox.DialogType.Error, ex.ToString());
            }

            return false;
        }

        /// <summary>
        /// Builds the tree from the display part's direct children whose stored type is
        /// ElectrodeAssemblyComponents; other children are skipped. mtComponents is never cleared,
        /// so a second call appends the same components again.
        /// </summary>
        public void GetmCompnonts()
        {
            Part workPart = Session.GetSession().Parts.Display;
            // Returns early, leaving the tree empty, when nothing is displayed or the display part
            // has no assembly.
            if (workPart == null || workPart.ComponentAssembly.RootComponent == null)
            {
                return;
            }
              
               
            Component[] components = workPart.ComponentAssembly.RootComponent.GetChildren();
            foreach (Component comp in components)
            {
                MtComponent component;
                PartAssemblyComponents property =   Utils.PropertyTool.GetProperty<PartAssemblyComponents>(comp);
                if(property != null && property.Object_Type == ObjectTypeEnum.ElectrodeAssemblyComponents)
                {
                    component = new MtComponent()
                    {
                        ComponentName = comp.DisplayName,
                        NxComponent = comp,
                        ComponentType = MtComponentTypeEnum.ElectrodeComponent,
                        ObjectProerty = property
                    };
                    mtComponents.Add(component);
                    // Fills the whole subtree under this electrode before moving to the next
                    // child, and changes the work part as it goes.
                    CreateComponent(component);
                }
                 
            }

            
            // CreateComponent leaves the last visited prototype as the work part; this line makes
            // the display part the work part again.
            Session.GetSession().Parts.SetWork(workPart);
            Debug.WriteLine("");
          }
 

        /// <summary>
        /// Recursive depth-first walk that adds part children under the given node. Example:
        /// electrode E has children P1 (part assembly) and X (another type), and P1 holds P2
        /// (design). This gives E.subassemblys = [P1] and P1.subassemblys = [P2], and X is never
        /// visited.
        /// </summary>
        public static void CreateComponent(MtComponent component)
        {
            GalnoZo.Config.SystemConfig config = ConfigData.Config;
            DesignInformationInterface designInfo = config.DefaultDesignInterface;
            // A node without a loaded prototype ends the walk here, so its children are not
            // listed.
            if (component.NxComponent == null || component.NxComponent.Prototype == null)
            {
                return;
            }
           
            Part part = component.NxComponent.Prototype as Part;
            if (part == null)
            {
                return;
            }
            // The prototype becomes the work part even when it has no children. The caller has to
            // restore the work part afterwards.
            Session.GetSession().Parts.SetWork(part);
            if(part.ComponentAssembly == null || part.ComponentAssembly.RootComponent == null)
            {
                return;
            }
            Component[] components = part.ComponentAssembly.RootComponent.GetChildren();
            // The walk recurses into every child whose type marks it as a part assembly or a design
            // component (CreateComponent tags the parts it copies in as design components), which
            // builds the whole part tree under one electrode assembly; children of any other type
            // are left out together with everything below them.
            foreach (Component comp in components)
            {
              
                PartAssemblyComponents property = Utils.PropertyTool.GetProperty<PartAssemblyComponents>(comp);
                if(property!= null && (property.Object_Type == ObjectTypeEnum.PartAssemblyComponents ||
                    property.Object_Type == ObjectTypeEnum.DesingAssemblyComponents))
                {
                    MtComponent subcomponent = new MtComponent()
                    {
                        ComponentName = comp.DisplayName,
                        NxComponent = comp,
                        Parent = component,
                        ComponentType = MtComponentTypeEnum.PartComponent,
                        ObjectProerty = property
                    };

                    // Attributes are read only when a default design interface is configured.
                    // Otherwise the node keeps the property just as it was read from the
                    // component.
                    if (designInfo != null)
                    {
                        
                        // Builds an object from the configured design interface's property values,
                        // then fills it from the component's attributes.
                        List<string> attrInfo = Utils.ReflectionTool.GetObjectPropertyValue(config.DefaultDesignInterface);
                        object mouldProperty = Utils.ReflectionTool.GetDynamic("MouldProperty", attrInfo);

                        Utils.PropertyTool.ReadPropertyToObject(mouldProperty, comp);
                        object attributeValue = null;
                        // Each configured attribute name is looked up on that object. A null
                        // result leaves the matching property field unchanged, so only attributes
                        // that are found overwrite it.
                        attributeValue = Utils.ReflectionTool.GetPropertyValueByName(mouldProperty, designInfo.MouldIDAttributeName);
                        if (attributeValue != null)
                        {
                            property.Mould_ID = attributeValue.ToString();
                        }
                        attributeValue = Utils.ReflectionTool.GetPropertyValueByName(mouldProperty, designInfo.PartNoAttributeName);
                        if (attributeValue != null)
                        {
                            property.Part_ID = attributeValue.ToString();
                        }
                        attributeValue = Utils.ReflectionTool.GetPropertyValueByName(mouldProperty, designInfo.PartNameAttributeName);
                        if (attributeValue != null)
                        {
                            property.Object_Name = attributeValue.ToString();
                        }
                        attributeValue = Utils.ReflectionTool.GetPropertyValueByName(mouldProperty, designInfo.PartMaterialAttributeName);
                        if (attributeValue != null)
                        {
                            property.Material_Spec = attributeValue.ToString();
                        }
                        attributeValue = Utils.ReflectionTool.GetPropertyValueByName(mouldProperty, designInfo.DesignerAttributeName);
                        if (attributeValue != null)
                        {
                            property.Designer = attributeValue.ToString();
                        }
                        attributeValue = Utils.ReflectionTool.GetPropertyValueByName(mouldProperty, designInfo.CustomerAttributeName);
                        if (attributeValue != null)
                        {
                            property.Customer = attributeValue.ToString();
                        }
                    }
                    // The child is linked before its own children are read, so the tree order
                    // follows GetChildren.
                    component.subassemblys.Add(subcomponent);
                    CreateComponent(subcomponent);
                }
                  
            }

        }


        /// <summary>
        /// Adds one copy of each selected component's prototype into the parent's prototype part.
        /// Each copy goes in at the selected component's position, with the MODEL reference set,
        /// the prototype's name and the configured electrode layer. It returns only the nodes made
        /// in this call, which are also added to parent.subassemblys.
        /// </summary>
        public List<MtComponent> AddPart(MtComponent parent, Tag[] tags)
        {
            Part part = (Part)parent.NxComponent.Prototype;
            UFSession theUfSession = UFSession.GetUFSession();
            string refset_name = "MODEL";
            double[] origin_arr = new double[3];
            double[] matrix_arr = new double[6] { 1, 0, 0, 0, 1, 0 };
            int layer = ConfigData.Config.ElectrodeComponentLayer; 

            List<MtComponent> l_addComponents = new List<MtComponent>();
            //调用UF方式批量添加
            foreach(Tag t in tags)
            {
                TaggedObject taggedObject = NXObjectManager.Get(t);
                // An exact type test, so tags of other objects and of types derived from Component
                // are skipped. Components without a loaded prototype are skipped too.
                if(taggedObject.GetType() == typeof(Component))
                {
                    Component component = taggedObject as Component;
                    if(component.Prototype != null)
                    {
                        Point3d origin;
                        Matrix3x3 matrix;
                        // The new instance takes the origin and orientation of the selected
                        // component.
                        component.GetPosition(out origin, out matrix);
                        origin_arr = new double[3] { origin.X, origin.Y, origin.Z };
                        matrix_arr = new double[9] { matrix.Xx, matrix.Xy, matrix.Xz, matrix.Yx, matrix.Yy, matrix.Yz, matrix.Zx, matrix.Zy, matrix.Zz };
                        Part prototype_part = component.Prototype as Part;
                        Tag tag = Tag.Null;
                        UFPart.LoadStatus loadStatus;
                        theUfSession.Assem.AddPartToAssembly(part.Tag, prototype_part.FullPath, refset_name, prototype_part.Name,
                            origin_arr, matrix_arr, layer, out tag, out loadStatus);
                        // The node gets a new, empty PartAssemblyComponents instead of a property
                        // read from the part.
                        MtComponent mtcomponent = new MtComponent()
                        {
                            ComponentName = component.DisplayName,
                            NxComponent = component,
                            Parent = parent,
                            ComponentType = MtComponentTypeEnum.PartComponent,
                            ObjectProerty = new PartAssemblyComponents()
                        };
                        parent.subassemblys.Add(mtcomponent);
                        l_addComponents.Add(mtcomponent);

                    }

                }
            }
            return l_addComponents;
        }



    }
}
