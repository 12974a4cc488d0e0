/*
 * Copies public property values between objects by matching names, builds in-memory runtime types
 * whose properties are all strings, and reads or writes properties by name. Clones repeats Clone
 * over lists. FillDynamicObject ties the other helpers together: for each mapping it gets a value
 * from the source, through GetPropertyValueByName or a caller delegate, and stores its string form
 * on an object made by GetDynamic, using SetDynamicProperty. Every call reflects afresh, and
 * nothing is cached or shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace ValvaNia.Utils
{
    public class ReflectionTool
    {
        /// <summary>
        /// Copies each writable public property of target's runtime type from the first source
        /// property with the same name; target properties with no match keep their values. A null
        /// target is first created with Activator, so T needs a parameterless constructor. Example:
        /// a source with Id=5 and Name="a" and a target type with Name and Age gives a target whose
        /// Name is "a" and whose Age is untouched. Matching properties must have assignable types,
        /// or SetValue throws.
        /// </summary>
        public static void Clone<T>(object source, ref T target)
        {
            if (source == null) return;
            if (target == null)
            {
                target = (T)Activator.CreateInstance(typeof(T));
            }
            PropertyInfo[] ps = target.GetType().GetProperties();

            for (int i = 0; i < ps.Length; i++)
            {
                var p = ps[i];
                if (!p.CanWrite) continue;
                // Names are compared case-sensitively with ==, so "name" and "Name" do not match.
                var ps2 = from v in source.GetType().GetProperties() where v.Name == p.Name select v;
                if (ps2.Count() > 0)
                {
                    var fromAttr = ps2.First();
                    var value = fromAttr.GetValue(source);
                    p.SetValue(target, value);
                }
            }
        }

        /// <summary>
        /// Appends one new clone per source item to targets and creates the list when it is null.
        /// An empty sources list returns before that step, so a null targets stays null. Entries
        /// already in targets are kept.
        /// </summary>
        public static void Clones<T>(List<T> sources, ref List<T> targets)
        {
            
            if (!sources.Any()) return;
            if (targets==null)
            {
                targets=new List<T>();
            }
            foreach (var item in sources)
            {
                // Starting from default(T) makes Clone create a new T for each item of a reference
                // type, instead of reusing one object. A null source item leaves default(T) in the
                // list.
                T _target = default(T);
                Clone(item, ref _target);
                targets.Add(_target);
            }
        }

        /// <summary>
        /// Same loop as the ref overload, but the sources may be of any type, and the items are
        /// appended to the list passed in as targets.
        /// </summary>
        public static void Clones<T>(List<object> sources, List<T> targets)
        {
            if (!sources.Any()) return;
            if (targets == null)
            {
                targets = new List<T>();
            }
            // Elements of any type are mapped by property name into new T instances.
            foreach (var item in sources)
            {
                T _target = default(T);
                Clone(item, ref _target);
                targets.Add(_target);
            }
        }

        /// <summary>
        /// 动态生成一个属性值都是string类型的对象
        /// </summary>
        /// <param name="typeName">生成的对象类名</param>
        /// <param name="propertyNames">生成对象中的属性名</param>
        /// <returns></returns>
        public static object GetDynamic(string typeName, List<string> propertyNames)
        {
            //创建程序集名称
            var assMeth = new AssemblyName(typeName + "Assembly");
            //定义只在内存中运行的动态程序集
            var assBuilder = AssemblyBuilder.DefineDynamicAssembly(assMeth, AssemblyBuilderAccess.Run);
            //定义动态模块
            var modBuilder = assBuilder.DefineDynamicModule(typeName + "Module");
            //在该动态模块中定义一个Public类型
            var tb = modBuilder.DefineType(typeName + "Class", TypeAttributes.Public);

            // Each name becomes a public string property backed by a private field named name +
            // "Field". The getter loads this and the field; the setter stores its argument into
            // the field. Each call to GetDynamic defines a new assembly, so two calls with the
            // same typeName produce distinct types.
            foreach (var item in propertyNames)
            {
                var fb = tb.DefineField(item + "Field", typeof(string), FieldAttributes.Private);
                var pb = tb.DefineProperty(item, System.Reflection.PropertyAttributes.HasDefault, typeof(string), null);

                var mbGet = tb.DefineMethod("get_" + item, MethodAttributes.Public | MethodAttributes.SpecialName | MethodAttributes.HideBySig, typeof(string), Type.EmptyTypes);
                var ilmGet = mbGet.GetILGenerator();
                ilmGet.Emit(OpCodes.Ldarg_0);
                ilmGet.Emit(OpCodes.Ldfld, fb);
                ilmGet.Emit(OpCodes.Ret);

                var mbSet = tb.DefineMethod("set_" + item, MethodAttributes.Public | MethodAttributes.SpecialName | MethodAttributes.HideBySig, null, new Type[] { typeof(string) });
                var ilmSet = mbSet.GetILGenerator();
                ilmSet.Emit(OpCodes.Ldarg_0);
                ilmSet.Emit(OpCodes.Ldarg_1);
                ilmSet.Emit(OpCodes.Stfld, fb);
                ilmSet.Emit(OpCodes.Ret);

                pb.SetGetMethod(mbGet);
                pb.SetSetMethod(mbSet);
            }

            var theNewType = tb.CreateType();           // 此时该动态类型才算定义完成

            // The new instance starts with every property null, and its members can be reached
            // only through reflection, for example SetDynamicProperty.
            object newDynamicObj = Activator.CreateInstance(theNewType);    //使用Activator动态创建刚才定义好的类型的一个实例

            return newDynamicObj;
        }

        /// <summary>
        /// Returns the value of the named public property, or null when the property is missing or
        /// its value is null, so callers cannot tell those two cases apart.
        /// </summary>
        public static object GetPropertyValueByName(object obj, string propertyName)
        {
            var property = obj.GetType().GetProperty(propertyName);
            if (property != null)
            {
                var value = property.GetValue(obj);
                if (value != null)
                {
                    return value;
                }
            }
            return null;
        }

        /// <summary>
        /// Collects the ToString text of each non-null public property value. Null values are
        /// skipped, so list positions stop lining up with property positions once any value is
        /// null. A null obj gives an empty list.
        /// </summary>
        public static List<string> GetObjectPropertyValue(object obj)
        {
            List<string> list = new List<string>();
            if (obj != null)
            {
                var properties = obj.GetType().GetProperties();//获取当前对象的属性
                foreach (var item in properties)
                {
                    var s = item.GetValue(obj)?.ToString();
                    if (s != null)
                    {
                        list.Add(item.GetValue(obj).ToString());

                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Writes the ToString form of value, or an empty string for null, into a writable
        /// property. A null object, an empty name, or an unknown or read-only property leaves the
        /// object unchanged. The property must accept a string, as those built by GetDynamic do;
        /// for example, value 12 is stored as "12".
        /// </summary>
        public static void SetDynamicProperty(object dynamicObj, string propertyName, object value)
        {
            if (dynamicObj == null || string.IsNullOrEmpty(propertyName)) return;

            var property = dynamicObj.GetType().GetProperty(propertyName);
            if (property != null && property.CanWrite)
            {
                property.SetValue(dynamicObj, value?.ToString() ?? string.Empty);
            }
        }

        /// <summary>
        /// Each mapping key names the property to fill. A string value names a source property; a
        /// Func&lt;object,string&gt; computes the text from the source. Any other value leaves
        /// value null, which SetDynamicProperty writes as an empty string. A source property that
        /// does not exist also ends up as an empty string.
        /// </summary>
        public static void FillDynamicObject(object dynamicObj, object sourceObj, Dictionary<string, object> columnMappings)
        {
            if (dynamicObj == null || sourceObj == null || columnMappings == null) return;

            foreach (var mapping in columnMappings)
            {
                var propertyName = mapping.Key;
                object value = null;

                if (mapping.Value is string paramName)
                {
                    value = ReflectionTool.GetPropertyValueByName(sourceObj, paramName);
                }
                else if (mapping.Value is Func<object, string> customExtractor)
                {
                    value = customExtractor(sourceObj);
                }

                ReflectionTool.SetDynamicProperty(dynamicObj, propertyName, value);
            }
        }
    }
}
