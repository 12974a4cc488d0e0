/*
 * Initialize has an empty body, so calling it has no effect.
 */
namespace AssemblyInit
{
	internal class AssemblyInitializer
	{
		private static bool initialized;

		internal static void Initialize()
		{
		}
	}
}
