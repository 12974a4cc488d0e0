/*
 * Static helpers that find the parent of the application's base folder, run a regex replacement,
 * and save or load objects as XML files. Serialize and Deserialize<T> do not throw: they report
 * failure in a RunResult, with Result set to -1 or -2 and the exception message in ResultInfo. The
 * non-generic Deserialize instead shows a message box and returns null. The class holds no state,
 * and each call opens and closes its own file stream.
 */
using System;

namespace DorlaRen
{
    public class PubClass
    {
        /// <summary>
        /// 获取应用程序根目录路径
        /// </summary>
        /// <returns></returns>
        public static string GetBaseParentPath()
        {
            // BaseDirectory normally ends in a separator, which Parent ignores, so C:\app\bin\
            // yields C:\app. At a drive root Parent is null, so the next line throws.
            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            return di.Parent.FullName;
        }

        public static string Replace(string pattern, string input, string replacement)
        {
            // The pattern is parsed again on every call, and an invalid pattern throws
            // ArgumentException. Example: pattern \s+ on "a  b" with "_" gives "a_b".
            System.Text.RegularExpressions.Regex objRep = new System.Text.RegularExpressions.Regex(pattern);            
            return objRep.Replace(input, replacement);
        }

        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="FilePath">文件全路径</param>
        /// <param name="Data">序列化对象数据</param>
        /// <returns></returns>
        public static GalnoZo.RunResult Serialize(string FilePath, object Data)
        {
            GalnoZo.RunResult result = new GalnoZo.RunResult();
            try
            {
                //序列化
                System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(Data.GetType());
                //打开文件
                using (System.IO.FileStream fs = new System.IO.FileStream(FilePath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite))
                {
                    // The inner catch handles serialization errors; the outer one handles failures
                    // to build the serializer or open the file, such as a missing folder.
                    try
                    {
                        xmlSerializer.Serialize(fs, Data);
                        return result;
                    }
                    catch (Exception ex)
                    {
                        result.Result = -1;
                        result.ResultInfo = ex.Message;
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                result.Result = -1;
                result.ResultInfo = ex.Message;
                return result;
            }
        }

        /// <summary>
        /// 读取xml中的数据并反序列化为对象
        /// </summary>
        /// <param name="type">对象类型示例 typeof(Test)</param>
        /// <param name="filePath">文件路径</param>
        /// <returns></returns>
        public static object Deserialize(Type type, string filePath)
        {
            // The stream is opened before the try, so a missing file throws to the caller instead
            // of showing the message box.
            System.IO.FileStream fileStream = new System.IO.FileStream(filePath, System.IO.FileMode.Open);
            try
            {
                System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(type);
                return xmlSerializer.Deserialize(fileStream);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            finally
            {
                fileStream.Close();
            }
            return null;
        }
        /// <summary>
        /// 从Xml文件加载对象（XML->Object）
        /// </summary>
        /// <param name="filePath">对象的XML文件全路径</param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static GalnoZo.RunResult Deserialize<T>(string filePath)
        {
            GalnoZo.RunResult mr = new GalnoZo.RunResult();
            try
            {
                if (!System.IO.File.Exists(filePath))
                {
                    mr.Result = -1;
                    mr.ResultInfo = "File does not exist!";
                    return mr;
                }
                using (System.IO.FileStream stream = new System.IO.FileStream(filePath, System.IO.FileMode.Open))
                {
                    bool loaded;
                    try
                    {
                        var xml = new System.Xml.Serialization.XmlSerializer(typeof(T));
                        // On success the object goes into Tag, and Result is left as the RunResult
                        // constructor set it.
                        mr.Tag = (T)xml.Deserialize(stream);
                        loaded = true;
                    }
                    catch (Exception ex)
                    {
                        loaded = false;
                        mr.Result = -2;
                        mr.ResultInfo = ex.Message;
                    }
                    finally
                    {
                        stream.Close();
                    }
                    // Stream is already closed at this point, so the unreadable file can be
                    // deleted. The next load then returns -1 "File does not exist!" instead of
                    // failing to parse again.
                    if (!loaded)
                    {
                        //防止格式由于不正常而一直报错，深层次去报错
                        System.IO.File.Delete(filePath);
                    }
                }
            }
            catch (Exception ex)
            {
                mr.Result = -2;
                mr.ResultInfo = ex.Message;
            }
            return mr;
        }
    }
}
