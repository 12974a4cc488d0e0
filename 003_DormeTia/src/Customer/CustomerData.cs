/*
 * Keeps a process-wide key/value store of customer settings and writes it to Customer.mtd in the
 * application's base directory, so the values survive restarts. The private Data property loads
 * the file on first use and falls back to an empty instance; SaveCustomerData and GetCustomerData
 * both go through it. Each value is wrapped in a TypedValue, which records the value's
 * assembly-qualified type name and a Base64 string of its DataContractSerializer XML. The outer
 * dictionary therefore holds only strings, and the original type can be rebuilt on read. Every
 * save rewrites the whole store to disk.
 */
using System.IO;
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Diagnostics;

namespace DormeTia.Customer
{
    [DataContract]
    public class CustomerData
    {
        /// <summary>
        /// The single shared instance. It stays null until the first Data access loads or creates
        /// it.
        /// </summary>
        private static CustomerData customerData = null;
        private static string CustomerFile = System.AppDomain.CurrentDomain.BaseDirectory + "Customer.mtd";

        /// <summary>
        /// 保存客户数据
        /// </summary>
        /// <param name="key">存储键</param>
        /// <param name="data">存储的值</param>
        /// <returns>是否保存成功</returns>
        public static bool SaveCustomerData(string key, object data)
        {
            try
            {
                // A null value is stored as a null entry. The key then exists, but GetCustomerData
                // returns null for it, the same as for a missing key.
                var typedValue = data != null ? new TypedValue(data) : null;
                // A loaded instance may carry a null dictionary, so the dictionary is recreated
                // before writing.
                if (Data.KeyValuePairs == null)
                {
                    Data.KeyValuePairs = new Dictionary<string, TypedValue>();
                }
                if (Data.KeyValuePairs.ContainsKey(key))
                {
                    Data.KeyValuePairs[key] = typedValue;
                }
                else
                {
                    Data.KeyValuePairs.Add(key, typedValue);
                }
                // The whole store is rewritten on every save. If the write throws, the catch
                // returns false, but the in-memory entry keeps the new value.
                SaveConfig();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 获取客户数据
        /// </summary>
        /// <param name="key">存储键</param>
        /// <returns>获取的值，如果不存在返回null</returns>
        public static object GetCustomerData(string key)
        {
            // Data never returns null, so only the dictionary check matters. A missing key, a null
            // entry, or a value whose type cannot be restored all give null.
            if (Data != null && Data.KeyValuePairs != null)
            {
                if (Data.KeyValuePairs.ContainsKey(key))
                {
                    var value = Data.KeyValuePairs[key];
                    return value?.GetValue();
                }
            }
            return null;
        }

        /// <summary>
        /// Loads the file on first access. If the file is missing or unreadable, LoadCustomerData
        /// returns null and an empty store is substituted, so callers always get an instance.
        /// </summary>
        private static CustomerData Data
        {
            get 
            { 
                if(customerData == null)
                {
                    customerData = LoadCustomerData();
                }
                if(customerData == null)
                {
                    customerData = new CustomerData();
                }
                return customerData;
            }
        }

        private static void SaveConfig()
        {
            SerializerHelper.SerializeToFile(Data, CustomerFile);
        }

        /// <summary>
        /// Returns null both when the file does not exist and when reading it fails. Failures are
        /// only written to debug output.
        /// </summary>
        private static CustomerData LoadCustomerData()
        {
            CustomerData result = null;
            try
            {
                if (System.IO.File.Exists(CustomerFile))
                {
                    result = SerializerHelper.DeserializeFromFile<CustomerData>(CustomerFile);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"CustomerData加载失败: {ex.Message}");
            }
            return result;
        }

        /// <summary>
        /// 键值对集合
        /// </summary>
        [DataMember]
        private Dictionary<string, TypedValue> KeyValuePairs { get; set; }

        public CustomerData()
        {
            KeyValuePairs = new Dictionary<string, TypedValue>();
        }
    }

    /// <summary>
    /// 包装类型化值的数据类，用于安全地序列化和反序列化
    /// </summary>
    [DataContract]
    public class TypedValue
    {
        /// <summary>
        /// 类型名称
        /// </summary>
        [DataMember]
        public string TypeName { get; private set; }

        /// <summary>
        /// 序列化后的数据
        /// </summary>
        [DataMember]
        public string SerializedValue { get; private set; }

        /// <summary>
        /// 无参构造函数，用于序列化
        /// </summary>
        public TypedValue() { }

        /// <summary>
        /// 构造TypedValue实例
        /// </summary>
        /// <param name="value">要包装的值</param>
        public TypedValue(object value)
        {
            if (value != null)
            {
                // The assembly-qualified name lets Type.GetType resolve the type again on read. If
                // serialization fails, SerializedValue stays null while TypeName is set, and
                // GetValue then returns null.
                TypeName = value.GetType().AssemblyQualifiedName;
                SerializedValue = SerializeValue(value);
            }
        }

        /// <summary>
        /// 获取包装的值
        /// </summary>
        /// <returns>反序列化后的值</returns>
        public object GetValue()
        {
            // Both parts are required. An instance built from null, or one whose serialization
            // failed, reads back as null.
            if (string.IsNullOrEmpty(TypeName) || string.IsNullOrEmpty(SerializedValue))
                return null;

            try
            {
                // Type.GetType returns null when the named type cannot be found, which falls
                // through to the null result.
                Type type = Type.GetType(TypeName);
                if (type != null)
                {
                    return DeserializeValue(SerializedValue, type);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"TypedValue反序列化失败: {ex.Message}");
            }
            return null;
        }

        /// <summary>
        /// 序列化值
        /// </summary>
        private string SerializeValue(object value)
        {
            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    // The serializer is built for the runtime type rather than object, so the XML
                    // matches the type recorded in TypeName. Base64 turns the XML bytes into a
                    // string the outer store can hold.
                    DataContractSerializer ser = new DataContractSerializer(value.GetType());
                    ser.WriteObject(stream, value);
                    return Convert.ToBase64String(stream.ToArray());
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"TypedValue序列化失败: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// 反序列化值
        /// </summary>
        private object DeserializeValue(string serializedValue, Type type)
        {
            try
            {
                // Reverses SerializeValue: Base64 back to bytes, then a read with a serializer for
                // the recorded type. Malformed Base64 or XML is logged and yields null.
                byte[] data = Convert.FromBase64String(serializedValue);
                using (MemoryStream stream = new MemoryStream(data))
                {
                    DataContractSerializer ser = new DataContractSerializer(type);
                    return ser.ReadObject(stream);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"TypedValue反序列化失败: {ex.Message}");
                return null;
            }
        }
    }
}
