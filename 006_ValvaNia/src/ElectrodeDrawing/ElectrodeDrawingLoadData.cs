/*
 * Holds the coordinate and workpiece data used when NX electrode drawings are generated.
 * SheetCoordinatesData keeps a part matrix, an origin and an electrode matrix, and InitViewMatrix
 * derives one matrix per view type by passing the part or electrode matrix, treated as the top
 * view, through CalcTools transforms. WorkpieceData collects the tags, layers, boxes and names of
 * the product bodies. It scans those bodies for planar faces that carry a side or symmetry
 * property, records in a flag field which kind was found, and can copy these symmetry settings
 * from another workpiece with the same component names. ElectrodeBodyData only holds per-electrode
 * values.
 */
using GalnoZo;
using DormeTia;
using ValvaNia;
using ValvaNia.Entity;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// Coordinate data for one sheet: the part and electrode orientations plus the view matrices
    /// derived from them.
    /// </summary>
    public class SheetCoordinatesData
    {
        /// <summary>
        /// 工件坐标系的矩阵数据
        /// </summary>
        public Matrix3x3 PartM3x3 { get; set; }
        /// <summary>
        /// 坐标系原点
        /// </summary>
        public Point3d OriginPoint { get; set; }
        /// <summary>
        /// 电极坐标系的矩阵数据
        /// </summary>
        public Matrix3x3 ElectrodeM3x3 { get; set; }

        /// <summary>
        /// 用于记录当前零件的所有矩阵数据，图纸生成电极时要用到
        /// </summary>
        private Dictionary<ViewTypeEnum, Matrix3x3> m_AllViewMatrixs;
        /// <summary>
        /// Read-only access to the view matrices; it stays null until InitViewMatrix has run.
        /// </summary>
        public Dictionary<ViewTypeEnum, Matrix3x3> AllViewMatrixs
        {
            get
            {
                return m_AllViewMatrixs;
            }
        }
        /// <summary>
        /// ElectrodeM3x3 is not set here, so callers must assign it before InitViewMatrix, because
        /// the electrode views are derived from it.
        /// </summary>
        public SheetCoordinatesData(Matrix3x3 csys_matrix, Point3d origin)
        {
            this.PartM3x3 = csys_matrix;
            this.OriginPoint = origin;
        }
        /// <summary>
        /// csys_matrix is read in row order, so it needs at least nine values and origin at least
        /// three, or indexing throws IndexOutOfRangeException; for example {1,0,0, 0,1,0, 0,0,1}
        /// puts the first three values in the X row and gives the identity matrix.
        /// </summary>
        public SheetCoordinatesData(double[] csys_matrix, double[] origin)
        {
            this.PartM3x3 = new Matrix3x3()
            {
                Xx = csys_matrix[0],
                Xy = csys_matrix[1],
                Xz = csys_matrix[2],
                Yx = csys_matrix[3],
                Yy = csys_matrix[4],
                Yz = csys_matrix[5],
                Zx = csys_matrix[6],
                Zy = csys_matrix[7],
                Zz = csys_matrix[8],
            };
            this.OriginPoint = new Point3d(origin[0], origin[1], origin[2]);
        }
        /// <summary>
        /// 初始化当前图纸坐标下，其他视图的视图方向
        /// </summary>
        public void InitViewMatrix()
        {
            // A new dictionary is made on each call, so calling again replaces earlier results and
            // Add never meets a key that is already there; the seven part views come from PartM3x3
            // and the three electrode views from ElectrodeM3x3, ten entries in all.
            m_AllViewMatrixs = new Dictionary<ViewTypeEnum, Matrix3x3>();
            List<ViewTypeEnum> views = new List<ViewTypeEnum>();
            List<ViewTypeEnum> electrodeViews = new List<ViewTypeEnum>();
            views.Add(ViewTypeEnum.PartTopView);
            views.Add(ViewTypeEnum.PartFrontView);
            views.Add(ViewTypeEnum.PartBackView);
            views.Add(ViewTypeEnum.PartLeftView);
            views.Add(ViewTypeEnum.PartRightView);
            views.Add(ViewTypeEnum.PartIsometricView);
            views.Add(ViewTypeEnum.DatumZoomView);
            electrodeViews.Add(ViewTypeEnum.ElectrodeTopView);
            electrodeViews.Add(ViewTypeEnum.ElectrodeFrontView);
            electrodeViews.Add(ViewTypeEnum.ElectrodeIsometricView);
            foreach (var v in views)
            {
                m_AllViewMatrixs.Add(v, GetCurViewM3(v, this.PartM3x3));
            }
            foreach (var v in electrodeViews)
            {
                m_AllViewMatrixs.Add(v, GetCurViewM3(v, this.ElectrodeM3x3));
            }
        }
        /// <summary>
        /// 通过世界坐标系俯视图， 向其他视图转换
        /// 注：总是先得到俯视图视角，并先进行一次完整的绕X转动
        /// 其他坐标系类似
        /// </summary>
        /// <param name="viewType">要转到的视图类型</param>
        /// <param name="m">世界坐标系俯视图视图方向向量</param>
        /// <returns></returns>
        Matrix3x3 GetCurViewM3(ViewTypeEnum viewType, Matrix3x3 m)
        {
            // Top, datum zoom and electrode top views return the input matrix unchanged; the part
            // and electrode front views share one transform, as do the two isometric views; a view
            // type the switch does not list returns the default-constructed matrix made below.
            Matrix3x3 m_Top = m;
            Matrix3x3 m_Cur;
            m_Cur = new Matrix3x3();
            switch (viewType)
            {
                case ViewTypeEnum.PartTopView:
                case ViewTypeEnum.DatumZoomView:
                case ViewTypeEnum.ElectrodeTopView:
                    m_Cur = m_Top;
                    break;
                case ViewTypeEnum.PartFrontView:
                case ViewTypeEnum.ElectrodeFrontView:
                    m_Cur = CalcTools.GetTopToFrontM3(m_Top);
                    break;
                case ViewTypeEnum.PartBackView:
                    m_Cur = CalcTools.GetTopToBackStandM3(m_Top);
                    break;
                case ViewTypeEnum.PartLeftView:
                    m_Cur = CalcTools.GetTopToLeftStaandM3(m_Top);
                    break;
                case ViewTypeEnum.PartRightView:
                    m_Cur = CalcTools.GetTopToRightStandM3(m_Top);
                    break;
                case ViewTypeEnum.PartIsometricView:
                case ViewTypeEnum.ElectrodeIsometricView:
                    m_Cur = CalcTools.GetWcsTopTfrIsoMatrix(m_Top);
                    break;
            }
            return m_Cur;
        }
    }

    /// <summary>
    /// 用于记录工件的产品数据
    /// </summary>
    public class WorkpieceData
    {
        /// <summary>
        /// 存所有产品的NXobject 
        /// </summary>
        public List<NXObject> PartNXobjects { get; set; }
        /// <summary>
        /// 产品体的Tag
        /// </summary>
        public List<Tag> PartsBodyTags { get; set; }
        /// <summary>
        /// 用于记录所有产品体的图层，电极生成图纸时需要设定产品体的图层
        /// </summary>
        public List<int> PartLayers { get; set; }
        /// <summary>
        /// 用于记录所有产品体的包容盒
        /// </summary>
        public List<DetailedBox> PartBoxs { get; set; }
        /// <summary>
        /// 记录装配体产品的名称，块的名称
        /// </summary>
        public List<String> ComponentNames { get; set; }
        /// <summary>
        /// 记录电极中产品名称，块名称简化之后名称
        /// </summary>
        public List<String> ShortPartNames { get; set; }
        /// <summary>
        /// 对称部件的包容盒数据
        /// </summary>
        public DetailedBox SymmetryPartBox { get; set; }
        /// <summary>
        /// 选择的对称面(或对称侧面)的面的tag
        /// </summary>
        public List<Tag> SymmetryFaces { get; set; }
        /// <summary>
        /// 选择用于显示角度尺寸的面
        /// </summary>
        public Face AngleDimensionsFace { get; set; }
        /// <summary>
        /// 用于显示角度尺寸的面的实体信息
        /// </summary>
        public FaceData AngleDimensionsFaceData { get; set; }
        /// <summary>
        /// 用于显示角度尺寸的面的包容盒数据
        /// </summary>
        public DetailedBox AngleDimensionsFaceBox { get; set; }
        /// <summary>
        /// 记录对称类型
        /// </summary>
        public SelectFaceTypeEnum SelectFaceType { get; set; }
        /// <summary>
        /// Back-reference to the owning drawing data, set once by the constructor.
        /// </summary>
        public ElectrodeDrawingData ParentData { get; set; }
        /// <summary>
        /// Every list starts empty, not null, so the Count checks in the methods below need no null
        /// test; the boxes, the angle-face fields and SelectFaceType keep their defaults until
        /// assigned.
        /// </summary>
        public WorkpieceData(ElectrodeDrawingData parentData)
        {
            this.ComponentNames = new List<string>();
            this.ShortPartNames = new List<string>();

            this.PartNXobjects = new List<NXObject>();
            this.PartsBodyTags = new List<Tag>();
            this.PartLayers = new List<int>();
            this.PartBoxs = new List<DetailedBox>();
            this.SymmetryFaces = new List<Tag>();
            this.ParentData = parentData;
        }
        /// <summary>
        /// 用于生成临摹图纸时，当前零件选择的对称类型
        /// </summary>
        /// <returns></returns>
        public string SelectTypeString()
        {
            // Side wins over Symmetry when both bits are set, and with no collected faces the
            // result is the display name of None whatever the flags say; for example
            // SelectFaceType = Side|Symmetry with two faces gives the Side name.
            string displayName = string.Empty;
            Type enumType = typeof(SelectFaceTypeEnum);
            SelectFaceTypeEnum selectedType = SelectFaceTypeEnum.None;
            if (this.SymmetryFaces.Count > 0)
            {
                if ((this.SelectFaceType & SelectFaceTypeEnum.Side) != 0)
                {
                    selectedType = SelectFaceTypeEnum.Side;
                }
                else if ((this.SelectFaceType & SelectFaceTypeEnum.Symmetry) != 0)
                {
                    selectedType = SelectFaceTypeEnum.Symmetry;
                }
            }
            // The display name is read from the enum field that matches selectedType.
            displayName = PubClass.GetItemDispName(enumType.GetField(selectedType.ToString()));
            return displayName;
        }
        /// <summary>
        /// 用于记录零件类型是二对称
        /// </summary>
        /// <returns></returns>
        public bool GetSymmetySideFaces()
        {
            // The Side bit is added only on success, and OR keeps any bit already set; a failed
            // search leaves SelectFaceType unchanged.
            if (!GetSymmetyFaces(SelectFaceTypeEnum.Side))
            {
                return false;
            }
            else
            {
                SelectFaceType |= SelectFaceTypeEnum.Side;
            }
            return true;
        }
        /// <summary>
        /// 用于记录零件类型是对称
        /// </summary>
        /// <returns></returns>
        public bool GetSymmetyFaces()
        {
            // Because the search below refuses to run once SymmetryFaces has entries, a successful
            // side search makes this call return false, so only one kind of face can be collected
            // until the list is cleared.
            if (!GetSymmetyFaces(SelectFaceTypeEnum.Symmetry))
            {
                return false;
            }
            else
            {
                SelectFaceType |= SelectFaceTypeEnum.Symmetry;
            }
            return true;
        }
        /// <summary>
        /// 获取零件体上带有当前面类型属性的平面
        /// </summary>
        /// <param name="curFaceType"></param>
        /// <returns></returns>
        public bool GetSymmetyFaces(SelectFaceTypeEnum curFaceType)
        {
            // Returns false without searching when faces are already collected or when curFaceType
            // has neither the Side nor the Symmetry bit, for example None.
            if ((SymmetryFaces.Count > 0) || (((curFaceType & SelectFaceTypeEnum.Side) == 0) && ((curFaceType & SelectFaceTypeEnum.Symmetry) == 0)))
            {
                return false;
            }
            //获取零件的体
            if (PartsBodyTags == null || PartsBodyTags.Count == 0)
            {
                return false;
            }
            //循环获取体上所有的面并判断其属性，是否与当前获取的面属性相同
            foreach (var t in PartsBodyTags)
            {
                // Each tag must resolve to a Body; if it does not, body is null and GetFaces
                // throws NullReferenceException.
                Body body = NXObjectManager.Get(t) as Body;
                foreach (var subFace in body.GetFaces())
                {
                    //排除非平面的面
                    if (subFace.SolidFaceType != Face.FaceType.Planar)
                    {
                        continue;
                    }
                    // The property looked for is named by the enum value's text, so a Side search
                    // matches faces that carry a property named Side.
                    if (PropertyTool.CheckPropertyExist(subFace.Tag, curFaceType.ToString()))
                    {
                        SymmetryFaces.Add(subFace.Tag);
                    }
                }
            }
            // Faces from every body go into one list, so the result is true if any planar face on
            // any body carries the property.
            return SymmetryFaces.Count > 0;
        }

        /// <summary>
        /// 复用同一类型之间共有的显示参数，减少用户的工作量
        /// </summary>
        public void LoadSameSymmetryPartBox(WorkpieceData workpieceData)
        {
            // Names are joined in list order, so the same names in another order do not match, for
            // example A,B against B,A; the angle-dimension data is not copied.
            if (String.Join(",", ComponentNames) == String.Join(",", workpieceData.ComponentNames))
            {
                this.SelectFaceType = workpieceData.SelectFaceType;
                SymmetryPartBox = workpieceData.SymmetryPartBox;
                // Clear followed by AddRange keeps this object's own list instance and copies the
                // other workpiece's tags into it instead of sharing its list.
                SymmetryFaces.Clear();
                SymmetryFaces.AddRange(workpieceData.SymmetryFaces);
            }


        }

    }

    /// <summary>
    /// 电极的
    /// </summary>
    public class ElectrodeBodyData
    {
        /// <summary>
        /// 电极NXObject
        /// </summary>
        public NXObject ElectrodeNxObject { get; set; }
        /// <summary>
        /// 层
        /// </summary>
        public int Layer { get; set; }
        /// <summary>
        /// 坐标X,Y
        /// </summary>
        public Point3d Pt3 { get; set; }
        /// <summary>
        /// 向上视图
        /// </summary>
        public Matrix3x3 TopM3x3 { get; set; }
        /// <summary>
        /// 向背
        /// </summary>
        public Matrix3x3 BackM3x3 { get; set; }
    }
}
