using System.Collections.Generic;

namespace DorlaRen.Interface
{
    /// <summary>
    /// 电极类
    /// </summary>
    public interface IEelctrode
    {
        /// <summary>
        /// 保存电极检查坐标
        /// </summary>
        /// <param name="El_CheckDatas">电极检查坐标实体集合</param>
        /// <returns></returns>
        GalnoZo.RunResult InsertEl_CheckData(List<El_CheckData> El_CheckDatas);
        /// <summary>
        /// 获得电极检查坐标
        /// </summary>
        /// <param name="PoleId">电极Id</param>
        /// <returns></returns>
        List<El_CheckData> GetEl_CheckData(string PoleId);

        /// <summary>
        /// 保存加工计划单
        /// </summary>
        /// <param name="SubmitPoleDemandData"></param>
        /// <returns></returns>
        GalnoZo.RunResult<SubmitPoleDemandResult> SaveSubmitPoleDemand(SubmitPoleDemandData SubmitPoleDemandData);

        /// <summary>
        /// 加载电极列表
        /// </summary>
        /// <param name="Filter">查询条件实体</param>
        /// <returns></returns>
        List<Ent.ElectrodeAutoSql.El_vPoleInfoAndMouldRes> GetElectrodeList(Ent.ElectrodeAutoSql.ElectrodeListFilter Filter);

        /// <summary>
        /// 判断是否有保存了检查坐标
        /// </summary>
        /// <param name="PoleId">电极Id</param>
        /// <returns></returns>
        bool GetIsCheckData(string PoleId);

        /// <summary>
        /// 通过电极条码获取实体
        /// </summary>
        /// <param name="BarcodeId">bom料条码</param>
        /// <returns>BOM料实体</returns>
        Ent.ElectrodeAutoSql.El_vPoleInfoAndMouldRes SelectEl_PoleInfoByBarCode(string BarcodeId);
        /// <summary>
        /// 通过料条码获得检查数据
        /// </summary>
        /// <param name="BarcodeId">料条码</param>
        /// <returns></returns>
        List<El_CheckResult> GetEl_CheckResult(string BarcodeId);
        /// <summary>
        /// 保存部件检查坐标
        /// </summary>
        /// <param name="data">部件检查坐标实体集合</param>
        GalnoZo.RunResult InsertEl_PartCheckData(PartCheckDataPostDTO data);
        /// <summary>
        /// 获得部件检查坐标
        /// </summary>
        /// <param name="PartId">部件Id</param>
        /// <returns></returns>
        List<El_PartCheckData> GetPartCheckData(string PartId);

        /// <summary>
        /// 删除电极坐标
        /// </summary>
        /// <param name="data">删除坐标实体</param>
        /// <returns></returns>
        GalnoZo.RunResult DeleteElectorComponent(DelCoordinatePostDTO data);

        /// <summary>
        /// 通过料条码获得检查数据
        /// </summary>
        /// <param name="Keyword">料条码/工件组模具编号/工件组模具序号/工件组电极编号</param>
        /// <returns></returns>
        List<El_PartCheckResult> GetPartCheckResult(string Keyword);

        /// <summary>
        /// 档案获取
        /// </summary>
        /// <param name="BarcodeId">bom料条码</param>
        /// <returns>BOM料实体</returns>
        El_PoleInfo GetEl_PoleInfo(string BarcodeId);
        /// <summary>
        /// 更新电极档案的RFID
        /// </summary>
        /// <param name="BarcodeId">电极条码</param>
        /// <param name="RFID">电极的RFID</param>
        GalnoZo.RunResult UpdateRFID(string BarcodeId, string RFID);

        /// <summary>
        /// 通过电极条码更新是否入库IsWMS
        /// </summary>
        /// <param name="data">电极信息实体类</param>
        GalnoZo.RunResult UpdateIsWMS(PoleInfoPostDTO data);

        /// <summary>
        /// 电极修改保存方法；以电极条码为条件修改；
        /// </summary>
        /// <param name="mr">更新的电极信息实体集合</param>
        GalnoZo.RunResult SaveEl_PoleInfo(List<El_PoleInfo> mr);

        /// <summary>
        /// 更新电极详细信息字段
        /// </summary>
        /// <param name="el">电极Info集合</param>
        GalnoZo.RunResult UpdateEl_vPoleInfoAndMouldRes(List<Ent.ElectrodeAutoSql.El_vPoleInfoAndMouldRes> el);

        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="ResDataType">查询数据类型</param>
        /// <param name="MouldId">MouldId;Mk_MouldRes表Id,通常是模具电极</param>
        /// <returns>模具资源数据列表,没有数据时，返回null</returns>
        List<Mk_MouldRes> GetMk_MouldRes(string ResDataType, string MouldId);

        /// <summary>
        /// 通过ResId获得数据
        /// </summary>
        /// <param name="ResId">ResId;Mk_MouldRes表Id</param>
        /// <returns>模具资源数据实体，没有时，返回null</returns>
        Mk_MouldRes GetMk_MouldResById(string ResId);

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="Mk_MouldRess">模具资源数据</param>
        /// <returns>保存结果</returns>
        GalnoZo.RunResult SaveData(List<Mk_MouldRes> Mk_MouldRess);

        /// <summary>
        /// 保存数据，JvWebService使用，更新NXTool的备注字段
        /// </summary>
        /// <param name="Mk_MouldRess"></param>
        /// <returns></returns>
        GalnoZo.RunResult SaveUpdateDataByNxTool(List<Mk_MouldRes> Mk_MouldRess);

        /// <summary>
        /// 按不同机床类型插入Mk_MouldRess电极实体
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        GalnoZo.RunResult SaveDataAndDemand(ElectrodeBomCoordPostDTO data);

        /// <summary>
        /// 更新NXTool文件的下载完成信息
        /// </summary>
        /// <param name="ResId">Mk_MouldRes表Id,更新哪个电极NXTool文件下载完成信息</param>
        /// <param name="Design">设计员</param>
        /// <returns></returns>
        bool UpdateMk_MouldResNcProgram(string ResId, string Design);
        /// <summary>
        /// 判断当前模具资源Id在JvWebService是否存在，如果存在，抛“模具使用中，不能修改！”异常
        /// </summary>
        /// <param name="MouldId">模具资源Id</param>
        /// <returns>true/false</returns>
        bool IsJvWebServiceExistMouldId(string MouldId);

        /// <summary>
        ///  修改部件，零附件的数据标准件Id, 数量Qty, 螺丝长度Length
        /// </summary>
        /// <param name="Mk_MouldRess">部件数据集合</param>
        /// <returns></returns>
        GalnoZo.RunResult UpdateMk_MouldResComponentsMates(List<Mk_MouldRes> Mk_MouldRess);

        /// <summary>
        /// 创建模具信息
        /// </summary>
        /// <param name="data">模具信息</param>
        /// <returns></returns>
        GalnoZo.RunResult CreateMould(ImportToolingDTO data);

        /// <summary>
        /// 更新项目签核时间
        /// </summary>
        /// <param name="Mk_MouldRess">电极信息实体</param>
        /// <returns>true:操作成功</returns>
        bool UpdateMk_MouldResCheckD(Mk_MouldRes Mk_MouldRess);
   }

}
