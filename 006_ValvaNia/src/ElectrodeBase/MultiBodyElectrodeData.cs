/*
 * Holds the state of the multi-body electrode dialog and moves it between the electrode's stored
 * attributes and the dialog. LoadAnalysisData fills it after the caller has set OriginalPartState
 * and SteelBodyTags. It reads base data, body data, the display scale and the multi-body
 * attribute, then derives defaults by object type. ApplyData writes the edited values back into
 * the electrode attribute and onto the part or object, and CreateBmp draws a picture only for the
 * two collect types.
 */
using GalnoZo.Config.ConfigData;
using DormeTia;
using ValvaNia.ELecDesign.Config;
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoZo.Ud;
using NXOpen;
using NXOpen.Assemblies;
using ValvaNia.Utils;
using GalnoZo;
using NXOpen.UF;

namespace ValvaNia.ElectrodeBase
{
    public class MultiBodyElectrodeData: EditElectrodeEDMDirectionData
    {
        public MultiBodyElectrodeAttribute MultiBodyAttribute { get; set; }
        public List<string> SparkGapTypes { get; set; }
        public List<MultiBodyPosition> EleRec { get; set; }
        public string BmpPath { get; set; }
        public bool InterfereCheck { get; set; }
        public bool IsCavNull { get; set; }
        public bool Preview { get; set; }
        public bool IsDrawing { get; set; }
        public double SystemScale { get; set; }

        public MultiBodyElectrodeData(NXOpen.NXObject electrodeNxObject)
            : base(electrodeNxObject)
        {
            // SparkGapTypes starts as an empty list so ApplyData can join it even when
            // LoadAnalysisData leaves it alone. This is the case for ToolingCollect, whose stored
            // Spark_Gap_Types then becomes an empty string.
            IsDrawing = false;
            SparkGapTypes = new List<string>();
        }

        public void LoadAnalysisData()
        {
            LoadData();
            LoadBodyData();

            // The factor is divided by 100, so a value of 150 gives a SystemScale of 1.5.
            SystemScale = WindowsAPI.GetSystemScaleFactor() / 100d;
            MultiBodyAttribute = PropertyTool.GetProperty<MultiBodyElectrodeAttribute>(ElectrodeNxObject);
            // With Use_Rotate_180 set, the matrix is forced to one column and one row, replacing
            // any stored counts.
            if (MultiBodyAttribute.Use_Rotate_180)
            {
                MultiBodyAttribute.Matrix_Colunm = 1;
                MultiBodyAttribute.Matrix_Row = 1;
            }

            switch (MultiBodyAttribute.Object_Type)
            {
                case ObjectTypeEnum.ToolingCollect:
                    break;
                case ObjectTypeEnum.ToolingFasttrackCollect:
                    // Empty entries are dropped, so a stored value of "A,,B," gives the two types
                    // A and B.
                    SparkGapTypes = MultiBodyAttribute.Spark_Gap_Types.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    break;
                default:
                    // Any other type gets one more than the highest WorkpiecePosition found on
                    // collect-type bodies, e.g. positions 1 and 3 give 4. With no such bodies the
                    // seeded 0 gives 1.
                    List<int> posList = new List<int>();
                    foreach (Body bodyMember in MultiBodyElectrodeBodys)
                    {
                        MultiBodyElectrodeAttribute bodyAttribute = PropertyTool.GetProperty<MultiBodyElectrodeAttribute>(bodyMember);
                        if (bodyAttribute.Object_Type == ObjectTypeEnum.ToolingCollect ||
                            bodyAttribute.Object_Type == ObjectTypeEnum.ToolingFasttrackCollect)
                        {
                            posList.Add(bodyAttribute.WorkpiecePosition);
                        }
                    }
                    if (posList.Count == 0)
                    {
                        posList.Add(0);
                    }

                    MultiBodyAttribute.WorkpiecePosition = posList.Max() + 1;
                    // The coordinate type is reset from the configured default only in this
                    // branch; the two collect types keep their stored value.
                    MultiBodyAttribute.Generate_Coord_Type = ConfigData.Config.DefaultElectrodeBaseConfig.DefaultGenerateCoordType;
                    break;
            }
        }

        public void ApplyData()
        {
            ElectrodeAttribute attribute = ElectrodeData.Attribute;
            switch (MultiBodyAttribute.Object_Type)
            {
                case ObjectTypeEnum.ToolingCollect:
                case ObjectTypeEnum.ToolingFasttrackCollect:
                    // Each stage below follows one rule: if enabled it takes its multi gap, the
                    // shared material and a count of at least 1; else its count is set to 0 and
                    // its gap stays at the zero set here.
                    MultiBodyAttribute.Spark_Gap_Types = string.Join(",", SparkGapTypes);
                    attribute.Rough_Gap = 0;
                    attribute.Semi_Finish_Gap = 0;
                    attribute.Fine_Gap = 0;
                    // The shared material is the first non-empty of rough, semi-finish and fine
                    // materials, falling back to the configured fine material. E.g. empty rough
                    // and a semi-finish value S puts S on every enabled stage.
                    string spackMats = attribute.Rough_Materials;
                    if (string.IsNullOrEmpty(spackMats))
                    {
                        spackMats = attribute.Semi_Finish_Materials;
                    }
                    if (string.IsNullOrEmpty(spackMats))
                    {
                        spackMats = attribute.Fine_Materials;
                    }
                    if (string.IsNullOrEmpty(spackMats))
                    {
                        spackMats = ConfigData.Config.DefaultElectrodeBaseConfig.DefaultElectrodeGapConfig.FineMaterials;
                    }
                    if (MultiBodyAttribute.Use_Rough_Multi)
                    {
                        attribute.Rough_Gap = MultiBodyAttribute.Rough_Gap_Multi;
                        attribute.Rough_Materials = spackMats;
                        if (attribute.Rough_Count < 1)
                        {
                            attribute.Rough_Count = 1;
                        }
                    }
                    else
                    {
                        attribute.Rough_Count = 0;
                    }
                    if (MultiBodyAttribute.Use_Semi_Finish_Multi)
                    {
                        attribute.Semi_Finish_Gap = MultiBodyAttribute.Semi_Finish_Gap_Multi;
                        attribute.Semi_Finish_Materials = spackMats;
                        if (attribute.Semi_Finish_Count < 1)
                        {
                            attribute.Semi_Finish_Count = 1;
                        }
                    }
                    else
                    {
                        attribute.Semi_Finish_Count = 0;
                    }
                    if (MultiBodyAttribute.Use_Fine_Multi)
                    {
                        attribute.Fine_Gap = MultiBodyAttribute.Fine_Gap_Multi;
                        attribute.Fine_Materials = spackMats;
                        if (attribute.Fine_Count < 1)
                        {
                            attribute.Fine_Count = 1;
                        }
                    }
                    else
                    {
                        attribute.Fine_Count = 0;
                    }

                    attribute.Surface_Roughness = MultiBodyAttribute.Surface_Roughness_Multi;
                    attribute.Shake_Method = MultiBodyAttribute.Shake_Method_Multi;
                    attribute.Electrode_Shape = MultiBodyAttribute.Electrode_Shape_Multi;
                    attribute.Processing_Method = MultiBodyAttribute.Processing_Method_Multi;
                    attribute.EDM_Remaining_Height = MultiBodyAttribute.EDM_Remaining_Height_Multi;
                    attribute.Processing_Area = MultiBodyAttribute.Processing_Area_Multi;
                    // With a specified generate coord, fast-track gives Cylinder and the plain
                    // collect gives TBWorkpiece. Otherwise fast-track gives Unknow and the plain
                    // collect keeps its current shape type.
                    if (MultiBodyAttribute.Generate_Coord_Type == MultiBodyGenerateCoordEnum.Specify_the_generate_coord)
                    {
                        if (MultiBodyAttribute.Object_Type == ObjectTypeEnum.ToolingFasttrackCollect)
                        {
                            attribute.EDMShapeMultiBodyType = EDMShapeTypeEnum.Cylinder.ToString();
                        }
                        else
                        {
                            attribute.EDMShapeMultiBodyType = EDMShapeTypeEnum.TBWorkpiece.ToString();
                        }
                    }
                    else
                    {
                        if (MultiBodyAttribute.Object_Type == ObjectTypeEnum.ToolingFasttrackCollect)
                        {
                            attribute.EDMShapeMultiBodyType = EDMShapeTypeEnum.Unknow.ToString();
                        }
                    }
                    break;
                default:
                    // Non-collect types clear the shape type.
                    attribute.EDMShapeMultiBodyType = string.Empty;
                    break;
            }

            UFSession theUfSession = UFSession.GetUFSession();
            attribute.Object_Type = MultiBodyAttribute.Object_Type;
            // For a component the attributes go to its prototype part and to the first Body found
            // on layer 1 of that part. The work part is switched to the prototype for this and set
            // back to PartASM afterwards.
            if (ElectrodeNxObject is Component)
            {
                Part prt = ElectrodeNxObject.Prototype as Part;
                PropertyTool.SetProperty(ElectrodeData.Attribute, prt);
                PropertyTool.SetAttribute(prt, "Object_Type", MultiBodyAttribute.Object_Type);
                PubTools.SetWorkPart(prt);
                foreach (NXObject member in prt.Layers.GetAllObjectsOnLayer(1))
                {
                    if (member is Body)
                    {
                        PropertyTool.SetProperty(ElectrodeData.Attribute, member as Body);
                        PropertyTool.SetAttribute(member, "Object_Type", MultiBodyAttribute.Object_Type);
                        break;
                    }
                }
                PubTools.SetWorkPart(PartASM);
            }
            else
            {
                // For a non-component object the multi-body attributes are also stored, under the
                // "Pritarix_Multi_Body" key.
                PropertyTool.SetProperty(ElectrodeData.Attribute, ElectrodeNxObject);
                PropertyTool.SetProperty(MultiBodyAttribute, ElectrodeNxObject, "Pritarix_Multi_Body");
            }
        }

        public void CreateBmp()
        {
            switch (MultiBodyAttribute.Object_Type)
            {
                case ObjectTypeEnum.ToolingCollect:
                case ObjectTypeEnum.ToolingFasttrackCollect:
                    // Only the collect types get a drawn image; any other type clears BmpPath
                    // instead.
                    MultiBodyElectrodeGraphicsBmp graphicsBmp = new MultiBodyElectrodeGraphicsBmp(this);
                    graphicsBmp.ToDarwing();
                    break;
                default:
                    BmpPath = string.Empty;
                    break;
            }
        }
    }
}
