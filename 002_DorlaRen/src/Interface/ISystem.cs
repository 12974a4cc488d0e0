using System;

namespace DorlaRen.Interface
{
    /// <summary>
    /// 锁定类
    /// </summary>
    public interface ISystem
    {
        /// <summary>
        /// 对在锁列表中的结束编辑操作
        /// </summary>
        /// <param name="Id">Mk_Mould的Id，或是Mk_MouldRes的Id，或是Mk_ProductOrder的Id</param>
        /// <returns>true/false,没有找到Id(说明不在锁列表中)，默认返回true</returns>
        bool EndEditState(string Id);

        /// <summary>
        /// 对在锁列表中的开始编辑操作
        /// </summary>
        /// <param name="Id">Mk_Mould的Id，或是Mk_MouldRes的Id，或是Mk_ProductOrder的Id</param>
        /// <returns>true/false,没有找到Id(说明不在锁列表中)，默认返回true</returns>
        bool StartEdit(string Id);

        /// <summary>
        /// 上传图片
        /// </summary>
        /// <param name="ImgData">带路径文件名及Base64编码的字符串</param>
        void UploadingFile(Base64UploadImageDTO ImgData);

        /// <summary>
        /// 获取服务器服务器的最新日期
        /// </summary>
        /// <returns></returns>
        DateTime GetServerDate();
    }
}
