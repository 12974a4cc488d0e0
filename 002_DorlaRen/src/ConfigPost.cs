/*
 * Copies configuration rows onto a settings object by reflection. Each row's ItemType is matched
 * against the DescriptionAttribute text of the target's public properties, and ItemValue is
 * converted to that property's type before it is assigned. Rows that match no property are
 * skipped. A failed conversion or assignment is swallowed, so one bad value does not stop the rows
 * after it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DorlaRen;
using GalnoZo.Server;

namespace DorlaRen
{
    class ConfigPost
    {

        /// <summary>
        /// 将数据库配置转成实体
        /// </summary>
        /// <param name="cofs"></param>
        /// <param name="Config"></param>
        public void UpdateSystemConfig(List<El_SystemConfig> cofs ,ServerSystemConfig Config)
        {
            // Rows are applied in list order, so if two rows share an ItemType, the later row's
            // value is the one that remains.
            foreach (El_SystemConfig cof in cofs)
            {
              
                  
                 SetValue(Config,cof.ItemType,cof.ItemValue);
                
               
            }
        }

        private void SetValue(object target, string Key,object Value)
        {
            // Properties are read again for every row, and a property without a
            // DescriptionAttribute can never be set this way.
            PropertyInfo[] pros = target.GetType().GetProperties();
            foreach (PropertyInfo p in pros)
            {
                var att = p.GetCustomAttribute(typeof(System.ComponentModel.DescriptionAttribute));
                if (att == null)
                {
                    continue;
                }

                var key = ((System.ComponentModel.DescriptionAttribute)att).Description;
                if (key == Key)
                {
                    try
                    {
                        p.SetValue(target, ConvertToPropertyType(p.PropertyType, Value));
                    }
                    catch (Exception)
                    {

                    }
               
                    // The search stops at the first property whose description matches, even when
                    // the assignment above failed, so a second property with the same description
                    // is never set.
                    break;
                }
            }
        }

        private object ConvertToPropertyType(Type propertyType, object value )
        {
            // Enum types are checked before the switch on the type name and are converted through
            // Int32; for example, a stored value "2" becomes 2.
            if (propertyType.IsEnum) return System.Convert.ToInt32(value);
            switch (propertyType.ToString())
            {
              
                case "System.String":
                    return System.Convert.ToString(value);


                case "System.Int16":
                    return Convert.ToInt16(value);


                case "System.Int32":
                    return Convert.ToInt32(value);


                case "System.Int64":
                    return Convert.ToInt64(value);


                case "System.DateTime":
                    return Convert.ToDateTime(value);


                case "System.Boolean":
                    return Convert.ToBoolean(value);


                case "System.Decimal":
                    return Convert.ToDecimal(value);

                case "System.Double":
                    return Convert.ToDouble(value);

                case "System.Single":
                    return Convert.ToSingle(value);
            }
            // Any type not listed in the switch falls back to a string conversion, including
            // nullable types, whose name reads as System.Nullable`1[...] rather than the
            // underlying type.
            return System.Convert.ToString(value);
        }
    }
}
