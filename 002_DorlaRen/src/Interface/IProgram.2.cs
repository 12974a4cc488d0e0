using GalnoZo;
using System.Collections.Generic;

namespace DorlaRen.Interface
{
    /// <summary>
    /// NC program bills: creating, loading and saving them, querying program lines and updating the
    /// state of the user registration record.
    /// </summary>
    public interface IProgram
    {
        /// <summary>
        /// 获取新的用户程序
        /// </summary>
        /// <returns></returns>
        ProgramBillDTO GetNewProgram();

        /// <summary>
        /// 获取用户程序实体
        /// </summary>
        /// <param name="BillId">单据id</param>
        RunResult<ProgramBillDTO> GetProgramObject(string BillId);
        /// <summary>
        /// 保存用户程序
        /// </summary>
        /// <param name="Program"></param>
        /// <returns></returns>
        RunResult SaveProgram(ProgramBillDTO Program);

        /// <summary>
        /// 根据资源获取
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        List<Nc_Program> GetProgram(ProgramQueryDTO data);

        /// <summary>
        /// 根据ResId获取list
        /// </summary>
        /// <param name="data"></param>
        List<Nc_Program> GetProgramByResId(ProgramByResIdDTO data);

        /// <summary>
        /// 根据ResId 获取billdto
        /// </summary>
        /// <param name="ResId"></param>
        RunResult<ProgramBillDTO> GetProgramBillByResId(string ResId);

        /// <summary>
        /// 更新用户登记记录表的状态
        /// </summary>
        /// <param name="data"></param>
        RunResult UpdateState(ProgramUpdateStateDTO data);
    }
}
