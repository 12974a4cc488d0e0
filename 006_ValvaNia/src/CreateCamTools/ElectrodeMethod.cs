using DormeTia;
using NXOpen;
using NXOpen.Assemblies;
using ValvaNia.Utils;

namespace ValvaNia.Electrode
{
    /// <summary>
    /// Reads an electrode's attributes from a selected object: the object itself when it carries
    /// the electrode marks, else (for a component) its part. Null when neither is an electrode.
    /// </summary>
    public static class ElectrodeMethod
    {
        public static ElectrodeAttribute GetElectrodeAttribute(NXObject obj)
        {
            if (obj == null)
                return null;
            if (PropertyTool.IsElectrode(obj))
                return PropertyTool.GetProperty<ElectrodeAttribute>(obj);
            if (obj is Component component && component.Prototype is NXObject prototype && PropertyTool.IsElectrode(prototype))
                return PropertyTool.GetProperty<ElectrodeAttribute>(prototype);
            if (obj is Body body && body.OwningComponent != null)
                return GetElectrodeAttribute(body.OwningComponent);
            return null;
        }
    }
}
