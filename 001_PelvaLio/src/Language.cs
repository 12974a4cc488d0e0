using System.Globalization;
using System.Resources;

namespace PelvaLio
{
    /// <summary>
    /// The add-in's texts (menu and ribbon labels, the language form's strings), read from the
    /// embedded Language.resx. NxInit.InitLanguage writes a .lng translation file per language
    /// from its resource sets; NxLanguageRes looks up single strings.
    /// </summary>
    public class Language
    {
        private static ResourceManager resourceMan;

        internal Language()
        {
        }

        /// <summary>The cached ResourceManager of Language.resx.</summary>
        public static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new ResourceManager("PelvaLio.Language", typeof(Language).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
