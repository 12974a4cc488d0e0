namespace GalnoZo.Config
{
    /// <summary>
    /// Values count up from zero in declaration order, so new machine types go at the end or any
    /// stored number changes meaning.
    /// </summary>
    public enum MachineTypeEnum
    {
        //日本FANUC-RoboDrill加工机床
        FanucRoboDrill,

        //日本SODICK-CNC加工机床
        SodickCnc,

        //日本SODICK-EDM加工机床
        SodickEDM,

        //日本SODICK-WireCut加工机床
        SodickWireCut,

        //瑞士GF-CNC加工机床
        GfCnc,

        //瑞士GF-EDM加工机床
        GfEdm,

        //日本MAKINO-EDM加工机床
        MakinoEDM,

        //日本悍马西-EDM加工机床
        HansparkEDM,

        //日本FANUC-CNC加工机床
        FanucCNC,

        //德国HEIDEHAIN-CNC加工机床
        HeidehainCNC,

        //三坐标
        Cmm,

        //日本清加工机床
        ClearMachine,

        //CNC测试（无电极不加装电极板，每个坐标点都加工）
        TestCnc,

        //CMM测试（无电极点点击测量中心）
        TestCmm,

        TestEdm,

        //汉奇日本放电机 EDM
        HanQiEDM,

        //三丰CMM
        MitutoyoCMM,

        RodersCNC
    }
}
