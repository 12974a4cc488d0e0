/*
 * Holds the data the electrode drawing works from. WorkpieceData keeps the workpiece bodies and
 * boxes, plus the planar faces marked for symmetry or side alignment. ElectrodeBodyData holds one
 * electrode object with its layer, point and orientations. SheetCoordinatesData turns a part
 * orientation and an electrode orientation into one matrix per drawing view. WorkpieceData
 * collects marked faces once and can copy that selection from another workpiece with the same
 * components, while SheetCoordinatesData needs InitViewMatrix before AllViewMatrixs has any
 * content.
 */
using ValvaNia.Entity;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ValvaNia.ElectrodeDrawing
{
    public class WorkpieceData
    {
        public List<string> ComponentNames { get; set; } = new List<string>();
        public List<string> ShortPartNames { get; set; } = new List<string>();
        public List<NXObject> PartNXobjects { get; set; }
        public List<Tag> PartsBodyTags { get; set; }
        public List<int> PartLayers { get; set; }
        public List<DetailedBox> PartBoxs { get; set; }
        /// <summary>
        /// In this class, SymmetryPartBox is assigned only by LoadSameSymmetryPartBox, which copies
        /// it from another instance.
        /// </summary>
        public DetailedBox SymmetryPartBox { get; set; }

        public List<Tag> SymmetryFaces { get; set; }
        public Face AngleDimensionsFace { get; set; }
        public FaceData AngleDimensionsFaceData { get; set; }
        public DetailedBox AngleDimensionsFaceBox { get; set; }
        /// <summary>
        /// Flag set; GetSymmetySideFaces and GetSymmetyFaces() OR their bit in only after faces
        /// were found.
        /// </summary>
        public SelectFaceTypeEnum SelectFaceType { get; set; }
        public ElectrodeDrawingData ParentData { get; set; }


        /// <summary>
        /// All lists other than the two name lists are created here and the name lists at
        /// declaration, so none is null after construction.
        /// </summary>
        public WorkpieceData(ElectrodeDrawingData parentData)
        {
            PartNXobjects = new List<NXObject>();
            PartsBodyTags = new List<Tag>();
            PartLayers = new List<int>();
            PartBoxs = new List<DetailedBox>();
            SymmetryFaces = new List<Tag>();
            ParentData = parentData;
        }

        public string SelectTypeString()
        {
            string content = string.Empty;
            Type type = typeof(SelectFaceTypeEnum);
            SelectFaceTypeEnum selectTypeShow = SelectFaceTypeEnum.None;
            // Side wins when both bits are set; with no faces found, None is shown regardless of
            // the flags.
            if (SymmetryFaces.Count > 0)
            {
                if ((SelectFaceType & SelectFaceTypeEnum.Side) != 0)
                {
                    selectTypeShow = SelectFaceTypeEnum.Side;
                }
                else if ((SelectFaceType & SelectFaceTypeEnum.Symmetry) != 0)
                {
                    selectTypeShow = SelectFaceTypeEnum.Symmetry;
                }
            }
            // Passes the enum member's FieldInfo, looked up by name through reflection, to
            // GalnoZo.PubClass.GetItemDispName.
            content = GalnoZo.PubClass.GetItemDispName(type.GetField(selectTypeShow.ToString()));
            return content;
        }

        public bool GetSymmetySideFaces()
        {
            if (!GetSymmetyFaces(SelectFaceTypeEnum.Side))
            {
                return false;
            }

            SelectFaceType |= SelectFaceTypeEnum.Side;
            return true;
        }

        public bool GetSymmetyFaces()
        {
            if (!GetSymmetyFaces(SelectFaceTypeEnum.Symmetry))
            {
                return false;
            }

            SelectFaceType |= SelectFaceTypeEnum.Symmetry;
            return true;
        }

        /// <summary>
        /// Collects the planar faces of the workpiece bodies that carry an attribute named after
        /// curFaceType. Only the first successful call fills SymmetryFaces. For example, if
        /// GetSymmetySideFaces finds 2 faces, a later GetSymmetyFaces() returns false and only the
        /// Side bit stays set.
        /// </summary>
        public bool GetSymmetyFaces(SelectFaceTypeEnum curFaceType)
        {
            // Also rejects a type with neither the Side nor the Symmetry bit, such as None.
            if (SymmetryFaces.Count > 0 || ((curFaceType & (SelectFaceTypeEnum.Side | SelectFaceTypeEnum.Symmetry)) == 0))
            {
                return false;
            }

            if (PartsBodyTags == null || PartsBodyTags.Count == 0)
            {
                return false;
            }
            foreach (Tag tag in PartsBodyTags)
            {
                Body body = NXObjectManager.Get(tag) as Body;
                foreach (Face face in body.GetFaces())
                {
                    if (face.SolidFaceType != Face.FaceType.Planar)
                    {
                        continue;
                    }

                    if (PropertyTool.CheckPropertyExist(face.Tag, curFaceType.ToString()))
                    {
                        SymmetryFaces.Add(face.Tag);
                    }
                }
            }
            // Returns false when no face matched, so the public wrappers leave SelectFaceType
            // unchanged.
            return SymmetryFaces.Count > 0;
        }

        public void LoadSameSymmetryPartBox(WorkpieceData workpieceData)
        {
            // Names must match in the same order: [A, B] and [B, A] join differently, and nothing
            // is copied.
            if (string.Join(",", ComponentNames) == string.Join(",", workpieceData.ComponentNames))
            {
                SelectFaceType = workpieceData.SelectFaceType;
                SymmetryPartBox = workpieceData.SymmetryPartBox;
                // The faces are copied into this instance's own list, so later changes to the
                // other instance's list are not seen here.
                SymmetryFaces.Clear();
                SymmetryFaces.AddRange(workpieceData.SymmetryFaces);
            }
        }
    }

    /// <summary>
    /// Plain holder for one electrode object with its layer, a point and two orientation matrices;
    /// it has no logic of its own.
    /// </summary>
    public class ElectrodeBodyData
    {
        public NXObject ElectrodeNxObject { get; set; }
        public int Layer { get; set; }
        public Point3d Pt3 { get; set; }
        public Matrix3x3 TopM3x3 { get; set; }
        public Matrix3x3 BackM3x3 { get; set; }
    }


/// <summary>
/// Stores a sheet's part orientation and origin, and derives a view matrix for each part view and
/// electrode view from it.
/// </summary>
public class SheetCoordinatesData
    {
        private Dictionary<ViewTypeEnum, Matrix3x3> _allViewMatrixs;
        public Matrix3x3 PartM3x3 { get; set; }
        public Point3d OriginPoint { get; set; }
        /// <summary>
        /// Neither constructor sets ElectrodeM3x3; assign it before calling InitViewMatrix, which
        /// uses it for the three electrode views.
        /// </summary>
        public Matrix3x3 ElectrodeM3x3 { get; set; }

        public Dictionary<ViewTypeEnum, Matrix3x3> AllViewMatrixs
        {
            get { return _allViewMatrixs; }
        }

        public SheetCoordinatesData(Matrix3x3 csys_matrix, Point3d origin)
        {
            PartM3x3 = csys_matrix;
            OriginPoint = origin;
        }

        /// <summary>
        /// Reads a flat array row by row: elements 0-2 become the X row, 3-5 the Y row and 6-8 the
        /// Z row. It needs at least 9 matrix values and 3 origin values.
        /// </summary>
        public SheetCoordinatesData(double[] csys_matrix, double[] origin)
        {
            PartM3x3 = new Matrix3x3()
            {
                Xx = csys_matrix[0],
                Xy = csys_matrix[1],
                Xz = csys_matrix[2],
                Yx = csys_matrix[3],
                Yy = csys_matrix[4],
                Yz = csys_matrix[5],
                Zx = csys_matrix[6],
                Zy = csys_matrix[7],
                Zz = csys_matrix[8]
            };
            OriginPoint = new Point3d(origin[0], origin[1], origin[2]);
        }

        /// <summary>
        /// 初始化各视图的方向矩阵
        /// </summary>
        public void InitViewMatrix()
        {
            // A new dictionary on each call lets InitViewMatrix be repeated without Add failing on
            // duplicate keys. It ends with 10 entries: 7 part views and 3 electrode views.
            _allViewMatrixs = new Dictionary<ViewTypeEnum, Matrix3x3>();
            List<ViewTypeEnum> _partViewTypeEnumList = new List<ViewTypeEnum>();
            List<ViewTypeEnum> _electrodeViewEnumList = new List<ViewTypeEnum>
            {
                ViewTypeEnum.ElectrodeTopView,
                ViewTypeEnum.ElectrodeFrontView,
                ViewTypeEnum.ElectrodeIsometricView
            };
            _partViewTypeEnumList.Add(ViewTypeEnum.PartTopView);
            _partViewTypeEnumList.Add(ViewTypeEnum.PartFrontView);
            _partViewTypeEnumList.Add(ViewTypeEnum.PartBackView);
            _partViewTypeEnumList.Add(ViewTypeEnum.PartLeftView);
            _partViewTypeEnumList.Add(ViewTypeEnum.PartRightView);
            _partViewTypeEnumList.Add(ViewTypeEnum.PartIsometricView);
            _partViewTypeEnumList.Add(ViewTypeEnum.DatumZoomView);

            foreach (ViewTypeEnum viewType in _partViewTypeEnumList)
            {
                _allViewMatrixs.Add(viewType, getViewCoordinate(viewType, PartM3x3));
            }

            foreach (ViewTypeEnum viewType in _electrodeViewEnumList)
            {
                _allViewMatrixs.Add(viewType, getViewCoordinate(viewType, ElectrodeM3x3));
            }
        }
        private Matrix3x3 getViewCoordinate(ViewTypeEnum electrodeViewType, Matrix3x3 ReferenceCoordinates)
        {
            Matrix3x3 ReferenceCoordinates_Matrix3x3 = ReferenceCoordinates;
            Matrix3x3 returnM3X3 = new Matrix3x3();
            // Top and datum zoom views use the reference matrix unchanged, and the part and
            // electrode front and isometric views each share one conversion. Any view type not
            // listed returns a new Matrix3x3 with default values.
            switch (electrodeViewType)
            {
                case ViewTypeEnum.PartTopView:
                case ViewTypeEnum.DatumZoomView:
                case ViewTypeEnum.ElectrodeTopView:
                    returnM3X3 = ReferenceCoordinates_Matrix3x3;
                    break;
                case ViewTypeEnum.PartFrontView:
                case ViewTypeEnum.ElectrodeFrontView:
                    returnM3X3 = CalcTools.GetTopToFrontM3(ReferenceCoordinates_Matrix3x3);
                    break;
                case ViewTypeEnum.PartBackView:
                    returnM3X3 = CalcTools.GetTopToBackStandM3(ReferenceCoordinates_Matrix3x3);
                    break;
                case ViewTypeEnum.PartLeftView:
                    returnM3X3 = CalcTools.GetTopToLeftStaandM3(ReferenceCoordinates_Matrix3x3);
                    break;
                case ViewTypeEnum.PartRightView:
                    returnM3X3 = CalcTools.GetTopToRightStandM3(ReferenceCoordinates_Matrix3x3);
                    break;
                case ViewTypeEnum.PartIsometricView:
                case ViewTypeEnum.ElectrodeIsometricView:
                    returnM3X3 = CalcTools.GetWcsTopTfrIsoMatrix(ReferenceCoordinates_Matrix3x3);
                    break;
            }
            return returnM3X3;
        }
    }
}
