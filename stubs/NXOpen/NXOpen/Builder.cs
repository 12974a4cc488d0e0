// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>Base of the host's builders: Commit makes or changes the object, Destroy frees the builder.</summary>
    public partial class Builder : TaggedObject
    {
        /// <summary>The object the last Commit made or changed.</summary>
        protected NXObject committedObject;

        public virtual NXObject Commit() { return committedObject; }

        public NXObject GetCommittedObject() { return committedObject; }

        public NXObject[] GetCommittedObjects() { return committedObject == null ? new NXObject[0] : new[] { committedObject }; }

        public virtual void Destroy() { }
    }
}
