/*
 * Shows the electrodes held by an ElectrodeProgramV2 as checkable rows in a window that sits
 * beside NX. From there the user can add, remove and analyze electrodes, edit a scheme, generate
 * programs and post-process them. Most buttons go through RunNxCommand, which locks the window,
 * checks that NX is not busy, brings the part list up to date, runs the action and then gives
 * focus back. Generation, scheme editing and post-processing are raised as events for the host,
 * which reports back through ShowBatchResult, MarkProjectCompleted and the post-processing
 * methods. Results are keyed by electrode position and are shifted whenever parts drop out, while
 * check state is keyed by part Tag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GalnoZo.Config;
using NXOpen;

namespace ValvaNia.CAM
{
    internal sealed class ElectrodeBatchProgramFormV2:Form
    {
        /// <summary>
        /// Supplies the electrode list, the per-electrode state and the NX operations; the
        /// constructor rejects null.
        /// </summary>
        readonly ElectrodeProgramV2 program;
        readonly ListView electrodeList;readonly Label currentPath;readonly Button postButton;
        readonly Control commandPanel;
        /// <summary>
        /// Read once at construction. QueueWindowRestore also accepts the NX main window as
        /// foreground; when this is zero, only the form's own handle counts.
        /// </summary>
        readonly IntPtr nxMainWindow;
        /// <summary>
        /// Incremented by every RunNxCommand call, so a queued window restore can tell whether a
        /// later command has started since it was queued.
        /// </summary>
        int commandVersion;
        readonly Timer partSyncTimer;
        bool synchronizingParts;
        /// <summary>
        /// While the transition is pending, the form is hidden and RunNxCommand refuses to start
        /// anything.
        /// </summary>
        Timer schemeTransitionTimer;bool schemeTransitionPending;
        /// <summary>
        /// These buttons are disabled by MarkProjectCompleted; the Close and post buttons are not
        /// in this list.
        /// </summary>
        readonly List<Button> editingButtons=new List<Button>();
        /// <summary>
        /// Keyed by position in electrodeState.ElectrodeList; RemapResults shifts the keys and each
        /// item's Index when parts are removed.
        /// </summary>
        readonly Dictionary<int,ElectrodeBatchProjectItemResultV2> results=new Dictionary<int,ElectrodeBatchProjectItemResultV2>();
        readonly Dictionary<int,ElectrodeProgramPostProcessItemResultV2> postResults=new Dictionary<int,ElectrodeProgramPostProcessItemResultV2>();
        readonly HashSet<int> processingIndices=new HashSet<int>();
        /// <summary>
        /// Keyed by part Tag rather than by index, so a part keeps its unchecked state when rows
        /// are renumbered. Any part not in this set is shown checked.
        /// </summary>
        readonly HashSet<Tag> uncheckedParts=new HashSet<Tag>();
        /// <summary>
        /// updatingList is set for the whole of RefreshRows so the list's event handlers ignore the
        /// rebuild. The other flags block user closing and the sync timer.
        /// </summary>
        bool updatingList,commandRunning,generating,projectCompleted,postProcessing;
        /// <summary>
        /// Set by QueueAutomaticPostProcess and consumed only in the finally block of RunNxCommand.
        /// </summary>
        bool automaticPostPending;
        [DllImport("user32.dll")]static extern IntPtr GetForegroundWindow();
        internal event Action<int> EditSchemeRequested;
        internal event Action<int[]> GenerateRequested;
        internal event Action<int[]> PostProcessRequested;

        internal ElectrodeBatchProgramFormV2(ElectrodeProgramV2 program)
        {
            this.program=program??throw new ArgumentNullException("program");
            nxMainWindow=ValvaNia.Utils.NxMainWindowHelper.GetNxMainWindowHandle();
            Text=ElectrodeProgramRes.BatchProgramTitle;StartPosition=FormStartPosition.CenterScreen;MinimumSize=new Size(940,420);Size=new Size(1200,560);
            electrodeList=new ListView{Dock=DockStyle.Fill,View=System.Windows.Forms.View.Details,FullRowSelect=true,CheckBoxes=true,HideSelection=false,ShowItemToolTips=true,MultiSelect=true,GridLines=true}; 
            electrodeList.Columns.Add(ElectrodeProgramRes.BatchElectrodeColumn,185);electrodeList.Columns.Add(ElectrodeProgramRes.BatchSchemeColumn,240);electrodeList.Columns.Add(ElectrodeProgramRes.BatchStatusColumn,100);electrodeList.Columns.Add(ElectrodeProgramRes.BatchSaveColumn,80);electrodeList.Columns.Add(ElectrodeProgramRes.BatchResultColumn,300);electrodeList.Columns.Add(ElectrodeProgramRes.BatchPostProcess,100);electrodeList.Columns.Add(ElectrodeProgramRes.BatchPostSettings,170);
            electrodeList.SelectedIndexChanged+=ElectrodeList_SelectedIndexChanged;
            // ItemCheck fires before the box changes, so the new state is read from args.NewValue.
            // Each row's Tag holds its electrode index, which is mapped to the part Tag stored in
            // uncheckedParts. Indices outside the list are ignored.
            electrodeList.ItemCheck+=(sender,args)=>{if(updatingList||args.Index<0||args.Index>=electrodeList.Items.Count)return;int index=(int)electrodeList.Items[args.Index].Tag;if(index<0||index>=program.electrodeState.ElectrodeList.Count)return;var tag=program.electrodeState.GetPartTag(index);if(args.NewValue==CheckState.Checked)uncheckedParts.Remove(tag);else uncheckedParts.Add(tag);};
            // After generation finishes, and unless post-processing is running, the post button
            // follows whether any checked row still needs posting.
            electrodeList.ItemChecked+=(sender,args)=>{if(updatingList)return;if(projectCompleted&&!postProcessing)postButton.Enabled=GetPendingPostIndices().Length>0;};
            var panel=new FlowLayoutPanel{Dock=DockStyle.Right,Width=190,Padding=new Padding(8),FlowDirection=FlowDirection.TopDown,WrapContents=false};commandPanel=panel;
            editingButtons.Add(AddButton(panel,ElectrodeProgramRes.BatchAddElectrodes,AddExternalElectrodes));editingButtons.Add(AddButton(panel,ElectrodeProgramRes.BatchRemoveElectrodes,RemoveSelectedElectrodes));
            editingButtons.Add(AddButton(panel,ElectrodeProgramRes.Analytical_Electrode,AnalyzeSelectedElectrode));editingButtons.Add(AddButton(panel,ElectrodeProgramRes.BatchEditScheme,RequestSchemeEditing));editingButtons.Add(AddButton(panel,ElectrodeProgramRes.BatchGenerate,RequestGeneration));
            // Close passes nxCommand false, so it skips RunNxCommand and only does nothing while a
            // command runs. The post button starts disabled until MarkProjectCompleted.
            AddButton(panel,ElectrodeProgramRes.BatchClose,Close,false);postButton=AddButton(panel,ElectrodeProgramRes.BatchPostProcess,RequestPostProcessing);postButton.Enabled=false;
            currentPath=new Label{Dock=DockStyle.Bottom,Height=27,Padding=new Padding(8,5,0,0),AutoEllipsis=true};
            Controls.Add(electrodeList);Controls.Add(panel);Controls.Add(currentPath);
            // A user close is cancelled while a command, generation, post-processing run or scheme
            // transition is in progress. Closes for other reasons are not blocked.
            FormClosing+=(sender,args)=>{if((commandRunning||generating||postProcessing||schemeTransitionPending)&&args.CloseReason==CloseReason.UserClosing)args.Cancel=true;};
            RefreshRows(program.electrodeState.CurrentIndex);
            partSyncTimer=new Timer{Interval=250};
            // Every 250 ms, while the form is idle and visible, the tick picks up parts opened or
            // closed in NX. It syncs only when the NX UI is not locked, and errors are logged
            // rather than shown.
            partSyncTimer.Tick+=(sender,args)=>{if(commandRunning||generating||postProcessing||schemeTransitionPending||synchronizingParts||!Visible||IsDisposed)return;try{if(NXOpen.UI.GetUI().AskLockStatus()!=NXOpen.UI.Status.Locked)SynchronizeOpenParts();}catch(Exception ex){ElectrodeProgramV2.WriteHostException("同步批量图档失败",ex);}};
            partSyncTimer.Start();
        }
        /// <summary>
        /// The scheme timer may already be null after EndSchemeTransition, hence the
        /// null-conditional calls.
        /// </summary>
        protected override void Dispose(bool disposing) {if(disposing){partSyncTimer?.Dispose();schemeTransitionTimer?.Dispose();}base.Dispose(disposing);}

        /// <summary>
        /// Brings the rows up to date with the program's batch of open parts. The array from
        /// SynchronizeBatchOpenParts is treated as the old indices that dropped out.
        /// </summary>
        void SynchronizeOpenParts()
        {
            if(synchronizingParts)return;
            synchronizingParts=true;
            try
            {
                int oldSelectedIndex=program.electrodeState.CurrentIndex;
                int[] removed=program.SynchronizeBatchOpenParts();
                // Nothing changed when no index was removed and the current electrode is the same,
                // so the rebuild is skipped.
                if(removed.Length==0&&oldSelectedIndex==program.electrodeState.CurrentIndex)return;
                RemapResults(results,removed);
                RemapResults(postResults,removed);
                // Indices may have shifted, so any in-progress markers are dropped rather than
                // moved.
                processingIndices.Clear();
                RefreshRows(program.electrodeState.CurrentIndex);
                if(projectCompleted)postButton.Enabled=GetPendingPostIndices().Length>0;
            }
            finally{synchronizingParts=false;}
        }

        /// <summary>
        /// Drops entries whose key was removed and lowers each remaining key by the number of
        /// removed indices below it. With removed {1,3}, keys 0,2,4,5 become 0,1,2,3, and keys 1
        /// and 3 disappear. The results are collected into an array before Clear because the query
        /// is lazy over the same dictionary.
        /// </summary>
        static void RemapResults<T>(Dictionary<int,T> values,int[] removed)
        {
            var entries=values.Where(entry=>!removed.Contains(entry.Key))
                .Select(entry=>new KeyValuePair<int,T>(entry.Key-removed.Count(index=>index<entry.Key),entry.Value)).ToArray();
            values.Clear();
            foreach(var entry in entries)
            {
                // Result items also store their own Index, which is rewritten so it matches the
                // new key.
                var resultItem=entry.Value as ElectrodeBatchProjectItemResultV2;
                if(resultItem!=null)resultItem.Index=entry.Key;
                var postItem=entry.Value as ElectrodeProgramPostProcessItemResultV2;
                if(postItem!=null)postItem.Index=entry.Key;
                values.Add(entry.Key,entry.Value);
            }
        }

        /// <summary>
        /// Buttons fill the panel width minus its padding. With nxCommand false, the action runs
        /// directly and is skipped while a command runs; otherwise it goes through RunNxCommand.
        /// </summary>
        Button AddButton(FlowLayoutPanel panel,string title,Action action,bool nxCommand=true)
        {
            var button=new Button{Text=title,Width=panel.Width-panel.Padding.Horizontal,Height=32,Margin=new Padding(0,3,0,3)};
            button.Click+=(sender,args)=>{if(nxCommand)RunNxCommand(title,action);else if(!commandRunning)action();};
            panel.Controls.Add(button);return button;
        }

        /// <summary>
        /// Ignores re-entry, a pending scheme transition or a disposed form. It disables the list
        /// and panel and notifies the navigator monitor. It throws a user-visible error if NX is
        /// locked, and syncs parts first so the action sees current indices.
        /// </summary>
        void RunNxCommand(string description,Action action)
        {
            if(commandRunning||schemeTransitionPending||IsDisposed)return;commandRunning=true;int version=++commandVersion;
            var previousFocus=ActiveControl;
            ElectrodeBatchNavigatorMonitorV2.SetCommandRunning(true);electrodeList.Enabled=false;commandPanel.Enabled=false;
            try
            {
                if(NXOpen.UI.GetUI().AskLockStatus()==NXOpen.UI.Status.Locked)throw new InvalidOperationException(ElectrodeProgramRes.BatchNxBusy);
                SynchronizeOpenParts();
                ElectrodeProgramCamNavigatorV2.WriteInteractionState("批量命令 BEGIN："+description);
                action();
            }
            catch(Exception ex){ElectrodeProgramV2.WriteHostException("批量窗口命令失败："+description,ex);MessageBox.Show(IsDisposed?null:this,ex.Message,ElectrodeProgramRes.BatchProgramTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);}
            finally
            {
                // If the action started a scheme transition, the controls stay disabled until
                // EndSchemeTransition re-enables them.
                commandRunning=false;if(!IsDisposed){electrodeList.Enabled=!schemeTransitionPending;commandPanel.Enabled=!schemeTransitionPending;}
                ElectrodeProgramCamNavigatorV2.WriteInteractionState("批量命令 END："+description);ElectrodeBatchNavigatorMonitorV2.SetCommandRunning(false);
                // The restore is skipped when an automatic post follows or the form is hidden for
                // a scheme transition.
                if(!automaticPostPending&&!schemeTransitionPending)QueueWindowRestore(version,previousFocus,description);
                // The automatic post is queued with BeginInvoke so it starts as a new command
                // after this one has cleared commandRunning. The config flag is checked again when
                // it runs.
                if(automaticPostPending&&!IsDisposed)
                {
                    automaticPostPending=false;
                    try{BeginInvoke(new Action(()=>{if(ConfigData.Config?.DefaultElectrodeProgramTemplate?.AutoPostProcessAfterBatchProgramming??false)RunNxCommand("自动批量后处理",RequestPostProcessing);}));}
                    catch(Exception ex){ElectrodeProgramV2.WriteHostException("自动批量后处理排队失败",ex);}
                }
            }
        }

        /// <summary>
        /// BeginInvoke needs a window handle, so hidden or handle-less forms are skipped. The
        /// queued call repeats the state checks and gives up if another command has started since
        /// (version mismatch).
        /// </summary>
        void QueueWindowRestore(int version,Control previousFocus,string description)
        {
            if(IsDisposed||Disposing||!IsHandleCreated||!Visible)return;
            try
            {
                BeginInvoke(new Action(()=>{
                    if(IsDisposed||Disposing||!Visible||commandRunning||version!=commandVersion)return;
                    try
                    {
                        var foreground=GetForegroundWindow();
                        ElectrodeProgramBugLogV2.WriteStep("批量窗口恢复检查 | 命令="+description+" | 窗口状态="+WindowState+" | 可见="+Visible
                            +" | 前台="+foreground+" | 当前UG="+nxMainWindow);
                        // Only takes focus back when this form or the NX main window is in front,
                        // so it does not pull the window over other applications.
                        if(foreground!=Handle&&(nxMainWindow==IntPtr.Zero||foreground!=nxMainWindow))return;
                        if(WindowState==FormWindowState.Minimized)WindowState=FormWindowState.Normal;
                        BringToFront();Activate();
                        // Focus returns to the control that had it before the command if it can
                        // still take focus; otherwise it goes to the list.
                        var focusTarget=previousFocus!=null&&!previousFocus.IsDisposed&&previousFocus.CanFocus?previousFocus:electrodeList;
                        if(focusTarget.CanFocus)focusTarget.Focus();
                    }
                    catch(Exception ex){ElectrodeProgramV2.WriteHostException("批量窗口恢复失败："+description,ex);}
                }));
            }
            catch(InvalidOperationException){}
        }

        internal void QueueAutomaticPostProcess()
        {
            // Recomputed on each call, so it becomes false when the project is not completed, auto
            // post is off in config or nothing is pending. It is acted on when the surrounding
            // RunNxCommand finishes, or at the end of the next command if none is running.
            automaticPostPending=projectCompleted&&!IsDisposed
                &&(ConfigData.Config?.DefaultElectrodeProgramTemplate?.AutoPostProcessAfterBatchProgramming??false)
                &&GetPendingPostIndices().Length>0;
        }

        internal void ShowBatchResult(ElectrodeBatchProjectResultV2 result)
        {
            // Replaces every earlier generation result and clears post results as well. Null items
            // are skipped, and a later item with the same Index overwrites an earlier one.
            results.Clear();postResults.Clear();
            if(result!=null)foreach(var item in result.Items)if(item!=null)results[item.Index]=item;
            RefreshRows(program.electrodeState.CurrentIndex);
        }

        internal void MarkProjectCompleted()
        {
            // Editing is locked after generation; nothing in this class enables these buttons
            // again.
            projectCompleted=true;foreach(var button in editingButtons)button.Enabled=false;postButton.Enabled=GetPendingPostIndices().Length>0;
            RefreshRows(program.electrodeState.CurrentIndex);
        }

        internal void BeginPostProcessing(IEnumerable<int> indices)
        {
            processingIndices.Clear();foreach(int index in indices)processingIndices.Add(index);
            // Refresh repaints at once, so the processing labels show before control returns to
            // the caller.
            RefreshRows(program.electrodeState.CurrentIndex);electrodeList.Refresh();
        }

        internal void EndPostProcessing()
        {
            processingIndices.Clear();RefreshRows(program.electrodeState.CurrentIndex);
            // From now on the post button acts as a retry and stays enabled only while checked
            // rows still need posting.
            postButton.Text=ElectrodeProgramRes.BatchRetryPost;postButton.Enabled=GetPendingPostIndices().Length>0;
        }

        internal void ShowPostProcessItem(ElectrodeProgramPostProcessItemResultV2 item)
        {
            if(item==null||IsDisposed)return;
            // A finished item leaves the processing set, so its post column shows the result
            // instead.
            processingIndices.Remove(item.Index);postResults[item.Index]=item;
            RefreshRows(program.electrodeState.CurrentIndex);
            electrodeList.Refresh();
        }

        /// <summary>
        /// Rebuilds every row from the program state, so row i always holds electrode index i.
        /// Columns are name, scheme, status, save, result, post status and post plan. updatingList
        /// keeps the selection change from switching electrodes.
        /// </summary>
        internal void RefreshRows(int selectedIndex)
        {
            updatingList=true;
            try
            {
                var listedTags=new HashSet<Tag>(Enumerable.Range(0,program.electrodeState.ElectrodeList.Count)
                    .Select(program.electrodeState.GetPartTag));
                // Tags of parts no longer listed are pruned, so a part that is reopened later
                // starts checked again.
                uncheckedParts.RemoveWhere(tag=>!listedTags.Contains(tag));
                electrodeList.Items.Clear();
                for(int index=0;index<program.electrodeState.ElectrodeList.Count;index++)
                {
                    var state=program.electrodeState.GetStatus(index);
                    bool isChecked=!uncheckedParts.Contains(program.electrodeState.GetPartTag(index));
                    var row=new ListViewItem(program.electrodeState.ElectrodeNames[index]){Tag=index,Checked=isChecked};
                    row.SubItems.Add(GetSchemeLabel(index));
                    // Unchecked rows show not-checked as status, but a batch result below
                    // overrides this column for checked and unchecked rows alike.
                    row.SubItems.Add(isChecked?GetStatusLabel(state):ElectrodeProgramRes.BatchNotChecked);
                    ElectrodeBatchProjectItemResultV2 result;
                    if(results.TryGetValue(index,out result))
                    {
                        row.SubItems[2].Text=result.IsSuccess?ElectrodeProgramRes.BatchCompleted:ElectrodeProgramRes.Failed;
                        row.SubItems.Add(result.PartSaved?ElectrodeProgramRes.BatchSaved:ElectrodeProgramRes.BatchNotSaved);
                        row.SubItems.Add(result.Message??string.Empty);row.ToolTipText=result.Message??string.Empty;
                    }
                    else {row.SubItems.Add("-");row.SubItems.Add(string.Empty);}
                    ElectrodeProgramPostProcessItemResultV2 postResult;
                    if(postResults.TryGetValue(index,out postResult))
                    {
                        row.SubItems.Add(postResult.IsSkipped?ElectrodeProgramRes.BatchSkipped:postResult.IsSuccess?ElectrodeProgramRes.BatchCompleted:ElectrodeProgramRes.Failed);
                        // A failed post replaces the result column text with its first message;
                        // the full summary and output directory go into the tooltip.
                        if(!postResult.IsSuccess&&postResult.Messages.Count>0)row.SubItems[4].Text=string.Format(ElectrodeProgramRes.BatchPostFailedDetail,postResult.Messages[0]);
                        row.ToolTipText=(row.ToolTipText+Environment.NewLine+postResult.BuildSummary()+
                            (string.IsNullOrWhiteSpace(postResult.OutputPath)?string.Empty:Environment.NewLine+string.Format(ElectrodeProgramRes.BatchOutputDirectory,postResult.OutputPath))).Trim();
                    }
                    else row.SubItems.Add(processingIndices.Contains(index)?ElectrodeProgramRes.BatchProcessing:!isChecked?ElectrodeProgramRes.BatchNotChecked:projectCompleted?ElectrodeProgramRes.BatchPending:"-");
                    row.SubItems.Add(GetPostPlanLabel(index));electrodeList.Items.Add(row);
                }
                // An out-of-range selection, including -1, selects nothing and clears the path
                // label.
                if(selectedIndex>=0&&selectedIndex<electrodeList.Items.Count)
                {
                    electrodeList.Items[selectedIndex].Selected=true;electrodeList.Items[selectedIndex].Focused=true;
                    electrodeList.EnsureVisible(selectedIndex);UpdateCurrentPath(selectedIndex);
                }
                else currentPath.Text=string.Empty;
            }
            finally{updatingList=false;}
        }

        /// <summary>
        /// Any state other than Success or Failed shows as not executed.
        /// </summary>
        static string GetStatusLabel(ElectrodeState state)
        {
            switch(state)
            {
            case ElectrodeState.Success:return ElectrodeProgramRes.BatchCompleted;
            case ElectrodeState.Failed:return ElectrodeProgramRes.Failed;
            default:return ElectrodeProgramRes.BatchNotExecuted;
            }
        }

        /// <summary>
        /// Decodes the electrode's stored page state and joins the names of groups that have at
        /// least one item with " + ". Two such groups, one with DisplayName "A" and one without,
        /// give "A + " followed by the display name of its step type. Any exception gives the
        /// read-failed label.
        /// </summary>
        string GetSchemeLabel(int index)
        {
            try
            {
                string state=program.electrodeState.GetPageState(index);
                var snapshot=ElectrodeProgramPageSnapshotStoreV2.Decode(state);
                if(snapshot?.Groups==null||!snapshot.Groups.Any(group=>group?.Items!=null&&group.Items.Count>0))return ElectrodeProgramRes.BatchSchemeUndefined;
                return string.Join(" + ",snapshot.Groups.Where(group=>group?.Items!=null&&group.Items.Count>0)
                    .Select(group=>{
                        if(!string.IsNullOrWhiteSpace(group.DisplayName))return group.DisplayName;
                        // A step type value with no field of that name falls back to its ToString
                        // text.
                        string stepName=group.StepType.ToString();
                        FieldInfo field=group.StepType.GetType().GetField(stepName);
                        return field==null?stepName:GalnoZo.PubClass.GetItemDispName(field);
                    }));
            }
            catch(Exception ex)
            {
                ElectrodeProgramV2.WriteHostException("读取批量方案摘要失败",ex);
                return ElectrodeProgramRes.BatchSchemeReadFailed;
            }
        }

        /// <summary>
        /// A missing snapshot shows not configured. With neither NC post nor shop documentation it
        /// shows skipped, even if upload is set. Otherwise the labels are joined with "/", so NC
        /// plus upload gives "NC/" followed by the upload label. Upload counts when either the
        /// global config or the snapshot asks for it.
        /// </summary>
        string GetPostPlanLabel(int index)
        {
            var snapshot=ElectrodeProgramPageSnapshotStoreV2.Decode(program.electrodeState.GetPageState(index));
            if(snapshot==null)return ElectrodeProgramRes.BatchNotConfigured;
            if(!snapshot.Post&&!snapshot.ShopDocumentation)return ElectrodeProgramRes.BatchSkipped;
            string[] actions={snapshot.Post?"NC":null,snapshot.ShopDocumentation?ElectrodeProgramRes.BatchShopDocumentation:null,
                (ConfigData.Config?.UploadElectrodeData??false)||snapshot.UpLoad?ElectrodeProgramRes.Upload:null};
            return string.Join("/",actions.Where(action=>action!=null));
        }

        void UpdateCurrentPath(int index)
        {
            // Any failure, such as an index no longer in the list, just clears the label.
            try{currentPath.Text=program.electrodeState.ElectrodeList[index]?.FullPath??string.Empty;}
            catch(Exception){currentPath.Text=string.Empty;}
        }

        /// <summary>
        /// Returns the electrode index from the first selected row's Tag, or -1 when nothing is
        /// selected.
        /// </summary>
        int FirstSelectedIndex=>electrodeList.SelectedItems.Count==0?-1:(int)electrodeList.SelectedItems[0].Tag;
        int[] GetCheckedIndices()=>electrodeList.Items.Cast<ListViewItem>().Where(item=>item.Checked).Select(item=>(int)item.Tag).ToArray();
        /// <summary>
        /// Returns the checked rows whose generation succeeded and whose part was saved, and that
        /// have either no post result yet or a post result that failed without being skipped. For
        /// example, a saved success posted with a skip is not returned, while a saved success whose
        /// post failed is returned for retry.
        /// </summary>
        int[] GetPendingPostIndices()=>GetCheckedIndices().Where(index=>{
            ElectrodeBatchProjectItemResultV2 result;
            ElectrodeProgramPostProcessItemResultV2 postResult;
            return results.TryGetValue(index,out result)&&result.IsSuccess&&result.PartSaved
                &&(!postResults.TryGetValue(index,out postResult)||(!postResult.IsSuccess&&!postResult.IsSkipped));
        }).ToArray();

        void ElectrodeList_SelectedIndexChanged(object sender,EventArgs e)
        {
            // Changes made by RefreshRows, by the part sync or during a command are ignored, so
            // rebuilding the list does not switch electrodes.
            if(updatingList||synchronizingParts||commandRunning)return;int index=FirstSelectedIndex;if(index<0)return;
            // The Part is captured before the command because RunNxCommand syncs parts first,
            // which can renumber rows; the index is looked up again inside.
            Part selectedPart=program.electrodeState.ElectrodeList[index];
            RunNxCommand("切换电极",()=>{
                index=program.electrodeState.ElectrodeList.IndexOf(selectedPart);
                if(index<0)return;
                UpdateCurrentPath(index);
                // When the switch fails, rows are rebuilt around the program's current index, so
                // the selection moves back.
                if(!program.SelectElectrodeForDisplay(index))RefreshRows(program.electrodeState.CurrentIndex);else RefreshRows(index);
            });
        }

        void AddExternalElectrodes()
        {
            string initialDirectory=null;
            // The dialog starts in the work part's folder. With no work part or any error, the
            // path stays null, Directory.Exists is false and the folder is left empty.
            try{initialDirectory=Path.GetDirectoryName(Session.GetSession().Parts.Work?.FullPath);}catch(Exception){}
            using(var dialog=new OpenFileDialog{Filter=ElectrodeProgramRes.BatchPartFilter,Multiselect=true,InitialDirectory=Directory.Exists(initialDirectory)?initialDirectory:string.Empty})
            {
                if(dialog.ShowDialog(this)!=DialogResult.OK)return;
                int? selectedIndex=null;
                foreach(string file in dialog.FileNames)
                {
                    int beforeCount=program.electrodeState.ElectrodeList.Count;
                    program.ProcessSingleElectrode(file);
                    // A file that grows the list makes its new last row the one to activate. If
                    // the list did not grow and no listed part has that path (case-insensitive), a
                    // warning is shown; files already listed pass silently.
                    if(program.electrodeState.ElectrodeList.Count>beforeCount)selectedIndex=program.electrodeState.ElectrodeList.Count-1;
                    else if(program.electrodeState.ElectrodeList.Count==beforeCount&&!program.electrodeState.ElectrodeList.Any(part=>string.Equals(part?.FullPath,file,StringComparison.OrdinalIgnoreCase)))
                        MessageBox.Show(this,string.Format(ElectrodeProgramRes.BatchPartLoadFailed,file),ElectrodeProgramRes.BatchAddFailed,MessageBoxButtons.OK,MessageBoxIcon.Warning);
                }
                // Only the last file that was added is activated, and its page state loaded.
                if(selectedIndex!=null&&program.ActivateElectrode(selectedIndex.Value))program.LoadPageState();
            }
            RefreshRows(program.electrodeState.CurrentIndex);
        }

        void RemoveSelectedElectrodes()
        {
            int[] selected=electrodeList.SelectedItems.Cast<ListViewItem>().Select(item=>(int)item.Tag).ToArray();
            if(selected.Length==0)return;
            var before=program.electrodeState.ElectrodeList.ToArray();
            System.Collections.Generic.IReadOnlyList<string> failures=program.RemoveBatchElectrodesAndClose(selected);
            // Removed indices come from comparing the list before and after, not from the
            // selection, because parts that fail to close may stay listed. Results are then
            // shifted to match.
            int[] removed=Enumerable.Range(0,before.Length).Where(index=>!program.electrodeState.ElectrodeList.Contains(before[index])).ToArray();
            RemapResults(results,removed);RemapResults(postResults,removed);RefreshRows(program.electrodeState.CurrentIndex);
            if(failures.Count>0)MessageBox.Show(this,string.Join(Environment.NewLine,failures),ElectrodeProgramRes.BatchSomePartsOpen,MessageBoxButtons.OK,MessageBoxIcon.Warning);
        }

        void AnalyzeSelectedElectrode()
        {
            int index=FirstSelectedIndex;if(index<0)return;
            try
            {
                if(!program.ActivateElectrode(index))throw new InvalidOperationException(ElectrodeProgramRes.BatchActivateFailed);
                var snapshot=program.LoadPageState();
                // Datum plane protection comes from the snapshot only when its Version is 2 or
                // higher, otherwise from the config default. Scan height falls back to 3 when
                // there is no snapshot, and the geometry falls back to "WCS" when no MCS name is
                // stored.
                program.EleAnalysis(snapshot!=null&&snapshot.Version>=2?snapshot.DatumPlaneProtection:ConfigData.Config.DefaultElectrodeProgramTemplate.DatumPlaneProtection,
                    snapshot?.ScanHeightUserValue??3);
                if(!program.IsAnalysised||program.electrode==null)throw new InvalidOperationException(ElectrodeProgramRes.BatchAnalyzeInvalid);
                program.InitGeometry(string.IsNullOrWhiteSpace(snapshot?.McsName)?"WCS":snapshot.McsName);
                MessageBox.Show(this,string.Format(ElectrodeProgramRes.BatchAnalyzeCompleted,program.electrodeState.ElectrodeList[index].Name),
                    ElectrodeProgramRes.Analytical_Electrode,MessageBoxButtons.OK,MessageBoxIcon.Information);
            }
            catch(Exception ex){ElectrodeProgramV2.WriteHostException("批量窗口分析电极失败",ex);MessageBox.Show(this,ex.Message,ElectrodeProgramRes.BatchAnalyzeFailed,MessageBoxButtons.OK,MessageBoxIcon.Error);}
        }

        /// <summary>
        /// Prepares the electrode, hides the form and polls every 200 ms for up to 15 seconds until
        /// NX has switched to the manufacturing application. Then it opens the scheme page through
        /// a fresh command.
        /// </summary>
        void RequestSchemeEditing()
        {
            int index=FirstSelectedIndex;if(index<0)return;
            Part selectedPart=program.electrodeState.ElectrodeList[index];
            if(!program.PrepareElectrodeForSchemeEditing(index))return;
            var session=Session.GetSession();
            var transition=new ElectrodeApplicationTransitionV2("UG_APP_MANUFACTURING",()=>session.ApplicationName,
                ()=>{ElectrodeProgramBugLogV2.WriteStep("方案编辑：请求加工模块，返回主循环等待完成");session.ApplicationSwitchImmediate("UG_APP_MANUFACTURING");});
            var deadline=DateTime.UtcNow.AddSeconds(15);
            schemeTransitionPending=true;Hide();
            schemeTransitionTimer=new Timer{Interval=200};
            schemeTransitionTimer.Tick+=(sender,args)=>{
                // A tick that comes while a command runs is skipped with the timer still running.
                // Otherwise the timer is stopped for the length of the tick so ticks cannot
                // overlap.
                if(commandRunning)return;
                schemeTransitionTimer?.Stop();
                try
                {
                    if(IsDisposed||Disposing){EndSchemeTransition();return;}
                    if(DateTime.UtcNow>=deadline)throw new InvalidOperationException(string.Format(ElectrodeProgramRes.BatchSchemeOpenTimeout,
                        session.ApplicationName+(transition.RequestError==null?string.Empty:"。"+transition.RequestError.Message)));
                    // A locked NX UI or an unfinished transition waits for the next tick; the
                    // finally block restarts the timer while the transition is still pending.
                    if(NXOpen.UI.GetUI().AskLockStatus()==NXOpen.UI.Status.Locked)return;
                    if(!transition.Advance())return;
                    // The transition must end before RunNxCommand, which refuses to run while
                    // schemeTransitionPending is set.
                    EndSchemeTransition();
                    ElectrodeProgramBugLogV2.WriteStep("方案编辑：加工模块已稳定，打开方案页面");
                    RunNxCommand("打开加工方案",()=>{
                        // Looked up by reference because the sync at the start of the command can
                        // renumber the parts.
                        int currentIndex=program.electrodeState.ElectrodeList.FindIndex(part=>ReferenceEquals(part,selectedPart));
                        if(currentIndex<0)throw new InvalidOperationException(ElectrodeProgramRes.BatchSchemePartClosed);
                        EditSchemeRequested?.Invoke(currentIndex);
                        // The page saved the scheme: the row shows it once the page closes.
                        RefreshRows(program.electrodeState.CurrentIndex);
                    });
                }
                catch(Exception ex)
                {
                    EndSchemeTransition();
                    ElectrodeProgramV2.WriteHostException("方案编辑：等待加工环境失败",ex);
                    if(!IsDisposed)MessageBox.Show(this,ex.Message,ElectrodeProgramRes.BatchEditScheme,MessageBoxButtons.OK,MessageBoxIcon.Error);
                }
                finally
                {
                    // Once the transition has ended, whether by success, timeout or error, the
                    // hidden form is shown again.
                    if(schemeTransitionPending)schemeTransitionTimer?.Start();
                    else if(!IsDisposed&&!Visible){Show();BringToFront();}
                }
            };
            schemeTransitionTimer.Start();
        }

        /// <summary>
        /// Can run from inside the timer's own Tick. Setting the field to null makes the finally
        /// block's restart a no-op.
        /// </summary>
        void EndSchemeTransition()
        {
            schemeTransitionTimer?.Stop();schemeTransitionTimer?.Dispose();schemeTransitionTimer=null;schemeTransitionPending=false;
            if(!IsDisposed){electrodeList.Enabled=true;commandPanel.Enabled=true;}
        }

        /// <summary>
        /// Requires at least one electrode and one checked row. generating is held for as long as
        /// the handlers run, which blocks user closing and the part sync.
        /// </summary>
        void RequestGeneration()
        {
            if(!program.electrodeState.HasElectrodes){MessageBox.Show(this,ElectrodeProgramRes.BatchAddFirst,ElectrodeProgramRes.BatchGenerate,MessageBoxButtons.OK,MessageBoxIcon.Information);return;}
            int[] checkedIndices=GetCheckedIndices();
            if(checkedIndices.Length==0){MessageBox.Show(this,ElectrodeProgramRes.BatchSelectFirst,ElectrodeProgramRes.BatchGenerate,MessageBoxButtons.OK,MessageBoxIcon.Information);return;}
            generating=true;
            try{GenerateRequested?.Invoke(checkedIndices);}finally{generating=false;}
        }

        /// <summary>
        /// Runs only after generation has completed. If any pending row has an earlier post result
        /// that requested an upload and failed, the user must confirm; answering No cancels the
        /// whole run.
        /// </summary>
        void RequestPostProcessing()
        {
            if(!projectCompleted)return;
            int[] indices=GetPendingPostIndices();
            if(indices.Length==0){MessageBox.Show(this,ElectrodeProgramRes.BatchNothingToPost,ElectrodeProgramRes.BatchPostTitle,MessageBoxButtons.OK,MessageBoxIcon.Information);return;}
            if(indices.Any(index=>postResults.TryGetValue(index,out var result)&&result.UploadRequested&&!result.IsSuccess)
                && MessageBox.Show(this,ElectrodeProgramRes.BatchRetryUploadWarning,ElectrodeProgramRes.BatchRetryPostTitle,
                    MessageBoxButtons.YesNo,MessageBoxIcon.Warning)!=DialogResult.Yes)
                return;
            postProcessing=true;
            try{PostProcessRequested?.Invoke(indices);}finally{postProcessing=false;}
        }
    }
}
