/*
 * Maps plain C# objects to and from NX user attributes by reflection. Each public instance
 * property becomes an attribute titled with the property name, and its NX type follows the
 * property's C# type. Writers build an attribute record with NewMethod and apply it with a
 * deferred update, mostly in the "Pritarix" category. Readers create a fresh instance with
 * GetProperty<T> and fill it from matching attributes through ReadPropertyToObject. Each
 * Read…Attribute method tests one marker attribute, reads one attribute class, and copies its
 * fields onto a caller-supplied ElectrodeAttribute, returning null when the marker is absent.
 */
using GalnoZo;
using DormeTia;
using NXOpen;
using NXOpen.Utilities;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.Utils
{
    public class PropertyTool
    {
        /// <summary>
        /// Reads one T per input object, in input order; T needs a public parameterless constructor
        /// because GetProperty&lt;T&gt; creates it with Activator.CreateInstance, and an empty
        /// input list gives an empty result.
        /// </summary>
        public static List<T> GetPropertys<T>(List<NXObject> nxObjects)
        {
            List<T> list = new List<T>();
            foreach (var nxOb in nxObjects)
            {
                list.Add(GetProperty<T>(nxOb));
            }
            return list;
        }

        public static void ReadPropertyToObject(object obj, NXObject nxObject)
        {
            // A property is assigned only when its type exactly matches one of the branches below
            // and the attribute exists under the matching NX type; any other property keeps what
            // the object already held, and renaming a property detaches it from attributes written
            // under the old name.
            System.Reflection.PropertyInfo[] props = obj.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
            foreach (var prop in props)
            {
                object value = null;
                if (prop.PropertyType == typeof(int))
                {
                    if (nxObject.HasUserAttribute(prop.Name, NXObject.AttributeType.Integer, 0))
                    {
                        value = nxObject.GetIntegerUserAttribute(prop.Name, 0);
                    }
                }
                else if (prop.PropertyType == typeof(string))
                {
                    if (nxObject.HasUserAttribute(prop.Name, NXObject.AttributeType.String, 0))
                    {
                        value = nxObject.GetStringUserAttribute(prop.Name, 0);
                    }
                }
                else if (prop.PropertyType == typeof(DateTime))
                {
                    if (nxObject.HasUserAttribute(prop.Name, NXObject.AttributeType.Time, 0))
                    {
                        string strDate = nxObject.GetTimeUserAttribute(prop.Name, 0);
                        // A time attribute whose text DateTime.TryParse rejects is ignored, so the
                        // property keeps its value instead of the read throwing.
                        if (DateTime.TryParse(strDate, out DateTime dateTime))
                        {
                            value = dateTime;
                        }
                    }
                }
                else if (prop.PropertyType == typeof(bool))
                {
                    if (nxObject.HasUserAttribute(prop.Name, NXObject.AttributeType.Boolean, 0))
                    {
                        value = nxObject.GetBooleanUserAttribute(prop.Name, 0);
                    }
                }
                else if (prop.PropertyType == typeof(double))
                {
                    if (nxObject.HasUserAttribute(prop.Name, NXObject.AttributeType.Real, 0))
                    {
                        value = nxObject.GetRealUserAttribute(prop.Name, 0);
                    }
                }
                else if (prop.PropertyType.IsEnum)
                {
                    // Enums are read from a string attribute holding the member name;
                    // Enum.IsDefined guards Enum.Parse, so text that is not a defined member name
                    // is skipped rather than throwing.
                    if (nxObject.HasUserAttribute(prop.Name, NXObject.AttributeType.String, 0))
                    {
                        Type type = prop.PropertyType;
                        string strValue = nxObject.GetStringUserAttribute(prop.Name, 0);
                        if (Enum.IsDefined(type, strValue))
                        {
                            value = Enum.Parse(type, strValue);
                        }
                    }
                }
                // value stays null when no branch matched or no attribute was found, and this
                // check is what leaves such properties untouched.
                if (value != null)
                {
                    prop.SetValue(obj, value);
                }
            }
        }

        /// <summary>
        /// Because a new T is created here, any property with no matching attribute keeps the
        /// default set by T's constructor or initializers.
        /// </summary>
        public static T GetProperty<T>(NXObject nxObject)
        {
            var obj = Activator.CreateInstance(typeof(T));
            ReadPropertyToObject(obj, nxObject);
            return (T)obj;
        }

        /// <summary>
        /// Each key is the object whose properties are written and each value is the NX object
        /// receiving them; pairs are processed in dictionary enumeration order through the
        /// single-object SetProperty.
        /// </summary>
        public static void SetPropertys(Dictionary<object, NXObject> propertys)
        {
            foreach (var item in propertys)
            {
                SetProperty(item.Key, item.Value);
            }
        }

        /// <summary>
        /// Writes every public property under the "Pritarix" category. An ElectrodeAttribute also
        /// gets the flat quick attributes written, after the full record.
        /// </summary>
        public static void SetProperty(object property, NXObject nxObject)
        {
            SetProperty(property, nxObject, "Pritarix");
            // This type check keeps WriteQuickProperty from receiving any other type, since that
            // method reads every field through an as-cast to ElectrodeAttribute.
            if (property is ElectrodeAttribute)
            {
                WriteQuickProperty(property, nxObject);
            }
        }

        /// <summary>
        /// Every public instance property is written, null ones included, which NewMethod turns
        /// into a type default. The first exception ends the loop, so properties after the failing
        /// one are not written, and the error is shown in an NX dialog rather than rethrown.
        /// </summary>
        public static void SetProperty(object property, NXObject nxObject, string category)
        {
            try
            {
                System.Reflection.PropertyInfo[] props = property.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
                foreach (var prop in props)
                {
                    var info = prop.GetValue(property);
                    var nx = NewMethod(prop.Name, prop.PropertyType, info, category);
                    nxObject.SetUserAttribute(nx, Update.Option.Later);
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Set Property Error", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Builds but does not apply one attribute record: the title is the given name, the NX type
        /// follows the C# type, and a null value becomes that type's default. For example, an int
        /// property named Count holding 3 gives an Integer attribute titled Count with value 3 in
        /// the given category.
        /// </summary>
        private static NXObject.AttributeInformation NewMethod(string propName, Type propType, object value, string category)
        {
            NXObject.AttributeInformation nx = new NXObject.AttributeInformation();
            nx.Category = category;
            nx.Title = propName;
            if (propType == typeof(int))
            {
                nx.Type = NXObject.AttributeType.Integer;
                if (value == null)
                {
                    nx.IntegerValue = 0;
                }
                else
                {
                    nx.IntegerValue = (int)value;
                }
            }
            else if (propType == typeof(string))
            {
                nx.Type = NXObject.AttributeType.String;
                if (value == null)
                {
                    nx.StringValue = string.Empty;
                }
                else
                {
                    nx.StringValue = (string)value;
                }
            }
            else if (propType == typeof(DateTime))
            {
                nx.Type = NXObject.AttributeType.Time;
                if (value == null)
                {
                    // Time values are handed to NX as text in the fixed pattern yyyy MM dd HH mm
                    // ss with spaces between fields, and a null value gives DateTime.MinValue in
                    // that pattern.
                    nx.TimeValue = DateTime.MinValue.ToString("yyyy MM dd HH mm ss");
                }
                else
                {
                    nx.TimeValue = ((DateTime)value).ToString("yyyy MM dd HH mm ss");
                }
            }
            else if (propType == typeof(bool))
            {
                nx.Type = NXObject.AttributeType.Boolean;
                if (value == null)
                {
                    nx.BooleanValue = false;
                }
                else
                {
                    nx.BooleanValue = (bool)value;
                }
            }
            else if (propType == typeof(double))
            {
                nx.Type = NXObject.AttributeType.Real;
                if (value == null)
                {
                    nx.RealValue = 0;
                }
                else
                {
                    nx.RealValue = (double)value;
                }
            }
            else if (propType.IsEnum)
            {
                // Enums are stored as their member name in a String attribute, which is the form
                // ReadPropertyToObject parses back with Enum.Parse.
                nx.Type = NXObject.AttributeType.String;
                nx.StringValue = value.ToString();
            }

            return nx;
        }

        /// <summary>
        /// Writes properties through the UF attribute API instead of NXObject.SetUserAttribute,
        /// always in the "Pritarix" category. Unlike SetProperty, null-valued properties are
        /// skipped, DateTime is stored as its default ToString text in a string attribute, and
        /// every other unlisted type, strings and enums included, is written with ToString.
        /// </summary>
        public static void SetPropertyUf(object Property, NXObject nxObject)
        {
            try
            {
                System.Reflection.PropertyInfo[] props = Property.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
                foreach (var prop in props)
                {
                    var uf = UFSession.GetUFSession();
                    var info = prop.GetValue(Property);
                    if (info != null)
                    {
                        UFAttr.Info attr = new UFAttr.Info();
                        // InitUserAttributeInfo fills the record with defaults before category,
                        // title, value and type are set below.
                        uf.Attr.InitUserAttributeInfo(ref attr);
                        attr.category = "Pritarix";
                        attr.title = prop.Name;
                        if (prop.PropertyType == typeof(int))
                        {
                            attr.integer_value = (int)info;
                            attr.type = 1; // 整型
                        }
                        else if (prop.PropertyType == typeof(DateTime))
                        {
                            attr.string_value = ((DateTime)info).ToString();
                            attr.type = 5; // 字符串
                        }
                        else if (prop.PropertyType == typeof(bool))
                        {
                            attr.bool_value = (bool)info;
                            attr.type = 8; // 布尔
                        }
                        else if (prop.PropertyType == typeof(double))
                        {
                            attr.real_value = (double)info;
                            attr.type = 2; // 浮点型
                        }
                        else
                        {
                            attr.string_value = info.ToString();
                            attr.type = 5; // 字符串
                        }

                        uf.Attr.SetUserAttribute(nxObject.Tag, ref attr, true);
                    }
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Set Property Error", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// The tag is resolved to its NXObject and forwarded, so the value's runtime type decides
        /// the attribute type just as in the array overload.
        /// </summary>
        public static void SetAttribute(Tag nxobj, string title, object value)
        {
            var nxObject = NXObjectManager.Get(nxobj) as NXOpen.NXObject;
            SetAttribute(nxObject, title, value);
        }

        public static void SetAttribute(NXObject nxobj, string title, object value)
        {
            SetAttributes(new NXObject[] { nxobj }, title, value);
        }

        /// <summary>
        /// Tags are resolved in order, and the resulting array is written with a single shared
        /// attribute record.
        /// </summary>
        public static void SetAttributes(Tag[] nxTags, string title, object value)
        {
            List<NXObject> nxobjs = new List<NXObject>();
            foreach (var item in nxTags)
            {
                var nxObject = NXObjectManager.Get(item) as NXOpen.NXObject;
                nxobjs.Add(nxObject);
            }
            SetAttributes(nxobjs.ToArray(), title, value);
        }

        public static void SetAttributes(NXObject[] nxobjs, string title, object value)
        {
            try
            {
                // The value's runtime type picks the attribute type, so passing 3 creates an
                // Integer attribute and 3.0 a Real one. The same record is applied to each object
                // with a deferred update, and any failure shows an NX error dialog and stops the
                // remaining objects.
                NXObject.AttributeInformation nx = NewMethod(title, value.GetType(), value, "Pritarix");
                foreach (var item in nxobjs)
                {
                    item.SetUserAttribute(nx, Update.Option.Later);
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Set Property Error", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public static object GetAttribute(Tag tag, string title)
        {
            var nxOb = NXObjectManager.Get(tag) as NXObject;
            return GetAttribute(nxOb, title);
        }

        //获取用户自定义属性
        public static object GetAttribute(NXObject obj, string Title)
        {
            bool isContains = false;
            object value = null;
            // All five types are probed and the loop does not stop on a match, so a title held
            // under several types returns the value of the last one in this list; for example, a
            // title held as both Integer and String returns the string. The result is null when
            // the title is absent or a Time value fails DateTime.TryParse.
            var attributeTypes = new List<NXObject.AttributeType>() {
                NXObject.AttributeType.Boolean,
                NXObject.AttributeType.Integer,
                NXObject.AttributeType.Real,
                NXObject.AttributeType.String,
                NXObject.AttributeType.Time
            };
            foreach (var attributeType in attributeTypes)
            {
                isContains = obj.HasUserAttribute(Title, attributeType, 0);
                if (isContains)
                {
                    switch (attributeType)
                    {
                        case NXObject.AttributeType.Boolean:
                            value = obj.GetBooleanUserAttribute(Title, 0);
                            break;
                        case NXObject.AttributeType.Integer:
                            value = obj.GetIntegerUserAttribute(Title, 0);
                            break;
                        case NXObject.AttributeType.Real:
                            value = obj.GetRealUserAttribute(Title, 0);
                            break;
                        case NXObject.AttributeType.String:
                            value = obj.GetStringUserAttribute(Title, 0);
                            break;
                        case NXObject.AttributeType.Time:
                            string strValue = obj.GetTimeUserAttribute(Title, 0);
                            if (DateTime.TryParse(strValue, out DateTime dateTime))
                            {
                                value = dateTime;
                            }
                            break;
                    }
                }
            }
            return value;
        }

        public static bool CheckPropertyExist(Tag tag, string title)
        {
            var nxOb = NXObjectManager.Get(tag) as NXObject;
            return CheckPropertyExist(nxOb, title);
        }
        public static bool CheckPropertyExist(NXObject obj, string title)
        {
            // Returns true at the first type that holds the title and false only after all five
            // types were checked.
            bool isContains = false;
            var attributeTypes = new List<NXObject.AttributeType>() {
                NXObject.AttributeType.Boolean,
                NXObject.AttributeType.Integer,
                NXObject.AttributeType.Real,
                NXObject.AttributeType.String,
                NXObject.AttributeType.Time
            };
            foreach (var attributeType in attributeTypes)
            {
                isContains = obj.HasUserAttribute(title, attributeType, 0);
                if (isContains)
                {
                    return true;
                }
            }

            return isContains;
        }

        public static bool IsElectrode(NXObject obj)
        {
            // True only when Object_Type is present and its text equals, case-sensitively, the
            // name of one of the four ObjectTypeEnum members listed below.
            bool b = false;
            object object_Type = PropertyTool.GetAttribute(obj, "Object_Type");
            if (object_Type != null && ((string)object_Type == ObjectTypeEnum.EleDesign.ToString() || (string)object_Type == ObjectTypeEnum.EleRough.ToString() || (string)object_Type == ObjectTypeEnum.EleSemiFiniSh.ToString() || (string)object_Type == ObjectTypeEnum.EleFine.ToString()))
            {
                b = true;
            }
            return b;
        }

        public static bool IsElectrode(Tag tag)
        {
            var nxOb = NXObjectManager.Get(tag) as NXObject;
            return IsElectrode(nxOb);
        }

        public static NxToolAttribute GetProperty(NXObject part)
        {
            Tag tag = part.Tag;
            // An object with an ID attribute is read as a full NxToolAttribute; otherwise a
            // minimal record is built with its journal identifier as Id, empty text fields and
            // Quantity "1".
            if (CheckPropertyExist(tag, "ID"))
            {
                NXObject obj = (NXObject)NXObjectManager.Get(tag);
                return GetProperty<NxToolAttribute>(obj);
            }
            else
            {
                return new NxToolAttribute
                {
                    Id = part.JournalIdentifier,
                    Catalog = "",
                    Materials = "",
                    Description = "",
                    Quantity = "1",
                };
            }
        }

        public static string GetComponentId(Part part, bool isPropertyComponentId)
        {
            // The ComponentId attribute is used only when the caller asks for it and it exists; in
            // every other case the part's journal identifier is returned.
            if (isPropertyComponentId && CheckPropertyExist(part.Tag, "ComponentId"))
            {
                return (string)PropertyTool.GetAttribute(part, "ComponentId");
            }
            return part.JournalIdentifier;
        }

        /// <summary>
        /// The Tag and single-object overloads wrap their target in a one-element list for
        /// DeleteAllAttributes.
        /// </summary>
        public static void DeleteAllAttribute(Tag tag)
        {
            var nxOb = NXObjectManager.Get(tag) as NXObject;
            DeleteAllAttributes(new List<NXObject>() { nxOb });
        }

        public static void DeleteAllAttribute(NXObject obj)
        {
            DeleteAllAttributes(new List<NXObject>() { obj });
        }

        public static void DeleteAllAttributes(List<Tag> tags)
        {
            List<NXObject> objs = new List<NXObject>();
            foreach (var tag in tags)
            {
                var nxOb = NXObjectManager.Get(tag) as NXObject;
                objs.Add(nxOb);
            }
            DeleteAllAttributes(objs);
        }

        public static void DeleteAllAttributes(List<NXObject> objs)
        {
            var attributeTypes = new List<NXObject.AttributeType>() {
                NXObject.AttributeType.Boolean,
                NXObject.AttributeType.Integer,
                NXObject.AttributeType.Real,
                NXObject.AttributeType.String,
                NXObject.AttributeType.Time
            };
            try
            {
                // Removes every user attribute of each type from each object, type by type, with
                // an immediate update, unlike the deferred update of the single-title delete. A
                // failure ends the run, leaving later types and objects untouched, and is shown in
                // an NX error dialog.
                foreach (var attributeType in attributeTypes)
                {
                    foreach (var item in objs)
                    {
                        item.DeleteUserAttributes(attributeType, Update.Option.Now);
                    }
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("DeleteAllAttributes", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public static void DeleteAttribute(Tag tag, string title)
        {
            var nxOb = NXObjectManager.Get(tag) as NXObject;
            DeleteAttributes(new List<NXObject>() { nxOb }, title);
        }

        public static void DeleteAttribute(NXObject obj, string title)
        {
            DeleteAttributes(new List<NXObject>() { obj }, title);
        }

        //删除用户自定义属性
        public static void DeleteAttributes(List<Tag> tags, string title)
        {
            List<NXObject> objs = new List<NXObject>();
            foreach (var tag in tags)
            {
                var nxOb = NXObjectManager.Get(tag) as NXObject;
                objs.Add(nxOb);
            }
            DeleteAttributes(objs, title);
        }

        public static void DeleteAttributes(List<NXObject> objs, string title)
        {
            var attributeTypes = new List<NXObject.AttributeType>() {
                NXObject.AttributeType.Boolean,
                NXObject.AttributeType.Integer,
                NXObject.AttributeType.Real,
                NXObject.AttributeType.String,
                NXObject.AttributeType.Time
            };
            bool contains = false;
            try
            {
                // Deletion happens only for types under which the title exists on that object, so
                // a title stored under several types is removed from each of them, with deferred
                // updates.
                foreach (var attributeType in attributeTypes)
                {
                    foreach (var item in objs)
                    {
                        contains = item.HasUserAttribute(title, attributeType, 0);
                        if (contains)
                        {
                            item.DeleteUserAttribute(attributeType, title, true, Update.Option.Later);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("DeleteAttributes", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        //写入图档属性
        public static void WriteQuickProperty(object Property, NXObject nxObject)
        {
            ElectrodeAttribute attr = Property as ElectrodeAttribute;
            // Materials are collected from stages with a positive count, in rough, semi-finish,
            // fine order, and a material already listed is not added again.
            List<string> Materials = new List<string>();
            if (attr.Rough_Count > 0)
            {
                Materials.Add(attr.Rough_Materials);
            }
            if (attr.Semi_Finish_Count > 0 && !Materials.Contains(attr.Semi_Finish_Materials))
            {
                Materials.Add(attr.Semi_Finish_Materials);
            }
            if (attr.Fine_Count > 0 && !Materials.Contains(attr.Fine_Materials))
            {
                Materials.Add(attr.Fine_Materials);
            }

            NxQuickAttribute nxQuick = new NxQuickAttribute();
            nxQuick.PART_NAME = attr.Object_Name;
            nxQuick.ELE_SIZE = attr.Specs;
            nxQuick.ELE_BLANK_SIZE = attr.Material_Spec;
            // Several materials are joined with a backslash, a single one is used as is, and none
            // gives an empty string; for example, rough "Cu" with count 2, semi-finish count 0 and
            // fine "Gr" with count 1 gives "Cu\Gr".
            nxQuick.ELE_MATERIAL = Materials.Count > 1 ? string.Join("\\", Materials.ToArray()) : (Materials.Count == 1 ? Materials[0] : string.Empty);
            nxQuick.ELE_BY_NAME = attr.Creator;
            // Gaps are written as text with three decimals, so 0.05 becomes "0.050", and counts as
            // plain integer text; ReadQuickProperty parses both back.
            nxQuick.ELE_R_SG = attr.Rough_Gap.ToString("f3");
            nxQuick.ELE_R_COUNT = attr.Rough_Count.ToString();
            nxQuick.ELE_S_SG = attr.Semi_Finish_Gap.ToString("f3");
            nxQuick.ELE_S_COUNT = attr.Semi_Finish_Count.ToString();
            nxQuick.ELE_F_SG = attr.Fine_Gap.ToString("f3");
            nxQuick.ELE_F_COUNT = attr.Fine_Count.ToString();
            nxQuick.ELE_REMARK = attr.Processing_Remarks;
            nxQuick.EROWA_NAME = attr.Clamping_Block_Name;

            // An empty category is used here, so these flat attributes are kept apart from the
            // "Pritarix" category that the full electrode record is written under.
            SetProperty(nxQuick, nxObject, "");
        }

        /// <summary>
        /// Fills electrode from the flat quick attributes that WriteQuickProperty writes, and
        /// returns the quick record itself.
        /// </summary>
        public static NxQuickAttribute ReadQuickProperty(NXObject nxObject, ElectrodeAttribute electrode)
        {
            // Null is returned only when the object neither has ATTR_NAME_MARK equal to
            // "ELECTRODE" nor an ELE_BLANK_SIZE attribute; either one is enough to read it.
            if ((string)PropertyTool.GetAttribute(nxObject, "ATTR_NAME_MARK") != "ELECTRODE" && !PropertyTool.CheckPropertyExist(nxObject, "ELE_BLANK_SIZE"))
            {
                return null;
            }

            NxQuickAttribute quick = PropertyTool.GetProperty<NxQuickAttribute>(nxObject);
            electrode.Electorde_ID = nxObject.Name;
            electrode.Specs = quick.ELE_SIZE;
            electrode.Material_Spec = quick.ELE_BLANK_SIZE;
            // Empty or missing count and gap text becomes 0; otherwise int.Parse and double.Parse
            // are used, so non-numeric text throws out of this method.
            electrode.Rough_Count = string.IsNullOrEmpty(quick.ELE_R_COUNT) ? 0 : int.Parse(quick.ELE_R_COUNT);
            electrode.Semi_Finish_Count = string.IsNullOrEmpty(quick.ELE_S_COUNT) ? 0 : int.Parse(quick.ELE_S_COUNT);
            electrode.Fine_Count = string.IsNullOrEmpty(quick.ELE_F_COUNT) ? 0 : int.Parse(quick.ELE_F_COUNT);
            electrode.Rough_Gap = string.IsNullOrEmpty(quick.ELE_R_SG) ? 0 : double.Parse(quick.ELE_R_SG);
            electrode.Semi_Finish_Gap = string.IsNullOrEmpty(quick.ELE_S_SG) ? 0 : double.Parse(quick.ELE_S_SG);
            electrode.Fine_Gap = string.IsNullOrEmpty(quick.ELE_F_SG) ? 0 : double.Parse(quick.ELE_F_SG);
            // The quick format carries one combined material string, so each stage gets the whole
            // string whenever its count text is present. Because WriteQuickProperty always writes
            // counts, even "0", a record it wrote gives all three stages the same combined value.
            electrode.Rough_Materials = string.IsNullOrEmpty(quick.ELE_R_COUNT) ? string.Empty : quick.ELE_MATERIAL;
            electrode.Semi_Finish_Materials = string.IsNullOrEmpty(quick.ELE_S_COUNT) ? string.Empty : quick.ELE_MATERIAL;
            electrode.Fine_Materials = string.IsNullOrEmpty(quick.ELE_F_COUNT) ? string.Empty : quick.ELE_MATERIAL;
            electrode.Processing_Remarks = quick.ELE_REMARK;
            electrode.Clamping_Block_Name = quick.EROWA_NAME;
            return quick;
        }

        public static NxToolAttribute ReadNxToolAttribute(NXObject nXObject, ElectrodeAttribute electrode)
        {
            // An IsElectrode attribute under any type marks an object holding tool attributes;
            // without it, null is returned and electrode is left unchanged.
            if (!PropertyTool.CheckPropertyExist(nXObject, "IsElectrode"))
            {
                return null;
            }

            NxToolAttribute tool = PropertyTool.GetProperty<NxToolAttribute>(nXObject);
            electrode.Electorde_ID = nXObject.Name;
            electrode.Specs = tool.ElectrodeFineSize;
            electrode.Material_Spec = tool.Catalog;
            electrode.Rough_Count = string.IsNullOrEmpty(tool.RoughCount) ? 0 : int.Parse(tool.RoughCount);
            electrode.Semi_Finish_Count = string.IsNullOrEmpty(tool.SemiFinishCount) ? 0 : int.Parse(tool.SemiFinishCount);
            electrode.Fine_Count = string.IsNullOrEmpty(tool.FineCount) ? 0 : int.Parse(tool.FineCount);
            electrode.Rough_Gap = string.IsNullOrEmpty(tool.RoughGap) ? 0 : double.Parse(tool.RoughGap);
            electrode.Semi_Finish_Gap = string.IsNullOrEmpty(tool.SemiFinishGap) ? 0 : double.Parse(tool.SemiFinishGap);
            electrode.Fine_Gap = string.IsNullOrEmpty(tool.FineGap) ? 0 : double.Parse(tool.FineGap);
            electrode.Rough_Materials = string.IsNullOrEmpty(tool.RoughMaterials) ? string.Empty : tool.RoughMaterials;
            electrode.Semi_Finish_Materials = string.IsNullOrEmpty(tool.SemiFinishMaterials) ? string.Empty : tool.SemiFinishMaterials;
            electrode.Fine_Materials = string.IsNullOrEmpty(tool.FineMaterials) ? string.Empty : tool.FineMaterials;
            electrode.Surface_Roughness = tool.Rmax;
            electrode.Shake_Method = tool.OrbitPattern;
            electrode.Processing_Method = tool.BottomOrbit;
            electrode.Electrode_Shape = tool.ElectrodeType;
            electrode.Processing_Remarks = tool.NcRemark;
            electrode.EDM_Remarks = tool.EdmRemark;
            electrode.Remarks = tool.Remark;
            electrode.Process_Description = tool.EleMakeCraft;
            electrode.Clamping_Block_Name = tool.ClampingBlockName;
            // These flags are true only for the exact text "YES"; any other value, including "yes"
            // or empty text, gives false.
            electrode.Gap_Offset_Body = tool.GapOffsetBody == "YES";
            electrode.Manual_Processing = tool.ManualEDM == "YES";
            electrode.Manual_Check_Point = tool.ManualCheckPoint == "YES";
            electrode.Customer_Mould_ID = tool.CustomerMouldId;
            electrode.Object_Name = tool.ToolingName;
            // Quantity is kept as text in the tool record and parsed here, with empty text meaning
            // 0.
            electrode.Number_Of_Parts = string.IsNullOrEmpty(tool.Quantity) ? 0 : int.Parse(tool.Quantity);
            electrode.Tolerance_Type = tool.ToleranceTypeName;
            return tool;
        }

        public static NxUPAttribute ReadNxUPAttribute(NXObject nXObject, ElectrodeAttribute electrode)
        {
            // In this format counts, gaps and materials are assigned directly without parsing, and
            // only those stage fields and the ID are updated; the other fields of electrode keep
            // their values.
            if (!PropertyTool.CheckPropertyExist(nXObject, "UP_PART_MOLD_BADY_TYPE"))
            {
                return null;
            }

            NxUPAttribute up = PropertyTool.GetProperty<NxUPAttribute>(nXObject);
            electrode.Electorde_ID = nXObject.Name;
            electrode.Rough_Count = up.UP_ELECTRODE_ROUGH_QUANTITY;
            electrode.Semi_Finish_Count = up.UP_ELECTRODE_SUITABLE_QUANTITY;
            electrode.Fine_Count = up.UP_ELECTRODE_FINE_QUANTITY;
            electrode.Rough_Gap = up.UP_ELECTRODE_ROUGH_SPACE;
            electrode.Semi_Finish_Gap = up.UP_ELECTRODE_SUITABLE_SPACE;
            electrode.Fine_Gap = up.UP_ELECTRODE_FINE_SPACE;
            electrode.Rough_Materials = up.UP_ELECTRODE_ROUGH_MATERIAL;
            electrode.Semi_Finish_Materials = up.UP_ELECTRODE_SUITABLE_MATERIAL;
            electrode.Fine_Materials = up.UP_ELECTRODE_FINE_MATERIAL;
            return up;
        }

        public static NxXCAttribute ReadNxXCAttribute(NXObject nXObject, ElectrodeAttribute electrode)
        {
            // Counts and gaps in this format are text, parsed with empty meaning 0, and the single
            // material text is copied to all three stages.
            if (!PropertyTool.CheckPropertyExist(nXObject, "电极名字"))
            {
                return null;
            }

            NxXCAttribute xc = PropertyTool.GetProperty<NxXCAttribute>(nXObject);
            electrode.Electorde_ID = nXObject.Name;
            electrode.Rough_Count = string.IsNullOrEmpty(xc.粗公数量) ? 0 : int.Parse(xc.粗公数量);
            electrode.Semi_Finish_Count = string.IsNullOrEmpty(xc.中公数量) ? 0 : int.Parse(xc.中公数量);
            electrode.Fine_Count = string.IsNullOrEmpty(xc.精公数量) ? 0 : int.Parse(xc.精公数量);
            electrode.Rough_Gap = string.IsNullOrEmpty(xc.粗公火花位) ? 0 : double.Parse(xc.粗公火花位);
            electrode.Semi_Finish_Gap = string.IsNullOrEmpty(xc.中公火花位) ? 0 : double.Parse(xc.中公火花位);
            electrode.Fine_Gap = string.IsNullOrEmpty(xc.精公火花位) ? 0 : double.Parse(xc.精公火花位);
            electrode.Rough_Materials = xc.材料属性;
            electrode.Semi_Finish_Materials = xc.材料属性;
            electrode.Fine_Materials = xc.材料属性;
            return xc;
        }

        public static NxJUAttribute ReadNxJUAttribute(NXObject nXObject, ElectrodeAttribute electrode)
        {
            // The material-name attribute marks this format; the one material goes to all three
            // stages, and counts and gaps are assigned directly.
            if (!PropertyTool.CheckPropertyExist(nXObject, "ELEC_MAT_NAME"))
            {
                return null;
            }

            NxJUAttribute ju = PropertyTool.GetProperty<NxJUAttribute>(nXObject);
            electrode.Electorde_ID = nXObject.Name;
            electrode.Rough_Count = ju.elec_rough_number;
            electrode.Semi_Finish_Count = ju.ELEC_MIDDLE_NUMBER;
            electrode.Fine_Count = ju.elec_finish_number;
            electrode.Rough_Gap = ju.elec_rough_space;
            electrode.Semi_Finish_Gap = ju.ELEC_MIDDLE_SPACE;
            electrode.Fine_Gap = ju.elec_finish_space;
            electrode.Rough_Materials = ju.ELEC_MAT_NAME;
            electrode.Semi_Finish_Materials = ju.ELEC_MAT_NAME;
            electrode.Fine_Materials = ju.ELEC_MAT_NAME;
            electrode.EDM_Remarks = ju.ELEC_NOTE;
            electrode.Processing_Remarks = ju.ELEC_MACH_TYPE;
            return ju;
        }

        public static EvdatroAttribute ReadNxHXAttribute(NXObject nXObject, ElectrodeAttribute electrode)
        {
            // Only an object whose IsEleTopAss attribute is the string "1" is read; a missing
            // attribute makes GetAttribute return null, which also fails this test.
            if ((string)GetAttribute(nXObject, "IsEleTopAss") != "1")
            {
                return null;
            }

            EvdatroAttribute hx = PropertyTool.GetProperty<EvdatroAttribute>(nXObject);
            electrode.Electorde_ID = nXObject.Name;
            electrode.Specs = hx.ELE_SIZE;
            electrode.Material_Spec = hx.ELE_BLANK_SIZE;
            electrode.Rough_Count = string.IsNullOrEmpty(hx.ELE_R_COUNT) ? 0 : int.Parse(hx.ELE_R_COUNT);
            electrode.Semi_Finish_Count = string.IsNullOrEmpty(hx.ELE_S_COUNT) ? 0 : int.Parse(hx.ELE_S_COUNT);
            electrode.Fine_Count = string.IsNullOrEmpty(hx.ELE_F_COUNT) ? 0 : int.Parse(hx.ELE_F_COUNT);
            electrode.Rough_Gap = string.IsNullOrEmpty(hx.ELE_R_SG) ? 0 : double.Parse(hx.ELE_R_SG);
            electrode.Semi_Finish_Gap = string.IsNullOrEmpty(hx.ELE_S_SG) ? 0 : double.Parse(hx.ELE_S_SG);
            electrode.Fine_Gap = string.IsNullOrEmpty(hx.ELE_F_SG) ? 0 : double.Parse(hx.ELE_F_SG);
            electrode.Rough_Materials = string.IsNullOrEmpty(hx.ELE_R_MATERIAL) ? string.Empty : hx.ELE_R_MATERIAL;
            electrode.Semi_Finish_Materials = string.IsNullOrEmpty(hx.ELE_S_MATERIAL) ? string.Empty : hx.ELE_S_MATERIAL;
            electrode.Fine_Materials = string.IsNullOrEmpty(hx.ELE_F_MATERIAL) ? string.Empty : hx.ELE_F_MATERIAL;
            // Processing area is parsed like the gaps, with empty text meaning 0, and stage
            // materials are read separately here, unlike the quick and XC formats that share one
            // material text.
            electrode.Processing_Area = string.IsNullOrEmpty(hx.ELE_AREA) ? 0 : double.Parse(hx.ELE_AREA);
            electrode.Creator = hx.ELE_BY_NAME;
            electrode.Remarks = hx.ELE_REMARK;
            electrode.Process_Description = hx.ELE_CRAFT_PROCES;
            electrode.Clamping_Block_Name = hx.ELE_EROWA_NAME;
            return hx;
        }
    }
}
