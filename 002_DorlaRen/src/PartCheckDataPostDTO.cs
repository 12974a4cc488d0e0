using System.Collections.Generic;

namespace DorlaRen
{
    public class PartCheckDataPostDTO
    {
        public El_PartCheckData El_PartCheckData { get; set; }
        public List<El_CheckData> CheckDatas { get; set; }

    }
}
