using System.Collections.Generic;

namespace DorlaRen.Interface
{
    /// <summary>
    /// 程序类
    /// </summary>
    public interface IProgram
    {
        /// <summary>
        /// 获得加工程序单对象，主要是程序单中的机床类型为可编辑的字段LookupValues属性
        /// </summary>
        ProgramBillDTO GetNewProgram();

        /// <summary>
        /// 从数据中获得程序单
        /// </summary>
        /// <param name="BillId">程序单Id</param>
        /// <returns></returns>
        GalnoZo.RunResult<ProgramBillDTO> GetProgramObject(string BillId);
        /// <summary>
        /// 保存加工单文件
        /// </summary>
        /// <param name="Program">加工单文件</param>
        /// <returns></returns>
        GalnoZo.RunResult SaveProgram(ProgramBillDTO Program);

        /// <summary>
        /// 取得程序单列表集合
        /// </summary>
        /// <param name="data">过滤实体</param>
        /// <returns>程式文件列表集合</returns>
        List<Nc_Program> GetProgram(ProgramQueryDTO data);
        /// <summary>
        /// 获得成型数据所有的档案集合
        /// </summary>
        /// <param name="data">成型Id实体</param>
        /// <returns></returns>
        List<Nc_Program> GetProgramByResId(ProgramByResIdDTO data);

        /// <summary>
        /// 通过成型Id获取程序单档案
        /// </summary>
        /// <param name="ResId">成型Id</param>
        /// <returns></returns>
        GalnoZo.RunResult<ProgramBillDTO> GetProgramBillByResId(string ResId);

        /// <summary>
        /// 更新设备程序（档案）的状态及更新时间
        /// </summary>
        /// <param name="data">设备程序实体类</param>
        GalnoZo.RunResult UpdateState(ProgramUpdateStateDTO data);
    }
}
