/*
 * Reads and writes NX user attributes on objects by reflecting over the public instance properties
 * of plain attribute classes. Each int, string, DateTime, bool, double or enum property maps to a
 * typed attribute whose title is the property name. Writes build each attribute with
 * GetAttributeInformation, mostly in the "Pritarix" category, and an ElectrodeAttribute is written
 * a second time as an NxQuickAttribute with an empty category. Reads go through
 * ReadPropertyToObject, which fills a fresh instance from whatever matching attributes the object
 * carries. Several readers map differently named attribute layouts onto one shared
 * ElectrodeAttribute, and GetEleOtherToAnew tries them in turn until one matches.
 */
using DormeTia;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Reflection;
using GalnoZo;
using GalnoZo.Config;
using NXOpen.Utilities;
using System.Text.RegularExpressions;
using System.Linq;
namespace ValvaNia.Utils
{
	/// <summary>
	/// Holds no state: every member is static, and the Tag overloads resolve the tag to an NXObject
	/// and then delegate to the NXObject overload.
	/// </summary>
	public class PropertyTool
	{
		/// <summary>
		/// Builds one T per input object, in the same order, by calling GetProperty&lt;T&gt; for
		/// each one; an empty list gives an empty result.
		/// </summary>
		public static List<T> GetPropertys<T>(List<NXObject> nxObjects)
		{
			List<T> list = new List<T>();
			foreach (NXObject item in nxObjects)
			{
				list.Add(GetProperty<T>(item));
			}
			return list;
		}

		public static void ReadPropertyToObject(object obj, NXObject nxObject)
		{
			// Only public instance properties are visited; the property name is used unchanged as
			// the attribute title for every lookup below.
			PropertyInfo[] properties = obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
			foreach (PropertyInfo propertyInfo in properties)
			{
				object attributeValue = null;
				// Types are compared exactly, so a property of any other type (a nullable int or a
				// float, for example) matches no branch and is skipped.
				if (propertyInfo.PropertyType == typeof(int))
				{
					// An attribute is read only when it exists with the expected NX type, so an
					// Integer property stays unchanged when the attribute is stored as String.
					if (nxObject.HasUserAttribute(propertyInfo.Name, NXObject.AttributeType.Integer, 0))
					{
						attributeValue = nxObject.GetIntegerUserAttribute(propertyInfo.Name, 0);
					}
				}
				else if (propertyInfo.PropertyType == typeof(string))
				{
					if (nxObject.HasUserAttribute(propertyInfo.Name, NXObject.AttributeType.String, 0))
					{
						attributeValue = nxObject.GetStringUserAttribute(propertyInfo.Name, 0);
					}
				}
				else if (propertyInfo.PropertyType == typeof(DateTime))
				{
					if (nxObject.HasUserAttribute(propertyInfo.Name, NXObject.AttributeType.Time, 0))
					{
						string timeUserAttribute = nxObject.GetTimeUserAttribute(propertyInfo.Name, 0);
						// Time attributes come back as text; when DateTime.TryParse rejects it,
						// attributeValue stays null and the property keeps its current value.
						if (DateTime.TryParse(timeUserAttribute, out var result))
						{
							attributeValue = result;
						}
					}
				}
				else if (propertyInfo.PropertyType == typeof(bool))
				{
					if (nxObject.HasUserAttribute(propertyInfo.Name, NXObject.AttributeType.Boolean, 0))
					{
						attributeValue = nxObject.GetBooleanUserAttribute(propertyInfo.Name, 0);
					}
				}
				else if (propertyInfo.PropertyType == typeof(double))
				{
					if (nxObject.HasUserAttribute(propertyInfo.Name, NXObject.AttributeType.Real, 0))
					{
						attributeValue = nxObject.GetRealUserAttribute(propertyInfo.Name, 0);
					}
				}
				else if (propertyInfo.PropertyType.IsEnum && nxObject.HasUserAttribute(propertyInfo.Name, NXObject.AttributeType.String, 0))
				{
					Type propertyType = propertyInfo.PropertyType;
					string stringUserAttribute = nxObject.GetStringUserAttribute(propertyInfo.Name, 0);
					// Enum.IsDefined with a string checks names only, so the stored text must be
					// an exact member name; anything else leaves the property unchanged.
					if (Enum.IsDefined(propertyType, stringUserAttribute))
					{
						attributeValue = Enum.Parse(propertyType, stringUserAttribute);
					}
				}
				// A null here means the attribute was absent or unreadable, so properties without
				// a stored value keep whatever the caller's object already held.
				if (attributeValue != null)
				{
					propertyInfo.SetValue(obj, attributeValue);
				}
			}
		}

		public static T GetProperty<T>(NXObject nxObject)
		{
			// Activator.CreateInstance(Type) needs a public parameterless constructor on T;
			// without one it throws before any attribute is read.
			object obj = Activator.CreateInstance(typeof(T));
			ReadPropertyToObject(obj, nxObject);
			return (T)obj;
		}

		/// <summary>
		/// Each entry pairs an attribute object with its target, and every pair goes through the
		/// two-argument SetProperty, so electrode entries also get the quick layout.
		/// </summary>
		public static void SetPropertys(Dictionary<object, NXObject> propertys)
		{
			foreach (KeyValuePair<object, NXObject> property in propertys)
			{
				SetProperty(property.Key, property.Value);
			}
		}
		/// <summary>
		/// Electrode records are written twice: the full property set under "Pritarix", then the
		/// quick layout with an empty category.
		/// </summary>
		public static void SetProperty(object property, NXObject nxObject)
		{
			SetProperty(property, nxObject, "Pritarix");

			//set ims electrode property
			if (property is ElectrodeAttribute)
			{
				WriteQuickProperty(property, nxObject);
			}
		}
		public static void SetProperty(object property, NXObject nxObject, string category)
		{
			// One failing property stops the remaining ones; the error is shown in an NX message
			// box and is not rethrown, so callers cannot tell that the write failed.
			try
			{
				PropertyInfo[] properties = property.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
				foreach (PropertyInfo propertyInfo in properties)
				{
					// Null values are still written, because GetAttributeInformation turns them
					// into defaults such as 0, an empty string or false.
					object value = propertyInfo.GetValue(property);
					NXObject.AttributeInformation attributeInfo = GetAttributeInformation(propertyInfo.Name, propertyInfo.PropertyType, value,category);
					// Update.Option.Now is passed for each attribute, so the update is requested
					// once per property rather than once per object.
					nxObject.SetUserAttribute(attributeInfo, Update.Option.Now);
				}
			}
			catch (Exception ex)
			{
				NXOpen.UI.GetUI().NXMessageBox.Show("Set Property Error", NXMessageBox.DialogType.Error, ex.ToString());
			}
		}

		/// <summary>
		/// Maps a CLR type and value to an AttributeInformation, giving null the type's default: 0,
		/// an empty string, DateTime.MinValue formatted, false or 0.0.
		/// </summary>
		private static NXObject.AttributeInformation GetAttributeInformation(string title, Type propertyType, object obj, string category)
		{
			// A type not covered below leaves Type at the struct default, with only Category and
			// Title filled in.
			NXObject.AttributeInformation result = default(NXObject.AttributeInformation);
			result.Category = category;
			result.Title = title;
			if (propertyType == typeof(int))
			{
				result.Type = NXObject.AttributeType.Integer;
				if (obj == null)
				{
					result.IntegerValue = 0;
				}
				else
				{
					result.IntegerValue = (int)obj;
				}
			}
			else if (propertyType == typeof(string))
			{
				result.Type = NXObject.AttributeType.String;
				if (obj == null)
				{
					result.StringValue = string.Empty;
				}
				else
				{
					result.StringValue = (string)obj;
				}
			}
			else if (propertyType == typeof(DateTime))
			{
				result.Type = NXObject.AttributeType.Time;
				if (obj == null)
				{
					DateTime minValue = DateTime.MinValue;
					// Time values are written as six space-separated fields (year, month, day,
					// hour, minute, second) in the format shown.
					result.TimeValue = minValue.ToString("yyyy MM dd HH mm ss");
				}
				else
				{
					result.TimeValue = ((DateTime)obj).ToString("yyyy MM dd HH mm ss");
				}
			}
			else if (propertyType == typeof(bool))
			{
				result.Type = NXObject.AttributeType.Boolean;
				if (obj == null)
				{
					result.BooleanValue = false;
				}
				else
				{
					result.BooleanValue = (bool)obj;
				}
			}
			else if (propertyType == typeof(double))
			{
				result.Type = NXObject.AttributeType.Real;
				if (obj == null)
				{
					result.RealValue = 0.0;
				}
				else
				{
					result.RealValue = (double)obj;
				}
			}
			else if (propertyType.IsEnum)
			{
				result.Type = NXObject.AttributeType.String;
				// The enum is stored by its member name, which is the form ReadPropertyToObject
				// parses back through Enum.IsDefined and Enum.Parse.
				result.StringValue = obj.ToString();
			}
			return result;
		}

		/// <summary>
		/// Writes through the UF attribute API instead of NXObject.SetUserAttribute; unlike
		/// SetProperty it skips null values rather than writing defaults.
		/// </summary>
		public static void SetPropertyUf(object Property, NXObject nxObject)
		{
			try
			{
				PropertyInfo[] properties = Property.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
				foreach (PropertyInfo propertyInfo in properties)
				{
					UFSession uFSession = UFSession.GetUFSession();
					object value = propertyInfo.GetValue(Property);
					if (value != null)
					{
						UFAttr.Info info = default(UFAttr.Info);
						// The info struct is initialized through the API before its fields are
						// set, and the category is fixed to "Pritarix".
						uFSession.Attr.InitUserAttributeInfo(ref info);
						info.category = "Pritarix";
						info.title = propertyInfo.Name;
						// The numeric type codes are kept as written; DateTime goes through the
						// default DateTime.ToString with the same code as the fallback string
						// case.
						if (propertyInfo.PropertyType == typeof(int))
						{
							info.integer_value = (int)value;
							info.type = 1;
						}
						else if (propertyInfo.PropertyType == typeof(DateTime))
						{
							info.string_value = ((DateTime)value).ToString();
							info.type = 5;
						}
						else if (propertyInfo.PropertyType == typeof(bool))
						{
							info.bool_value = (bool)value;
							info.type = 8;
						}
						else if (propertyInfo.PropertyType == typeof(double))
						{
							info.real_value = (double)value;
							info.type = 2;
						}
						else
						{
							// Enums and any other property type fall through to this branch and
							// are stored as the text of value.ToString().
							info.string_value = value.ToString();
							info.type = 5;
						}
						uFSession.Attr.SetUserAttribute(nxObject.Tag, ref info, true);
					}
				}
			}
			catch (Exception ex)
			{
				NXOpen.UI.GetUI().NXMessageBox.Show("Set Property Error", NXMessageBox.DialogType.Error, ex.ToString());
			}
		}

		public static void SetAttribute(Tag nxobj, string title, object value)
		{
			// The cast uses "as", so a tag that does not resolve to an NXObject becomes a null
			// element in the array passed on.
			SetAttribute(Session.GetSession().GetObjectManager().GetTaggedObject(nxobj) as NXObject, title, value);
		}
		public static void SetAttribute(NXObject nxobj, string title, object value)
		{

			SetAttributes(new NXObject[] { nxobj }, title, value);
		}
		public static void SetAttributes(Tag[] nxTags,string title,object value)
		{
			List<NXObject> list = new List<NXObject>();
			foreach (var item in nxTags)
			{
				// Uses NXObjectManager.Get for the lookup, while the single-tag overloads go
				// through the session's object manager.
				list.Add(NXObjectManager.Get(item) as NXObject);
			}
			SetAttributes(list.ToArray(), title, value);
		}

		public static void SetAttributes(NXObject[] nxobjs, string title, object value)
		{
			try
			{
				// The attribute type comes from the runtime type of value, so SetMouldId passing a
				// string writes a String attribute in the "Pritarix" category.
				NXObject.AttributeInformation attributeInfo = GetAttributeInformation(title, value.GetType(), value, "Pritarix");
				foreach (NXObject nXObject in nxobjs)
				{
					nXObject.SetUserAttribute(attributeInfo, Update.Option.Now);
				}
			}
			catch (Exception ex)
			{
				NXOpen.UI.GetUI().NXMessageBox.Show("Set Property Error", NXMessageBox.DialogType.Error, ex.ToString());
			}
		}

		public static object GetAttribute(Tag tag, string title)
		{
			return GetAttribute(Session.GetSession().GetObjectManager().GetTaggedObject(tag) as NXObject, title);
		}

		/// <summary>
		/// Returns null when the title is absent under every type; otherwise the result is a boxed
		/// bool, int, double, string or DateTime.
		/// </summary>
		public static object GetAttribute(NXObject obj, string Title)
		{
			bool hasAttribute = false;
			object result = null;
			List<NXObject.AttributeType> attributeTypes = new List<NXObject.AttributeType>
			{
				NXObject.AttributeType.Boolean,
				NXObject.AttributeType.Integer,
				NXObject.AttributeType.Real,
				NXObject.AttributeType.String,
				NXObject.AttributeType.Time
			};
			// The loop does not stop at the first match, so when a title exists under more than
			// one type the later one in this list wins, with Time last.
			foreach (NXObject.AttributeType item in attributeTypes)
			{
				hasAttribute = obj.HasUserAttribute(Title, item, 0);
				if (hasAttribute)
				{
					switch (item)
					{
						case NXObject.AttributeType.Boolean:
							result = obj.GetBooleanUserAttribute(Title, 0);
							break;
						case NXObject.AttributeType.Integer:
							result = obj.GetIntegerUserAttribute(Title, 0);
							break;
						case NXObject.AttributeType.Real:
							result = obj.GetRealUserAttribute(Title, 0);
							break;
						case NXObject.AttributeType.String:
							result = obj.GetStringUserAttribute(Title, 0);
							break;
						case NXObject.AttributeType.Time:
							string timeUserAttribute = obj.GetTimeUserAttribute(Title, 0);
							// A Time attribute whose text DateTime.TryParse rejects leaves result
							// as it was, which is null when no earlier type matched.
							if (DateTime.TryParse(timeUserAttribute, out DateTime time))
							{
								result = time;
							}
							break;
					}
				}
			}
			return result;
		}

		public static bool CheckPropertyExist(Tag tag, string title)
		{
			NXObject obj = Session.GetSession().GetObjectManager().GetTaggedObject(tag) as NXObject;
			return CheckPropertyExist(obj, title);
		}
		/// <summary>
		/// Probes the five attribute types in turn and returns true as soon as one holds the title,
		/// ignoring the stored value.
		/// </summary>
		public static bool CheckPropertyExist(NXObject obj, string title)
		{
			bool hasAttribute = false;
			List<NXObject.AttributeType> attributeTypes = new List<NXObject.AttributeType>
			{
				NXObject.AttributeType.Boolean,
				NXObject.AttributeType.Integer,
				NXObject.AttributeType.Real,
				NXObject.AttributeType.String,
				NXObject.AttributeType.Time
			};
			foreach (NXObject.AttributeType item in attributeTypes)
			{
				hasAttribute = obj.HasUserAttribute(title, item, 0);
				if (hasAttribute)
				{
					return true;
				}
			}
			return hasAttribute;
		}

		/// <summary>
		/// Three tests are tried in order: an Object_Type naming one of four electrode kinds, an
		/// IsElectrode attribute equal to "YES", or any IsEleTopAss attribute.
		/// </summary>
		public static bool IsElectrode(NXObject obj)
		{
			bool isElectrode = false;
			object attribute = GetAttribute(obj, "Object_Type");
			if (attribute != null && ((string)attribute == ObjectTypeEnum.GeneralElectrode.ToString() || (string)attribute == ObjectTypeEnum.AlienElectrode.ToString() || (string)attribute == ObjectTypeEnum.MultiBodiesElectrode.ToString() || (string)attribute == ObjectTypeEnum.RoughAndFineElectrode.ToString()))
			{
				isElectrode = true;
			}
			if (!isElectrode)
			{
				// The existence check runs first so GetAttribute is only read when the title is
				// present; the comparison with "YES" is case-sensitive.
				isElectrode = CheckPropertyExist(obj, "IsElectrode") && (string)GetAttribute(obj, "IsElectrode") == "YES";
			}
			if (!isElectrode)
			{
				// Only presence is checked here, whatever value IsEleTopAss holds, unlike
				// ReadNxHXAttribute, which also requires "1".
				isElectrode = CheckPropertyExist(obj, "IsEleTopAss");
			}
			return isElectrode;
		}
		public static bool IsElectrode(Tag tag)
		{
			NXObject obj = Session.GetSession().GetObjectManager().GetTaggedObject(tag) as NXObject;
			return IsElectrode(obj);
		}

		/// <summary>
		/// When an "ID" attribute exists the object is read fully as an NxToolAttribute; otherwise
		/// a placeholder built from the journal identifier with Quantity "1" is returned.
		/// </summary>
		public static NxToolAttribute GetProperty(NXObject part)
		{
			Tag tag = part.Tag;
			if (CheckPropertyExist(tag, "ID"))
			{
				NXObject taggedPart = (NXObject)NXObjectManager.Get(tag);
				return GetProperty<NxToolAttribute>(taggedPart);
			}
			return new NxToolAttribute
			{
				Id = part.JournalIdentifier,
				Catalog = "",
				Materials = "",
				Description = "",
				Quantity = "1"
			};
		}

		/// <summary>
		/// Uses the ComponentId attribute only when the flag is set and the attribute exists;
		/// otherwise falls back to the part's journal identifier.
		/// </summary>
		public static string GetComponentId(Part part, bool isPropertyComponentId)
		{
			if (isPropertyComponentId && CheckPropertyExist(part.Tag, "ComponentId"))
			{
				return (string)GetAttribute(part, "ComponentId");
			}
			return part.JournalIdentifier;
		}

		/// <summary>
		/// Returns id unchanged when the pattern is empty, does not match, or fails to compile,
		/// since the catch also covers an invalid pattern.
		/// </summary>
		public static string GetIdByRegex(string id, string regex)
		{
			try
			{
				if (string.IsNullOrEmpty(regex))
				{
					return id;
				}
				Regex idRegex = new Regex(regex);
				if (!idRegex.IsMatch(id))
				{
					return id;
				}
				MatchCollection matchCollection = idRegex.Matches(id);
				// The loop body returns on its first pass, so the result is always the group named
				// "pro" of the first match.
				foreach (Match item in matchCollection)
				{
					return item.Groups["pro"].Value;
				}
				return id;
			}
			catch (Exception)
			{
				return id;
			}
		}

		public static void SetMouldId(Tag tag, string mouldId)
		{
			SetAttribute(tag, "MouldId", mouldId);
		}

		public static void SetMouldId(NXObject obj, string mouldId)
		{
			SetAttribute(obj, "MouldId", mouldId);
		}

		public static string GetMouldId(Part part, bool IsPropertyId)
		{
			if (part == null)
			{
				return string.Empty;
			}
			// A stored MouldId attribute takes priority over anything derived from the part's
			// journal identifier.
			object attribute = GetAttribute(part.Tag, "MouldId");
			if (attribute != null && !string.IsNullOrEmpty(attribute.ToString()))
			{
				return attribute.ToString();
			}
			SystemConfig config = ConfigData.Config;
			// When a pattern is configured, the first regex match of the journal identifier is
			// returned, which is an empty string when nothing matches.
			if (!string.IsNullOrEmpty(config?.RegularExpressionForMoldNumber))
			{
				Match match = Regex.Match(part.JournalIdentifier, config.RegularExpressionForMoldNumber);
				return match.Value;
			}
			return part.JournalIdentifier;
		}

		public static void DeleteAllAttribute(Tag tag)
		{
			NXObject nxobj = Session.GetSession().GetObjectManager().GetTaggedObject(tag) as NXObject;
			DeleteAllAttributes(new List<NXObject> { nxobj });
		}

		public static void DeleteAllAttribute(NXObject obj)
		{
			DeleteAllAttributes(new List<NXObject> { obj });
		}

		public static void DeleteAllAttributes(List<Tag> tags)
		{
			List<NXObject> list = new List<NXObject>();
			foreach (Tag tag in tags)
			{
				NXObject item = Session.GetSession().GetObjectManager().GetTaggedObject(tag) as NXObject;
				list.Add(item);
			}
			DeleteAllAttributes(list);
		}

		/// <summary>
		/// Removes every user attribute of each of the five types from each object; types are the
		/// outer loop, so all objects lose Boolean attributes first.
		/// </summary>
		public static void DeleteAllAttributes(List<NXObject> objs)
		{
			List<NXObject.AttributeType> attributeTypes = new List<NXObject.AttributeType>
			{
				NXObject.AttributeType.Boolean,
				NXObject.AttributeType.Integer,
				NXObject.AttributeType.Real,
				NXObject.AttributeType.String,
				NXObject.AttributeType.Time
			};
			try
			{
				foreach (NXObject.AttributeType item in attributeTypes)
				{
					foreach (NXObject nxObj in objs)
					{
						// Update.Option.Later defers the update instead of running it per
						// deletion; an exception ends the loops and is only shown in a message
						// box.
						nxObj.DeleteUserAttributes(item, Update.Option.Later);
					}
				}
			}
			catch (Exception ex)
			{
				NXOpen.UI.GetUI().NXMessageBox.Show("DeleteAllAttributes", NXMessageBox.DialogType.Error, ex.ToString());
			}
		}

		public static void DeleteAttribute(Tag tag, string title)
		{
			NXObject nxobj = Session.GetSession().GetObjectManager().GetTaggedObject(tag) as NXObject;
			DeleteAttributes(new List<NXObject> { nxobj }, title);
		}

		public static void DeleteAttribute(NXObject obj, string title)
		{
			DeleteAttributes(new List<NXObject> { obj }, title);
		}

		public static void DeleteAttributes(List<Tag> tags, string title)
		{
			List<NXObject> list = new List<NXObject>();
			foreach (Tag tag in tags)
			{
				NXObject item = Session.GetSession().GetObjectManager().GetTaggedObject(tag) as NXObject;
				list.Add(item);
			}
			DeleteAttributes(list, title);
		}

		public static void DeleteAttributes(List<NXObject> objs, string title)
		{
			List<NXObject.AttributeType> attributeTypes = new List<NXObject.AttributeType>
			{
				NXObject.AttributeType.Boolean,
				NXObject.AttributeType.Integer,
				NXObject.AttributeType.Real,
				NXObject.AttributeType.String,
				NXObject.AttributeType.Time
			};
			try
			{
				bool hasAttribute = false;
				foreach (NXObject.AttributeType item in attributeTypes)
				{
					foreach (NXObject nxObj in objs)
					{
						// Each type is checked before deleting, so only the types that really hold
						// the title are removed, and objects lacking it are passed over.
						hasAttribute = nxObj.HasUserAttribute(title, item, 0);
						if (hasAttribute)
						{
							nxObj.DeleteUserAttribute(item, title, true, Update.Option.Now);
						}
					}
				}
			}
			catch (Exception ex)
			{
				NXOpen.UI.GetUI().NXMessageBox.Show("DeleteAttributes", NXMessageBox.DialogType.Error, ex.ToString());
			}
		}
		#region quick property

		/// <summary>
		/// Builds the quick layout from an electrode's fields; the cast is not checked, so the
		/// caller must pass an ElectrodeAttribute, as SetProperty does.
		/// </summary>
		public static void WriteQuickProperty(object Property, NXObject nxObject)
		{
			ElectrodeAttribute electrode = Property as ElectrodeAttribute;
			List<string> materials = new List<string>();
			// Rough material is added when there is a rough count or a non-empty rough material;
			// semi-finish and fine need a positive count and are skipped if already listed.
			if (electrode.Rough_Count > 0 || !string.IsNullOrEmpty(electrode.Rough_Materials))
			{
				materials.Add(electrode.Rough_Materials);
			}
			if (electrode.Semi_Finish_Count > 0 && !materials.Contains(electrode.Semi_Finish_Materials))
			{
				materials.Add(electrode.Semi_Finish_Materials);
			}
			if (electrode.Fine_Count > 0 && !materials.Contains(electrode.Fine_Materials))
			{
				materials.Add(electrode.Fine_Materials);
			}
			// An empty string stands in for no material, so the materials[0] read below always has
			// an element.
			if (materials.Count == 0)
			{
				materials.Add(string.Empty);
			}
			NxQuickAttribute quick = new NxQuickAttribute
			{
				PART_NAME = electrode.Object_Name,
				ELE_SIZE = electrode.Specs,
				ELE_BLANK_SIZE = electrode.Material_Spec,
				ELE_MATERIAL = materials.Count > 1 ? string.Join("\\", materials.ToArray()) : materials[0],
				ELE_BY_NAME = electrode.Creator,
				ELE_R_SG = electrode.Rough_Gap.ToString("f3"),
				ELE_R_COUNT = electrode.Rough_Count.ToString(),
				ELE_S_SG = electrode.Semi_Finish_Gap.ToString("f3"),
				ELE_S_COUNT = electrode.Semi_Finish_Count.ToString(),
				ELE_F_SG = electrode.Fine_Gap.ToString("f3"),
				ELE_F_COUNT = electrode.Fine_Count.ToString(),
				ELE_REMARK = electrode.Processing_Remarks,
				EROWA_NAME = electrode.Clamping_Block_Name
			};
			// For RoughAndFineElectrode the rough and semi-finish gap and count are written as "0" whatever the
			// electrode holds; the fine values are kept.
			if (electrode.Object_Type == ObjectTypeEnum.RoughAndFineElectrode)
			{
				quick.ELE_R_SG = "0";
				quick.ELE_R_COUNT = "0";
				quick.ELE_S_SG = "0";
				quick.ELE_S_COUNT = "0";
			}
			// The empty category keeps these titles apart from the "Pritarix" set. The
			// three-argument overload is called, so this does not recurse.
			SetProperty(quick, nxObject, "");
		}
		/// <summary>
		/// Accepts the object when ATTR_NAME_MARK is "ELECTRODE" or an ELE_BLANK_SIZE attribute
		/// exists; otherwise it returns null and leaves electrode untouched.
		/// </summary>
		public static NxQuickAttribute ReadQuickProperty(NXObject nxObject, ElectrodeAttribute electrode)
		{
			if ((string)GetAttribute(nxObject, "ATTR_NAME_MARK") != "ELECTRODE" && !CheckPropertyExist(nxObject, "ELE_BLANK_SIZE"))
			{
				return null;
			}
			NxQuickAttribute property = GetProperty<NxQuickAttribute>(nxObject);
			electrode.Electorde_ID = nxObject.Name;
			electrode.Specs = property.ELE_SIZE;
			electrode.Material_Spec = property.ELE_BLANK_SIZE;
			// Counts and gaps are stored as strings in this layout; an empty string becomes 0, and
			// text that does not parse throws to the caller.
			electrode.Rough_Count = string.IsNullOrEmpty(property.ELE_R_COUNT) ? 0 : int.Parse(property.ELE_R_COUNT);
			electrode.Semi_Finish_Count = string.IsNullOrEmpty(property.ELE_S_COUNT) ? 0 : int.Parse(property.ELE_S_COUNT);
			electrode.Fine_Count = string.IsNullOrEmpty(property.ELE_F_COUNT) ? 0 : int.Parse(property.ELE_F_COUNT);
			electrode.Rough_Gap = string.IsNullOrEmpty(property.ELE_R_SG) ? 0.0 : double.Parse(property.ELE_R_SG);
			electrode.Semi_Finish_Gap = string.IsNullOrEmpty(property.ELE_S_SG) ? 0.0 : double.Parse(property.ELE_S_SG);
			electrode.Fine_Gap = string.IsNullOrEmpty(property.ELE_F_SG) ? 0.0 : double.Parse(property.ELE_F_SG);
			// ELE_MATERIAL is copied whole into each stage whose count string is non-empty; since
			// WriteQuickProperty always writes counts, a joined "A\B" reaches all three stages.
			electrode.Rough_Materials = (string.IsNullOrEmpty(property.ELE_R_COUNT) ? string.Empty : property.ELE_MATERIAL);
			electrode.Semi_Finish_Materials = (string.IsNullOrEmpty(property.ELE_S_COUNT) ? string.Empty : property.ELE_MATERIAL);
			electrode.Fine_Materials = (string.IsNullOrEmpty(property.ELE_F_COUNT) ? string.Empty : property.ELE_MATERIAL);
			electrode.Processing_Remarks = property.ELE_REMARK;
			electrode.Clamping_Block_Name = property.EROWA_NAME;
			return property;
		}
		#endregion

		#region nx 
		/// <summary>
		/// Requires an IsElectrode attribute, then copies the NxToolAttribute fields onto
		/// electrode; the Mould_ID is taken only when a MouldId attribute exists.
		/// </summary>
		public static NxToolAttribute ReadNxToolAttribute(NXObject nXObject, ElectrodeAttribute electrode)
		{
			if (!CheckPropertyExist(nXObject, "IsElectrode"))
			{
				return null;
			}
			NxToolAttribute property = GetProperty<NxToolAttribute>(nXObject);
			electrode.Electorde_ID = nXObject.Name;
			if (CheckPropertyExist(nXObject, "MouldId"))
			{
				electrode.Mould_ID = (string)GetAttribute(nXObject, "MouldId");
			}
			electrode.Specs = property.ElectrodeFineSize;
			electrode.Material_Spec = property.Catalog;
			electrode.Rough_Count = (string.IsNullOrEmpty(property.RoughCount) ? 0 : int.Parse(property.RoughCount));
			// Only the semi-finish count is parsed as a double and truncated, so "2.0" becomes 2,
			// while the rough and fine counts must be plain integers.
			electrode.Semi_Finish_Count = (string.IsNullOrEmpty(property.SemiFinishCount) ? 0 : ((int)double.Parse(property.SemiFinishCount)));
			electrode.Fine_Count = (string.IsNullOrEmpty(property.FineCount) ? 0 : int.Parse(property.FineCount));
			electrode.Rough_Gap = (string.IsNullOrEmpty(property.RoughGap) ? 0.0 : double.Parse(property.RoughGap));
			electrode.Semi_Finish_Gap = (string.IsNullOrEmpty(property.SemiFinishGap) ? 0.0 : double.Parse(property.SemiFinishGap));
			electrode.Fine_Gap = (string.IsNullOrEmpty(property.FineGap) ? 0.0 : double.Parse(property.FineGap));
			electrode.Rough_Materials = (string.IsNullOrEmpty(property.RoughMaterials) ? string.Empty : property.RoughMaterials);
			electrode.Semi_Finish_Materials = (string.IsNullOrEmpty(property.SemiFinishMaterials) ? string.Empty : property.SemiFinishMaterials);
			electrode.Fine_Materials = (string.IsNullOrEmpty(property.FineMaterials) ? string.Empty : property.FineMaterials);
			electrode.Surface_Roughness = property.Rmax;
			electrode.Shake_Method = property.OrbitPattern;
			electrode.Processing_Method = property.BottomOrbit;
			electrode.Electrode_Shape = property.ElectrodeType;
			electrode.Processing_Remarks = property.NcRemark;
			electrode.EDM_Remarks = property.EdmRemark;
			electrode.Remarks = property.Remark;
			electrode.Process_Description = property.EleMakeCraft;
			electrode.Clamping_Block_Name = property.ClampingBlockName;
			// These flags are true only for the exact text "YES"; any other value, including a
			// null one, gives false.
			electrode.Gap_Offset_Body = property.GapOffsetBody == "YES";
			electrode.Manual_Processing = property.ManualEDM == "YES";
			electrode.Manual_Check_Point = property.ManualCheckPoint == "YES";
			electrode.Customer_Mould_ID = property.CustomerMouldId;
			electrode.Object_Name = property.ToolingName;
			electrode.Number_Of_Parts = (string.IsNullOrEmpty(property.Quantity) ? 0 : int.Parse(property.Quantity));
			electrode.Tolerance_Type = property.ToleranceTypeName;
			return property;
		}
		#endregion

		#region UP
		/// <summary>
		/// The detection title is written as it stands; the UP values are already typed as int,
		/// double or string, so they are copied without parsing.
		/// </summary>
		public static NxUPAttribute ReadNxUPAttribute(NXObject nXObject, ElectrodeAttribute electrode)
		{
			if (!CheckPropertyExist(nXObject, "UP_PART_MOLD_BADY_TYPE"))
			{
				return null;
			}
			// Properties whose attributes are missing keep the defaults of the new NxUPAttribute
			// instance, so those electrode fields are set to those defaults.
			NxUPAttribute property = GetProperty<NxUPAttribute>(nXObject);
			electrode.Electorde_ID = nXObject.Name;
			electrode.Rough_Count = property.UP_ELECTRODE_ROUGH_QUANTITY;
			electrode.Semi_Finish_Count = property.UP_ELECTRODE_SUITABLE_QUANTITY;
			electrode.Fine_Count = property.UP_ELECTRODE_FINE_QUANTITY;
			electrode.Rough_Gap = property.UP_ELECTRODE_ROUGH_SPACE;
			electrode.Semi_Finish_Gap = property.UP_ELECTRODE_SUITABLE_SPACE;
			electrode.Fine_Gap = property.UP_ELECTRODE_FINE_SPACE;
			electrode.Rough_Materials = property.UP_ELECTRODE_ROUGH_MATERIAL;
			electrode.Semi_Finish_Materials = property.UP_ELECTRODE_SUITABLE_MATERIAL;
			electrode.Fine_Materials = property.UP_ELECTRODE_FINE_MATERIAL;
			return property;
		}
		#endregion

		#region XC

		/// <summary>
		/// Detects the layout by the title used in the existence check and parses counts and gaps
		/// from strings, with an empty string giving 0.
		/// </summary>
		public static NxXCAttribute ReadNxXCAttribute(NXObject nXObject, ElectrodeAttribute electrode)
		{
			if (!CheckPropertyExist(nXObject, "电极名字"))
			{
				return null;
			}
			NxXCAttribute property = GetProperty<NxXCAttribute>(nXObject);
			electrode.Electorde_ID = nXObject.Name;
			electrode.Rough_Count = (string.IsNullOrEmpty(property.粗公数量) ? 0 : int.Parse(property.粗公数量));
			electrode.Semi_Finish_Count = (string.IsNullOrEmpty(property.中公数量) ? 0 : int.Parse(property.中公数量));
			electrode.Fine_Count = (string.IsNullOrEmpty(property.精公数量) ? 0 : int.Parse(property.精公数量));
			electrode.Rough_Gap = (string.IsNullOrEmpty(property.粗公火花位) ? 0.0 : double.Parse(property.粗公火花位));
			electrode.Semi_Finish_Gap = (string.IsNullOrEmpty(property.中公火花位) ? 0.0 : double.Parse(property.中公火花位));
			electrode.Fine_Gap = (string.IsNullOrEmpty(property.精公火花位) ? 0.0 : double.Parse(property.精公火花位));
			// This layout has a single material value, which is copied to all three stages.
			electrode.Rough_Materials = property.材料属性;
			electrode.Semi_Finish_Materials = property.材料属性;
			electrode.Fine_Materials = property.材料属性;
			return property;
		}
		#endregion

		#region JU
		/// <summary>
		/// Detected by ELEC_MAT_NAME; property names mix cases and are used as titles exactly as
		/// declared on NxJUAttribute.
		/// </summary>
		public static NxJUAttribute ReadNxJUAttribute(NXObject nXObject, ElectrodeAttribute electrode)
		{
			if (!CheckPropertyExist(nXObject, "ELEC_MAT_NAME"))
			{
				return null;
			}
			NxJUAttribute property = GetProperty<NxJUAttribute>(nXObject);
			electrode.Electorde_ID = nXObject.Name;
			electrode.Rough_Count = property.elec_rough_number;
			electrode.Semi_Finish_Count = property.ELEC_MIDDLE_NUMBER;
			electrode.Fine_Count = property.elec_finish_number;
			electrode.Rough_Gap = property.elec_rough_space;
			electrode.Semi_Finish_Gap = property.ELEC_MIDDLE_SPACE;
			electrode.Fine_Gap = property.elec_finish_space;
			// One material name serves all three stages, as in the XC layout.
			electrode.Rough_Materials = property.ELEC_MAT_NAME;
			electrode.Semi_Finish_Materials = property.ELEC_MAT_NAME;
			electrode.Fine_Materials = property.ELEC_MAT_NAME;
			electrode.EDM_Remarks = property.ELEC_NOTE;
			electrode.Processing_Remarks = property.ELEC_MACH_TYPE;

			return property;
		}
		#endregion

		#region Evdatro
		/// <summary>
		/// Needs IsEleTopAss present and equal to the string "1"; an attribute stored under another
		/// type gives null from GetAttribute and fails this test.
		/// </summary>
		public static EvdatroAttribute ReadNxHXAttribute(NXObject nXObject, ElectrodeAttribute electrode)
		{
			if (!CheckPropertyExist(nXObject, "IsEleTopAss"))
			{
				return null;
			}
			if ((string)GetAttribute(nXObject, "IsEleTopAss") != "1")
			{
				return null;
			}
			string jorId = nXObject.JournalIdentifier;
			// For an assembly component the display name replaces the journal identifier as the
			// electrode ID.
			if (nXObject is Component)
			{
				jorId = (nXObject as Component).DisplayName;
			}
			EvdatroAttribute attri = GetProperty<EvdatroAttribute>(nXObject);
			electrode.Electorde_ID = jorId;
			electrode.Specs = attri.ELE_SIZE;
			electrode.Material_Spec = attri.ELE_BLANK_SIZE;
			electrode.Rough_Count = (string.IsNullOrEmpty(attri.ELE_R_COUNT) ? 0 : int.Parse(attri.ELE_R_COUNT));
			electrode.Semi_Finish_Count = (string.IsNullOrEmpty(attri.ELE_S_COUNT) ? 0 : int.Parse(attri.ELE_S_COUNT));
			electrode.Fine_Count = (string.IsNullOrEmpty(attri.ELE_F_COUNT) ? 0 : int.Parse(attri.ELE_F_COUNT));
			electrode.Rough_Gap = (string.IsNullOrEmpty(attri.ELE_R_SG) ? 0.0 : double.Parse(attri.ELE_R_SG));
			electrode.Semi_Finish_Gap = (string.IsNullOrEmpty(attri.ELE_S_SG) ? 0.0 : double.Parse(attri.ELE_S_SG));
			electrode.Fine_Gap = (string.IsNullOrEmpty(attri.ELE_F_SG) ? 0.0 : double.Parse(attri.ELE_F_SG));
			electrode.Rough_Materials = (string.IsNullOrEmpty(attri.ELE_R_MATERIAL) ? string.Empty : attri.ELE_R_MATERIAL);
			electrode.Semi_Finish_Materials = (string.IsNullOrEmpty(attri.ELE_S_MATERIAL) ? string.Empty : attri.ELE_S_MATERIAL);
			electrode.Fine_Materials = (string.IsNullOrEmpty(attri.ELE_F_MATERIAL) ? string.Empty : attri.ELE_F_MATERIAL);
			// Processing area is parsed from text like the gaps, so an empty value gives 0.0 and
			// text that does not parse throws.
			electrode.Processing_Area = (string.IsNullOrEmpty(attri.ELE_AREA) ? 0.0 : double.Parse(attri.ELE_AREA));
			electrode.Creator = attri.ELE_BY_NAME;
			electrode.Remarks = attri.ELE_REMARK;
			electrode.Process_Description = attri.ELE_CRAFT_PROCES;
			electrode.Clamping_Block_Name = attri.ELE_EROWA_NAME;
			return attri;
		}
		#endregion

		#region Norlerio
		/// <summary>
		/// A null object is rejected; either IQ_ELE_AREA or ELE_BLANK_SIZE_F alone is enough,
		/// otherwise ELE_BLANK_SIZE plus the two other listed titles are all required.
		/// </summary>
		public static bool IsNxNorlerioAttribute(NXObject nxObject)
		{
			if (nxObject == null)
			{
				return false;
			}
			if (CheckPropertyExist(nxObject, "IQ_ELE_AREA") || CheckPropertyExist(nxObject, "ELE_BLANK_SIZE_F"))
			{
				return true;
			}
			return CheckPropertyExist(nxObject, "ELE_BLANK_SIZE") && CheckPropertyExist(nxObject, "电极名称") && CheckPropertyExist(nxObject, "CNC电极尺寸");
		}

		public static NxNorlerioAttribute ReadNxNorlerioAttribute(NXObject nXObject, ElectrodeAttribute electrode)
		{
			if (!IsNxNorlerioAttribute(nXObject))
			{
				return null;
			}
			NxNorlerioAttribute property = GetProperty<NxNorlerioAttribute>(nXObject);
			// The listed attribute is preferred for the ID and name, with the object's Name as the
			// fallback when it is blank.
			electrode.Electorde_ID = FirstNotEmpty(property.电极名称, nXObject.Name);
			electrode.Object_Name = FirstNotEmpty(property.电极名称, nXObject.Name);
			electrode.Specs = property.CNC电极尺寸;
			// The blank size is taken from the first non-blank of five candidates, tried in the
			// order given.
			electrode.Material_Spec = FirstNotEmpty(property.ELE_BLANK_SIZE, property.ELE_BLANK_SIZE_F, property.ELE_BLANK_SIZE_M, property.ELE_BLANK_SIZE_R, property.备料尺寸);
			// These helpers never throw, so bad text gives 0 here instead of aborting the reader
			// as int.Parse would.
			electrode.Rough_Count = ParseAttributeInt(property.ELE_R_COUNT);
			electrode.Semi_Finish_Count = ParseAttributeInt(property.ELE_S_COUNT);
			electrode.Fine_Count = ParseAttributeInt(property.ELE_F_COUNT);
			electrode.Rough_Gap = ParseAttributeDouble(property.ELE_R_SG);
			electrode.Semi_Finish_Gap = ParseAttributeDouble(property.ELE_S_SG);
			electrode.Fine_Gap = ParseAttributeDouble(property.ELE_F_SG);
			// Each stage prefers its own stage material, then ELE_MATERIAL, then the general
			// material attribute.
			electrode.Rough_Materials = FirstNotEmpty(property.电极材料粗, property.ELE_MATERIAL, property.电极材料);
			electrode.Semi_Finish_Materials = FirstNotEmpty(property.电极材料中, property.ELE_MATERIAL, property.电极材料);
			electrode.Fine_Materials = FirstNotEmpty(property.电极材料精, property.ELE_MATERIAL, property.电极材料);
			electrode.Creator = property.设计人;
			electrode.Remarks = property.备注;
			electrode.Processing_Remarks = FirstNotEmpty(property.备注, property.STOCK_REMARK);
			electrode.Clamping_Block_Name = property.夹具名称;
			electrode.Surface_Roughness = property.纹面;
			electrode.Shake_Method = property.摇动方式;
			electrode.Processing_Method = FirstNotEmpty(property.ELE_USE, property.电极类型);
			electrode.Electrode_Shape = property.形状;
			electrode.Processing_Area = property.电打面积;
			electrode.Gap_Offset_Body = IsAffirmativeAttribute(property.扣体);
			electrode.Fixture_Center_Offset_X = property.FIXTURE_OFFSET_L;
			electrode.Fixture_Center_Offset_Y = property.FIXTURE_OFFSET_W;
			return property;
		}

		/// <summary>
		/// Returns the first value that is neither null nor whitespace, else an empty string; for
		/// example ("", "  ", "E1") gives "E1".
		/// </summary>
		private static string FirstNotEmpty(params string[] values)
		{
			return values.FirstOrDefault((string value) => !string.IsNullOrWhiteSpace(value)) ?? string.Empty;
		}

		/// <summary>
		/// Tries an integer first, then an invariant-culture float truncated toward zero, so "3"
		/// gives 3, "2.7" gives 2, and null or "abc" give 0.
		/// </summary>
		private static int ParseAttributeInt(string value)
		{
			if (int.TryParse(value, out var result))
			{
				return result;
			}
			if (double.TryParse(value, global::System.Globalization.NumberStyles.Float, global::System.Globalization.CultureInfo.InvariantCulture, out var doubleResult))
			{
				return (int)doubleResult;
			}
			return 0;
		}

		/// <summary>
		/// Parses with the current culture first and falls back to invariant culture, so a period
		/// decimal still reads under a comma-decimal culture; unparseable text gives 0.0.
		/// </summary>
		private static double ParseAttributeDouble(string value)
		{
			if (double.TryParse(value, out var result))
			{
				return result;
			}
			if (double.TryParse(value, global::System.Globalization.NumberStyles.Float, global::System.Globalization.CultureInfo.InvariantCulture, out result))
			{
				return result;
			}
			return 0.0;
		}

		/// <summary>
		/// Trims first; "1", "Y" or "YES" in any letter case, or the last literal compared, count
		/// as true, and blank or null text is false.
		/// </summary>
		private static bool IsAffirmativeAttribute(string value)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				return false;
			}
			string text = value.Trim();
			return text == "1" || text.Equals("Y", StringComparison.OrdinalIgnoreCase) || text.Equals("YES", StringComparison.OrdinalIgnoreCase) || text == "是";
		}
		#endregion

		/// <summary>
		/// Layouts are tried in a fixed order, and the first reader that returns non-null wins.
		/// Norlerio runs before the quick layout because both carry ELE_BLANK_SIZE, and Norlerio
		/// needs extra keys to claim the object. Exceptions from a reader are swallowed so the next
		/// layout is tried. Any electrode fields that reader set before throwing stay set. Returns
		/// false when no layout matches.
		/// </summary>
		public static bool GetEleOtherToAnew(Tag nxTag, ElectrodeAttribute electrode)
		{
			// The cast needs the tag to resolve to an NXObject; a null result ends the search at
			// once with false.
			NXObject nXObject = (NXObject)NXObjectManager.Get(nxTag);
			if (nXObject == null)
			{
				return false;
			}
			if (IsNxNorlerioAttribute(nXObject))
			{
				try
				{
					if (ReadNxNorlerioAttribute(nXObject, electrode) != null)
					{
						return true;
					}
				}
				catch (Exception)
				{
				}
			}
			// The gate mirrors ReadQuickProperty's own test, so the reader only runs when it can
			// accept the object.
			if (CheckPropertyExist(nxTag, "ELE_BLANK_SIZE") || (string)GetAttribute(nxTag, "ATTR_NAME_MARK") == "ELECTRODE")
			{
				try
				{
					if (ReadQuickProperty(nXObject, electrode) != null)
					{
						return true;
					}
				}
				catch (Exception)
				{
				}
			}
			// Each remaining block tests its layout's key before calling the reader, which repeats
			// that check and returns null without it.
			if (CheckPropertyExist(nxTag, "IsElectrode"))
			{
				try
				{
					if (ReadNxToolAttribute(nXObject, electrode) != null)
					{
						return true;
					}
				}
				catch (Exception)
				{
				}
			}
			if (CheckPropertyExist(nxTag, "UP_PART_MOLD_BADY_TYPE"))
			{
				try
				{
					if (ReadNxUPAttribute(nXObject, electrode) != null)
					{
						return true;
					}
				}
				catch (Exception)
				{
				}
			}
			if (CheckPropertyExist(nxTag, "电极名字"))
			{
				try
				{
					if (ReadNxXCAttribute(nXObject, electrode) != null)
					{
						return true;
					}
				}
				catch (Exception)
				{
				}
			}
			if (CheckPropertyExist(nxTag, "ELEC_MAT_NAME"))
			{
				try
				{
					if (ReadNxJUAttribute(nXObject, electrode) != null)
					{
						return true;
					}
				}
				catch (Exception)
				{
				}
			}
			// Presence of IsEleTopAss is not enough here; the reader also requires the value "1",
			// so this block can still fall through to false.
			if (CheckPropertyExist(nxTag, "IsEleTopAss"))
			{
				try
				{
					if (ReadNxHXAttribute(nXObject, electrode) != null)
					{
						return true;
					}
				}
				catch (Exception)
				{
				}
			}
			return false;
		}

	}
}
