using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalnoZo.Utils
{
    /// <summary>
    /// Copies settings objects. ToClone makes a deep copy (every list and nested object is new,
    /// so editing the copy never changes the source); Clone copies the properties of one object
    /// onto another object, of another type, by property name.
    /// </summary>
    public static class CloneTool
    {
        /// <summary>
        /// Deep copy of source: the same runtime type, every field copied, nested objects, lists,
        /// arrays and dictionaries copied in turn. Strings, values, delegates, framework objects
        /// (images, streams ...) and host objects (NXOpen) are shared, not copied. An object met
        /// twice in the graph is copied once, so shared references and cycles are kept.
        /// </summary>
        public static T ToClone<T>(this T source)
        {
            return (T)CopyValue(source, new Dictionary<object, object>(ReferenceComparer.Instance));
        }

        /// <summary>
        /// Copies every readable public property of source onto the writable public property of
        /// the same name on target (created when null). Values are deep copies; a property whose
        /// type differs is converted where the value allows, else left as it is.
        /// </summary>
        public static void Clone<TSource, TTarget>(TSource source, ref TTarget target)
        {
            if (source == null)
                return;
            if (target == null)
                target = (TTarget)Activator.CreateInstance(typeof(TTarget), true);
            object boxedTarget = target;
            foreach (PropertyInfo sp in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!sp.CanRead || sp.GetIndexParameters().Length > 0)
                    continue;
                PropertyInfo tp = boxedTarget.GetType().GetProperty(sp.Name, BindingFlags.Public | BindingFlags.Instance);
                if (tp == null || !tp.CanWrite || tp.GetSetMethod() == null || tp.GetIndexParameters().Length > 0)
                    continue;
                object value = sp.GetValue(source, null);
                if (value == null)
                {
                    if (!tp.PropertyType.IsValueType || Nullable.GetUnderlyingType(tp.PropertyType) != null)
                        tp.SetValue(boxedTarget, null, null);
                    continue;
                }
                if (tp.PropertyType.IsAssignableFrom(value.GetType()))
                {
                    tp.SetValue(boxedTarget, value.ToClone(), null);
                    continue;
                }
                try
                {
                    Type to = Nullable.GetUnderlyingType(tp.PropertyType) ?? tp.PropertyType;
                    object converted = to.IsEnum
                        ? (value is string s ? Enum.Parse(to, s, true) : Enum.ToObject(to, value))
                        : (value is IConvertible ? Convert.ChangeType(value, to) : null);
                    if (converted != null)
                        tp.SetValue(boxedTarget, converted, null);
                }
                catch (Exception)
                {
                    // A value that does not fit the target property leaves that property as it was.
                }
            }
            target = (TTarget)boxedTarget;
        }

        /// <summary>
        /// The same copy, for callers that name only the target type (Clone&lt;ViewLable&gt;(label, ref copy)).
        /// </summary>
        public static void Clone<TTarget>(object source, ref TTarget target)
        {
            Clone<object, TTarget>(source, ref target);
        }

        private static object CopyValue(object source, Dictionary<object, object> copies)
        {
            if (source == null)
                return null;
            Type type = source.GetType();
            if (type.IsPrimitive || type.IsEnum || source is string || source is decimal || source is DateTime
                || source is Delegate || source is Type || source is MemberInfo)
                return source;
            object done;
            if (!type.IsValueType && copies.TryGetValue(source, out done))
                return done;

            if (source is Array array)
            {
                Array arrayCopy = (Array)array.Clone();
                copies[source] = arrayCopy;
                if (!type.GetElementType().IsPrimitive)
                {
                    int[] index = new int[array.Rank];
                    CopyArrayItems(array, arrayCopy, 0, index, copies);
                }
                return arrayCopy;
            }

            if (!IsOwnType(type))
            {
                if (IsFrameworkCollection(type))
                    return CopyCollection(source, type, copies);
                return source;
            }

            object copy = FormatterServices.GetUninitializedObject(type);
            if (!type.IsValueType)
                copies[source] = copy;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(copy, CopyValue(field.GetValue(source), copies));
                }
            }
            return copy;
        }

        private static void CopyArrayItems(Array source, Array target, int dimension, int[] index, Dictionary<object, object> copies)
        {
            for (int i = source.GetLowerBound(dimension); i <= source.GetUpperBound(dimension); i++)
            {
                index[dimension] = i;
                if (dimension + 1 < source.Rank)
                    CopyArrayItems(source, target, dimension + 1, index, copies);
                else
                    target.SetValue(CopyValue(source.GetValue(index), copies), index);
            }
        }

        /// <summary>
        /// Lists, dictionaries and other framework collections: a new collection of the same type
        /// with each entry copied.
        /// </summary>
        private static object CopyCollection(object source, Type type, Dictionary<object, object> copies)
        {
            if (source is IDictionary dictionary)
            {
                IDictionary dictionaryCopy = (IDictionary)Activator.CreateInstance(type);
                copies[source] = dictionaryCopy;
                foreach (DictionaryEntry entry in dictionary)
                    dictionaryCopy[CopyValue(entry.Key, copies)] = CopyValue(entry.Value, copies);
                return dictionaryCopy;
            }
            IList list = (IList)Activator.CreateInstance(type);
            copies[source] = list;
            foreach (object item in (IList)source)
                list.Add(CopyValue(item, copies));
            return list;
        }

        private static bool IsFrameworkCollection(Type type)
        {
            if (type.GetConstructor(Type.EmptyTypes) == null)
                return false;
            return typeof(IDictionary).IsAssignableFrom(type) || typeof(IList).IsAssignableFrom(type);
        }

        /// <summary>
        /// Types of the add-in's own assemblies are copied field by field; framework and host
        /// (NXOpen) types are not.
        /// </summary>
        private static bool IsOwnType(Type type)
        {
            Assembly assembly = type.Assembly;
            if (assembly == typeof(object).Assembly || assembly.GlobalAssemblyCache)
                return false;
            string name = assembly.GetName().Name;
            if (name.StartsWith("System", StringComparison.Ordinal) || name.StartsWith("Microsoft", StringComparison.Ordinal)
                || name.StartsWith("NXOpen", StringComparison.Ordinal) || name == "mscorlib" || name == "netstandard")
                return false;
            return true;
        }

        private sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();
            public new bool Equals(object x, object y) => ReferenceEquals(x, y);
            public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
        }
    }
}
