using System.Collections.Generic;

namespace DorlaRen
{
    public class PoleInfoPostDTO
    {
        public List<string> BarcodeIds { get; set; }
        public bool IsWMS { get; set; }
    }
}
