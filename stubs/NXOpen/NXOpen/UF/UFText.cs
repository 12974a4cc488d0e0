// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;
using System.IO;

namespace NXOpen.UF
{
    /// <summary>Translation files: loading one keeps the file's path (the host would translate its
    /// menu labels with it). A missing file throws, as in the host.</summary>
    public partial class UFText
    {
        /// <summary>The translation files loaded so far, in order.</summary>
        public List<string> LoadedTranslationFiles { get; } = new List<string>();

        public void LoadTranslationFile(string fileName)
        {
            if (!File.Exists(fileName)) throw new NXException("Translation file not found: " + fileName);
            LoadedTranslationFiles.Add(fileName);
        }
    }
}
