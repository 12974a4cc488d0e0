// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections;
using System.Collections.Generic;

namespace NXOpen
{
    public partial class CoordinateSystemCollection : TaggedObjectCollection, IEnumerable<CoordinateSystem>
    {
        private readonly BasePart owner;
        private readonly List<CoordinateSystem> saved = new List<CoordinateSystem>();

        /// <summary>Keeps a (non-temporary) system so it is listed; WCS.Save uses it.</summary>
        internal void Keep(CoordinateSystem csys) { if (!saved.Contains(csys)) saved.Add(csys); }

        internal void Remove(CoordinateSystem csys) { saved.Remove(csys); }

        public IEnumerator<CoordinateSystem> GetEnumerator() { return saved.FindAll(c => NXOpen.Utilities.NXObjectManager.Get(c.Tag) != null).GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        /// <summary>The coordinate systems of the part (every one made in it that still exists).</summary>
        public CoordinateSystem[] ToArray()
        {
            return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(System.Linq.Enumerable.OfType<CoordinateSystem>(Utilities.NXObjectManager.All()), c => c.OwningPart == owner));
        }

        internal CoordinateSystemCollection(BasePart owner) { this.owner = owner; }

        public CartesianCoordinateSystem CreateCoordinateSystem(Xform xform, SmartObject.UpdateOption option)
        {
            CartesianCoordinateSystem csys = new CartesianCoordinateSystem { Origin = xform.Origin, OwningPart = owner };
            csys.Orientation.Element = xform.Orientation;
            Keep(csys);
            return csys;
        }

        public CartesianCoordinateSystem CreateCoordinateSystem(Point3d origin, Matrix3x3 matrix, bool temporary)
        {
            CartesianCoordinateSystem csys = new CartesianCoordinateSystem { Origin = origin, OwningPart = owner, IsTemporary = temporary };
            csys.Orientation.Element = matrix;
            if (!temporary) Keep(csys);
            return csys;
        }
    }
}
