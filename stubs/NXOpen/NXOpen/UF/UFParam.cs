// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.UF
{
    /// <summary>CAM parameters of objects by index: stored per object, so they read back.</summary>
    public partial class UFParam
    {
        private readonly Dictionary<Tag, Dictionary<int, object>> values = new Dictionary<Tag, Dictionary<int, object>>();
        /// <summary>The values stored for an object, by parameter index (the part file reads and writes them).</summary>
        internal Dictionary<int, object> Of(Tag obj) { Dictionary<int, object> d; if (!values.TryGetValue(obj, out d)) { d = new Dictionary<int, object>(); values[obj] = d; } return d; }
        private T Get<T>(Tag obj, int param) { object v; return Of(obj).TryGetValue(param, out v) && v is T ? (T)v : Inherited<T>(obj, param); }
        /// <summary>
        /// A tool's number (1038) and adjust register (1040) not stored are what its builder set;
        /// an operation without its own has its tool's, as the host's operations inherit them.
        /// </summary>
        private T Inherited<T>(Tag obj, int param)
        {
            var camObject = Utilities.NXObjectManager.Get(obj) as CAM.CAMObject;
            var tool = camObject as CAM.Tool ?? camObject?.GetParent(CAM.CAMSetup.View.MachineTool) as CAM.Tool;
            if (tool == null || (param != 1038 && param != 1040) || typeof(T) != typeof(int)) return default(T);
            object v;
            if (tool != camObject && Of(tool.Tag).TryGetValue(param, out v)) return (T)v;
            return (T)(object)tool.Parameter<CAM.InheritableIntBuilder>(param == 1038 ? "TlNumberBuilder" : "TlAdjRegBuilder").Value;
        }
        public void SetDoubleValue(Tag obj, int param, double value) { Of(obj)[param] = value; }
        public void AskDoubleValue(Tag obj, int param, out double value) { value = Get<double>(obj, param); }
        public void SetIntValue(Tag obj, int param, int value) { Of(obj)[param] = value; }
        public void AskIntValue(Tag obj, int param, out int value) { value = Get<int>(obj, param); }
        public void SetTagValue(Tag obj, int param, Tag value) { Of(obj)[param] = value; }
        public void SetStrValue(Tag obj, int param, string value) { Of(obj)[param] = value; }
        public void AskStrValue(Tag obj, int param, out string value) { value = Get<string>(obj, param) ?? string.Empty; }
        public void AskTagValue(Tag obj, int param, out Tag value) { value = Get<Tag>(obj, param); }
        public void Set2dValue(Tag obj, int param, double[] value) { Of(obj)[param] = value == null ? null : (double[])value.Clone(); }
        /// <summary>Copies the stored pair into the array given (left as it is when none is stored).</summary>
        public void Ask2dValue(Tag obj, int param, double[] value) { double[] stored = Get<double[]>(obj, param); if (stored != null && value != null) Array.Copy(stored, value, Math.Min(stored.Length, value.Length)); }
    }
}
