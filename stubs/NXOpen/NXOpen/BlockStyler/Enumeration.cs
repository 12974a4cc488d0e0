// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Linq;

namespace NXOpen.BlockStyler
{
    public partial class Enumeration : UIBlock
    {
        /// <summary>The members (property "EnumMembers"); the value is the index of one of them.</summary>
        public string[] GetEnumMembers() { return properties.GetStrings("EnumMembers"); }

        public void SetEnumMembers(string[] members) { properties.SetStrings("EnumMembers", members); }

        public string ValueAsString
        {
            get
            {
                string[] members = GetEnumMembers();
                int index = properties.GetEnum("Value");
                return index >= 0 && index < members.Length ? members[index] : string.Empty;
            }
            set
            {
                int index = Array.IndexOf(GetEnumMembers(), value);
                if (index < 0) throw new NXException("No enumeration member " + value);
                properties.SetEnum("Value", index);
            }
        }

        /// <summary>An answer is a member's text or its index.</summary>
        internal override void TakeAnswer(string answer)
        {
            int index;
            if (Array.IndexOf(GetEnumMembers(), answer) < 0 && int.TryParse(answer, out index)) properties.SetEnum("Value", index);
            else ValueAsString = answer;
        }
    }
}
