/*
 * Static helpers for file paths, regex replacement, and XML file reads and writes. The XML methods
 * use XmlSerializer and report failure in different ways. Serialize and the generic Deserialize
 * return a RunResult with a Fail or Exception code. The non-generic Deserialize shows a message
 * box and returns null. The generic Deserialize also deletes any file that it cannot parse.
 */
using GalnoZo;
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace DorlaRen
{
    public class PubClass
    {
        #region 获取上层目录
        /// <summary>
        /// With a base directory of C:\App\bin\ this returns C:\App, since DirectoryInfo ignores
        /// the trailing separator.
        /// </summary>
        public static string GetBaseParentPath()
        {
            DirectoryInfo dirInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            return dirInfo.Parent.FullName;
        }
        #endregion

        #region 替换
        /// <summary>
        /// The pattern is compiled on every call with no options, and every match is replaced. For
        /// example, pattern \s+ on "a  b" with "_" gives "a_b". An invalid pattern throws from the
        /// Regex constructor.
        /// </summary>
        public static string Replace(string pattern, string input, string replacement)
        {
            var m = new Regex(pattern);
            return m.Replace(input, replacement);
        }
        #endregion

        #region 序列化反序列化
        /// <summary>
        /// 写XML
        /// </summary>
        /// <param name="FilePath"></param>
        /// <param name="Data"></param>
        /// <returns></returns>
        public static RunResult Serialize(string FilePath, Object Data)
        {
            // On success, rs is returned exactly as constructed; only the catch blocks change it.
            RunResult rs = new RunResult();
            try
            {
                // The serializer is built from the runtime type, so a derived object is written as
                // its own type. A null Data throws here, and the outer catch turns that into Fail.
                XmlSerializer serializer = new XmlSerializer(Data.GetType());
                // FileMode.Create truncates an existing file. A failure partway through
                // serializing can therefore leave a partly written file.
                using (FileStream fileStream = new FileStream(FilePath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                {
                    // The inner catch handles serialization errors, and the outer one handles
                    // serializer construction and file open errors. Both record the exception
                    // message the same way.
                    try
                    {
                        serializer.Serialize(fileStream, Data);

                    }
                    catch (Exception ex)
                    {
                        rs.Result = GalnoZo.Tool.AppEnums.RunResultCode.Fail;
                        rs.ResultInfo = ex.Message;
                    }
                }
            }
            catch (Exception ex)
            {
                rs.Result = GalnoZo.Tool.AppEnums.RunResultCode.Fail;
                rs.ResultInfo = ex.Message;
            }
            return rs;
        }

        /// <summary>
        /// 读XML
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static object Deserialize(Type type, string filePath)
        {
            // The file is opened before the try block, so a missing or locked file throws to the
            // caller instead of showing a message box.
            FileStream fileStream = new FileStream(filePath, FileMode.Open);
            try
            {
                XmlSerializer serializer = new XmlSerializer(type);
                return serializer.Deserialize(fileStream);
            }
            catch (Exception e)
            {

                // The error is swallowed after it is shown, and the method falls through to return
                // null.
                System.Windows.Forms.MessageBox.Show(e.Message);
            }
            finally
            {
                fileStream.Close();
            }
            return null;
        }
        /// <summary>
        /// 读XML
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static RunResult Deserialize<T>(string filePath)
        {
            RunResult rs = new RunResult();
            try
            {
                // A missing file is reported as Fail, while parse and I/O errors below use the
                // Exception code.
                if (File.Exists(filePath) == false)
                {
                    rs.Result = GalnoZo.Tool.AppEnums.RunResultCode.Fail;
                    rs.ResultInfo = "File does not exist!";
                    return rs;
                }
                FileStream fileStream = new FileStream(filePath, FileMode.Open);
                bool hasStream = false;
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));

                    // The deserialized object goes into Tag, and the caller must cast it back to
                    // T.
                    rs.Tag = (T)serializer.Deserialize(fileStream);
                    hasStream = true;
                }
                catch (Exception e)
                {
                    hasStream = false;
                    rs.Result = GalnoZo.Tool.AppEnums.RunResultCode.Exception;
                    rs.ResultInfo = e.Message;
                }
                finally
                {
                    fileStream.Close();
                }
                // The stream is already closed in finally at this point. Without that close, the
                // delete would fail on the open handle.
                if (hasStream == false)
                {
                    // If the delete throws, the outer catch overwrites ResultInfo with the delete
                    // error message.
                    File.Delete(filePath);
                }
            }
            catch (Exception e)
            {
                rs.Result = GalnoZo.Tool.AppEnums.RunResultCode.Exception;
                rs.ResultInfo = e.Message;
            }
            return rs;
        }
        #endregion
    }
}
