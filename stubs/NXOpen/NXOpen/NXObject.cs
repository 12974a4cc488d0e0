// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen
{
    /// <summary>A named object of a part; holds user attributes that are stored and read back.</summary>
    public partial class NXObject : TaggedObject
    {
        public enum AttributeType { Invalid, Null, Boolean, Integer, Real, String, Time, Reference, Any = 100 }

        public struct AttributeInformation
        {
            public AttributeType Type;
            public string Title;
            public string Category;
            public bool Inherited;
            public bool Unset;
            public bool Required;
            public bool Locked;
            public bool Array;
            public int ArrayElementIndex;
            public bool PdmBased;
            public bool OwnedBySystem;
            public bool NotSaved;
            public bool BooleanValue;
            public int IntegerValue;
            public double RealValue;
            public string StringValue;
            public string TimeValue;
            public string ReferenceValue;
            public string UnitsString;
        }

        /// <summary>The stored attributes, in the order they were first set.</summary>
        private readonly List<AttributeInformation> attributes = new List<AttributeInformation>();

        public virtual string Name { get; set; } = string.Empty;

        public void SetName(string name) { Name = name; }

        /// <summary>The part that owns this object (set when the object is made in a part).</summary>
        public virtual BasePart OwningPart { get; internal set; }

        private NXObject prototype;

        /// <summary>For an occurrence, the object it shows; otherwise the object itself.</summary>
        public virtual NXObject Prototype { get { return prototype ?? this; } internal set { prototype = value; } }

        public bool IsOccurrence { get { return prototype != null; } }

        public Assemblies.Component OwningComponent { get; internal set; }

        public virtual string JournalIdentifier { get { return Name != string.Empty ? Name : "HANDLE R-" + (uint)Tag; } }

        /// <summary>A new object of the same kind, part, name, layer, colour and attributes, a body with its stored shape (the stand-in's copy).</summary>
        internal NXObject CopyForStandIn()
        {
            NXObject copy = (NXObject)System.Activator.CreateInstance(GetType(), true);
            copy.Name = Name;
            copy.OwningPart = OwningPart;
            copy.attributes.AddRange(attributes);
            if (this is DisplayableObject d)
            {
                ((DisplayableObject)copy).Layer = d.Layer;
                ((DisplayableObject)copy).Color = d.Color;
                ((DisplayableObject)copy).Translucency = d.Translucency;
            }
            if (copy is Body body && OwningPart is Part part) part.Bodies.Adopt(body);
            if (copy is Body shape) shape.CopyShape((Body)this);
            return copy;
        }

        private int FindAttribute(string title, AttributeType type)
        {
            return attributes.FindIndex(a => a.Title == title && (type == AttributeType.Any || a.Type == type));
        }

        public void SetUserAttribute(AttributeInformation info, Update.Option option)
        {
            if (info.Type == AttributeType.Invalid || info.Type == AttributeType.Null || info.Type == AttributeType.Any)
                throw new NXException("Invalid attribute type for " + info.Title, 512008);
            int index = attributes.FindIndex(a => a.Title == info.Title);
            if (info.Category == null) info.Category = string.Empty;
            if (index >= 0) attributes[index] = info; else attributes.Add(info);
        }

        public void SetUserAttribute(string title, int index, string value, Update.Option option)
        {
            SetUserAttribute(new AttributeInformation { Title = title, Type = AttributeType.String, StringValue = value }, option);
        }

        public void SetUserAttribute(string title, int index, int value, Update.Option option)
        {
            SetUserAttribute(new AttributeInformation { Title = title, Type = AttributeType.Integer, IntegerValue = value }, option);
        }

        public void SetUserAttribute(string title, int index, double value, Update.Option option)
        {
            SetUserAttribute(new AttributeInformation { Title = title, Type = AttributeType.Real, RealValue = value }, option);
        }

        public void SetUserAttribute(string title, int index, bool value, Update.Option option)
        {
            SetUserAttribute(new AttributeInformation { Title = title, Type = AttributeType.Boolean, BooleanValue = value }, option);
        }

        public bool HasUserAttribute(string title, AttributeType type, int index)
        {
            return FindAttribute(title, type) >= 0;
        }

        public AttributeInformation GetUserAttribute(string title, AttributeType type, int index)
        {
            int i = FindAttribute(title, type);
            if (i < 0) throw new NXException("Attribute not found: " + title);
            return attributes[i];
        }

        public AttributeInformation[] GetUserAttributes()
        {
            return attributes.ToArray();
        }

        public AttributeInformation[] GetUserAttributes(bool includeUnset)
        {
            return attributes.ToArray();
        }

        public string GetStringUserAttribute(string title, int index) { return GetUserAttribute(title, AttributeType.String, index).StringValue; }

        public int GetIntegerUserAttribute(string title, int index) { return GetUserAttribute(title, AttributeType.Integer, index).IntegerValue; }

        public double GetRealUserAttribute(string title, int index) { return GetUserAttribute(title, AttributeType.Real, index).RealValue; }

        public bool GetBooleanUserAttribute(string title, int index) { return GetUserAttribute(title, AttributeType.Boolean, index).BooleanValue; }

        public string GetTimeUserAttribute(string title, int index) { return GetUserAttribute(title, AttributeType.Time, index).TimeValue; }

        public string GetUserAttributeAsString(string title, AttributeType type, int index)
        {
            AttributeInformation a = GetUserAttribute(title, type, index);
            switch (a.Type)
            {
                case AttributeType.Boolean: return a.BooleanValue ? "True" : "False";
                case AttributeType.Integer: return a.IntegerValue.ToString();
                case AttributeType.Real: return a.RealValue.ToString();
                case AttributeType.Time: return a.TimeValue;
                default: return a.StringValue;
            }
        }

        public void DeleteUserAttribute(AttributeType type, string title, bool deleteEntireArray, Update.Option option)
        {
            attributes.RemoveAll(a => a.Title == title && (type == AttributeType.Any || a.Type == type));
        }

        public void DeleteUserAttributes(AttributeType type, Update.Option option)
        {
            attributes.RemoveAll(a => type == AttributeType.Any || a.Type == type);
        }
    }
}
