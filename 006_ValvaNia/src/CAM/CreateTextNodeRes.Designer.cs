using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

namespace ValvaNia.CAM
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [DebuggerNonUserCode]
    internal class CreateTextNodeRes
    {
        private static ResourceManager resourceMan;


        internal CreateTextNodeRes()
        {
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                ResourceManager resourceManager = resourceMan;
                if ((ReferenceEquals(resourceManager, null)))
                {
                    ResourceManager temp = new ResourceManager("ValvaNia.CAM.CreateTextNodeRes", typeof(CreateTextNodeRes).Assembly);
                    resourceMan = temp;
                    resourceManager = temp;
                }
                return resourceManager;
            }
        }
    }
}
