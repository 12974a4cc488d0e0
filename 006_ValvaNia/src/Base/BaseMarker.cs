/*
 * An empty internal class in ValvaNia.Base with no members or state.
 */
using System.Runtime.Remoting.Messaging;

namespace ValvaNia.Base
{
    internal class BaseMarker
    {
    }
}
