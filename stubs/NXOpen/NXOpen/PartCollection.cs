// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NXOpen
{
    /// <summary>The parts held in memory, with the work and the display part.</summary>
    public partial class PartCollection : TaggedObjectCollection, IEnumerable<Part>
    {
        private readonly List<Part> parts = new List<Part>();

        protected override IEnumerable Items { get { return parts.ToList(); } }

        private Part work;

        /// <summary>Each display part's last work part, which UseLast makes the work part again.</summary>
        private readonly Dictionary<Part, Part> lastWork = new Dictionary<Part, Part>();

        public Part Work { get { return work; } private set { work = value; if (Display != null && value != null) lastWork[Display] = value; } }

        public Part Display { get; private set; }

        public BasePart BaseWork { get { return Work; } }

        public BasePart BaseDisplay { get { return Display; } }

        /// <summary>Makes a new part in memory with the given file path (the stand-in's "new").</summary>
        public Part NewDisplay(string fullPath)
        {
            Part part = FindByPath(fullPath) ?? Add(fullPath);
            SetDisplay(part, false, false, out _);
            return part;
        }

        internal Part Add(string fullPath)
        {
            Part part = new Part { FullPath = fullPath ?? string.Empty };
            part.OwningPart = part;
            parts.Add(part);
            return part;
        }

        internal void Remove(BasePart part)
        {
            parts.Remove(part as Part);
            if (Work == part) Work = null;
            if (Display == part) Display = null;
            if (Work == null) Work = Display;
        }

        private Part FindByPath(string fullPath)
        {
            return parts.FirstOrDefault(p => string.Equals(p.FullPath, fullPath, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>A part already in memory, or one read from an existing file.</summary>
        public BasePart OpenBase(string fullPath, out PartLoadStatus loadStatus)
        {
            loadStatus = new PartLoadStatus();
            Part part = FindByPath(fullPath);
            if (part != null) return part;
            if (!File.Exists(fullPath)) throw new NXException("File not found: " + fullPath, 1020001);
            part = Add(fullPath);
            PartFile.Read(part, fullPath);
            RaisePartOpened(part);
            return part;
        }

        public Part Open(string fullPath, out PartLoadStatus loadStatus)
        {
            return (Part)OpenBase(fullPath, out loadStatus);
        }

        public BasePart OpenBaseDisplay(string fullPath, out PartLoadStatus loadStatus)
        {
            BasePart part = OpenBase(fullPath, out loadStatus);
            SetDisplay(part, false, false, out _);
            return part;
        }

        public Part OpenDisplay(string fullPath, out PartLoadStatus loadStatus)
        {
            return (Part)OpenBaseDisplay(fullPath, out loadStatus);
        }

        public PartLoadStatus SetDisplay(BasePart part, bool setWorkToo, bool fitToWindow, out PartLoadStatus loadStatus)
        {
            loadStatus = new PartLoadStatus();
            Display = (Part)part;
            Work = (Part)part;
            return loadStatus;
        }

        public void SetWork(BasePart part)
        {
            Work = (Part)part;
        }

        public TaggedObject FindObject(string name)
        {
            return parts.FirstOrDefault(p => p.Leaf == name || p.FullPath == name);
        }

        public Part[] ToArray() { return parts.ToArray(); }

        public IEnumerator<Part> GetEnumerator() { return parts.ToList().GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        /// <summary>Makes the part the display part; with SameAsDisplay it is the work part too, with
        /// UseLast the work part it last had as display (itself when none is left in memory).</summary>
        public PartLoadStatus SetActiveDisplay(BasePart part, DisplayPartOption displayOption, PartDisplayPartWorkPartOption workOption, out PartLoadStatus loadStatus)
        {
            loadStatus = new PartLoadStatus();
            Display = (Part)part;
            Part last;
            if (workOption == PartDisplayPartWorkPartOption.UseLast && lastWork.TryGetValue(Display, out last) && parts.Contains(last)) Work = last;
            else Work = Display;
            return loadStatus;
        }

    }
}
