/*
 * Declares the contract for El_* check data, El_PoleInfo records and Mk_MouldRes resources,
 * without any implementation. Lookups take string keys (PoleId, BarcodeId, PartId, MouldId, ResId)
 * and return entities or lists. Writes take lists or post DTOs and report their outcome as a
 * RunResult, except a few updates that return bool. Nothing in the interface fixes a call order.
 */
using Ent.ElectrodeAutoSql;
using GalnoZo;
using System.Collections.Generic;

namespace DorlaRen.Interface
{
    /// <summary>
    /// 电极接口
    /// </summary>
    public interface IEelctrode
    {
        /// <summary>
        /// 数据检测
        /// </summary>
        /// <param name="El_CheckDatas"></param>
        /// <returns></returns>
        RunResult InsertEl_CheckData(List<El_CheckData> El_CheckDatas);

        /// <summary>
        /// 根据座件Id获取El_CheckData数据列表
        /// </summary>
        /// <param name="PoleId"></param>
        /// <returns></returns>
        List<El_CheckData> GetEl_CheckData(string PoleId);

        /// <summary>
        /// 保存提交座件需求
        /// </summary>
        /// <param name="SubmitPoleDemandData"></param>
        /// <returns></returns>
        RunResult<SubmitPoleDemandResult> SaveSubmitPoleDemand(SubmitPoleDemandData SubmitPoleDemandData);

        

        #region 获取电极生产列表
        /// <summary>
        /// 获取电极生产列表
        /// </summary>
        /// <param name="Filter">分页 筛选条件</param>
        /// <returns></returns>
        List<El_vPoleInfoAndMouldRes> GetElectrodeList(ElectrodeListFilter Filter);
        #endregion

        #region 验证是否为第一次检测
        /// <summary>
        /// 验证是否为第一次检测
        /// </summary>
        /// <param name="PoleId"></param>
        /// <returns></returns>
        bool GetIsCheckData(string PoleId);
        #endregion

        /// <summary>
        /// 根据条码获取视图
        /// </summary>
        /// <param name="BarcodeId"></param>
        /// <returns></returns>
        El_vPoleInfoAndMouldRes SelectEl_PoleInfoByBarCode(string BarcodeId);

        /// <summary>
        /// Keyed by barcode, whereas GetEl_CheckData above is keyed by PoleId.
        /// </summary>
        List<El_CheckResult> GetEl_CheckResult(string BarcodeId);

        /// <summary>
        /// Takes a single DTO rather than the list that InsertEl_CheckData takes, and returns a
        /// RunResult with no typed payload.
        /// </summary>
        RunResult InsertEl_PartCheckData(PartCheckDataPostDTO data);

        List<El_PartCheckData> GetPartCheckData(string PartId);

        RunResult DeleteElectorComponent(DelCoordinatePostDTO data);

        /// <summary>
        /// Filtered by a free keyword rather than by an id.
        /// </summary>
        List<El_PartCheckResult> GetPartCheckResult(string Keyword);
        /// <summary>
        /// Returns a single entity for one barcode, not a list.
        /// </summary>
        El_PoleInfo GetEl_PoleInfo(string BarcodeId);
        /// <summary>
        /// Changes only the RFID value of the record that the barcode identifies.
        /// </summary>
        RunResult UpdateRFID(string BarcodeId, string RFID);
        RunResult UpdateIsWMS(PoleInfoPostDTO data);
        RunResult SaveEl_PoleInfo(List<El_PoleInfo> mr);
        /// <summary>
        /// 保存模具资源
        /// </summary>
        /// <param name="Mk_MouldRess"></param>
        /// <returns></returns>
        RunResult SaveData(List<Mk_MouldRes> Mk_MouldRess);
        /// <summary>
        /// 保存模具资源
        /// </summary>
        /// <param name="Mk_MouldRess"></param>
        /// <returns></returns>
        RunResult SaveUpdateDataByNxTool(List<Mk_MouldRes> Mk_MouldRess);
        /// <summary>
        /// One DTO carries both the resource data and the demand, so a single call saves both.
        /// </summary>
        RunResult SaveDataAndDemand(ElectrodeBomCoordPostDTO data);
        RunResult UpdateEl_vPoleInfoAndMouldRes(List<El_vPoleInfoAndMouldRes> el);
        /// <summary>
        /// ResDataType is passed as a string here, alongside the mould id.
        /// </summary>
        List<Mk_MouldRes> GetMk_MouldRes(string ResDataType, string MouldId);
        Mk_MouldRes GetMk_MouldResById(string ResId);
        /// <summary>
        /// Returns bool, not RunResult, so the caller gets no failure message. The same holds for
        /// the next update.
        /// </summary>
        bool UpdateMk_MouldResNcProgram(string ResId, string Design);
        bool UpdateMk_MouldResCheckD(Mk_MouldRes Mk_MouldRess);

        /// <summary>
        /// 是否是JVweb系统的图号*(MouldId统计)
        /// </summary>
        /// <param name="MouldId"></param>
        /// <returns></returns>
        bool IsJvWebServiceExistMouldId(string MouldId);

        /// <summary>
        /// Takes a list of resources, like SaveData.
        /// </summary>
        RunResult UpdateMk_MouldResComponentsMates(List<Mk_MouldRes> Mk_MouldRess);

        /// <summary>
        /// Creates a mould from the data in an import DTO.
        /// </summary>
        RunResult CreateMould(ImportToolingDTO data);

    }
}
