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
            foreach (El_SystemConfig cof in cofs)
            {
              
                  
                 // Each row's ItemType is matched against DescriptionAttribute texts on Config's
                 // properties. Rows with no matching property change nothing.
                 SetValue(Config,cof.ItemType,cof.ItemValue);
                
               
            }
        }

        private void SetValue(object o, string Key,object Value)
        {
            PropertyInfo[] pros = o.GetType().GetProperties();
            foreach (PropertyInfo p in pros)
            {
                // Properties without a Description attribute are never set from configuration.
                var att = p.GetCustomAttribute(typeof(System.ComponentModel.DescriptionAttribute));
                if (att == null)
                {
                    continue;
                }

                var key = ((System.ComponentModel.DescriptionAttribute)att).Description;
                if (key == Key)
                {
                    // If conversion or assignment throws, the error is swallowed and the property
                    // keeps its previous value.
                    try
                    {
                        p.SetValue(o, sCType(p.PropertyType, Value));
                    }
                    catch (Exception)
                    {

                    }
               
                    // The loop stops at the first property whose Description matches, so a
                    // repeated Description only ever sets one property.
                    break;
                }
            }
        }

        private object sCType(Type stype, object o )
        {
            // Enum properties get the value converted to Int32. For example, "2" becomes 2, not
            // the enum member name.
            if (stype.IsEnum) return System.Convert.ToInt32(o);
            // The switch matches the full type name. Nullable and other types fall through to a
            // plain string.
            switch (stype.ToString())
            {
              
                case "System.String":
                    return System.Convert.ToString(o);


                case "System.Int16":
                    return Convert.ToInt16(o);


                case "System.Int32":
                    return Convert.ToInt32(o);


                case "System.Int64":
                    return Convert.ToInt64(o);


                case "System.DateTime":
                    return Convert.ToDateTime(o);


                case "System.Boolean":
                    return Convert.ToBoolean(o);


                case "System.Decimal":
                    return Convert.ToDecimal(o);

                case "System.Double":
                    return Convert.ToDouble(o);

                case "System.Single":
                    return Convert.ToSingle(o);
            }
            return System.Convert.ToString(o);
        }
    }
}
