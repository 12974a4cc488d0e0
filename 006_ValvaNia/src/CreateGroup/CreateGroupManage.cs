/*
 * Asks the user for parent and child program group names and counts, then builds nested program
 * groups under the CAM program root of the work part. CreateGroup checks for a work part, shows
 * the dialog and hands its data to Create only on OK. Create checks the application module and may
 * prefix both names with the work part's journal identifier. It then loops over parents and
 * children, building each group through the two-argument Create, which creates and commits one
 * program group.
 */
using System;
using DormeTia;
using NXOpen;
using NXOpen.CAM;
using NXOpen.UF;
using NXOpen.Utilities;

namespace ValvaNia.CreateGroup
{
    public class CreateGroupManage
    {
        public static void CreateGroup()
        {
            // Without a work part the dialog is never shown.
            if (Session.GetSession().Parts.Work == null)
            {
                UI.GetUI().NXMessageBox.Show("提示", NXMessageBox.DialogType.Information, "请打开一个档案!");
                return;
            }
            CreateGroupDialog dialog = new CreateGroupDialog();
            dialog.Data = new CreateGroup();
            // Any response other than OK ends without creating groups.
            if (dialog.Show() != NXOpen.Selection.Response.Ok)
            {
                return;
            }
            CreateGroupManage cgm = new CreateGroupManage();
            cgm.Create(dialog.Data);
        }
        /// <summary>
        /// 创建组
        /// </summary>
        private bool Create(CreateGroup Data)
        {
            try
            {
                int nAppModuleID;
                UFSession.GetUFSession().UF.AskApplicationModule(out nAppModuleID);
                // Groups are only created when the reported application module id is 16; otherwise
                // the user is asked to switch and nothing is created.
                if (nAppModuleID != 16)
                {
                    UI.GetUI().NXMessageBox.Show("提示", NXMessageBox.DialogType.Information, "请切换到加工");
                    return false;
                }
                UFSession theUF = UFSession.GetUFSession();

                Tag camSetUpTag = Tag.Null;
                Tag camRootTag = Tag.Null;
                theUF.UiOnt.Refresh();
                theUF.UiOnt.SwitchView(UFUiOnt.TreeMode.Program);
                theUF.Setup.AskSetup(out camSetUpTag);
                // The setup's program root becomes the parent of every top-level group created
                // below.
                theUF.Setup.AskProgramRoot(camSetUpTag, out camRootTag);
                NCGroup camRoot = (NCGroup)NXObjectManager.Get(camRootTag);       
                string parentName, childName;
                // When PartName is set, the work part's journal identifier is put in front of both
                // names before numbering starts.
                if (Data.PartName)//加载文件名
                {
                    Part workPart = Session.GetSession().Parts.Work;
                    parentName = workPart.JournalIdentifier + Data.ParentName;
                    childName = workPart.JournalIdentifier + Data.ChildName;
                }
                else
                {
                    parentName = Data.ParentName;
                    childName = Data.ChildName;
                }
                // Both loops count from 1 inclusive, so ParentQuantity 2 and ChildQuantity 3
                // create 2 parents with 3 children each, 6 children in all.
                for (int i = 1; i <= Data.ParentQuantity; i++)
                {            
                    NCGroup parentGroup = Create(parentName, camRoot);
                
                    for (int j = 1; j <= Data.ChildQuantity; j++)
                    {
                        Create(childName, parentGroup);
                        // childName is not reset for each parent, so child names continue the
                        // GetAutoIncrease sequence across all parents instead of restarting.
                        childName = ValvaNia.CreateGroup.CreateGroup.GetAutoIncrease(childName);
                    }
                    parentName = ValvaNia.CreateGroup.CreateGroup.GetAutoIncrease(parentName);
                }
                theUF.UiOnt.Refresh();
                return true;
            }
            catch (Exception ex)
            {
                // Any exception is shown with its message and stack trace, and groups made before
                // it stay in place.
                UI.GetUI().NXMessageBox.Show("提示", NXMessageBox.DialogType.Information, ex.Message + ex.StackTrace);
                return false;
            }
        }
        /// <summary>
        /// 创建组
        /// </summary>
        private NCGroup Create(string GroupName,NCGroup ParentGroup)
        {
           
            Session theSession = Session.GetSession();
            Part workPart = theSession.Parts.Work;
            UI theUI = UI.GetUI();

            // Creates a "mill_planar"/"PROGRAM" group under ParentGroup, using GroupName as given
            // instead of a default name.
            NCGroup nCGroup = workPart.CAMSetup.CAMGroupCollection.CreateProgram(ParentGroup, "mill_planar", "PROGRAM", NCGroupCollection.UseDefaultName.False, GroupName);
            ProgramOrderGroupBuilder programOrderGroupBuilder = workPart.CAMSetup.CAMGroupCollection.CreateProgramOrderGroupBuilder((CAMObject)nCGroup);
            NXObject committedGroup = programOrderGroupBuilder.Commit();
            programOrderGroupBuilder.Destroy();
            // The committed object is what the loop uses as parent for the child groups.
            return (NCGroup)committedGroup;
        }
    }
}
