// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.IO;

namespace NXOpen
{
    /// <summary>Imports a Parasolid file: the file must exist; its bodies come into the part.</summary>
    public partial class ParasolidImporter : Importer
    {
        private readonly Part owner;

        internal ParasolidImporter(Part owner) { this.owner = owner; }

        public override NXObject Commit()
        {
            if (!File.Exists(FileName)) throw new NXException("File not found: " + FileName, 1020001);
            // A file in the stand-in's part file form brings its bodies (with their faces);
            // any other file one new body.
            Body[] bodies = PartFile.ImportBodies(owner, FileName);
            if (bodies.Length == 0) bodies = new[] { owner.Bodies.Add() };
            committedObject = bodies[0];
            return bodies[0];
        }
    }
}
