using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Serialization;
using DormeTia;

namespace GalnoZo
{
    /// <summary>
    /// 公共方法: display names from the Multilingual attributes, XML files, copies and the
    /// reflection helpers the property grids and trees use.
    /// </summary>
    public static class PubClass
    {
        /// <summary>
        /// 获取应用程序根目录路径 (the parent of the base directory)
        /// </summary>
        public static string GetBaseParentPath()
        {
            DirectoryInfo di = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            return di.Parent.FullName;
        }

        /// <summary>
        /// Regular-expression replace: pattern is a regex, "$" in the replacement is a group reference.
        /// </summary>
        public static string Replace(string pattern, string input, string replacement)
        {
            return new Regex(pattern).Replace(input, replacement);
        }

        /// <summary>
        /// 序列化到XML文件; Result -1 and the message on failure.
        /// </summary>
        public static RunResult Serialize(string filePath, object data)
        {
            RunResult result = new RunResult();
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(data.GetType());
                using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                {
                    xmlSerializer.Serialize(fs, data);
                }
            }
            catch (Exception ex)
            {
                result.Result = -1;
                result.ResultInfo = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// 从XML文件加载对象到 Tag: -1 when the file is missing, -2 when it cannot be read (an
        /// unreadable file is deleted, so the next load starts from the defaults).
        /// </summary>
        public static RunResult Deserialize<T>(string filePath)
        {
            RunResult result = new RunResult();
            try
            {
                if (!File.Exists(filePath))
                {
                    result.Result = -1;
                    result.ResultInfo = "File does not exist!";
                    return result;
                }
                bool ok;
                using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    try
                    {
                        result.Tag = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                        ok = true;
                    }
                    catch (Exception ex)
                    {
                        ok = false;
                        result.Result = -2;
                        result.ResultInfo = ex.Message;
                    }
                }
                if (!ok)
                {
                    File.Delete(filePath);
                }
            }
            catch (Exception ex)
            {
                result.Result = -2;
                result.ResultInfo = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// 读取XML文件中的对象; null when the file cannot be read as that type.
        /// </summary>
        public static object Deserialize(Type type, string filePath)
        {
            try
            {
                using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    return new XmlSerializer(type).Deserialize(stream);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 深拷贝: a copy made through the same XML form the settings file uses, so a copy holds
        /// exactly what a save and a load would keep.
        /// </summary>
        public static object Clone(object source)
        {
            if (source == null)
            {
                return null;
            }
            XmlSerializer xmlSerializer = new XmlSerializer(source.GetType());
            using (MemoryStream ms = new MemoryStream())
            {
                xmlSerializer.Serialize(ms, source);
                ms.Position = 0;
                return xmlSerializer.Deserialize(ms);
            }
        }

        /// <summary>
        /// 深拷贝
        /// </summary>
        public static T Clone<T>(this T source)
        {
            return (T)Clone((object)source);
        }

        /// <summary>
        /// 获取显示名称: the Multilingual text for the current UI culture (zh-CN, en-US/en, ja;
        /// others take the default text); the member's name when it has no such attribute.
        /// </summary>
        public static string GetItemDispName(this MemberInfo member)
        {
            if (member == null)
            {
                return string.Empty;
            }
            MultilingualAttribute attribute = Attribute.GetCustomAttribute(member, typeof(MultilingualAttribute)) as MultilingualAttribute;
            if (attribute == null)
            {
                return member.Name;
            }
            switch (Thread.CurrentThread.CurrentUICulture.Name)
            {
                case "zh-CN":
                    return attribute.ChineseLanguage;
                case "en-US":
                case "en":
                    return attribute.EnglishLanguage;
                case "ja":
                    return attribute.JapaneseLanguage;
                default:
                    return attribute.DefaultLanguage;
            }
        }

        /// <summary>
        /// 按比例缩小图片, so that it fits within width x height.
        /// </summary>
        public static Image ResizeImage(Image image, int width, int height)
        {
            double scale = Math.Min((double)width / image.Width, (double)height / image.Height);
            int w = Math.Max(1, (int)(image.Width * scale));
            int h = Math.Max(1, (int)(image.Height * scale));
            Bitmap bitmap = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(image, 0, 0, w, h);
            }
            return bitmap;
        }

        /// <summary>
        /// 按列标题查找属性: the public property whose display name (or name) is the column title.
        /// </summary>
        public static PropertyInfo GetPropertyByColumnTitle(Type type, string columnTitle)
        {
            PropertyInfo[] properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            return properties.FirstOrDefault(p => GetItemDispName(p) == columnTitle)
                ?? properties.FirstOrDefault(p => p.Name == columnTitle);
        }

        /// <summary>
        /// 属性是否可编辑: writable, and marked editable by its ShowOnColumn attribute.
        /// </summary>
        public static bool IsPropertyEditable(PropertyInfo property)
        {
            if (property == null || !property.CanWrite)
            {
                return false;
            }
            ShowOnColumnAttribute attribute = Attribute.GetCustomAttribute(property, typeof(ShowOnColumnAttribute)) as ShowOnColumnAttribute;
            return attribute != null && attribute.AllowEdit;
        }

        /// <summary>
        /// 枚举的显示文本, in declaration order.
        /// </summary>
        public static string[] GetEnumDisplayOptions(Type enumType)
        {
            return enumType.GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(f => GetItemDispName(f))
                .ToArray();
        }

        /// <summary>
        /// 按显示文本（或名称）取枚举值; null when no member matches.
        /// </summary>
        public static object GetEnumValueByDisplayText(Type enumType, string displayText)
        {
            FieldInfo field = enumType.GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => GetItemDispName(f) == displayText)
                ?? enumType.GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => f.Name == displayText);
            return field?.GetValue(null);
        }

        /// <summary>
        /// 按显示文本取枚举值; the default value when no member matches.
        /// </summary>
        public static T GetEnumValueByDisplayText<T>(string displayText)
        {
            object value = GetEnumValueByDisplayText(typeof(T), displayText);
            return value == null ? default(T) : (T)value;
        }

        /// <summary>
        /// 处理列编辑: sets the property shown in that column from the edited text. False when the
        /// column names no editable property or the text does not convert to its type.
        /// </summary>
        public static bool HandlePropertyEdit(object data, string columnTitle, string editedText)
        {
            if (data == null)
            {
                return false;
            }
            PropertyInfo property = GetPropertyByColumnTitle(data.GetType(), columnTitle);
            if (property == null || !IsPropertyEditable(property))
            {
                return false;
            }
            try
            {
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                object value;
                if (type.IsEnum)
                {
                    value = GetEnumValueByDisplayText(type, editedText);
                    if (value == null)
                    {
                        return false;
                    }
                }
                else if (type == typeof(string))
                {
                    value = editedText;
                }
                else
                {
                    value = Convert.ChangeType(editedText.Trim(), type);
                }
                property.SetValue(data, value);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
