/*
 * Lets the user edit an existing electrode as a multi-body (combined or rough-and-fine) electrode
 * in NX. Main checks for a work part, gathers steel body tags, makes the display part the work
 * part and asks for the electrode object. EditMultiBodyElectrodeByObj then builds a
 * MultiBodyElectrodeData, loads its attributes and runs the dialog loop with a live preview. On OK
 * the preview blocks are removed first; ApplyData then writes the derived gap, material and shape
 * attributes back to the part or body, and character carving and the dialog's upload follow in
 * that order. The part state captured before loading is handed back to ToOrigianlState in a
 * finally block, whether editing succeeded, was cancelled or threw.
 */
using GalnoZo.Config;
using DormeTia;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;
using static ValvaNia.Utils.WindowsAPI;
using BODY = NXOpen.Body;
using COMPONENT = NXOpen.Assemblies.Component;
using DOUBLE = System.Double;
using PROTO = NXOpen.Part;


namespace ValvaNia.ElectrodeBase
{
    public class MultiBodyElectrode
    {
        /// <summary>
        /// Entry point. It returns silently when there is no work part or when no electrode object
        /// is chosen. Steel body tags are collected before the work part is switched, and the list
        /// is passed along unchanged for the edit.
        /// </summary>
        public static void Main()
        {
            if (!PubTools.CheckWorkPrtExist()) return;

            PROTO part_display = Session.GetSession().Parts.Display;
            PROTO part_work = Session.GetSession().Parts.Work;

            AnalysisSteelElectrodeDataInitrial analysis = new AnalysisSteelElectrodeDataInitrial();
            analysis.GetPartBodys();
            List<Tag> steelbodytags = analysis.SteelBodyTags;

            // The switch happens only when display and work part differ, so the electrode
            // selection that follows runs with the display part as work part.
            if (part_display.Tag != part_work.Tag) PubTools.SetWorkPart(part_display);

            NXObject selectNxObjtct = ElectrodeInfoEntrance.GetElectrodeNxobject();
            if (selectNxObjtct == null)
                return;

            EditMultiBodyElectrodeByObj(selectNxObjtct, steelbodytags);
        }

        /// <summary>
        /// A null object returns before any part state is captured. The OriginalPartStaus is
        /// created outside the try so that the finally block can always reach it. Exceptions are
        /// shown in a message box with their stack trace and are not rethrown.
        /// </summary>
        public static void EditMultiBodyElectrodeByObj(NXObject selectNxObjtct, List<Tag> steelBodyTags)
        {
            if (selectNxObjtct == null)
                return;
            OriginalPartStaus originalStatus = new OriginalPartStaus();
            try
            {
                // The original state and steel tags are set on the data before LoadAnalysisData
                // runs, so both are already in place while loading.
                MultiBodyElectrodeData data = new MultiBodyElectrodeData(selectNxObjtct) { OriginalPartState = originalStatus, SteelBodyTags = steelBodyTags };
                data.LoadAnalysisData();
                ShowEditMultiBodyElectrodeDialog(data);
            }

            catch (Exception e)
            {
                UI.GetUI().NXMessageBox.Show("EditElectrodeEDMDirection", NXMessageBox.DialogType.Error, e.Message + e.StackTrace);
            }
            finally { originalStatus.ToOrigianlState(); }
        }

        /// <summary>
        /// Shows the dialog until the user either accepts a preview that does not interfere or
        /// leaves by any other response. Exceptions end the loop and are reported in a message box.
        /// Temporary blocks held by the data and the dialog itself are released in finally, even
        /// after an error.
        /// </summary>
        private static void ShowEditMultiBodyElectrodeDialog(MultiBodyElectrodeData data)
        {
            MultiBodyElectrodePreview multiBodyPreview = new MultiBodyElectrodePreview(data);
            MultiBodyElectrodeDialog dialog = new MultiBodyElectrodeDialog();
            try
            {
                dialog.Data = data;
                dialog.MultiPreview = multiBodyPreview;
                while (true)
                {
                    Selection.Response response = dialog.Show();
                    if (response == Selection.Response.Ok)
                    {
                        // An interfering preview on OK is not accepted: its blocks are deleted and
                        // the loop shows the dialog again with the same data, so the user can
                        // adjust and retry.
                        if (multiBodyPreview.CheckPreviewIsInterfere())
                        {
                            multiBodyPreview.DelTmpEleBlocks();
                            continue;
                        }
                        // 先删除预览数据，只取预览的位置
                        multiBodyPreview.DelTmpEleBlocks();
                        // ApplyData must come before carving, because RefreshCarveCharacters reads
                        // the attribute and WorkpiecePosition that ApplyData has just updated.
                        data.ApplyData();
                        RefreshCarveCharacters(data);
                        dialog.UploadElectrodeDataIfEnabled();
                        break;
                    }
                    else
                    {
                        // Any response other than OK discards the preview and leaves without
                        // writing attributes, carving or uploading.
                        multiBodyPreview.DelTmpEleBlocks();
                        break;
                    }
                }

            }
            catch (Exception e)
            {
                UI.GetUI().NXMessageBox.Show("EditMultiBodyElectrode", NXMessageBox.DialogType.Error, e.Message + e.StackTrace);
            }
            finally
            {
                data.DelTmpEleBlocks();
                dialog?.Dispose();
            }
        }

        /// <summary>
        /// Carves characters on the electrode body when the default electrode config exists and
        /// enables multi-body carving; otherwise it does nothing. The work part in effect on entry
        /// is restored in finally if carving or an early return left a different part active.
        /// </summary>
        static void RefreshCarveCharacters(MultiBodyElectrodeData data)
        {
            ElectrodeBaseConfig config = ConfigData.Config?.DefaultElectrodeBaseConfig;
            if (config == null || !config.IsMultiBodyCarveCharacters)
                return;

            PROTO partWork = Session.GetSession().Parts.Work;

            BODY bodyA = null;
            try
            {
                // 获取电极体
                var bodyI = data.ElectrodeNxObject as BODY;
                if (bodyI != null)
                {
                    // An occurrence body is replaced by its prototype, so the carving acts on the
                    // body inside its owning part rather than on the assembly occurrence.
                    bodyA = bodyI.IsOccurrence ? bodyI.Prototype as BODY : bodyI;
                }
                else if (data.ElectrodeNxObject is COMPONENT)
                {
                    var component = data.ElectrodeNxObject as COMPONENT;
                    var proto = component.Prototype as PROTO;
                    if (proto == null) return;
                    // For a component, the first body on layer 1 of its prototype part is taken.
                    // If the prototype is not a part, or layer 1 has no body, the method returns
                    // with nothing carved.
                    bodyA = proto.Layers.GetAllObjectsOnLayer(1).OfType<BODY>().FirstOrDefault();
                }
                if (bodyA == null) return;

                // 找到对应的实体，设置显示部件
                var protoA = bodyA.OwningPart as PROTO;
                if (protoA != null && protoA.Tag != partWork.Tag)
                {
                    // If the owning part cannot be made the work part, carving is skipped; the
                    // finally block still compares the active part with the saved one.
                    if (!PubTools.SetWorkPart(protoA))
                        return;
                }

                // 刻字
                ElectrodeTools.CarveCharacters.ElectrodeCarveCharactersByConfig(bodyA.Tag, data.ElectrodeData.Attribute, data.MultiBodyAttribute.WorkpiecePosition);
            }
            finally
            {
                // 还原工作部件
                var partActive = Session.GetSession().Parts.Work;
                // Restoration happens only when the active work part differs from the saved one,
                // which avoids a needless switch when carving never changed it.
                if (partWork != null && partActive != null && partActive.Tag != partWork.Tag)
                {
                    PubTools.SetWorkPart(partWork);
                }
            }
        }

    }

    /// <summary>
    /// Edit model for a multi-body electrode. It extends the EDM-direction data with the multi-body
    /// attribute set, spark gap type list and preview and drawing flags used by the dialog, preview
    /// and bitmap code.
    /// </summary>
    public class MultiBodyElectrodeData : EditElectrodeEDMDirectionData
    {
        public MultiBodyElectrodeAttribute MultiBodyAttribute { get; set; }
        public DOUBLE SystemScale { get; set; }
        public List<string> SparkGapTypes { get; set; }

        public List<MultiBodyPosition> EleRec { get; set; }

        public bool IsDrawing { get; set; } = false;

        public string BmpPath { get; set; }
        public bool InterfereCheck { get; set; }
        public bool IsCavNull { get; set; }
        public bool Preview { get; set; }
        public bool IsSparkGapOffset { get; set; }

        public MultiBodyElectrodeData(NXObject electrodeNxObject) : base(electrodeNxObject)
        {
            SparkGapTypes = new List<string>();
        }

        /// <summary>
        /// LoadData and LoadBodyData run first, because the default branch below iterates
        /// MultiBodyElectrodeBodys, which this method itself never fills.
        /// </summary>
        public void LoadAnalysisData()
        {
            LoadData();
            LoadBodyData();
            // The factor is divided by 100, so a factor of 100 gives a SystemScale of 1.0, and 150
            // gives 1.5.
            SystemScale = GetSystemScaleFactor() / 100.0;

            MultiBodyAttribute = PropertyTool.GetProperty<MultiBodyElectrodeAttribute>(ElectrodeNxObject);

            IsSparkGapOffset = ElectrodeData.Attribute.Gap_Offset_Body;

            // When 180-degree rotation is used, the matrix is forced to one row and one column,
            // whatever values were stored.
            if (MultiBodyAttribute.Use_Rotate_180)
            {
                MultiBodyAttribute.Matrix_Colunm = 1;
                MultiBodyAttribute.Matrix_Row = 1;
            }

            switch (MultiBodyAttribute.Object_Type)
            {
                case ObjectTypeEnum.MultiBodiesElectrode:
                    break;
                case ObjectTypeEnum.RoughAndFineElectrode:
                    // Empty entries are dropped, so "A,,B," gives [A, B]. MultiBodiesElectrode leaves the list
                    // empty as set in the constructor.
                    SparkGapTypes = MultiBodyAttribute.Spark_Gap_Types.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    break;
                // Any other object type is not yet part of a multi-body group, so it gets the next
                // free position. Each body whose own type is MultiBodiesElectrode or
                // RoughAndFineElectrode contributes its WorkpiecePosition. For example, positions
                // 2 and 5 give 6, and no such bodies gives 0 + 1 = 1.
                default:
                    List<int> cpoList = new List<int>();
                    foreach (var b in MultiBodyElectrodeBodys)
                    {
                        MultiBodyElectrodeAttribute bodyAttribute = PropertyTool.GetProperty<MultiBodyElectrodeAttribute>(b);

                        if (bodyAttribute.Object_Type == ObjectTypeEnum.MultiBodiesElectrode || bodyAttribute.Object_Type == ObjectTypeEnum.RoughAndFineElectrode)
                            cpoList.Add(bodyAttribute.WorkpiecePosition);
                    }
                    if (cpoList.Count == 0) { cpoList.Add(0); }
                    MultiBodyAttribute.WorkpiecePosition = cpoList.Max() + 1;
                    // The coordinate generation type also starts from the configured default in
                    // this case.
                    MultiBodyAttribute.Generate_Coord_Type = ConfigData.Config.DefaultElectrodeBaseConfig.DefaultGenerateCoordType;
                    break;
            }
        }


        /// <summary>
        /// Copies the dialog's multi-body settings into the electrode attribute and writes the
        /// result to the model. The switch sets gaps, counts and materials, or a new position for
        /// other types. The block after it copies shared process fields and the shape type, and the
        /// final part stores the attributes on the component's part and first layer-1 body, or on
        /// the body itself.
        /// </summary>
        public void ApplyData()
        {
            var attribute = ElectrodeData.Attribute;

            // 组合/吸塑依次执行火花位
            switch (MultiBodyAttribute.Object_Type)
            {
                // All three gaps are reset first, so a disabled stage always ends with gap 0 and
                // count 0. One material string is chosen by fallback: Rough, then Semi-finish,
                // then Fine, then the configured fine material, and it is given to every enabled
                // stage. An enabled stage takes its gap from the multi-body attribute and has its
                // count raised to at least 1. For example, with only Semi enabled, gap 0.05 and
                // count 0, the result is Semi gap 0.05 and count 1, while Rough and Fine get count
                // 0.
                case ObjectTypeEnum.RoughAndFineElectrode:
                    {
                        attribute.Rough_Gap = 0.0;
                        attribute.Semi_Finish_Gap = 0.0;
                        attribute.Fine_Gap = 0.0;
                        string materials = attribute.Rough_Materials;
                        if (string.IsNullOrEmpty(materials))
                        {
                            materials = attribute.Semi_Finish_Materials;
                        }
                        if (string.IsNullOrEmpty(materials))
                        {
                            materials = attribute.Fine_Materials;
                        }
                        if (string.IsNullOrEmpty(materials))
                        {
                            materials = ConfigData.Config.DefaultElectrodeBaseConfig.DefaultElectrodeGapConfig.FineMaterials;
                        }
                        if (MultiBodyAttribute.Use_Rough_Multi == true)
                        {
                            attribute.Rough_Gap = MultiBodyAttribute.Rough_Gap_Multi;
                            attribute.Rough_Materials = materials;
                            if (attribute.Rough_Count < 1)
                            {
                                attribute.Rough_Count = 1;
                            }
                        }
                        else
                        {
                            attribute.Rough_Count = 0;
                        }
                        if (MultiBodyAttribute.Use_Semi_Finish_Multi == true)
                        {
                            attribute.Semi_Finish_Gap = MultiBodyAttribute.Semi_Finish_Gap_Multi;
                            attribute.Semi_Finish_Materials = materials;
                            if (attribute.Semi_Finish_Count < 1)
                            {
                                attribute.Semi_Finish_Count = 1;
                            }
                        }
                        else
                        {
                            attribute.Semi_Finish_Count = 0;
                        }
                        if (MultiBodyAttribute.Use_Fine_Multi == true)
                        {
                            attribute.Fine_Gap = MultiBodyAttribute.Fine_Gap_Multi;
                            attribute.Fine_Materials = materials;
                            if (attribute.Fine_Count < 1)
                            {
                                attribute.Fine_Count = 1;
                            }
                        }
                        else
                        {
                            attribute.Fine_Count = 0;
                        }
                        break;
                    }
                // Same rules as RoughAndFineElectrode.
                case ObjectTypeEnum.MultiBodiesElectrode:
                    {
                        attribute.Rough_Gap = 0.0;
                        attribute.Semi_Finish_Gap = 0.0;
                        attribute.Fine_Gap = 0.0;
                        string materials = attribute.Rough_Materials;
                        if (string.IsNullOrEmpty(materials))
                        {
                            materials = attribute.Semi_Finish_Materials;
                        }
                        if (string.IsNullOrEmpty(materials))
                        {
                            materials = attribute.Fine_Materials;
                        }
                        if (string.IsNullOrEmpty(materials))
                        {
                            materials = ConfigData.Config.DefaultElectrodeBaseConfig.DefaultElectrodeGapConfig.FineMaterials;
                        }
                        if (MultiBodyAttribute.Use_Rough_Multi == true)
                        {
                            attribute.Rough_Gap = MultiBodyAttribute.Rough_Gap_Multi;
                            attribute.Rough_Materials = materials;
                            if (attribute.Rough_Count < 1)
                            {
                                attribute.Rough_Count = 1;
                            }
                        }
                        else
                        {
                            attribute.Rough_Count = 0;
                        }
                        if (MultiBodyAttribute.Use_Semi_Finish_Multi == true)
                        {
                            attribute.Semi_Finish_Gap = MultiBodyAttribute.Semi_Finish_Gap_Multi;
                            attribute.Semi_Finish_Materials = materials;
                            if (attribute.Semi_Finish_Count < 1)
                            {
                                attribute.Semi_Finish_Count = 1;
                            }
                        }
                        else
                        {
                            attribute.Semi_Finish_Count = 0;
                        }
                        if (MultiBodyAttribute.Use_Fine_Multi == true)
                        {
                            attribute.Fine_Gap = MultiBodyAttribute.Fine_Gap_Multi;
                            attribute.Fine_Materials = materials;
                            if (attribute.Fine_Count < 1)
                            {
                                attribute.Fine_Count = 1;
                            }
                        }
                        else
                        {
                            attribute.Fine_Count = 0;
                        }
                        break;
                    }
                // Same position rule as in LoadAnalysisData: one more than the largest
                // WorkpiecePosition among multi-body bodies, or 1 when there are none.
                default:
                    List<int> cpoList = new List<int>();
                    foreach (var b in MultiBodyElectrodeBodys)
                    {
                        MultiBodyElectrodeAttribute bodyAttribute = PropertyTool.GetProperty<MultiBodyElectrodeAttribute>(b);

                        if (bodyAttribute.Object_Type == ObjectTypeEnum.MultiBodiesElectrode || bodyAttribute.Object_Type == ObjectTypeEnum.RoughAndFineElectrode)
                            cpoList.Add(bodyAttribute.WorkpiecePosition);
                    }
                    if (cpoList.Count == 0) { cpoList.Add(0); }
                    MultiBodyAttribute.WorkpiecePosition = cpoList.Max() + 1;
                    MultiBodyAttribute.Generate_Coord_Type = ConfigData.Config.DefaultElectrodeBaseConfig.DefaultGenerateCoordType;
                    break;
            }

            // 多电极间隙，才需要
            if (MultiBodyAttribute.Object_Type == ObjectTypeEnum.RoughAndFineElectrode || MultiBodyAttribute.Object_Type == ObjectTypeEnum.MultiBodiesElectrode)
            {
                // The list is joined back with commas, so [A, B] is stored as "A,B", which
                // LoadAnalysisData splits again on the next edit.
                MultiBodyAttribute.Spark_Gap_Types = string.Join(",", SparkGapTypes);
                attribute.Surface_Roughness = MultiBodyAttribute.Surface_Roughness_Multi;
                attribute.Shake_Method = MultiBodyAttribute.Shake_Method_Multi;
                attribute.Electrode_Shape = MultiBodyAttribute.Electrode_Shape_Multi;
                attribute.Processing_Method = MultiBodyAttribute.Processing_Method_Multi;
                attribute.EDM_Remaining_Height = MultiBodyAttribute.EDM_Remaining_Height_Multi;
                attribute.Processing_Area = MultiBodyAttribute.Processing_Area_Multi;

                // JumpCoordMove selects the row shape type for either set. Otherwise only RoughAndFineElectrode sets a
                // type, and a MultiBodiesElectrode keeps whatever EDMShapeMultiBodyType it already had.
                if (MultiBodyAttribute.Generate_Coord_Type == MultiBodyGenerateCoordEnum.JumpCoordMove)
                {
                    if (MultiBodyAttribute.Object_Type == ObjectTypeEnum.RoughAndFineElectrode)
                        attribute.EDMShapeMultiBodyType = EDMShapeTypeEnum.RoughFineJump.ToString();
                    else
                        attribute.EDMShapeMultiBodyType = EDMShapeTypeEnum.MultiMatrixJump.ToString();
                }
                else
                {
                    if (MultiBodyAttribute.Object_Type == ObjectTypeEnum.RoughAndFineElectrode)
                        attribute.EDMShapeMultiBodyType = EDMShapeTypeEnum.RoughFine.ToString();
                }
            }
            else
            {
                // Any non-multi-body type has its shape type cleared to an empty string.
                attribute.EDMShapeMultiBodyType = string.Empty;
            }



            UFSession theUfSession = UFSession.GetUFSession();

            attribute.Object_Type = MultiBodyAttribute.Object_Type;
            attribute.Gap_Offset_Body = this.IsSparkGapOffset;
            // Gap_Offset_Body is assigned on the line above first, because the remark that is
            // appended depends on that flag.
            attribute.Processing_Remarks = CreateElectrodeBaseData.AppendSparkGapOffsetNCRemark(attribute.Processing_Remarks, ConfigData.Config.DefaultElectrodeBaseConfig, attribute.Gap_Offset_Body);

            // For a component, the electrode attribute and an Object_Type attribute are written to
            // its prototype part, and then to the first body on layer 1 while that part is the
            // work part. Only the Object_Type value of MultiBodyAttribute is written in this
            // branch. Afterwards, the work part is set to PartASM.
            if (ElectrodeNxObject is COMPONENT)
            {
                PROTO componentProto = ElectrodeNxObject.Prototype as PROTO;
                PropertyTool.SetProperty(ElectrodeData.Attribute, componentProto);
                PropertyTool.SetAttribute(componentProto, "Object_Type", MultiBodyAttribute.Object_Type);
                PubTools.SetWorkPart(componentProto);

                foreach (NXObject obj in componentProto.Layers.GetAllObjectsOnLayer(1))
                {
                    if (obj is BODY)
                    {
                        PropertyTool.SetProperty(ElectrodeData.Attribute, obj);
                        PropertyTool.SetAttribute(obj, "Object_Type", MultiBodyAttribute.Object_Type);
                        // Only the first body found on layer 1 is updated; later bodies keep their
                        // old attributes.
                        break;
                    }
                }
                PubTools.SetWorkPart(PartASM);
            }
            else
            {
                // A body gets both attribute sets directly, with the multi-body set stored under
                // the "Pritarix_Multi_Body" name.
                PropertyTool.SetProperty(ElectrodeData.Attribute, ElectrodeNxObject);
                PropertyTool.SetProperty(MultiBodyAttribute, ElectrodeNxObject, "Pritarix_Multi_Body");
            }


        }

        /// <summary>
        /// Types other than the two multi-body types get an empty BmpPath and no drawing. Otherwise
        /// a MultiBodyElectrodeGraphicsBmp is built over this data and ToDarwing is called on it.
        /// </summary>
        public void CreateBmp()
        {
            if (MultiBodyAttribute.Object_Type != ObjectTypeEnum.RoughAndFineElectrode && MultiBodyAttribute.Object_Type != ObjectTypeEnum.MultiBodiesElectrode)
            {
                BmpPath = string.Empty;
            }
            else
            {
                MultiBodyElectrodeGraphicsBmp elecGra = new MultiBodyElectrodeGraphicsBmp(this);
                elecGra.ToDarwing();
            }
        }
    }
}
