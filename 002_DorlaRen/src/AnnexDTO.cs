/*
 * Carries one resource's attachment list as a change-tracking MyListDTO. AnnexList is never null
 * when read, because the constructor creates it and the getter re-creates it if it was set to
 * null. DeleteData passes through that list's removed items.
 */
using System.Collections.Generic;

namespace DorlaRen
{
    public class AnnexDTO
    {
        private MyListDTO<El_ResFiles> _AnnexList;
        public string ResGuid { get; set; }
        public MyListDTO<El_ResFiles> AnnexList
        {
            get
            {
                if (_AnnexList == null)
                    _AnnexList = new MyListDTO<El_ResFiles>();
                return _AnnexList;
            }
            set
            {
                _AnnexList = value;
            }
        }
        public List<El_ResFiles> DeleteData
        {
            get
            {
                return AnnexList.DeleteData;
            }
        }
        public AnnexDTO()
        {
            AnnexList = new MyListDTO<El_ResFiles>();
        }
    }
}
