/*
 * Keeps the PostProcessData passed to its constructor in a private field.
 */
namespace PostProcessSupport
{
    internal class PostProcessDataHolder
    {
        private ValvaNia.PostProcess.PostProcessData _data;
        public PostProcessDataHolder(ValvaNia.PostProcess.PostProcessData data) { _data = data; }
    }
}
