/*
 * Carries the pole ids and a check type string for one delete request.
 */
using System.Collections.Generic;

namespace DorlaRen
{
    public class DelElectrodeDetectionPostDTO
    {
        public List<string> PoleIds { get; set; }
        public string CheckType { get; set; }
    }
}
