using GalnoZo.Config;
using DormeTia;
using ValvaNia.ElectrodeBase;
using ValvaNia.ElectrodeInfo;
using ValvaNia.ElectrodeTools;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Features;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoZo.Utils;

namespace ValvaNia.ElectrodeBatch {
    public class MirrorElectrode {
        /// <summary>
        /// In assemble mode only Component entries that carry electrode attributes are used; in
        /// layer mode the whole list goes to ElectrodeBodyClass.GetAllElectrodes.
        /// </summary>
        public List<TaggedObject> SelectElectrodes { get; set; }

        /// <summary>
        /// First layer tried when NewLayer values are assigned; any value outside 1 to 256 makes
        /// SetElectrodeName restart from the first empty layer.
        /// </summary>
        public int StartLayer { get; set; }
        public bool UsePreview { get; set; }
        /// <summary>
        /// Seed for new IDs; it stays null when initStartData finds no existing electrode.
        /// </summary>
        public string ElectrodeNumber { get; set; }
        /// <summary>
        /// While this is null, ToPreview deletes every copy and MirrorAssembleComponents mirrors
        /// nothing.
        /// </summary>
        public Plane plane { get; set; }
        public List<ElectrodeleBodyData> Electrodeles { get; set; }
        /// <summary>
        /// Snapshot of the previous selection, matched by Electorde_ID in CompareData so that
        /// preview copies survive a change of selection.
        /// </summary>
        public List<ElectrodeleBodyData> LastElectrodeles { get; set; }

        //老电极管理独有
        private List<ElectrodeleBodyData> AllElectrodes;
        private UFSession ufs = UFSession.GetUFSession();
        // 标记是否为装配模式
        private bool isAssembleMode = GalnoZo.Config.ConfigData.Config.ElectrodeManagementType == GalnoZo.Config.ElectrodeManagementTypeEnum.Assemble;
        // 记录每个电极的联动镜像体，用于预览时删除
        private Dictionary<ElectrodeleBodyData, List<Tag>> LinkedBodyTags { get; set; } = new Dictionary<ElectrodeleBodyData, List<Tag>>();

        public MirrorElectrode() {
            SelectElectrodes = new List<TaggedObject>();
            Electrodeles = new List<ElectrodeleBodyData>();
            LastElectrodeles = new List<ElectrodeleBodyData>();
            // The suggested ID and start layer come from the work part as it is at construction
            // time.
            initStartData();
        }

        public void initStartData() {
            if (this.isAssembleMode) {
                // 装配模式写死起始层为1，即WCS层
                List<string> allElectrodeIDs = new List<string>();
                Part workPart = Session.GetSession().Parts.Work;
                if (workPart.ComponentAssembly.RootComponent != null) {
                    foreach (Component comp in workPart.ComponentAssembly.RootComponent.GetChildren()) {
                        // Suppressed, unloaded or blanked children are left out of the ID scan.
                        if (comp.IsSuppressed || comp.Prototype == null || comp.IsBlanked) {
                            continue;
                        }
                        if (PropertyTool.IsElectrode(comp)) {
                            var prop = PropertyTool.GetProperty<ElectrodeAttribute>(comp);
                            // An electrode component without an ID falls back to its display name,
                            // so that name also takes part in choosing the highest ID.
                            if (prop != null && !string.IsNullOrEmpty(prop.Electorde_ID)) {
                                allElectrodeIDs.Add(prop.Electorde_ID);
                            }
                            else {
                                allElectrodeIDs.Add(comp.DisplayName);
                            }
                        }
                    }
                }
                if (allElectrodeIDs.Count > 0) {
                    // Shorter IDs sort first and equal lengths use the default string comparison,
                    // so "E9" sorts before "E10" and "E10" is the one picked.
                    allElectrodeIDs.Sort((a, b) => a.Length != b.Length ? a.Length.CompareTo(b.Length) : string.Compare(a, b));
                    // After the sort the last entry is the longest ID, and among equal lengths the
                    // greatest; the next ID is derived from it.
                    ElectrodeNumber = allElectrodeIDs[allElectrodeIDs.Count - 1];
                    ElectrodeNumber = StringTools.IncrementString(ElectrodeNumber);
                }
                StartLayer = 1;    // 装配模式强制起始层为1，即WCS层
                // Gives the first empty layer from 1, or -1 if all 256 are occupied;
                // SetElectrodeName replaces -1 with a fresh search.
                StartLayer = GetValidStartLayer(StartLayer);
            }
            else {
                ElectrodeBodyClass electrode = new ElectrodeBodyClass();
                AllElectrodes = electrode.GetAllElectrodes();
                if (AllElectrodes != null && AllElectrodes.Count > 0) {
                    // This relies on the order returned by GetAllElectrodes; the last entry
                    // supplies both the ID and the layer.
                    ElectrodeNumber = AllElectrodes[AllElectrodes.Count - 1].Attribute.Electorde_ID;
                    ElectrodeNumber = StringTools.IncrementString(ElectrodeNumber);
                    // Example: the last electrode sits on layer 20, so StartLayer becomes 21; this
                    // layer is not checked for emptiness here, because GetLayer later skips
                    // occupied layers.
                    StartLayer = AllElectrodes[AllElectrodes.Count - 1].Layer + 1;
                }
                else {
                    // ElectrodeNumber is not set in this branch.
                    StartLayer = 1;
                }
            }
        }

        // 获取有效的起始层
        private int GetValidStartLayer(int startLayer) {
            // 确保起始层在有效范围内
            if (startLayer < 1) startLayer = 1;
            // NX layers run from 1 to 256, so out-of-range values are clamped before the search.
            if (startLayer > 256) startLayer = 256;

            // 从指定层开始查找空层
            for (int i = startLayer; i <= 256; i++) {
                // A layer counts as free only if it holds no objects at all.
                var objs = Session.GetSession().Parts.Work.Layers.GetAllObjectsOnLayer(i);
                if (objs.Length == 0) {
                    return i;
                }
            }

            return -1; // 没有找到可用的层
        }

        public void initData() {
            // With an empty selection, every copy is deleted and both lists are cleared, so a
            // later selection starts with nothing to carry over.
            if (SelectElectrodes.Count < 1) {
                DeleteCopyBodys(Electrodeles);
                Electrodeles.Clear();
                LastElectrodeles.Clear();
            }
            else {
                if (this.isAssembleMode) {
                    // 装配模式直接从选中的 Component 获取
                    Electrodeles = new List<ElectrodeleBodyData>();
                    // Assemble-mode entries get an empty Bodys list; their geometry is reached
                    // later through Components, not Bodys.
                    foreach (var item in SelectElectrodes) {
                        if (item is Component comp) {
                            var attr = PropertyTool.GetProperty<ElectrodeAttribute>(comp);
                            if (attr != null && PropertyTool.IsElectrode(comp)) {
                                var data = new ElectrodeleBodyData {
                                    Attribute = attr,
                                    Layer = comp.Layer,
                                    Components = new List<Component> { comp },
                                    Bodys = new List<Body>(),
                                    CopyBodys = new List<Body>()
                                };
                                Electrodeles.Add(data);
                            }
                        }
                    }
                }
                else {
                    ElectrodeBodyClass electrodeBodyClass = new ElectrodeBodyClass();
                    Electrodeles = electrodeBodyClass.GetAllElectrodes(SelectElectrodes);
                }
                // CompareData runs before naming, so copies are matched by the original
                // Electorde_ID; NewName and NewLayer are then recomputed from scratch on every
                // selection change.
                CompareData();
                SetElectrodeName();
            }
        }

        /// <summary>
        /// 电极编号加1
        /// </summary>
        public void SetElectrodeName() {
            // Example: StartLayer is 10, layers 10 and 11 hold objects and 12 is empty, so the
            // first electrode gets 12 and layer 13 is where the search starts for the next one.
            int layer = StartLayer;
            if (layer < 1 || layer > 256) {
                layer = GetValidStartLayer(1);
            }

            // The seed is incremented until it differs from every selected electrode's ID.
            string newName = this.GetNewName(this.ElectrodeNumber);
            foreach (ElectrodeleBodyData item in Electrodeles) {
                // GetLayer returns -1 when no empty layer remains at or above this one; the next
                // check turns that into an exception.
                layer = GetLayer(layer);
                if (layer < 1 || layer > 256) {
                    throw new Exception(CreateElectrodeBaseRes.NoAvailableLayer);
                }
                item.NewLayer = layer;
                item.NewName = newName;
                // Each following name is the increment of the previous one, again skipping IDs
                // that are already in the selection.
                newName = StringTools.IncrementString(newName);
                newName = GetNewName(newName);
                layer++;
                // After layer 256 the search wraps back to the first empty layer from 1.
                if (layer > 256) {
                    layer = GetValidStartLayer(1);
                }
            }
        }

        private string GetNewName(string tempName) {
            // Without a selection there is nothing to collide with.
            if (Electrodeles == null) {
                return tempName;
            }
            // Only the IDs of the current selection are checked, not all electrodes in the part.
            var count = Electrodeles.Where(ele => tempName == ele.Attribute.Electorde_ID).Count();
            while (count > 0) {
                tempName = StringTools.IncrementString(tempName);
                count = Electrodeles.Where(ele => tempName == ele.Attribute.Electorde_ID).Count();
            }
            return tempName;
        }

        /// <summary>
        /// 从指定层开始查找空层
        /// </summary>
        private int GetLayer(int layer) {
            if (layer < 1) layer = 1;
            // Above 256 this returns -1 instead of clamping, unlike GetValidStartLayer.
            if (layer > 256) return -1;

            var objs = Session.GetSession().Parts.Work.Layers.GetAllObjectsOnLayer(layer);
            while (objs.Length != 0) {
                layer++;
                if (layer > 256) {
                    return -1; // 没有找到可用的层
                }
                objs = Session.GetSession().Parts.Work.Layers.GetAllObjectsOnLayer(layer);
            }
            return layer;
        }

        /// <summary>
        /// NewName and NewLayer must already be set by SetElectrodeName, since both modes stamp
        /// them onto the copies.
        /// </summary>
        public void ToDo() {
            foreach (ElectrodeleBodyData ele in Electrodeles) {
                if (this.isAssembleMode) {
                    ToDoAssembleMode(ele);
                }
                else {
                    ToDoLayerMode(ele);
                }
            }
        }

        // 原有层模式的执行逻辑
        private void ToDoLayerMode(ElectrodeleBodyData ele) {
            // Preview copies are reused when present; mirroring happens only when none survive.
            if (ele.CopyBodys.Count == 0) {
                // If Mirror fails it returns an empty list, and the attribute step below then has
                // no bodies to work on.
                ele.CopyBodys?.AddRange(Mirror(ele.Bodys, plane));
            }
            ApplyElectrodeAttributes(ele);
        }

        // 装配模式的执行逻辑
        private void ToDoAssembleMode(ElectrodeleBodyData ele) {
            // 清理预览阶段创建的镜像体（删除无效的引用）
            CleanupInvalidBodies(ele);
            
            // Only copies that survived CleanupInvalidBodies count; if none did, the electrode is
            // mirrored again.
            if (ele.CopyBodys.Count == 0) {
                // These links are not recorded in LinkedBodyTags; they are deleted right after
                // mirroring instead.
                var linkedBodies = CreateLinkedBodies(ele);

                if (linkedBodies.Count > 0) {
                    // 使用联动的Body进行镜像（而不是操作模板Body的多个引用）
                    var tempMirrorBodys = Mirror(linkedBodies, this.plane);
                    ele.CopyBodys.AddRange(tempMirrorBodys);
                    // 删除临时链接体
                    foreach (var body in linkedBodies) {
                        try {
                            // Mirror commits a non-associative copy, so the mirrored bodies do not
                            // depend on the links being deleted here.
                            ufs.Obj.DeleteObject(body.Tag);
                        }
                        catch (Exception) {
                            // 忽略删除失败
                        }
                    }
                }
            }

            // 只有成功创建镜像后才应用属性，确保 NewName 和 NewLayer 已生成
            if (ele.CopyBodys.Count > 0) {
                ApplyElectrodeAttributes(ele);
            }
        }

        // 清理无效的镜像体引用
        private void CleanupInvalidBodies(ElectrodeleBodyData ele) {
            // Nothing is deleted here; bodies whose Tag or Name cannot be read are only dropped
            // from the list.
            List<Body> validBodies = new List<Body>();
            
            foreach (var body in ele.CopyBodys) {
                try {
                    // 尝试访问Body的属性来验证引用是否有效
                    var tag = body.Tag;
                    var name = body.Name;
                    validBodies.Add(body);
                }
                catch (Exception) {
                    // 如果访问失败，说明引用已失效，跳过
                }
            }
            
            // 更新为有效的引用
            ele.CopyBodys = validBodies;
        }

        // 创建联动镜像Body
        private List<Body> CreateLinkedBodies(ElectrodeleBodyData ele) {
            List<Body> linkedBodies = new List<Body>();
            
            foreach (var comp in ele.Components) {
                // A component whose prototype is not a loaded Part is skipped.
                Part prototypePart = comp.Prototype as Part;
                if (prototypePart == null) continue;
                
                foreach (Body body in prototypePart.Bodies) {
                    // 通过WaveLink复制Body
                    Tag linkedBodyTag = BodyTools.GetWaveLinkBody(body.Tag);
                    if (linkedBodyTag != Tag.Null) {
                        Body linkedBody = NXObjectManager.Get(linkedBodyTag) as Body;
                        if (linkedBody != null) {
                            linkedBodies.Add(linkedBody);
                        }
                    }
                }
            }
            
            return linkedBodies;
        }

        // 应用电极属性
        private void ApplyElectrodeAttributes(ElectrodeleBodyData ele) {
            // The attribute is cloned so the source electrode's data stays unchanged; only the ID
            // is replaced.
            ElectrodeAttribute property = ele.Attribute.ToClone<ElectrodeAttribute>();
            property.Electorde_ID = ele.NewName;

            foreach (var body in ele.CopyBodys) {
                // Each copy moves to its assigned layer, which is then categorized and set to
                // reference status; these calls repeat with the same arguments for each body of
                // one electrode.
                ufs.Obj.SetLayer(body.Tag, ele.NewLayer);
                CreateElectrodeBase.CreateLayerCategories(ele.NewLayer, ele.NewName);
                ufs.Layer.SetStatus(ele.NewLayer, UFConstants.UF_LAYER_REFERENCE_LAYER);
                body.SetName(ele.NewName);
                PropertyTool.SetProperty(property, body);
                // Existing carved text is removed first, so any text created next reflects the new
                // ID instead of the source's.
                CarveCharacters.DeleteCarveCharacters(body.Tag);
                if (ConfigData.Config.DefaultElectrodeBaseConfig.IsCarveCharacters) {
                    CarveCharacters.ElectrodeCarveCharacters(body.Tag, property);
                }
            }
        }

        /// <summary>
        /// When planeChanged is true all copies are rebuilt; otherwise only electrodes that have no
        /// live copy get mirrored.
        /// </summary>
        public void ToPreview(bool planeChanged) {
            if (!UsePreview || this.plane == null) {
                DeleteCopyBodys(Electrodeles);
            }
            else {
                if (planeChanged) {
                    DeleteCopyBodys(this.Electrodeles);
                }
                foreach (ElectrodeleBodyData item in this.Electrodeles) {
                    // 清理无效的镜像体引用
                    CleanupInvalidBodies(item);
                    
                    if (item.CopyBodys.Count == 0) {
                        if (this.isAssembleMode) {
                            // 装配模式预览
                            MirrorAssembleComponents(item, true);
                        }
                        else {
                            // Layer mode mirrors the stored source bodies directly.
                            item.CopyBodys?.AddRange(Mirror(item.Bodys, this.plane));
                        }
                    }
                }
            }
        }

        // 获取层上的镜像体
        private List<Body> GetCopyBody(ElectrodeAttribute electrode) {
            // Collects the bodies on the current work layer whose attribute marks them as one of
            // the copy types and whose ID matches the given electrode.
            List<Body> bodies = new List<Body>();
            int wcs = Session.GetSession().Parts.Work.Layers.WorkLayer;
            var objs = Session.GetSession().Parts.Work.Layers.GetAllObjectsOnLayer(wcs);
            foreach (var nxobj in objs) {
                // The exact type check accepts only objects whose runtime type is Body.
                if (nxobj.GetType() == typeof(Body)) {
                    Body body = nxobj as Body;
                    ElectrodeAttribute attr = PropertyTool.GetProperty<ElectrodeAttribute>(nxobj);
                    // 如果是复制体
                    if (attr.Object_Type == ObjectTypeEnum.CopyElectrode || attr.Object_Type == ObjectTypeEnum.AssembleCopyElectrode || attr.Object_Type == ObjectTypeEnum.AssembleRootCopyElectrode || attr.Object_Type == ObjectTypeEnum.AssembleTplCopyElectrode) {
                        if (electrode.Electorde_ID == attr.Electorde_ID) {
                            bodies.Add(body);
                        }
                    }
                }
            }
            return bodies;
        }

        // 删除镜像体
        private void DeleteCopyBodys(List<ElectrodeleBodyData> delList) {
            // Both the copies and any recorded linked bodies are removed, and each item is left
            // with an empty CopyBodys list.
            foreach (ElectrodeleBodyData item in delList) {
                foreach (Body copyBody in item.CopyBodys) {
                    // Copy deletions are not wrapped in try, so a failure here propagates to the
                    // caller, unlike the linked-body deletions below.
                    ufs.Obj.DeleteObject(copyBody.Tag);
                }
                item.CopyBodys.Clear();

                // 清理装配模式下创建的联动Body
                if (LinkedBodyTags.ContainsKey(item)) {
                    foreach (Tag linkedTag in LinkedBodyTags[item]) {
                        try {
                            ufs.Obj.DeleteObject(linkedTag);
                        }
                        catch (Exception) {
                            // 忽略删除失败（可能已被删除）
                        }
                    }
                    LinkedBodyTags.Remove(item);
                }
            }
        }

        // 比较队列数据是否发生变化
        private void CompareData() {
            // Previous entries whose ID is absent from the new selection lose their copies.
            List<ElectrodeleBodyData> deleList = new List<ElectrodeleBodyData>();

            foreach (ElectrodeleBodyData data in this.LastElectrodeles) {
                var matchCount = Electrodeles.Where(ele => data.Attribute.Electorde_ID == ele.Attribute.Electorde_ID).Count();
                if (matchCount == 0) {
                    deleList.Add(data);
                }
            }

            foreach (ElectrodeleBodyData item in Electrodeles) {
                ElectrodeleBodyData[] data = this.LastElectrodeles.Where(ele => item.Attribute.Electorde_ID == ele.Attribute.Electorde_ID).ToArray();
                if (data != null && data.Length != 0) {
                    // A reselected electrode takes over the copies of the first previous entry
                    // with the same ID, so the preview is not rebuilt.
                    item.CopyBodys.AddRange(data[0].CopyBodys);
                }
            }

            // The removed entries never match the new selection, so none of their bodies were
            // handed over above.
            DeleteCopyBodys(deleList);

            LastElectrodeles.Clear();
            // This snapshot becomes the baseline for the next CompareData call.
            LastElectrodeles.AddRange(Electrodeles);
        }

        // 执行镜像
        private List<Body> Mirror(List<Body> bodies, Plane plane) {
            List<Body> bodyList = new List<Body>();

            GeomcopyBuilder geomcopyBuilder = null;
            try {
                int workLayer = Session.GetSession().Parts.Work.Layers.WorkLayer;
                // Example: before the commit the work layer holds bodies A and B, afterwards A, B,
                // C and D, so C and D are returned as the mirror results.
                HashSet<Tag> existingTags = new HashSet<Tag>();

                foreach (var obj in Session.GetSession().Parts.Work.Layers.GetAllObjectsOnLayer(workLayer)) {
                    if (obj is Body) existingTags.Add(obj.Tag);
                }

                Part workPart = Session.GetSession().Parts.Work;
                Feature nothing2 = null;
                // Passing a null feature makes the builder create a new geometry copy feature
                // instead of editing one.
                geomcopyBuilder = workPart.Features.CreateGeomcopyBuilder(nothing2);
                geomcopyBuilder.MirrorPlane = plane;
                geomcopyBuilder.Type = GeomcopyBuilder.TransformTypes.Mirror;
                // Translate, rotate and path values are filled in even though Type is Mirror, and
                // one copy is requested.
                geomcopyBuilder.TranslateDistance.RightHandSide = "10";
                geomcopyBuilder.RotateDistance.RightHandSide = "0";
                geomcopyBuilder.OnPathDistance.Expression.RightHandSide = "0";
                geomcopyBuilder.RotateAngle.RightHandSide = "45";
                geomcopyBuilder.AlongPathAngle.RightHandSide = "0";
                geomcopyBuilder.NumberOfCopies.RightHandSide = "1";
                // Non-associative copies do not depend on their sources, which lets callers delete
                // temporary linked bodies after mirroring.
                geomcopyBuilder.Associative = false;
                geomcopyBuilder.CsysMirrorOption = GeomcopyBuilder.CsysMirrorOptions.MirrorYAndZ;
                geomcopyBuilder.CopyThreads = false;

                foreach (Body body in bodies) {
                    geomcopyBuilder.GeometryToInstance.Add(body);
                }

                Feature feature = geomcopyBuilder.CommitFeature();

                // This assumes the copies land on the work layer; copies placed on any other layer
                // would not be found.
                foreach (var obj in Session.GetSession().Parts.Work.Layers.GetAllObjectsOnLayer(workLayer)) {
                    if (obj is Body && !existingTags.Contains(obj.Tag)) {
                        bodyList.Add(obj as Body);
                    }
                }
                return bodyList;
            }
            catch (Exception ex) {
                // Errors are shown in a dialog and an empty or partial list is returned instead of
                // an exception.
                UI.GetUI().NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
                return bodyList;
            }
            finally {
                // The builder is destroyed on both the success and the error path.
                if (geomcopyBuilder != null) geomcopyBuilder.Destroy();
            }
        }

        // 装配模式镜像（预览和执行都使用此方法）
        private void MirrorAssembleComponents(ElectrodeleBodyData ele, bool isPreview) {
            // An electrode without components produces no copies.
            if (ele.Components == null || ele.Components.Count == 0) return;
            
            List<Body> bodiesToMirror = new List<Body>();
            List<Tag> tempBodyTags = new List<Tag>(); // 记录临时创建的Body
            try {
                // 记录执行前的访问过的object
                int workLayer = Session.GetSession().Parts.Work.Layers.WorkLayer;
                HashSet<Tag> existingTags = new HashSet<Tag>();

                foreach (var obj in Session.GetSession().Parts.Work.Layers.GetAllObjectsOnLayer(workLayer)) {
                    if (obj is Body) existingTags.Add(obj.Tag);
                }

                // 通过WaveLink复制组件的装配体获取Body
                foreach (Component comp in ele.Components) {
                    Part prototypePart = comp.Prototype as Part;
                    if (prototypePart == null) continue;
                    
                    foreach (Body body in prototypePart.Bodies) {
                        // 通过WaveLink复制Body
                        Tag linkedBodyTag = BodyTools.GetWaveLinkBody(body.Tag);
                        if (linkedBodyTag != Tag.Null) {
                            Body linkedBody = NXObjectManager.Get(linkedBodyTag) as Body;
                            if (linkedBody != null) {
                                bodiesToMirror.Add(linkedBody);
                                tempBodyTags.Add(linkedBodyTag);
                                // 预览时记录联动Body，便于后续删除
                                if (isPreview) {
                                    // The entry is created the first time a link is made, so it
                                    // exists whenever bodiesToMirror is non-empty.
                                    if (!LinkedBodyTags.ContainsKey(ele)) LinkedBodyTags[ele] = new List<Tag>();
                                    LinkedBodyTags[ele].Add(linkedBodyTag);
                                }
                            }
                        }
                    }
                }
                
                // 执行镜像
                if (bodiesToMirror.Count > 0 && this.plane != null) {
                    // Once the links exist, a null plane leaves them undeleted and unmirrored.
                    var mirroredBodies = Mirror(bodiesToMirror, this.plane);
                    
                    ele.CopyBodys.AddRange(mirroredBodies);
                    
                    // 删除临时链接体（这些是副本，不是原始Body）
                    if (isPreview) {
                        // 预览模式：删除临时链接体
                        foreach (var tag in tempBodyTags) {
                            // In preview mode the links are deleted right after mirroring, and the
                            // mirrored copies stay.
                            ufs.Obj.DeleteObject(tag);
                        }
                        // 联动体已删除，清空记录表
                        LinkedBodyTags[ele]?.Clear();
                    }
                }
            }
            catch (Exception ex) {
                // 如果出错，清理可能创建的临时Body
                foreach (var tag in tempBodyTags) {
                    try {
                        ufs.Obj.DeleteObject(tag);
                    }
                    catch (Exception) {
                        // 忽略删除失败
                    }
                }
                // The original exception is kept as the inner exception.
                throw new Exception(CreateElectrodeBaseRes.AssembleMirrorFailed, ex);
            }
        }
    }
}
