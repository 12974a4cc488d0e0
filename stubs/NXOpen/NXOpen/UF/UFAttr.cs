// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using NXOpen.Utilities;

namespace NXOpen.UF
{
    /// <summary>Attributes through the function library: the same store as NXObject's.</summary>
    public partial class UFAttr
    {
        public struct Info
        {
            public string title;
            public string category;
            public int type;
            public int integer_value;
            public double real_value;
            public bool bool_value;
            public string string_value;
            public string time_string;
            public int index;
        }

        public void InitUserAttributeInfo(ref Info info)
        {
            info = new Info { index = -1 };
        }

        /// <summary>type: 1 integer, 2 real, 5 string, 6 time, 8 boolean.</summary>
        public void SetUserAttribute(Tag objectTag, ref Info info, bool update)
        {
            NXObject obj = (NXObject)NXObjectManager.Get(objectTag);
            NXObject.AttributeInformation a = new NXObject.AttributeInformation { Title = info.title, Category = info.category };
            switch (info.type)
            {
                case 1: a.Type = NXObject.AttributeType.Integer; a.IntegerValue = info.integer_value; break;
                case 2: a.Type = NXObject.AttributeType.Real; a.RealValue = info.real_value; break;
                case 6: a.Type = NXObject.AttributeType.Time; a.TimeValue = info.time_string ?? info.string_value; break;
                case 8: a.Type = NXObject.AttributeType.Boolean; a.BooleanValue = info.bool_value; break;
                default: a.Type = NXObject.AttributeType.String; a.StringValue = info.string_value; break;
            }
            obj.SetUserAttribute(a, Update.Option.Now);
        }
    }
}
