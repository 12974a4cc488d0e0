/*
 * Two representation choices for an NX general view, each with English, Chinese and Japanese
 * captions.
 */
using DormeTia;

namespace GalnoZo.Config
{
    public enum NXGeneralViewRepresentationOption
    {
        [MultilingualAttribute("Exact", "精确", "Exact","正確に")]
        Exact,

        [MultilingualAttribute("Smart lightweight", "智能轻量级", "Smart lightweight", "スマート軽量")]
        SmartLightweight
    }
}
