using Ent.Sys;
using GalnoZo;
using System;

namespace DorlaRen.Interface
{
    /// <summary>
    /// 系统接口
    /// </summary>
    public interface ISystem
    {
        /// <summary>
        /// 结束编辑
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        bool EndEditState(string Id);
        /// <summary>
        /// 判断编辑状态，如果是空闲，返回True
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        bool StartEdit(string Id);

        /// <summary>
        /// 用户头像上传
        /// </summary>
        /// <param name="ImgData"></param>
        void UploadingFile(Base64UploadImageDTO ImgData);

        /// <summary>
        /// 获取系统服务器时间
        /// </summary>
        /// <returns></returns>
        DateTime GetServerDate();
    }
}
