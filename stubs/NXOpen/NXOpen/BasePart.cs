// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.IO;

namespace NXOpen
{
    /// <summary>A part held in memory; Save writes its part file (PartFile), Open reads it back.</summary>
    public partial class BasePart : NXObject
    {
        public enum SaveComponents { False, True }

        public enum CloseAfterSave { False, True }

        public enum CloseWholeTree { False, True }

        public enum CloseModified { UseResponses, CloseModified, DontCloseModified }

        public string FullPath { get; internal set; } = string.Empty;

        public string Leaf { get { return Path.GetFileNameWithoutExtension(FullPath); } }

        public override string Name { get { return Leaf; } set { } }

        public override string JournalIdentifier { get { return Leaf; } }

        public bool IsModified { get; internal set; }

        public PartSaveStatus Save(SaveComponents saveChildComponents, CloseAfterSave close)
        {
            if (FullPath != string.Empty) PartFile.Write((Part)this, FullPath);
            if (saveChildComponents == SaveComponents.True && ComponentAssembly.RootComponent != null)
                foreach (Assemblies.Component c in ComponentAssembly.RootComponent.GetChildren())
                    if (c.Prototype is BasePart child && child != this) child.Save(SaveComponents.True, CloseAfterSave.False);
            IsModified = false;
            Session.GetSession().Parts.RaisePartSaved(this);
            if (close == CloseAfterSave.True) Close(CloseWholeTree.False, CloseModified.CloseModified, null);
            return new PartSaveStatus();
        }

        public PartSaveStatus SaveAs(string newFileName)
        {
            FullPath = newFileName;
            return Save(SaveComponents.False, CloseAfterSave.False);
        }

        /// <summary>
        /// This stub ignores all three arguments and drops only this part, whatever its tree or
        /// modified state.
        /// </summary>
        public void Close(CloseWholeTree closeWholeTree, CloseModified closeModified, PartCloseResponses responses)
        {
            Session.GetSession().Parts.Remove(this);
        }
    }
}
