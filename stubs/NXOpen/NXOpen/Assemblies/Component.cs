// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen.Assemblies
{
    /// <summary>A component of an assembly: an occurrence of a part, with its children.</summary>
    public partial class Component : DisplayableObject
    {
        internal readonly List<Component> children = new List<Component>();

        /// <summary>The occurrence of a prototype object in this component (the stand-in shares the object itself).</summary>
        public NXObject FindOccurrence(NXObject prototypeObject)
        {
            return prototypeObject != null && Prototype is BasePart p && prototypeObject.OwningPart == p ? prototypeObject : null;
        }

        public string DisplayName { get; set; } = string.Empty;

        public override string Name { get { return base.Name != string.Empty ? base.Name : DisplayName; } set { base.Name = value; } }

        public Component Parent { get; internal set; }

        public bool IsSuppressed { get; set; }

        public Point3d Position { get; set; }

        public Matrix3x3 Orientation { get; set; } = new Matrix3x3 { Xx = 1, Yy = 1, Zz = 1 };

        public void GetPosition(out Point3d position, out Matrix3x3 orientation)
        {
            position = Position;
            orientation = Orientation;
        }

        public enum QuantityType { Integer, Real, AsRequired }

        public bool SpecificTranslucency { get; set; }

        public QuantityType GetComponentQuantityType() { return QuantityType.Integer; }

        public int GetLayerOption() { return 0; }

        public double GetRealQuantity(out string units) { units = string.Empty; return 1; }

        public int GetIntegerQuantity() { return 1; }

        public Component[] GetChildren() { return children.ToArray(); }

        /// <summary>The name of the reference set the component shows.</summary>
        public string ReferenceSet { get; set; } = "Entire Part";
    }
}
