namespace GalnoZo
{
    public enum DatumFaceEnum
    {
        /// <summary>
        /// The check members here are 11 to 13. The same names in NxToolDatumFaceEnum are 21 to 23,
        /// so convert between the two by name.
        /// </summary>
        DatumPlan = 0,
        DatumFace = 1,
        DatumFaceCount = 2,
        DatumChamfer = 3,
        DatumFront = 4,
        DatumBack = 5,
        DatumLeft = 6,
        DatumRight = 7,
        ZDirPlan = 8,
        CylinderFace = 9,
        MinusZDirPlan = 10,
        /// <summary>
        /// 检测基准面.
        /// </summary>
        CheckDatumPlan = 11,
        /// <summary>
        /// 检测辅助基准
        /// </summary>
        CheckDatumFace = 12,
        /// <summary>
        /// 顶部不允许有间隙的平面.
        /// </summary>
        CheckNotGapFace=13,
        /// <summary>
        /// Face markers the electrode base and non-standard electrode commands write and read
        /// (the member name is the face attribute title).
        /// </summary>
        FaceA = 14,
        FaceAA = 15,
        FaceB = 16,
        FaceD = 17,
        FaceDD = 18,
        FaceF = 19,
        FaceFF = 20,
        FaceReference = 21,
        FaceAuxiliary = 22,
        FaceDatumSide = 23,
        XYPlaneAttributeName = 24,
        BottomBaseFaceAttributeName = 25,
        BottomFaceAttributeName = 26,
        TopFaceAttributeName = 27,
        SideFaceAttributeName = 28,
        LeftFracePlaneAttributeName = 29,
        RightDatumPlaneAttributeFaceName = 30,
        BackFeaturePlaneAttributeName = 31,
        FrontFaceAttributeName = 32,
        // Face attribute names of the exported datum faces (XY min/max X, X/Y min/max, Z max).
        XY_MinX = 33,
        XY_MaxX = 34,
        XMax = 35,
        XMin = 36,
        YMax = 37,
        YMin = 38,
        ZMax = 39
    }
}
