/*
 * Copies key/value rows onto a ServerSystemConfig object by reflection. UpdateSystemConfig walks
 * the rows, and SetValue finds the property whose Description attribute text equals the row's
 * ItemType. sCType then converts the value to that property's type before it is assigned. A key
 * that matches no described property is ignored. A conversion or assignment that throws is
 * swallowed, so the remaining rows still apply.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using GalnoZo.Server;

namespace DorlaRen
{
    class ConfigPost
    {
        public void UpdateSystemConfig(List<El_SystemConfig> cofs, ServerSystemConfig Config)
        {
            foreach (El_SystemConfig m in cofs)
            {
                SetValue(Config, m.ItemType, m.ItemValue);
            }
        }
        private void SetValue(object o, string Key, object Value)
        {
            PropertyInfo[] arr = o.GetType().GetProperties();

            foreach (PropertyInfo item in arr)
            {
                Attribute attr = item.GetCustomAttribute(typeof(DescriptionAttribute));
                if (attr == null)
                {
                    continue;
                }
                string aaa = ((DescriptionAttribute)attr).Description;
                // Only the first property with a matching Description is set, because the break
                // ends the search; a second property with the same description is never reached.
                if (aaa == Key)
                {
                    try
                    {
                        item.SetValue(o, sCType(item.PropertyType, Value));
                    }
                    catch (Exception)
                    {
                        
                    }
                    break;
                }
            }
        }
        private object sCType(Type stype, object o)
        {
            // Enum properties receive the value converted to int, so "2" becomes 2.
            if (stype.IsEnum)
                return Convert.ToInt32(o);
            switch (stype.ToString())
            {
                case "System.String":
                    return Convert.ToString(o);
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
            // A type not listed above falls back to its string form.
            return Convert.ToString(o);
        }
    }
}
