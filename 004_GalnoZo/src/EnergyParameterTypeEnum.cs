/*
 * Collects plain enumerations for datum faces, layer categories, EDM list directions, shaping
 * modes, attribute sources, result kinds, sorting and clamping choices. Only
 * OtherAttributeTypeToLanrelorEnum carries Multilingual texts.
 */
using DormeTia;

namespace GalnoZo
{
    public enum DatumFaceEnum
    {
        DatumPlan = 0,
        DatumFace = 1,
        DatumFaceCount =  2,
        DatumChamfer = 3,
        DatumFront = 4,
        DatumBack = 5,
        DatumLeft= 6,
        DatumRight = 7,
        ZDirPlan = 8,
        CylinderFace = 9,
        MinusZDirPlan = 10,
        CheckDatumPlan = 11,
        CheckDatumFace = 12,
        CheckNotGapFace = 13,
    }
    /// <summary>
    /// This matches DatumFaceEnum name for name, with the same values 0–10. Its three Check members
    /// move to 21–23, so a cast between the two keeps 0–10 aligned but turns those members into
    /// undefined values.
    /// </summary>
    public enum NxToolDatumFaceEnum
    {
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
        CheckDatumPlan =21,
        CheckDatumFace = 22,
        CheckNotGapFace =23,
    }
    public enum LayerCategoriesType
    {
        Z_STD,
        Z_NonSTD,
        Z_Electrode,
    }
    /// <summary>
    /// None is 0, so a default-initialized field reads as no direction.
    /// </summary>
    public enum EDMListDirectionEnum
    {
        None,
        FrontLeft,
        FrontRight,
        BackLeft,
        BackRight,
        LeftFront,
        LeftBack,
        RightFront,
        RightBack,
    }
    public enum NxToolIsShapedEnum
    {
        None,
        PoinetCoords,
        /// <summary>
        /// After None at 0 and PoinetCoords at 1, the values jump to 3, leaving 2 unused.
        /// </summary>
        Unilateral = 3,
        Surrounded = 4, 
        Two = 5,
        XThree = 6,
        YThree = 7,
    }
    /// <summary>
    /// Values 0–4 and None at 99 are all explicit, so None stays at 99 when sources are added; each
    /// member has four display texts.
    /// </summary>
    public enum OtherAttributeTypeToLanrelorEnum
    {
        /// <summary>
        /// 星空
        /// </summary>
        [Multilingual("Quick Cam", "星空", "Quick Cam", "ほしぞら")]
        QuickCam = 0,
        /// <summary>
        /// 恩途
        /// </summary>
        [Multilingual("NxTool", "恩途", "NxTool", "恩途")]
        NxTool = 1,
        /// <summary>
        /// 优品
        /// </summary>
        [Multilingual("UP Attribute", "优品", "UP Attribute", "優品")]
        UPAttribute = 2,
        /// <summary>
        /// 星创
        /// </summary>
        [Multilingual("XC Attribute", "星创", "XC Attribute", "星創")]
        XCAttribute = 3,
        /// <summary>
        /// 进玉
        /// </summary>
        [Multilingual("JU Attribute", "进玉", "JU Attribute", "進玉")]
        JUAttribute = 4,
        /// <summary>
        /// 无
        /// </summary>
        [Multilingual("None", "无", "None", "None")]
        None = 99,
    }
    public enum ResultDataEnum
    {
        Part,
        Electrode,
    }
    public enum SortDirectionTypeEnum
    {
        Left,
        Right,
        Front,
        Back,
        Top,
        Bottom
    }
    /// <summary>
    /// Asc is 0, so an unset value means ascending.
    /// </summary>
    public enum SortTypeEnum
    {
        Asc,
        Desc,
    }
    public enum SortXYTypeEnum
    {
        X,
        Y
    }
    public enum EDMElectrodeFixtureDirectionEnum
    {
        TopClamping,
        SideClamping,
        SlantClamping
    }
    public enum ContactFaceTypeEnum
    {
        Accurate,
        Fast,
    }
    public enum ElectrodeFaceIDEnum
    {
        Contact
    }
}
