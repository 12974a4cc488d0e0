// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections;
using System.Collections.Generic;

namespace NXOpen
{
    /// <summary>The bodies of a part.</summary>
    public partial class BodyCollection : TaggedObjectCollection, IEnumerable<Body>
    {
        private readonly List<Body> bodies = new List<Body>();

        internal BodyCollection(Part owner) { Owner = owner; }

        public Part Owner { get; }

        /// <summary>Adds a new body to the part (the stand-in's way to build a model).</summary>
        public Body Add()
        {
            Body body = new Body { OwningPart = Owner };
            bodies.Add(body);
            return body;
        }

        internal void Adopt(Body body) { body.OwningPart = Owner; bodies.Add(body); }

        internal void Remove(Body body) { bodies.Remove(body); }

        public Body FindObject(string journalIdentifier)
        {
            Body body = bodies.Find(b => b.JournalIdentifier == journalIdentifier || b.Name == journalIdentifier);
            if (body == null) throw new NXException("No object " + journalIdentifier, 3520016);
            return body;
        }

        public Body[] ToArray() { return bodies.ToArray(); }

        public IEnumerator<Body> GetEnumerator() { return bodies.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return bodies.GetEnumerator(); }
    }
}
