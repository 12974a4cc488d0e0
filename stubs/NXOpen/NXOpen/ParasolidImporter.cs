// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.IO;

namespace NXOpen
{
    /// <summary>Imports a Parasolid file: the file must exist; its solid comes in as a new body of the part.</summary>
    public partial class ParasolidImporter : Importer
    {
        private readonly Part owner;

        internal ParasolidImporter(Part owner) { this.owner = owner; }

        public override NXObject Commit()
        {
            if (!File.Exists(FileName)) throw new NXException("File not found: " + FileName, 1020001);
            Body body = owner.Bodies.Add();
            committedObject = body;
            return body;
        }
    }
}
