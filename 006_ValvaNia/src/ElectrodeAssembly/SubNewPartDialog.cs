/*
 * A Block UI dialog that records selected bodies as a planned sub-component of the work part. When
 * shown, it fills the name field with the work part's mould id. If the caller supplied no
 * PartAssemblyData, it builds one whose root holds the work part's identifier and attributes. On
 * apply it checks the selection and the name, removes the parameters of the selected bodies and
 * appends a PartComponent for them to the root's children; no part file is created here. Name
 * clashes are checked against the planned tree, the files in the work part's folder and the loaded
 * parts.
 */
using NXOpen;
using NXOpen.Annotations;
using NXOpen.Assemblies;
using NXOpen.BlockStyler;
using NXOpen.UF;
using DormeTia;
using ValvaNia.Base;
using ValvaNia.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.ElectrodeAssembly
{
    public class SubNewPartDialog : DialogBase
    {
        public PartAssemblyData Data { get; set; }

        /// <summary>
        /// The dialog layout is read from embedded resource bytes, and its labels come from the
        /// component manager resources.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.SubNewPartDialog;

        protected override System.Resources.ResourceManager DlxLableResource => ComponentManagerRes.ResourceManager;

        private NXOpen.BlockStyler.BodyCollector bodySelect0;// Block type: BodyCollector
        private NXOpen.BlockStyler.StringBlock strPartName;// Block type: String

        /*------------------------------------------------------------------------------
        *Note: For information on the areas of this file that you can change, see "What
        * You Can Modify" under "Working with Block UI Styler in user exits" in the 
        * NX/Open documentation.
        
        *Warning: Do not attempt to modify the contents of the initialize_cb, dialogShown_cb, and 
        * apply_cb functions. Any modification may prevent your dialog from performing properly.
        ------------------------------------------------------------------------------*/
        public override void initialize_cb()
        {
            try
            {
                bodySelect0 = (BodyCollector)theDialog.TopBlock.FindBlock("bodySelect0");
                strPartName = (StringBlock)theDialog.TopBlock.FindBlock("strPartName");
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        public override void dialogShown_cb()
        {
            try
            {
                string mouldId = GetMouldId();
                this.strPartName.GetProperties().SetString("Value", mouldId);
                // A Data tree set by the caller is kept, so successive applies add children to the
                // same root.
                if (Data?.RootComponent == null)
                {
                    InitData();
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        public override int apply_cb()
        {
            return SetComponentData();
        }
        /// <summary>
        /// Returns 1 for every rejected input or exception, and 0 once the new child has been
        /// added.
        /// </summary>
        private int SetComponentData()
        {
            try
            {
                var bodys = bodySelect0.GetProperties().GetTaggedObjectVector("SelectedObjects");

                if ((bodys == null) || bodys.Length == 0)
                {
                    theUI.NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ComponentManagerRes.Please_Select_Body);
                    return 1;
                }
                string name = strPartName.GetProperties().GetString("Value");
                if (string.IsNullOrEmpty(name))
                {
                    theUI.NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ComponentManagerRes.Please_enter_the_subcomponent_name);
                    return 1;
                }
                // An empty curName means no existing entry is exempt from the clash check.
                if (CheckNameExist(name, string.Empty))
                {
                    theUI.NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, string.Format(ComponentManagerRes.please_rename_it, name));
                    return 1;
                }


                List<NXOpen.Tag> tags = new List<NXOpen.Tag>();
                foreach (var item in bodys)
                {
                    tags.Add(item.Tag);
                }
                var uFSession = UFSession.GetUFSession();

                // This runs only after all checks have passed. The selected bodies lose their
                // feature parameters in the model before the child entry is recorded.
                uFSession.Modl.DeleteObjectParms(tags.ToArray());


                // The entered name also becomes the mould id of the new entry. The designer falls
                // back to an empty string when no automation server config is set.
                var data = new PartComponent()
                {
                    TaggedObjects = bodys,
                    ComponentName = name,
                    ObjectProperty = new PartAssemblyComponents()
                    {
                        Mould_ID = name,
                        DateModified = DateTime.Now,
                        Designer = GalnoZo.Config.ConfigData.Config.DefaultAutomationServerConfig?.DefaultCreatorName ?? string.Empty
                    },
                    ParentComponent = Data.RootComponent
                };
                // The child is only added to the root's list, which also becomes its parent.
                // Nested children are never created here.
                Data.RootComponent.Childrens.Add(data);
                return 0;
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
                return 1;
            }
        }
        /// <summary>
        /// The root takes the work part's attributes, or an empty attribute set when the work part
        /// has none.
        /// </summary>
        private void InitData()
        {
            var workPart = NXOpen.Session.GetSession().Parts.Work;
            this.Data = new PartAssemblyData()
            {
                MouldId = GetMouldId(),
                RootComponent = new PartComponent()
                {
                    ComponentName = workPart.JournalIdentifier,
                    ObjectProperty = PropertyTool.GetProperty<PartAssemblyComponents>(workPart) ?? new PartAssemblyComponents()
                }
            };
        }
        private string GetMouldId()
        {
            return SimpleAssemblyEntry.GetMouldId(NXOpen.Session.GetSession().Parts.Work);
        }
        /// <summary>
        /// All comparisons ignore case and run in this order: the root name, any descendant, then
        /// files and loaded parts. Example: with root "M100" and child "M100-01", entering
        /// "m100-01" is caught by CheckSubName.
        /// </summary>
        private bool CheckNameExist(string name, string curName)
        {
            if (Data?.RootComponent == null) return CheckFileNameExist(name);

            if (Data.RootComponent.ComponentName.ToUpper() == name.ToUpper()) return true;

            if (CheckSubName(Data.RootComponent, name, curName))
                return true;

            //判断本地文件名是否存在


            return CheckFileNameExist(name);
        }
        private bool CheckSubName(PartComponent parent, string name, string curName)
        {
            foreach (var data in parent.Childrens)
            {
                // A node named curName is skipped itself, but its own children are still searched.
                if (data.ComponentName.ToUpper() != curName.ToUpper() && data.ComponentName.ToUpper() == name.ToUpper())
                {
                    return true;
                }
                if (CheckSubName(data, name, curName))
                    return true;
            }

            return false;
        }
        private bool CheckFileNameExist(string name)
        {
            // 判断本地文件名是否存在
            var workPart = NXOpen.Session.GetSession().Parts.Work;

            // Without a work part, no clash is reported.
            if (workPart == null) return false;

            var workDir = new System.IO.FileInfo(workPart.FullPath);
            var filePath = System.IO.Path.Combine(workDir.DirectoryName, name + ".prt");
            if (System.IO.File.Exists(filePath))
                return true;

            // A loaded part whose identifier matches also counts, even if it was never saved in
            // this folder.
            foreach (var item in NXOpen.Session.GetSession().Parts)
            {
                if (item.JournalIdentifier.ToUpper() == name.ToUpper()) return true;
            }
            return false;
        }

        /*-------------------------------------------------------------------------
        *Note: Code added to the following function will be executed whenever any
        * value is changed in the UI. The name of the UIBlock associated with the 
        * value changed is contained in the "block" argument.  The UIBlock's value 
        * can be determined by getting its "value" property (see Help>Block UI Styler 
        * >Properties>Lamp Block Properties>value).
        ---------------------------------------------------------------------------*/
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            // Every change returns 0, and any exception is shown in a message box.
            try
            {
                if (block == bodySelect0)
                {
                }
                else if (block == strPartName)
                {
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }


    }


}
