// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;
using NXOpen.Utilities;

namespace NXOpen
{
    /// <summary>The session's update manager: objects put on the delete list (bodies, CAM objects) are deleted by DoUpdate.</summary>
    public partial class Update
    {
        public enum Option { Now, Later }

        private readonly List<TaggedObject> deleteList = new List<TaggedObject>();

        public int AddToDeleteList(TaggedObject[] objects) { deleteList.AddRange(objects); return 0; }

        public int AddToDeleteList(TaggedObject obj) { deleteList.Add(obj); return 0; }

        public int AddObjectsToDeleteList(TaggedObject[] objects) { return AddToDeleteList(objects); }

        public void ClearErrorList() { }

        public int DoUpdate(Session.UndoMarkId markId)
        {
            foreach (TaggedObject obj in deleteList)
            {
                if (obj == null) continue;
                if (obj is Body body && body.OwningPart is Part part) part.Bodies.Remove(body);
                if (obj is CAM.CAMObject cam && cam.Setup != null) cam.Setup.Delete(cam);
                NXObjectManager.Unregister(obj.Tag);
            }
            deleteList.Clear();
            return 0;
        }
    }
}
